/*
 * Tests the Enginer that BFactory.getEnginer builds from the bin directory, with DBType "Sql",
 * against a python3 process that runs tds_sqlite.py on a temporary .db file. xUnit builds
 * SqlServerFixture once for EngineTests, so every test shares one database and its tb_Test table.
 * Each test keeps its rows apart through its own DataFileld value. visitBLL returns "" on success
 * and the error text otherwise, and the results are read afterwards from RowCount and Ds. Most
 * steps take a fresh Engine(), so Ds and RowCount from one call never carry into the next.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Dorrarex.jalvotra.BLL;
using Dorrarex.jalvotra.Factory;
using Dorrarex.jalvotra.Tools;
using Xunit;

namespace Tests
{
    // The SQL Server stand-in (stubs/SqlServer) on a free port of 127.0.0.1, with tb_Test created
    // from the shipped schema the way setup hands it on.
    public sealed class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// Data Source uses SqlClient's "host,port" form, so each fixture points at its own process
        /// and port.
        /// </summary>
        public readonly string ConnStr;
        /// <summary>
        /// The result of running the schema, checked in every EngineTests constructor. A failed
        /// setup then fails each test with the server's text rather than with a missing table
        /// later.
        /// </summary>
        public readonly string SchemaResult;
        private readonly Process server;
        /// <summary>
        /// A fresh file name on each run, so no earlier database is reused; Dispose deletes it.
        /// </summary>
        private readonly string db = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");

        public SqlServerFixture()
        {
            int port = FreePort();
            // WorkingDirectory is the test output directory, so the relative script name resolves
            // there. Standard output is redirected so that the ready line can be read.
            server = Process.Start(new ProcessStartInfo("python3", "tds_sqlite.py --port " + port + " --db " + db)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            });
            // Blocks until the server writes its first line, so no test connects before the server
            // listens. If the process ends without output, ReadLine returns null and this
            // assertion fails.
            Assert.StartsWith("listening", server.StandardOutput.ReadLine());
            ConnStr = "Data Source=127.0.0.1," + port + ";Initial Catalog=jalvotra;User ID=sa;Password=jalvotra;Pooling=false";
            // Only the first file that setup.getFiles("tables") returns is read, and its whole
            // text goes through visitBLL as a single SQL text.
            string schema = setup.getFileContent(setup.getFiles("tables")[0]);
            SchemaResult = EngineTests.Engine().visitBLL(schema, "Sql", ConnStr, 0, 20);
        }

        // A port of 127.0.0.1 that nothing listens on.
        public static int FreePort()
        {
            // Port 0 makes the system pick an unused port. The listener is stopped at once so that
            // the python process can bind the port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            // The process is killed and awaited before File.Delete, so the database file is no
            // longer held open when it is removed.
            server.Kill();
            server.WaitForExit();
            File.Delete(db);
        }
    }

    // Behind the registration check: BFactory.getEnginer(bin path) with DBType "Sql", as sysInit hands on.
    public class EngineTests : IClassFixture<SqlServerFixture>
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory + "bin\\";
        private readonly string conn;

        public EngineTests(SqlServerFixture fixture)
        {
            Assert.Equal("", fixture.SchemaResult);
            conn = fixture.ConnStr;
        }

        internal static Enginer Engine()
        {
            return BFactory.getEnginer(Bin);
        }

        /// <summary>
        /// Five entries for a test0 insert: an empty first entry, the title, fixed content, a date
        /// and the DataFileld value. The count on Title and Description in the first test shows
        /// that the third entry is stored in Description.
        /// </summary>
        private static string[] Row(string title, string field)
        {
            return new[] { "", title, "内容", "2020-01-02", field };
        }

        /// <summary>
        /// Runs a raw count through a fresh engine and reads column n of the first row.
        /// Convert.ToInt32 accepts whichever integer type the server returns.
        /// </summary>
        private int Count(string where)
        {
            Enginer eng = Engine();
            Assert.Equal("", eng.visitBLL("select count(*) as n from tb_Test where " + where, "Sql", conn, 0, 20));
            return Convert.ToInt32(eng.Ds.Tables[0].Rows[0]["n"]);
        }

        [Fact]
        public void ModelForms_InsertSelectUpdateDelete()
        {
            Enginer eng = Engine();
            Assert.Equal("", eng.visitBLL(Row("标题'一", "model"), "test0", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);

            // For test3, every entry but the last names a result column and the last is the where
            // clause. The XML then uses these names as element names under the tb_Test table.
            string[] select = { "编号", "标题", "内容详情", "记录时间", "DataFileld", "DataFileld='model'" };
            Assert.Equal("", eng.visitBLL(select, "test3", "Sql", conn, 0, 20));
            string xml = eng.Ds.GetXml();
            Assert.Contains("<tb_Test>", xml);
            Assert.Contains("<标题>标题'一</标题>", xml);
            Assert.Contains("<内容详情>内容</内容详情>", xml);
            string id = eng.Ds.Tables["tb_Test"].Rows[0]["编号"].ToString();

            eng = Engine();
            Assert.Equal("", eng.visitBLL(new[] { "", "新'标题", "", "", "", "AutoID=" + id }, "test2", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);
            Assert.Equal(1, Count("Title='新''标题' and Description='内容'"));
            Assert.Equal("", eng.visitBLL(new[] { "AutoID=" + id }, "test1", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);
            Assert.Equal(0, Count("DataFileld='model'"));
        }

        [Fact]
        public void SeveralTables_CommitTogether_OrRollBackTogether()
        {
            // Parallel arrays give one value row per model id, and both rows are stored together.
            Assert.Equal("", Engine().visitBLL(new[] { Row("a", "tran"), Row("b", "tran") }, new[] { "test0", "test0" }, "Sql", conn, 0, 20));
            Assert.Equal(2, Count("DataFileld='tran'"));

            string[] failing = { "", "c", "", "", "", "NoSuchColumn=1" };
            Assert.Contains("no such column: NoSuchColumn", Engine().visitBLL(new[] { Row("d", "rollback"), failing }, new[] { "test0", "test2" }, "Sql", conn, 0, 20));
            Assert.Equal(0, Count("DataFileld='rollback'"));
        }

        [Fact]
        public void StringValue_WhereClauseSqlTextAndRawSql()
        {
            Enginer eng = Engine();
            Assert.Equal("", eng.visitBLL(Row("w", "where"), "test0", "Sql", conn, 0, 20));
            Assert.Equal("", eng.visitBLL("DataFileld='where'", "test3", "Sql", conn, 0, 20));
            Assert.Equal("w", eng.Ds.Tables["tb_Test"].Rows[0]["Title"]);
            Assert.Equal("", eng.visitBLL("DataFileld='where' and Title<>'deleted'", "test3", "Sql", conn, 0, 20));
            Assert.Equal("w", eng.Ds.Tables["tb_Test"].Rows[0]["Title"]);
            Assert.Equal("", eng.visitBLL("update tb_Test set Title='w2' where DataFileld='where'", "test3", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);
            Assert.Equal("", eng.visitBLL("DataFileld='where'", "test1", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);
            Assert.Equal("", eng.visitBLL("insert into tb_Test (Title, DataFileld) values ('raw', 'raw')", "Sql", conn, 0, 20));
            Assert.Equal(1, eng.RowCount);
            Assert.Equal(1, Count("Title='raw'"));

            // Upper-case keywords: one query, and a batch that ends in a query.
            eng = Engine();
            Assert.Equal("", eng.visitBLL("SELECT Title FROM tb_Test WHERE DataFileld='raw'", "Sql", conn, 0, 20));
            Assert.Equal("raw", eng.Ds.Tables["table"].Rows[0]["Title"]);
            eng = Engine();
            Assert.Equal("", eng.visitBLL("INSERT INTO tb_Test (Title, DataFileld) VALUES ('up', 'upper');SELECT Title FROM tb_Test WHERE DataFileld='upper';", "Sql", conn, 0, 20));
            Assert.Equal("up", eng.Ds.Tables["table"].Rows[0]["Title"]);
        }

        [Fact]
        public void Errors_ServerTextAndUnbuiltControlDigit()
        {
            Assert.Contains("no such table: nowhere", Engine().visitBLL("select * from nowhere;", "Sql", conn, 0, 20));
            // test2 given a single string, and test4 given a value row, both answer "error 01"
            // rather than a server error.
            Assert.Equal("error 01", Engine().visitBLL("AutoID=1", "test2", "Sql", conn, 0, 20));
            Assert.Equal("error 01", Engine().visitBLL(Row("x", "x"), "test4", "Sql", conn, 0, 20));
        }

        [Fact]
        public void ModelFile_WithComments_AndTheAutoidColumnLast()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(dir + "DataBase.xml", "<root><!-- models --><items id='last' name='tb_Last'>"
                    + "<item type='nvarchar'>Title</item><!-- key --><item type='autoid'>AutoID</item></items></root>");
                // The engine takes its models from DataBase.xml in the given directory, so this
                // test sees only the tb_Last model.
                Enginer eng = BFactory.getEnginer(dir);
                Assert.Equal("", eng.visitBLL("create table tb_Last (Title nvarchar(20), AutoID int IDENTITY(1,1) NOT NULL PRIMARY KEY)", "Sql", conn, 0, 20));
                Assert.Equal("", eng.visitBLL(new[] { "末", "" }, "last0", "Sql", conn, 0, 20));
                Assert.Equal(1, eng.RowCount);
                Assert.Equal("tb_Last", eng.visitBLLNAME("last", "Sql", conn));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void VisitBLLNAME_GivesTheTableOfAModel_ElseTheIdItself()
        {
            Assert.Equal("tb_Test", Engine().visitBLLNAME("test", "Sql", conn));
            // An id that names no model comes back unchanged.
            Assert.Equal("tb_None", Engine().visitBLLNAME("tb_None", "Sql", conn));
        }

        [Fact]
        public void MessageOfADataSet_IsWebformsAnswer()
        {
            Enginer eng = Engine();
            Assert.Equal("", eng.visitBLL(Row("m&<", "message"), "test0", "Sql", conn, 0, 20));
            Assert.Equal("", eng.visitBLL("select Title, DataFileld from tb_Test where DataFileld='message';", "Sql", conn, 0, 20));
            // The first row lists the column names as title elements, and each data row follows
            // with its values as cloumn elements. The & and < of the stored title are escaped.
            Assert.Equal("<root><table><row><title>Title</title><title>DataFileld</title></row>"
                + "<row><cloumn>m&amp;&lt;</cloumn><cloumn>message</cloumn></row></table></root>",
                new Message(Bin).getMessage(eng.Ds));
        }
    }
}
