/*
 * Runs SQL text through the engine with DBType "Orcale" and through OrcaleHelper directly. The
 * System.Data.OracleClient types of this project pass their work on to SQLite through
 * Mono.Data.Sqlite, with "Data Source" naming a temporary file. That is why the expected errors
 * carry SQLite's wording and counts come back as long.
 */
using System;
using System.Data;
using System.IO;
using Dorrarex.jalvotra.Factory;
using Dorrarex.jalvotra.SQLDAL;
using Xunit;

namespace Tests
{
    public class OracleTests
    {
        [Fact]
        public void SqlText_RunsThroughOrcaleHelper()
        {
            string db = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            string conn = "Data Source=" + db;
            string bin = AppDomain.CurrentDomain.BaseDirectory + "bin\\";
            try
            {
                // Several statements: one transaction, statement by statement, the select's rows in Ds.
                Enginer eng = BFactory.getEnginer(bin);
                // Statements are split on ';', run in one transaction, and the select's rows land
                // in Ds under "table".
                Assert.Equal("", eng.visitBLL("create table tb_Goods (id int, name text);insert into tb_Goods values (1, '甲');"
                    + "insert into tb_Goods values (2, '乙');select id, name from tb_Goods order by id;", "Orcale", conn, 0, 20));
                DataTable table = eng.Ds.Tables["table"];
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("乙", table.Rows[1]["name"]);

                // A failing statement rolls the whole transaction back and is told, and Ds keeps the last result.
                Assert.Contains("no such table: nowhere", eng.visitBLL("insert into tb_Goods values (3, '丙');insert into nowhere values (1);select id from tb_Goods;", "Orcale", conn, 0, 20));
                Assert.Same(table, eng.Ds.Tables["table"]);

                // The last statement needs no ';', and an upper-case query is a query.
                eng = BFactory.getEnginer(bin);
                Assert.Equal("", eng.visitBLL("insert into tb_Goods values (4, '戊');insert into tb_Goods values (5, '己');select count(*) as n from tb_Goods", "Orcale", conn, 0, 20));
                // SQLite returns count(*) as a 64-bit integer, so the expected value is 4L.
                Assert.Equal(4L, eng.Ds.Tables["table"].Rows[0]["n"]);
                eng = BFactory.getEnginer(bin);
                Assert.Equal("", eng.visitBLL("delete from tb_Goods where id > 3;SELECT name FROM tb_Goods WHERE id = 2;", "Orcale", conn, 0, 20));
                Assert.Equal("乙", eng.Ds.Tables["table"].Rows[0]["name"]);

                eng = BFactory.getEnginer(bin);
                Assert.Equal("", eng.visitBLL("select name from tb_Goods where id = 1;", "Orcale", conn, 0, 20));
                Assert.Equal("甲", eng.Ds.Tables["table"].Rows[0][0]);
                Assert.Equal(1, eng.Ds.Tables["table"].Rows.Count);
                Assert.Equal("", eng.visitBLL("update tb_Goods set name = '丁' where id > 1", "Orcale", conn, 0, 20));
                Assert.Equal(1, eng.RowCount);
                Assert.Contains("no such table", eng.visitBLL("delete from nowhere", "Orcale", conn, 0, 20));
            }
            finally
            {
                File.Delete(db);
            }
        }

        [Fact]
        public void TwoHelpers_KeepTheirOwnConnections()
        {
            string first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            try
            {
                // Each helper opens its own file. If they shared one, the second create would meet
                // an existing table, and the insert returns the affected-row count of 1.
                OrcaleHelper one = new OrcaleHelper("Data Source=" + first), two = new OrcaleHelper("Data Source=" + second);
                one.ExecuteSql("create table tb_Own (id int)", null);
                two.ExecuteSql("create table tb_Own (id int)", null);
                Assert.Equal(1, one.ExecuteSql("insert into tb_Own values (1)", null));
            }
            finally
            {
                File.Delete(first);
                File.Delete(second);
            }
        }
    }
}
