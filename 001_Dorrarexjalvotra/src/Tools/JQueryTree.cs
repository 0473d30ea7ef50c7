using System;
using System.Data;
using System.Data.OleDb;
using System.Security.AccessControl;
using System.Security.Principal;


namespace Dorrarex.jalvotra.Tools
{
	//递归方式 根据DataTable 表中的记录 输出这个表的树节点操作菜单树文件
	//能输出 lm root1 lm_child_1 lm_child_grandchild
	/// <summary>
	///JQueryTree 使用JQuerytree中的方式 javascript+html 生成树列表的类
	///主要依据系统中表tb_programlog中的记录 生成该表的html数据 目的是直接能给前台JQuerytree树模型
	///所调用 是本类的动态操作菜单 的版本之一。
	/// </summary>
	public class JQueryTree
	{
		#region 用递归方式，依次读出数据集中的每行的编号，并依次输出其html元素代码
		/// <summary>
		/// 将一个含有树性质{根节点-子节点-孙节点-重孙节点} 的记录集
		/// 生成这个记录集的树型描述html文本 
		/// </summary>
		/// <param name="dt">含有树性质的记录集</param>
		/// <param name="row">起始行标</param>
		/// <returns></returns>
		public static string JQtree(DataTable dt, int row)
		{
			// Rows must be ordered so that each child follows its parent. The id in column 0 grows
			// by two characters per level and contains the parent's id; column 1 is the text. Ids
			// 01, 0101, 010101, 02 nest 0101 and 010101 in new <ul> elements, then close two
			// levels before 02. An empty table returns only "</ul></li>".
			string returnHTML = string.Empty;
			//依次读出数据集中的每行的编号,根据构造如下类似html文本元素 将每一行的主键、菜单名等拼接到html
			//文本中
			//<ul>
			//<li id="root1">
			//<span>root1</span>
			//<ul>
			//<li id="child_1">
			//<span>lm_child_1</span>
			//<ul>
			//<li id="grandchild">
			//<span>lm_add_Grandchild</span>
			//</li>
			//</ul>
			//</li>
			//</ul>
			//</li>
			//</ul>
			for (int i = row; i < dt.Rows.Count; i++)
			{
				//递归头元素代码
				if (i == 0)
				{
					// Only table row 0 opens without a leading tag. Starting at a row above 0
					// compares the first row with the row before it.
					returnHTML += "<li id='" + dt.Rows[i][0].ToString().Trim() + "'><span type='0'>" + dt.Rows[i][1].ToString().Trim() + "</span>\r\n";
				}
				else
				{
					//当前行是上一行的子节点时 输出<ul><li id='0001'><span>root1</span>
					if (dt.Rows[i - 1][0].ToString().Trim().Length < dt.Rows[i][0].ToString().Trim().Length && dt.Rows[i][0].ToString().Trim().Replace(dt.Rows[i - 1][0].ToString().Trim(), "").Length < dt.Rows[i][0].ToString().Trim().Length)
					{
						returnHTML += "<ul><li id='" + dt.Rows[i][0].ToString().Trim() + "'><span type='0'>" + dt.Rows[i][1].ToString().Trim() + "</span>\r\n";
					}
					//判读数据集的主键长度如果相同则生成</li><li id='..'><span>..</span>\r\n
					else if (dt.Rows[i - 1][0].ToString().Trim().Length == dt.Rows[i][0].ToString().Trim().Length)
					{
						returnHTML += "</li><li id='" + dt.Rows[i][0].ToString().Trim() + "'><span type='0'>" + dt.Rows[i][1].ToString().Trim() + "</span>\r\n";
					}
					//判读主键长度 输出</ul>元素
					else if (dt.Rows[i - 1][0].ToString().Trim().Length - 2 == dt.Rows[i][0].ToString().Trim().Length && dt.Rows[i][0].ToString().Trim().Replace(dt.Rows[i - 1][0].ToString().Trim(), "").Length < dt.Rows[i][0].ToString().Trim().Length)
					{
						returnHTML += "</li></ul><li id='" + dt.Rows[i][0].ToString().Trim() + "'><span type='0'>" + dt.Rows[i][1].ToString().Trim() + "</span>\r\n";
					}
					//其它情况时 按上一行与当前行主键长度之差 每两位关闭一层</li></ul>
					else
					{
						// Closes one level for every two characters of id length lost. Going from
						// 010101 to 02 closes (6-2)/2 = 2 levels.
						for (int ii = 0; ii < (dt.Rows[i - 1][0].ToString().Trim().Length - dt.Rows[i][0].ToString().Trim().Length) / 2; ii++)
						{
							returnHTML += "</li></ul>\r\n";
						}
						returnHTML += "<li id='" + dt.Rows[i][0].ToString().Trim() + "'><span type='0'>" + dt.Rows[i][1].ToString().Trim() + "</span>\r\n";
					}
				}
				//最后一行时 叠加一个</li>元素到返回值
				if (i == dt.Rows.Count - 1)
				{
					returnHTML += "</li>\r\n";
				}
			}
			//数据集循环完毕后 叠加输出：</ul></li>
			return returnHTML + "</ul></li>";
		}
		#endregion
	}
}
