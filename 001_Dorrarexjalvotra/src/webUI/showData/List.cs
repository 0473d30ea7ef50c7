/*
 * Turns DataTable contents into HTML fragments: paged and unpaged tables, select lists, and pager
 * bars whose links call client-side functions. Cell values pass through the three private encoders
 * before being concatenated, while column names, url prefixes and control names go in as given.
 * Paged methods take a zero-based page and a page size and render rows from page*pageSize to that
 * page's end. The DataTable pagers build each link from the first column of a page's first row
 * plus "&page=n". The markup calls page functions such as setBgColor, addGoodsItem, getAjaxData
 * and goPage, and the row handlers write into elements with ids url_id and ts.
 */
using System;
using System.Data;
using System.Web;

namespace Dorrarex.jalvotra.webUI.showData
{
	/// <summary>
	/// 显示DataTable样式
	/// </summary>
	public class List
	{
		/// <summary>
		/// Calls ToString on the value, so a null value throws NullReferenceException while DBNull
		/// becomes an empty string.
		/// </summary>
		private static string htmlText(object value)
		{
			return HttpUtility.HtmlEncode(value.ToString());
		}

		private static string htmlAttr(object value)
		{
			return HttpUtility.HtmlAttributeEncode(value.ToString());
		}

		/// <summary>
		/// JS-escapes first and HTML-attribute-encodes second, because the browser decodes
		/// attribute entities before the resulting JS string literal is run.
		/// </summary>
		private static string jsAttr(object value)
		{
			return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(value.ToString()));
		}

		#region old
		/// <summary>
		/// Renders one page of rows; the herfColumn cell links to a javascript: call of
		/// addGoodsItem with every column of the row as a string array, and paramColumn is left out
		/// of both header and body.
		/// </summary>
		public static string getOrderInvbas(DataTable dt, int page, int pageSize, int paramColumn, int herfColumn)
		{

			string strTable = string.Empty;
			string body = string.Empty;
			string ths = string.Empty;
			string js = string.Empty;
			// Rows on this page: 23 rows, pageSize 10, page 2 gives 23-20=3; page 1 gives 13>10 so
			// 10. A page past the end gives a negative count, so no rows are rendered.
			int bodyCount = dt.Rows.Count - page * pageSize > pageSize ? pageSize : dt.Rows.Count - page * pageSize;
			strTable += "<div class=\"Div_datalist\"><table class=\"datalist\">";
			for (int i = page * pageSize; i < page * pageSize + bodyCount; i++)
			{
				// The header row is rebuilt for every data row and only the last one is kept; with
				// no rows on the page the table has no header.
				ths = "";
				js = "javascript:addGoodsItem([";
				body += "<tr>";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					if (j == dt.Columns.Count - 1)
					{
						js += "'" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()).Replace("%", "\\u0025") + "'])";
					}
					else
					{
						js += "'" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()).Replace("%", "\\u0025") + "',";
					}
				}
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					if (j != paramColumn)
					{
						if (j == herfColumn)
						{
							body += "<td><a href=\"" + htmlAttr(js) + "\">" + htmlText(dt.Rows[i][herfColumn]) + "</a></td>";
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
						else
						{
							body += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
					}
				}
				ths += "</tr>";
				body += "</tr>";
			}
			strTable = strTable + ths + body;
			
			strTable += "</table></div>";
			return strTable;
		}

		/// <summary>
		/// The url is followed directly by a row value, so it should end where that value belongs
		/// in the query, e.g. with "id=".
		/// </summary>
		public static string getPageList(DataTable dt, string url, int pageSize, int showPages, int nowPage)
		{
			string pageList = string.Empty;
			string fristPage = string.Empty;//第一页
			string prevPage = string.Empty;//上一页
			string pagation = string.Empty;//页数显示数量
			string nextPage = string.Empty;//下一页
			string endPage = string.Empty;//最后一页
			int pagecount, fristpg, prevpg, nextpg, endpg, nowstp, pgnum;
			if (dt.Rows.Count == 0) return string.Empty;
			// No pager is produced when all rows fit on a single page.
			if (dt.Rows.Count <= pageSize) return string.Empty;
			// Ceiling of rows over pageSize: 23 rows with size 10 gives 2.3 > 2, so 3 pages; 20
			// rows gives 2.0, not greater, so 2.
			pagecount = Convert.ToDouble(dt.Rows.Count) / Convert.ToDouble(pageSize) > Convert.ToDouble(dt.Rows.Count / pageSize) ? dt.Rows.Count / pageSize + 1 : dt.Rows.Count / pageSize;
			fristpg = 0;
			// Row index of the previous page's first row, clamped at 0: nowPage 0 gives -10, so 0.
			prevpg = (nowPage - 1) * pageSize > -1 ? (nowPage - 1) * pageSize : 0;
			// Row index of the next page's first row, clamped to the last page: pagecount 3,
			// nowPage 2 gives 30 > 20, so 20.
			nextpg = (nowPage + 1) * pageSize > (pagecount - 1) * pageSize ? (pagecount - 1) * pageSize : (nowPage + 1) * pageSize;
			endpg = (pagecount - 1) * pageSize;
			// The shown page numbers start at nowPage: pgnum of them, at most showPages.
			pgnum = pagecount - nowPage < showPages ?pagecount - nowPage : showPages;

			fristPage = "<div class=\"pagelist\"><a href=\"" + url + htmlAttr(dt.Rows[fristpg][0]) + "&page=0\">" + "第一页" + "</a>";
			prevPage = "<a href=\"" + url + htmlAttr(dt.Rows[prevpg][0]) + "&page=" + (prevpg / pageSize).ToString() + "\">" + "上一页" + "</a>";
			// Example: pagecount 5, nowPage 3, showPages 4 gives pgnum 2, so links for pages 3 and
			// 4 labelled "4" and "5"; nowstp stays below pagecount, so the row index is in range.
			for (nowstp = nowPage; nowstp < pgnum + nowPage; nowstp++)
			{
				pagation += "<a href=\"" + url + htmlAttr(dt.Rows[nowstp * pageSize][0]) + "&page=" + nowstp.ToString() + "\">" + (nowstp + 1).ToString() + "</a>";

			}
			nextPage = "<a href=\"" + url + htmlAttr(dt.Rows[nextpg][0]) + "&page=" + (nextpg / pageSize).ToString() + "\">" + "下一页" + "</a>";
			endPage = "<a href=\"" + url + htmlAttr(dt.Rows[endpg][0]) + "&page=" + (pagecount - 1).ToString() + "\">" + "最后页" + "</a></div>";
			pageList = fristPage + prevPage + pagation + nextPage + endPage;
			return pageList;

		}

		/// <summary>
		/// Same page arithmetic as getPageList, but each link runs getAjaxData with the built url,
		/// 'ajaxContent' and true, and first, previous, next and last are image buttons.
		/// </summary>
		public static string getPageListImg(DataTable dt, string url, int pageSize, int showPages, int nowPage)
		{
			string pageList = string.Empty;
			string fristPage = string.Empty;//第一页
			string prevPage = string.Empty;//上一页
			string pagation = string.Empty;//页数显示数量
			string nextPage = string.Empty;//下一页
			string endPage = string.Empty;//最后一页
			int pagecount, fristpg, prevpg, nextpg, endpg, nowstp, pgnum;
			if (dt.Rows.Count == 0) return string.Empty;
			if (dt.Rows.Count <= pageSize) return string.Empty;
			pagecount = Convert.ToDouble(dt.Rows.Count) / Convert.ToDouble(pageSize) > Convert.ToDouble(dt.Rows.Count / pageSize) ? dt.Rows.Count / pageSize + 1 : dt.Rows.Count / pageSize;
			fristpg = 0;
			prevpg = (nowPage - 1) * pageSize > -1 ? (nowPage - 1) * pageSize : 0;
			nextpg = (nowPage + 1) * pageSize > (pagecount - 1) * pageSize ? (pagecount - 1) * pageSize : (nowPage + 1) * pageSize;
			endpg = (pagecount - 1) * pageSize;
			pgnum = pagecount - nowPage < showPages ? pagecount - nowPage : showPages;
			// Row values go through jsAttr because they land inside a single-quoted JS string
			// within the onclick attribute; url is inserted unencoded.
			fristPage = "<div class=\"pagelist\"><a href='javascript:void(0)' onclick=\"javascript:getAjaxData('" + url + jsAttr(dt.Rows[fristpg][0]) + "&page=0','ajaxContent',true)\"><img src=\"../img/page/first.gif\"/></a>&nbsp;";
			prevPage = "<a href='javascript:void(0)' onclick=\"javascript:getAjaxData('" + url + jsAttr(dt.Rows[prevpg][0]) + "&page=" + (prevpg / pageSize).ToString() + "','ajaxContent',true)\"><img src=\"../img/page/prev.gif\"/></a>&nbsp;";
			for (nowstp = nowPage; nowstp < pgnum + nowPage; nowstp++)
			{
				pagation +=  "<a href='javascript:void(0)' onclick=\"javascript:getAjaxData('" + url + jsAttr(dt.Rows[nowstp * pageSize][0]) + "&page=" + nowstp.ToString() + "','ajaxContent',true)\">" + (nowstp + 1).ToString() + "</a>";
			}
			nextPage = "<a href='javascript:void(0)' onclick=\"javascript:getAjaxData('" + url + jsAttr(dt.Rows[nextpg][0]) + "&page=" + (nextpg / pageSize).ToString() + "','ajaxContent',true)\"><img src=\"../img/page/next.gif\"/></a>&nbsp;";
			endPage = "<a href='javascript:void(0)' onclick=\"javascript:getAjaxData('" + url + jsAttr(dt.Rows[endpg][0]) + "&page=" + (pagecount - 1).ToString() + "','ajaxContent',true)\"><img src=\"../img/page/last.gif\"/></a></div>";
			pageList = fristPage + prevPage + pagation + nextPage + endPage;
			return pageList;
		}
		#endregion

		#region 显示List以及HTML方法
		/// <summary>
		/// 表格选择项
		/// </summary>
		/// <param name="dt">要显示的表格名称</param>
		/// <param name="paramColum">值 0,1 ...</param>
		/// <param name="showParamColum">是否显示该列</param>
		/// <returns></returns>
		public static string getList(DataTable dt, int page, int pageSize, int paramColum, bool showParamColum)
		{
			string strTable = string.Empty;
			string ths = string.Empty;
			string strBody = string.Empty;
			int bodyCount = dt.Rows.Count - page*pageSize > pageSize ? pageSize : dt.Rows.Count - page*pageSize;
			strTable += "<div class=\"Div_datalist\"><table  id=\"datalist\" class=\"datalist\">";
			for (int i = page*pageSize; i < page*pageSize + bodyCount; i++)
			{
				ths = "";
				strBody += "<tr onclick=\"javascript:setBgColor(this);document.getElementById('url_id').value='" + jsAttr(dt.Rows[i][paramColum]) + "';document.getElementById('ts').value='" + jsAttr(dt.Rows[i][dt.Columns.Count - 1]) + "';\">";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					//如果是参数列就显示可选择的RadioButton[允许多选],选择[Radio.length1,Radio[0...30],显示参数列]
					if (j == paramColum)
					{
						// When showParamColum is false the parameter column is dropped from both
						// header and body, yet its value still reaches the row click handler.
						if (showParamColum)
						{
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
							strBody += "<td><input type='checkbox' name='url_id' value='" + htmlAttr(dt.Rows[i][j]) + "' /></td>";
						}
					}
					else
					{
						ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						strBody += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
					}
				}
				strBody += "</tr>";
				ths += "</tr>";
			}
			strTable = strTable + ths + strBody;

			strTable += "</table></div>";
			return strTable;
		}

		/// <summary>
		/// paramColumn never gets a cell of its own; its value completes the url of the herfColumn
		/// link. If herfColumn equals paramColumn, the parameter branch wins and no link is
		/// rendered.
		/// </summary>
		public static string getList(DataTable dt, int page, int pageSize, string url, int paramColumn, int herfColumn, bool ishref)
		{

			string strTable = string.Empty;
			string ths = string.Empty;
			string strBody = string.Empty;
			int bodyCount = dt.Rows.Count - page * pageSize > pageSize ? pageSize : dt.Rows.Count - page * pageSize;
			strTable += "<div class=\"Div_datalist\"><table  id=\"datalist\" class=\"datalist\">";
			for (int i = page * pageSize; i < page * pageSize + bodyCount; i++)
			{
				ths = "";
				strBody += "<tr>";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					if (j == paramColumn)
					{
					}
					else
					{
						if (j == herfColumn)
						{
							if (ishref)
							{
								strBody += "<td><a href=\"" + url + htmlAttr(dt.Rows[i][paramColumn]) + "\">" + htmlText(dt.Rows[i][herfColumn]) + "</a></td>";
							}
							else
							{
								// Without ishref, a checkbox named url_id holding the parameter
								// value precedes the link in the same cell.
								strBody += "<td><input type='checkbox' name='url_id' value='" + htmlAttr(dt.Rows[i][paramColumn]) + "' /><a href=\"" + url + htmlAttr(dt.Rows[i][paramColumn]) + "\">" + htmlText(dt.Rows[i][herfColumn]) + "</a></td>";
							}
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
						else
						{
							strBody += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
					}
				}
				ths += "</tr>";
				strBody += "</tr>";
			}
			strTable = strTable + ths + strBody;

			strTable += "</table></div>";
			return strTable;
		
		}
		/// <summary>
		/// Produces the same markup as the ishref overload called with ishref true.
		/// </summary>
		public static string getList(DataTable dt, int page, int pageSize, string url, int paramColumn, int herfColumn)
		{
			string strTable = string.Empty;
			string ths = string.Empty;
			string strBody = string.Empty;
			int bodyCount = dt.Rows.Count - page * pageSize > pageSize ? pageSize : dt.Rows.Count - page * pageSize;
			strTable += "<div class=\"Div_datalist\"><table  id=\"datalist\" class=\"datalist\">";
			for (int i = page * pageSize; i < page * pageSize + bodyCount; i++)
			{
				ths = "";
				strBody += "<tr>";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					if (j == paramColumn)
					{
					}
					else
					{
						if (j == herfColumn)
						{
							strBody += "<td><a href=\"" + url + htmlAttr(dt.Rows[i][paramColumn]) + "\">" + htmlText(dt.Rows[i][herfColumn]) + "</a></td>";
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
						else
						{
							strBody += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						}
					}
				}
				ths += "</tr>";
				strBody += "</tr>";
			}
			strTable = strTable + ths + strBody;

			strTable += "</table></div>";
			return strTable;
		}

		/// <summary>
		/// 显示参数值列[存储过程DataTable返回值列]
		/// </summary>
		/// <param name="dt">要显示的表格名称</param>
		/// <param name="paramColum">值 0, 1 ...</param>
		/// <param name="showParamColum">是否显示该列</param>
		/// <returns></returns>
		public static string getList(DataTable dt, int paramColum, bool showParamColum)
		{
			string strTable = string.Empty;
			string body = string.Empty;
			string ths = string.Empty;
			strTable += "<div class=\"Div_datalist\"><table  id=\"datalist\" class=\"datalist\">";
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				ths = "";
				body += "<tr onclick=\"javascript:setBgColor(this);document.getElementById('url_id').value='" + jsAttr(dt.Rows[i][paramColum]) + "';document.getElementById('ts').value='" + jsAttr(dt.Rows[i][dt.Columns.Count - 1]) + "';\">";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					//如果是参数列就显示可选择的RadioButton[允许多选],选择[Radio.length1,Radio[0...30],显示参数列]
					if (j == paramColum)
					{
						if (showParamColum)
						{
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
							body += "<td><input type='checkbox' name='url_id' value='" + htmlAttr(dt.Rows[i][j]) + "' /></td>";
						}
					}
					else
					{
						ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						body += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
					}
				}
				body += "</tr>";
				ths += "</tr>";
			}
			strTable = strTable + ths + body;

			strTable += "</table></div>";
			return strTable;
		}

		/// <summary>
		/// 显示参数值列[存储过程DataTable返回值列]
		/// </summary>
		/// <param name="dt">要显示的表格名称</param>
		/// <param name="paramColum">值 0,1 ...</param>
		/// <param name="showParamColum">是否显示该列</param>
		/// <returns></returns>
		public static string getidList(DataTable dt, int paramColum, bool showParamColum)
		{
			string strTable = string.Empty;
			string body = string.Empty;
			string ths = string.Empty;
			strTable += "<div class=\"Div_datalist\"><table  id=\"datalist\" class=\"datalist\">";
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				ths = "";
				body += "<tr onclick=\"javascript:setBgColor(this);document.getElementById('url_id').value='" + jsAttr(dt.Rows[i][paramColum]) + "';document.getElementById('ts').value='" + jsAttr(dt.Rows[i][dt.Columns.Count - 1]) + "';\">";
				ths += "<tr>";
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					if (j == paramColum)
					{
						if (showParamColum)
						{
							ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
							body += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
						}
					}
					else
					{
						ths += "<th>" + dt.Columns[j].ColumnName + "</th>";
						body += "<td>" + htmlText(dt.Rows[i][j]) + "</td>";
					}
				}
				body += "</tr>";
				ths += "</tr>";
			}
			strTable = strTable + ths + body;

			strTable += "</table></div>";
			return strTable;
		}
		/// <summary>
		/// 生成生成下拉列表的Html[没有area]
		/// </summary>
		/// <param name="dt">数据来源</param>
		/// <param name="controlname">控件name和ID</param>
		/// <param name="valueColumn">value值[findid]</param>
		/// <param name="textColumn">显示列[字节名]</param>
		/// <param name="deepColumn">深度[level]</param>
		/// <param name="defaultvalue">缺省值[findid]</param>
		/// <returns>返回值</returns>
		public static string getSelectControl(DataTable dt, string controlname, int valueColumn, int textColumn, int deepColumn, string defaultvalue)
		{
			string strSelect = string.Empty;
			string stars = string.Empty;
			int deep = 0;
			//1生成Select的开头
			strSelect += "<select id=\"" + controlname + "\" name=\"" + controlname + "\">";

			for (int j = 0; j < dt.Rows.Count; j++)
			{
				// Indentation is one &nbsp; for every two characters in the depth column. For
				// example, a code "0102" gives 2 spaces. An odd length rounds down.
				deep = dt.Rows[j][deepColumn].ToString().Length / 2;
				for (int i = 0; i < deep; i++)
				{
					stars += "&nbsp;";
				}
				if (dt.Rows[j][valueColumn].ToString() == defaultvalue)
				{
					strSelect += "    <option selected=\"selected\" value=\"" + htmlAttr(dt.Rows[j][valueColumn]) + "\">" + stars + htmlText(dt.Rows[j][textColumn]) + "</option>";
				}
				else
				{
					strSelect += "    <option value=\"" + htmlAttr(dt.Rows[j][valueColumn]) + "\">" + stars + htmlText(dt.Rows[j][textColumn]) + "</option>";
				}
				// The indentation is reset so it does not carry over into the next option.
				stars = "";
			}
			strSelect += "</select>";
			return strSelect;

		}

		/// <summary>
		/// 生成生成下拉列表的Html[有area]
		/// </summary>
		/// <param name="dt">数据来源</param>
		/// <param name="controlname">控件name和ID</param>
		/// <param name="valueColumn">value值[findid]</param>
		/// <param name="textColumn">显示列[字节名]</param>
		/// <param name="defaultvalue">缺省值[findid]</param>
		/// <returns>返回值</returns>
		public static string getSelectControl(DataTable dt, string controlname, int valueColumn, int textColumn, string defaultvalue)
		{
			string strSelect = string.Empty;
			//1生成Select的开头
			strSelect += "<select id=\"" + controlname + "\" name=\"" + controlname + "\">";

			for (int j = 0; j < dt.Rows.Count; j++)
			{
				if (dt.Rows[j][valueColumn].ToString() == defaultvalue)
				{
					strSelect += "    <option selected=\"selected\" value=\"" + htmlAttr(dt.Rows[j][valueColumn]) + "\">" + htmlText(dt.Rows[j][textColumn]) + "</option>";
				}
				else
				{
					strSelect += "    <option value=\"" + htmlAttr(dt.Rows[j][valueColumn]) + "\">" + htmlText(dt.Rows[j][textColumn]) + "</option>";
				}
			}
			strSelect += "</select>";
			return strSelect;

		}
		#endregion
    #region 获取分页
    /// <summary>
    /// 获取分页
    /// </summary>
    /// <param name="count">总数</param>
    /// <param name="pagesize">显示条数</param>
    /// <param name="pageIndex">当前页码</param>
    /// <param name="groupCount">显示多少个页码如:1,2,3,4,5显示5个页码</param>
    /// <returns>String型分页内容</returns>
    public static string getPageList(int count,int pagesize,int pageIndex,int groupCount)
    {
        string returnString = string.Empty;
        int tcount = count;
        int cgroup = groupCount;

        int prev = 0;
        int next = 0;
        int pagecount = 0;


        // Previous page is pageIndex-1 from 1 upward: pageIndex 1 gives 0; pageIndex 0 stays 0.
        if (pageIndex >= 1)
        {
            prev = pageIndex - 1;
        }
        else
        {
            prev = pageIndex ;
        }

        // Ceiling page count; a pagesize of 0 throws DivideByZeroException. With a remainder,
        // tcount gains one pagesize so that tcount/pagesize equals pagecount: count 23, pagesize
        // 10 gives pagecount 3 and tcount 33.
        if (count % pagesize > 0)
        {
            pagecount = count / pagesize + 1;
            tcount = count + pagesize;
        }
        else
        {
            pagecount = count / pagesize;
        }

        // The next page is clamped to pagecount, so on the last page next equals pageIndex.
        if (pageIndex + 1 <= pagecount)
        {
            next = pageIndex + 1;
        }
        else
        {
            next = pagecount;
        }

        // Limits the numbered links to pageIndex through pagecount: pagecount 3, pageIndex 2,
        // groupCount 5 gives cgroup 2, showing 2 and 3. A pageIndex beyond pagecount+1 makes
        // cgroup negative, and no numbers are shown.
        if (groupCount > tcount / pagesize - pageIndex + 1)
            cgroup = tcount / pagesize - pageIndex + 1;



        returnString += "<div class='jalvotraPageList'>";
        returnString += "<ul>";
        returnString += "<li><a href='###' onclick=\"javascript:goPage('1');\" style='font-family:Webdings;'>9</a></li>";
        returnString += "<li><a href='###' onclick=\"javascript:goPage('" + prev.ToString() + "');\" style='font-family:Webdings;'>7</a></li>";
   
        for (int i = 0; i < cgroup; i++)
        {
            // Page numbers shown and passed to goPage begin at pageIndex itself, which the input
            // box below shows too.
            returnString += "<li><a href='###' onclick=\"javascript:goPage('" + (pageIndex + i ) + "');\">" + (pageIndex + i ) + "</a></li>";
        }

        // The box starts at pageIndex; GO passes whatever text it then holds straight to goPage.
        returnString += "<li><input type='text' id='jalvotraPageListInput' value='" + pageIndex + "' style='width:20px;'  onfocus='this.select()'/></li>";
        returnString += "<li><a href='###' onclick=\"javascript:goPage(document.getElementById('jalvotraPageListInput').value);\">GO</a></li>";
        returnString += "<li><a href='###' onclick=\"javascript:goPage('" + next.ToString() + "');\" style='font-family:Webdings;'>8</a></li>";
        returnString += "<li><a href='###' onclick=\"javascript:goPage('" + pagecount + "');\" style='font-family:Webdings;'>:</a></li>";
        returnString += "</ul>";
        returnString += "</div>";

        return returnString;
    }
    #endregion
	}
}
