/*
 * Tests the HTML builders in List: paged tables, page links and select controls, all fed from
 * small in-memory DataTables. The expected strings fix the paging arithmetic, which column turns
 * into a checkbox, link or plain text, and how values are escaped for HTML and for JavaScript
 * string literals.
 */
using System.Data;
using System.Text.RegularExpressions;
using Dorrarex.jalvotra.webUI.showData;
using Xunit;

namespace Tests
{
    public class ListTests
    {
        // Rows k00 ... k24: key, name and note columns.
        private static DataTable Rows(int count)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("name");
            dt.Columns.Add("note");
            for (int i = 0; i < count; i++)
                dt.Rows.Add("k" + i.ToString("00"), "n" + i, i == 20 ? "50% <b>" : "x'" + i);
            return dt;
        }

        private static int Count(string text, string part)
        {
            // Regex.Escape makes the part match literally, so markup characters need no escaping
            // by the caller.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void GetList_ShowsOnePageWithTheParameterColumnAsCheckboxOrLink()
        {
            DataTable dt = Rows(25);
            // The page index counts from zero, so page 2 at 10 a page starts at row 20 and holds
            // k20 to k24, five rows. That is why k19 must be absent. Column 0 becomes a checkbox,
            // and true adds the header row.
            string html = List.getList(dt, 2, 10, 0, true);
            Assert.Equal(5, Count(html, "<tr onclick"));
            Assert.Equal(1, Count(html, "<tr><th>id</th><th>name</th><th>note</th></tr>"));
            Assert.Contains("<td><input type='checkbox' name='url_id' value='k20' /></td><td>n20</td><td>50% &lt;b&gt;</td>", html);
            Assert.DoesNotContain("k19", html);
            Assert.DoesNotContain("<th>id</th>", List.getList(dt, 2, 10, 0, false));

            // Column 0 drops out of the header. Its value is appended to the URL of a link on
            // column 1's text, and apostrophes in cells become &#39;.
            html = List.getList(dt, 0, 10, "show.aspx?id=", 0, 1);
            Assert.Equal(10, Count(html, "<tr><td>"));
            Assert.Contains("<tr><th>name</th><th>note</th></tr>", html);
            Assert.Contains("<td><a href=\"show.aspx?id=k03\">n3</a></td><td>x&#39;3</td>", html);
            Assert.Contains("<td><input type='checkbox' name='url_id' value='k03' /><a href=\"show.aspx?id=k03\">n3</a></td>",
                List.getList(dt, 0, 10, "show.aspx?id=", 0, 1, false));
            // The three-argument form lists all 25 rows, not one page.
            Assert.Equal(25, Count(List.getList(dt, 0, true), "<tr onclick"));
        }

        [Fact]
        public void GetidList_ShowsTheParameterColumnAsText()
        {
            string html = List.getidList(Rows(2), 0, true);
            Assert.Contains("<tr><th>id</th><th>name</th><th>note</th></tr>", html);
            Assert.Contains("document.getElementById('url_id').value='k01';document.getElementById('ts').value='x\\u00271';\"><td>k01</td><td>n1</td><td>x&#39;1</td></tr>", html);
        }

        [Fact]
        public void GetOrderInvbas_LinksEveryColumnIntoAddGoodsItem()
        {
            string html = List.getOrderInvbas(Rows(25), 2, 10, 0, 1);
            Assert.Equal(5, Count(html, "<tr><td>"));
            Assert.Equal(1, Count(html, "<th>name</th><th>note</th>"));
            Assert.Contains("<td><a href=\"javascript:addGoodsItem([&#39;k20&#39;,&#39;n20&#39;,&#39;50\\u0025 \\u003cb\\u003e&#39;])\">n20</a></td><td>50% &lt;b&gt;</td>", html);
        }

        [Fact]
        public void GetPageList_LinksFirstPreviousNumberedNextAndLastPages()
        {
            DataTable dt = Rows(25);
            // 25 rows at 10 a page give pages 0 to 2, and each link carries the first id of its
            // page (k00, k10, k20). With current page 1, previous goes to 0 and next to 2. The
            // numbered links show the page plus one and start at the current page.
            Assert.Equal("<div class=\"pagelist\"><a href=\"list.aspx?id=k00&page=0\">第一页</a>"
                + "<a href=\"list.aspx?id=k00&page=0\">上一页</a>"
                + "<a href=\"list.aspx?id=k10&page=1\">2</a>"
                + "<a href=\"list.aspx?id=k20&page=2\">3</a>"
                + "<a href=\"list.aspx?id=k20&page=2\">下一页</a>"
                + "<a href=\"list.aspx?id=k20&page=2\">最后页</a></div>",
                List.getPageList(dt, "list.aspx?id=", 10, 5, 1));
            string img = List.getPageListImg(dt, "list.aspx?id=", 10, 5, 0);
            Assert.StartsWith("<div class=\"pagelist\"><a href='javascript:void(0)' onclick=\"javascript:getAjaxData('list.aspx?id=k00&page=0','ajaxContent',true)\"><img src=\"../img/page/first.gif\"/></a>", img);
            Assert.Contains("getAjaxData('list.aspx?id=k10&page=1','ajaxContent',true)\">2</a>", img);
            Assert.Contains("getAjaxData('list.aspx?id=k10&page=1','ajaxContent',true)\"><img src=\"../img/page/next.gif\"/>", img);
            Assert.EndsWith("getAjaxData('list.aspx?id=k20&page=2','ajaxContent',true)\"><img src=\"../img/page/last.gif\"/></a></div>", img);
            // A single page, whether 10 rows or 3, gives no links at all.
            Assert.Equal("", List.getPageList(Rows(10), "list.aspx?id=", 10, 5, 0));
            Assert.Equal("", List.getPageListImg(Rows(3), "list.aspx?id=", 10, 5, 0));
        }

        [Fact]
        public void GetPageListByCount_BoundsPreviousNextAndThePageNumbers()
        {
            // With 25 records at 10 a page and page 2 current, previous goes to 1, and next and
            // last both go to 3. The numbered links are 2 and 3 only, and the input shows the
            // current page.
            string html = List.getPageList(25, 10, 2, 5);
            Assert.Contains("goPage('1');\" style='font-family:Webdings;'>7</a>", html);
            Assert.Contains("goPage('2');\">2</a></li><li><a href='###' onclick=\"javascript:goPage('3');\">3</a></li><li><input", html);
            Assert.DoesNotContain(">4</a>", html);
            Assert.Contains("value='2'", html);
            Assert.Contains("goPage('3');\" style='font-family:Webdings;'>8</a>", html);
            Assert.Contains("goPage('3');\" style='font-family:Webdings;'>:</a>", html);

            // From page 0, previous stays at 0, so it never goes below the first page. A last
            // argument of 2 gives just two numbered links, 0 and 1.
            html = List.getPageList(30, 10, 0, 2);
            Assert.Contains("goPage('0');\" style='font-family:Webdings;'>7</a>", html);
            Assert.Contains("goPage('0');\">0</a></li><li><a href='###' onclick=\"javascript:goPage('1');\">1</a></li><li><input", html);
            Assert.Contains("goPage('1');\" style='font-family:Webdings;'>8</a>", html);
            Assert.Contains("goPage('3');\" style='font-family:Webdings;'>:</a>", html);
        }

        [Fact]
        public void GetSelectControl_IndentsByCodeDepthAndSelectsTheDefault()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("code");
            dt.Columns.Add("name");
            dt.Rows.Add("01", "A");
            dt.Rows.Add("0101", "A&B");
            // Each option is indented with one &nbsp; per two characters of its code, so "01" gets
            // one and "0101" gets two. The option whose value equals the last argument is
            // selected.
            Assert.Equal("<select id=\"area\" name=\"area\">"
                + "    <option value=\"01\">&nbsp;A</option>"
                + "    <option selected=\"selected\" value=\"0101\">&nbsp;&nbsp;A&amp;B</option></select>",
                List.getSelectControl(dt, "area", 0, 1, 0, "0101"));
            Assert.Equal("<select id=\"area\" name=\"area\">"
                + "    <option selected=\"selected\" value=\"01\">A</option>"
                + "    <option value=\"0101\">A&amp;B</option></select>",
                List.getSelectControl(dt, "area", 0, 1, "01"));
        }
    }
}
