/*
 * Exercises the static helpers setup, error and ctlExcel and the jalvotraDataGridView control,
 * using files in the output directory or the temp folder. Tests that create files delete them in a
 * finally block. The WinForms collection keeps these tests from running in parallel with other
 * tests in that collection.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorrarex.jalvotra.Tools;
using Xunit;

namespace Tests
{
    // Windows Forms under Mono is not safe to use from two threads at once.
    [Collection("WinForms")]
    public class ToolsTests
    {
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void Setup_CreateDBAndTheShippedSqlFiles()
        {
            // createDB puts the .mdf and .ldf files under the base directory's data folder, joined
            // with backslashes.
            string sql = setup.createDB("Shop");
            Assert.StartsWith("CREATE DATABASE Shop ON PRIMARY ", sql);
            Assert.Contains("FILENAME = '" + Base + "data\\Shop.mdf'", sql);
            Assert.Contains("LOG ON (NAME = MyDatabase_Log,  FILENAME = '" + Base + "data\\Shop.ldf'", sql);

            // getFiles returns backslash-joined paths under sql\<folder>, and the shipped tables
            // folder holds one script; getFileContent turns line feeds into CRLF, so the expected
            // text is converted the same way.
            string[] files = setup.getFiles("tables");
            Assert.Equal(new[] { Base + "sql\\tables\\tb_Test.sql" }, files);
            Assert.Equal(File.ReadAllText(Base + "sql/tables/tb_Test.sql").Replace("\n", "\r\n"), setup.getFileContent(files[0]));
        }

        [Fact]
        public void Log_AppendsInGB2312_AndClearLogEmptiesIt()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Each call appends its entry plus a newline, encoded as GB2312, so the bytes are
                // decoded with that encoding rather than UTF-8.
                error.setLog(file, "错误 1");
                error.setLog(file, "错误 2");
                Encoding gb2312 = Encoding.GetEncoding("GB2312");
                Assert.Equal("错误 1" + Environment.NewLine + "错误 2" + Environment.NewLine, gb2312.GetString(File.ReadAllBytes(file)));
                error.clearLog(file);
                // After clearLog the file holds one newline, not zero bytes.
                Assert.Equal(Environment.NewLine, File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SetExcel_WritesTabSeparatedUnicodeWithAHeaderRow()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("编号");
            dt.Columns.Add("name");
            dt.Rows.Add("1", "甲");
            dt.Rows.Add("2", "乙");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Given a .txt path, setExcel writes beside it with the extension changed to .xls; the
            // output starts with the UTF-16 little-endian byte order mark FF FE.
            ctlExcel.setExcel(dt, file + ".txt");
            try
            {
                byte[] bytes = File.ReadAllBytes(file + ".xls");
                Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
                string nl = Environment.NewLine;
                // Every cell, header row included, is followed by a tab, so each line ends with a
                // tab before the newline.
                Assert.Equal("编号\tname\t" + nl + "1\t甲\t" + nl + "2\t乙\t" + nl, Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2));
            }
            finally
            {
                File.Delete(file + ".xls");
            }
        }

        [Fact]
        public void DataGridView_RejectsOverlappingSpans_AndPaintsOnAForm()
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "a", "b", "c", "d" }) dt.Columns.Add(c);
            dt.Rows.Add("1", "2", "3", "4");
            dt.Rows.Add("5", "6", "7", "8");
            using (Form form = new Form())
            using (jalvotraDataGridView grid = new jalvotraDataGridView { Dock = DockStyle.Fill, DataSource = dt })
            {
                // setSpanHeader takes a start column and a count: columns 0–1 are spanned first, a
                // span starting at 1 overlaps and throws a plain Exception with this message, and
                // 2–3 then fits.
                grid.setSpanHeader(0, 2, "前两列");
                Exception ex = Assert.Throws<Exception>(new Action(() => grid.setSpanHeader(1, 2, "重叠")));
                Assert.Equal("单元格范围重叠! ", ex.Message);
                grid.setSpanHeader(2, 2, "后两列");

                int rowsNumbered = 0, spannedCells = 0;
                grid.RowPostPaint += (s, e) => rowsNumbered++;
                // A header cell counts as spanned when the grid marks it Handled and draws it
                // itself; two spans over four columns should give at least four such cells per
                // paint.
                grid.CellPainting += (s, e) => { if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.Handled) spannedCells++; };
                form.Controls.Add(grid);
                // The grid paints only once it is shown on a form; Refresh and DoEvents process
                // the paint messages before the counters are read.
                form.Show();
                grid.Refresh();
                Application.DoEvents();
                Assert.True(rowsNumbered >= 2);
                Assert.True(spannedCells >= 4);
                grid.ReDrawHead();
                Application.DoEvents();
            }
        }
    }
}
