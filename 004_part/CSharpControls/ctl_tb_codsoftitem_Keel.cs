using System.Windows.Forms;

namespace CSharpControls
{
	/// <summary>
	/// The text box that Form1's InitializeComponent places on the form.
	/// </summary>
	public class ctl_tb_codsoftitem_Keel : TextBox
	{
	}
}
