/*
 * Moves data between DataTables and Excel files. getExcel writes a Jet OLE DB connection string
 * for the workbook into the "excel" item of bin\config.ini, then reads the sheet through winform's
 * raw-SQL call. setExcel writes a DataTable as tab-separated Unicode text under an .xls extension.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Dorrarex.jalvotra.BLL;

namespace Dorrarex.jalvotra.Tools
{
    public static class ctlExcel
    {
        // 读取Excel表格中的数据
        public static System.Data.DataTable getExcel(string path, string sheetname)
        {
            DataTable results = new DataTable();
            
            string connstr;
            // An empty path skips everything and returns an empty DataTable.
            if (path.Length > 0)
            {
                connstr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path.Trim() + ";Extended Properties=\"Excel 8.0;HDR=YES;IMEX=1\"";
                // Brackets are stripped from the sheet name and null is treated as empty; the
                // sheet is addressed as its name followed by "$".
                string values = "select * from [" + (sheetname ?? "").Replace("[", "").Replace("]", "") + "$];";
                // 更改配置文件
                XmlDocument xd = new XmlDocument();
                xd.Load(System.AppDomain.CurrentDomain.BaseDirectory + "bin\\config.ini");// 载入xml

                XmlNode root = xd.SelectSingleNode("root");// 读取根节点根节点
                XmlNodeList nl = root.ChildNodes;// 读每个节点
                foreach (XmlNode node in nl)// 遍历连接字符
                {
                    XmlElement el = (XmlElement)node;
                    if (el.Name == "item" && el.GetAttribute("id") == "excel")
                    {
                        // The matching item's child at index 2 is overwritten, and the file is
                        // saved before winform reads it so that the query uses this workbook.
                        el.ChildNodes.Item(2).InnerText = connstr;
                        break;
                    }
                }
                xd.Save(System.AppDomain.CurrentDomain.BaseDirectory + "bin\\config.ini");

                winform wf = new winform();
                wf.getXmlCmppbll(values, 0,  "excel");
                
                // The empty results table is replaced only when the first returned table has at
                // least one row.
                if (wf.DS != null && wf.DS.Tables.Count > 0 && wf.DS.Tables[0].Rows.Count > 0)
                {
                    results = wf.DS.Tables[0];
                }
            }
            return results;
        }

        public static void setExcel(System.Data.DataTable dt, string path)
        {
            // "out.csv" becomes "out.xls", and an existing file there is overwritten.
            string desPath = Path.ChangeExtension(path, ".xls");

            string strLine = "";

            FileStream fs = new FileStream(desPath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Unicode);
            for (int k = 0; k < dt.Columns.Count; k++)
            {
                // Char 9 is a tab, so every written line, header included, ends with a trailing
                // tab.
                strLine = strLine + dt.Columns[k].ColumnName + Convert.ToChar(9);
            }
            sw.WriteLine(strLine);
            strLine = "";
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    strLine = strLine + dt.Rows[k][j].ToString() + Convert.ToChar(9);
                }
                sw.WriteLine(strLine);
                strLine = "";
            }
            // Closing the writer flushes the buffered text to the file.
            sw.Close();
            fs.Close();
        }
    }
}
