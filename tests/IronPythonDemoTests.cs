using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CSharpControls;
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using Xunit;

namespace Tests
{
    // Windows Forms under Mono is not safe to use from two threads at once.
    [Collection("WinForms")]
    public class IronPythonDemoTests
    {
        [Fact]
        public void Form1_IsBuiltByInitializeComponent_AndDisposedThroughDisposeFunction()
        {
            // Program's module, set up without running its body, star-imports Form1 as Program.Initialize does.
            Ops.InitializeModule(new Program(), "ProgramTest", new[] { "CSharpControls", "mscorlib", "System", "System.Drawing", "System.Windows.Forms" });
            Ops.ImportStar(Program.myModule__py, "Form1");
            var form = Assert.IsAssignableFrom<Form>(Ops.CallWithContext(Program.myModule__py,
                Ops.GetAttr(Program.myModule__py, Program.IronPythonDemo, SymbolTable.StringToId("Form1"))));

            Assert.Equal("Form1", form.Name);
            Assert.Equal("Form1", form.Text);
            Assert.Equal(new Size((int)Form1.clientWidth, (int)Form1.clientHeight), form.ClientSize);
            var box = Assert.IsType<ctl_tb_codsoftitem_Keel>(Assert.Single(form.Controls.Cast<Control>()));
            Assert.Equal("ctl_tb_codsoftitem_Keel1", box.Name);
            Assert.Equal(new Point((int)Form1.textBoxX, (int)Form1.textBoxY), box.Location);
            Assert.Equal(new Size((int)Form1.textBoxWidth, (int)Form1.textBoxHeight), box.Size);
            Assert.Equal((int)Form1.textBoxTabIndex, box.TabIndex);

            // Dispose(bool) is overridden by the generated subclass, which hands it to DisposeFunction.
            MethodInfo dispose = form.GetType().GetMethod("Dispose", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(bool) }, null);
            Assert.Equal(form.GetType(), dispose.DeclaringType);
            form.Dispose();
            Assert.True(form.IsDisposed);
            Assert.True(box.IsDisposed);
        }
    }
}
