using System;
using System.Data;
using System.IO;
using Dorrarex.jalvotra.Factory;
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
                Assert.Equal("", eng.visitBLL("create table tb_Goods (id int, name text);insert into tb_Goods values (1, '甲');"
                    + "insert into tb_Goods values (2, '乙');select id, name from tb_Goods order by id;", "Orcale", conn, 0, 20));
                DataTable table = eng.Ds.Tables["table"];
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("乙", table.Rows[1]["name"]);

                // A failing statement rolls the whole transaction back, and Ds keeps the last result.
                Assert.Equal("", eng.visitBLL("insert into tb_Goods values (3, '丙');insert into nowhere values (1);select id from tb_Goods;", "Orcale", conn, 0, 20));
                Assert.Same(table, eng.Ds.Tables["table"]);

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
    }
}
