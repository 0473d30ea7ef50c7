// Uses each library part once, as its callers would, and prints what comes back.
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using BralaDex.SCV;
using Dorrarex.jalvotra.BLL;
using Dorrarex.jalvotra.Tools;
using Dorrarex.jalvotra.webUI.showData;
using Keel.DB;
using Keel.ORM;
using SQL2KDemo.Model;

static class Program
{
    [STAThread]
    static void Main()
    {
        winform wf = new winform();
        Console.WriteLine("001 getMssage(reg1): " + wf.getMssage("reg1", "sql"));
        // Only NullReferenceException is caught here; any other exception from this call ends
        // Main.
        try
        {
            Console.WriteLine("001 data call: " + wf.getXmlCmppbll("select * from tb_Test;", 0, "sql"));
        }
        catch (NullReferenceException)
        {
            Console.WriteLine("001 data call: refused, the trial period is over and this machine is not registered");
        }

        // The columns are added without a type, so they hold strings, and prices stay text such as
        // 12.5.
        DataTable dt = new DataTable("goods");
        dt.Columns.Add("id");
        dt.Columns.Add("name");
        dt.Columns.Add("price");
        dt.Rows.Add("01", "茶", "12.5");
        dt.Rows.Add("02", "米", "3.2");
        Console.WriteLine("001 List.getList: " + List.getList(dt, 0, 10, "goods.aspx?id=", 0, 1));

        Console.WriteLine("002 AutoVersion.GetVersion(.): " + AutoVersion.GetVersion(Environment.CurrentDirectory));
        // The version printed is the AssemblyVersion attribute, which BralaDex sets from
        // Ver.version.
        Console.WriteLine("003 BralaDex version: " + Assembly.Load("BralaDex").GetName().Version);
        try
        {
            // Throwing and catching at once prints the Message that DataBaseNotConfigException
            // carries by default.
            throw new DataBaseNotConfigException();
        }
        catch (DataBaseNotConfigException ex)
        {
            Console.WriteLine("005 " + ex.Message);
        }

        // Orders must carry DataTableAttribute: GetCustomAttribute returns null otherwise, and
        // reading TableName would then throw.
        Console.WriteLine("006 Orders -> table " + typeof(Orders).GetCustomAttribute<DataTableAttribute>().TableName);
        foreach (PropertyInfo p in typeof(Orders).GetProperties())
        {
            // This lookup also matches KeyFieldAttribute, which derives from DataFieldAttribute,
            // and the is test then marks keys; every property needs one of them, or field is null.
            DataFieldAttribute field = p.GetCustomAttribute<DataFieldAttribute>();
            Console.WriteLine("    " + p.Name + " -> " + field.FieldName + " " + field.Type + (field is KeyFieldAttribute ? " (key)" : ""));
        }

        // Application.Run blocks until the form closes, so it comes last; Windows Forms needs the
        // STAThread set on Main.
        Form form = new Form { Text = "jalvotraDataGridView", Width = 420, Height = 200 };
        jalvotraDataGridView grid = new jalvotraDataGridView { Dock = DockStyle.Fill, DataSource = dt };
        grid.setSpanHeader(1, 2, "商品");
        form.Controls.Add(grid);
        Application.Run(form);
    }
}
