/*
 * Builds SQL text and a matching parameter list from table names, operation codes and string
 * arrays, and exposes both through IDBControl. Each visitDB call goes to a getSQL overload, which
 * picks getInsert, getDelete, getUpdate or getSelect by operation code. Field values become @p
 * parameters through addParameter. WHERE conditions and raw statements are copied into the text as
 * given. The statement text is kept in returnResults and the parameters in returnParameters, so a
 * caller reads ReturnResults and ReturnParameters after a visitDB call that returned true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Dorrarex.jalvotra.DAL
{
	/// <summary>
	///返回sql代码的类 能根据各种参数及模式 返回相应的sql语句 用于对接数据访问模块后对数据库的访问操作
	/// 涉及数据库 增删改查操作。
	/// </summary>
	class SqlControl:IDBControl
	{
		private bool getSQL(string tableName, int controlType, string[] values, string[] items)
		{
			string results = string.Empty;  //定义变量用于存储最终的sql结果
			string sqlstr = string.Empty;   //定义存储过程的临时变量
			// Operation codes: 0 is insert, 1 is delete, 2 is update and 3 is select. Any other
			// code returns false without building anything.
			switch (controlType)
			{
				case 0:
					//列如拼装：insert into tb_Test (Description,Title) values('数据集成插件平台——系统管理模块介绍','ddfd');
					sqlstr = getInsert(tableName, values, items);
					// Each builder returns an empty string when it has nothing to build, and that
					// is turned into false here. On every false path returnResults keeps whatever
					// an earlier call stored.
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;
				case 1:
					//列如拼装：delete tb_manager where ManagerId='0001';
					sqlstr = getDelete(tableName, values);
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;
				case 2:
					//列如拼装 update tb_Test set Description='数据集成插件平台——系统管理模块介绍',Title='dffdfdfdfdd' where AutoID=3
					sqlstr = getUpdate(tableName, values, items);
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;
				case 3:
					//列如拼装:select AutoID as 'AutoID',Title as '标题',Description as '内容详情',CreateDate as '记录时间' 
					//from tb_Test with (nolock) where DataFileld='00000019';
					sqlstr = getSelect(tableName, values, items);
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;

				default:
					return false;
					
			}
			// Only a successful build overwrites returnResults.
			returnResults = results;
			return true;
		}
		/// <summary>
		/// The four arrays are read in parallel by index i, so controlType, values and items must
		/// each have at least tableName.Length entries. Every builder ends its statement with ';',
		/// so the joined result is one batch; for example, an insert followed by a delete gives
		/// "insert ...;delete ...;". The first entry that fails makes the whole call return false.
		/// </summary>
		private bool getSQL(string[] tableName, int[] controlType, string[][] values, string[][] items)
		{
			string results = string.Empty;  //定义变量用于存储最终的sql结果
			string sqlstr = string.Empty;   //定义存储过程的临时变量

			for (int i = 0; i < tableName.Length; i++)
			{
				switch (controlType[i])
				{
					case 0:
						sqlstr = getInsert(tableName[i], values[i], items[i]);
						if (sqlstr.Length > 0)
						{
							results += sqlstr;
						}
						else
						{
							return false;
						}
						break;
					case 1:
						sqlstr = getDelete(tableName[i], values[i]);
						if (sqlstr.Length > 0)
						{
							results += sqlstr;
						}
						else
						{
							return false;
						}
						break;
					case 2:
						sqlstr = getUpdate(tableName[i], values[i], items[i]);
						if (sqlstr.Length > 0)
						{
							results += sqlstr;
						}
						else
						{
							return false;
						}
						break;
					case 3:
						sqlstr = getSelect(tableName[i], values[i], items[i]);
						if (sqlstr.Length > 0)
						{
							results += sqlstr;
						}
						else
						{
							return false;
						}
						break;

					default:
						return false;
					
				}
			}
			returnResults = results;
			return true;
		}
		/// <summary>
		/// Here values is either a complete statement or only a WHERE condition, depending on the
		/// regex test below.
		/// </summary>
		private bool getSQL(string tableName, int controlType, string values)
		{
			string results = string.Empty;  //定义变量用于存储最终的sql结果
			string sqlstr = string.Empty;   //定义存储过程的临时变量

			// The keyword must be the first word, with case ignored and leading spaces allowed. "
			// SELECT * from t" matches and is passed through. "selected=1" does not match, because
			// \b needs a non-word character after the keyword, so it is treated as a condition.
			if (Regex.IsMatch(values, @"^\s*(select|insert|delete|update)\b", RegexOptions.IgnoreCase))
			{
				// getCtrDb hands the statement back unchanged, so the caller's text becomes the
				// result as it is.
				sqlstr = getCtrDb(values);
				if (sqlstr.Length > 0)
				{
					results += sqlstr;
					returnResults = results;
					return true;
				}
				else
				{
					return false;
				}
				
			}
			else
			{
				switch (controlType)
				{
				case 1:
					sqlstr = getDelete(tableName, values);
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;
				case 3:
					sqlstr = getSelect(tableName, values);
					if (sqlstr.Length > 0)
					{
						results += sqlstr;
					}
					else
					{
						return false;
					}
					break;
				// This overload cannot build an update, so code 2 returns false just like an
				// unknown code.
				case 2:
				default:
					return false;
				}
				
				returnResults = results;
				return true;
			}
			
		}
		private string getInsert(string tableName, string[] value,string[]items)
        {
            //定义变量用于存储最终的sql结果
            string results = string.Empty;
            string valuetext = string.Empty;

            // values is sized to items, so surplus entries of value are ignored. If value is
            // shorter, its missing slots stay null, except the last slot, which is set to an empty
            // string.
            string[] values=new string[items.Length];
            //如果参数items 中的成员数量小于参数items，
            values[items.Length-1]=string.Empty;
            // Copies min(value.Length, items.Length) entries.
            for (int j = 0; j < (value.Length > items.Length ? items.Length : value.Length); j++)
            {
				values[j]=value[j];
            }
            //insert into Account(userid,passwd,name,email) values('','','','')
            results = "insert into " + tableName + " with (rowlock) (";
            valuetext = ") values (";
            //循环参数ITEMS的值 最后不等于自增字段的记录叠加放到返回结果中
            for (int i = 0; i < items.Length-1; i++)
            {
                // Null or blank values leave their column out of the insert entirely.
                if ((values[i] != null) && (values[i].Trim().Length > 0))
                {
					// The second token decides whether a column is skipped. An item with no space
					// makes index [1] throw.
					if (items[i].Trim().Split(' ')[1].ToLower() == "autoid")
					{
						continue;
					}
                    results += items[i].Trim().Split(' ')[0].Trim() + ",";
                    valuetext += addParameter(values[i].Trim()) + ",";
                }
                
            }
            //判断最后一个自增量的值是否为空字符串 是则不叠加到返回值上
			if (items[items.Length - 1].Trim().Split(' ')[1].ToLower() != "autoid")
			{
				// The last column is added even when its value is blank, in which case it is bound
				// as an empty-string parameter.
				results += items[items.Length - 1].Trim().Split(' ')[0].Trim();
				valuetext += addParameter(values[items.Length - 1].Trim()) + ");";
			}
			else
			{
				// When the last column is an autoid column, the trailing commas left by the loop
				// are removed before the closing ");" is added.
				results = results.Substring(0, results.Length - 1);
				valuetext = valuetext.Substring(0, valuetext.Length - 1) + ");";
			}
            return results + valuetext;
        }
        /// <summary>
        /// Only the last array element is used. It is the WHERE condition and goes in as written,
        /// which gives "delete T  with   (rowlock)  from T  where cond;". A blank condition returns
        /// an empty string.
        /// </summary>
        private string getDelete(string tableName, string[] values)
        {
            string results = string.Empty;
            if (values[values.Length - 1].Trim().Length > 0)
            {
                //delete Account where userid = '...'
                results = "delete " + tableName + "  with   (rowlock) ";
                results += " from " + tableName + "  where ";
                results += values[values.Length - 1] + ";";
                return results;
            }
            else
            {
                return string.Empty;
            }
            
        }
        /// <summary>
        /// Same output as the array overload, with the whole string used as the condition.
        /// </summary>
        private string getDelete(string tableName, string values)
        {
            string results = string.Empty;
            if (values.Trim().Length > 0)
            {
                //delete Account where userid = '...'
                results = "delete " + tableName + "  with   (rowlock) ";
                results += " from " + tableName + "  where ";
                results += values + ";";
                return results;
            }
            else
            {
                return string.Empty;
            }

        }

        private string getUpdate(string tableName, string[] value, string[] items)
        {
            string results = string.Empty;
            string valuetext = string.Empty;
            //update Account set userid = '...' , passwd = '...'  where userid = '...'
            string[] values = new string[items.Length + 1];
            //将参数value的最后一个成员补到参数items的后面，一起放到数组values中
            values[items.Length] = value[value.Length - 1].Trim().Length > 0 ? value[value.Length - 1] : string.Empty;
            // Items that have no matching value, because value is shorter, and null values both
            // become empty strings, which later makes them skipped.
            for (int i = 0; i < items.Length; i++)
            {
                //遇上参数values的倒数第二个记录
                if (i < value.Length - 1)
                {
                    //如果遇上最后一个记录上的值为空 则赋值一个空字符串过去
                    if (value[i] == null)
                    {
                        values[i] = string.Empty;
                    }
                    else
                    {
                        values[i] = value[i];
                    }
                }
                else
                {
                    values[i] = string.Empty;
                }
            }
            results = "update " + tableName + " with   (rowlock) set ";

            // The last item is handled after this loop so that it gets no trailing comma. Autoid
            // columns and blank values never appear in the SET list.
            for (int i2 = 0; i2 < items.Length-1; i2++)
            {
                if (items[i2].Trim().Split(' ')[1].ToLower() == "autoid")
                {
                    continue;
                }
                else
                {
                    if ((values[i2] != null)&&(values[i2].Trim().Length > 0))
                    {
                        valuetext = valuetext + items[i2].Trim().Split(' ')[0].Trim() + "=" + addParameter(values[i2].Trim()) + ",";
                    }
                }
            }
            // If the last column is skipped and nothing else was collected, there is nothing to
            // update, and the empty string makes getSQL return false.
            if (items[items.Length - 1].Trim().Split(' ')[1].ToLower() != "autoid" && values[items.Length - 1] != null && values[items.Length - 1].Trim().Length > 0)
            {
                valuetext = valuetext + items[items.Length - 1].Trim().Split(' ')[0].Trim() + "="
                    + addParameter(values[items.Length - 1].Trim());
            }
            else if (valuetext.Length == 0)
            {
                //没有要更新的值
                return string.Empty;
            }
            else
            {
                // Otherwise the comma after the last collected column is dropped.
                valuetext = valuetext.Substring(0, valuetext.Length - 1);
            }
            
            results += valuetext;
            results = results + " from " + tableName;
            // values[values.Length - 1] is the condition that was moved into values[items.Length]
            // above.
            results = results + " where " + values[values.Length - 1].Trim() + ";";
            return results;
        }
        /// <summary>
        /// Here value holds column aliases rather than data, and its last element is the WHERE
        /// condition. Worked example: items {"Title x","CreateDate x"} and value
        /// {"Heading","","AutoID=3"} give "select Title as 'Heading' from T with (nolock) where
        /// AutoID=3;".
        /// </summary>
        private string getSelect(string tableName, string[] value, string[] items)
        {
            string results = string.Empty;
            string valuetext = string.Empty;
            // The layout is the same as in getUpdate: one slot per item plus a final slot for the
            // condition.
            string[] values = new string[items.Length + 1];
            //将参数value的最后一个记录 补到values的后面 一并放到values 变量中
            values[items.Length] = value[value.Length - 1];
            //select Title as '标题',Description as '内容详情',CreateDate as '记录时间' 
            //from tb_Test with (nolock) where AutoID=3
            for (int i = 0; i < items.Length; i++)
            {
                //参数values长度-1 不等于i时
                if (i < value.Length - 1)
                {
                    //参数valeus[i]遇见最后一个记录时 为空 则values[i]被赋值成空字符串
                    if (value[i] == null)
                    {
                        values[i] = string.Empty;
                    }
                    else
                    {
                        values[i] = value[i];
                    }
                }
                else
                {
                    values[i] = string.Empty;
                }
            }
            results = "select ";
            for (int i = 0; i < items.Length-1; i++)
            {
                if ((values[i] != null) && (values[i].Trim().Length > 0))
                {
                    // Aliases are quoted literals, and embedded single quotes are doubled, so
                    // O'Neil becomes 'O''Neil'. A blank alias drops the column from the select
                    // list.
                    valuetext = valuetext + items[i].Trim().Split(' ')[0].Trim() + " as '" + values[i].Trim().Replace("'", "''") + "',";
                }

            }
            //判断values数组中倒数第二个成员的字符串长度是否 是否大于0
            if (values[items.Length-1].Trim().Length>0)
            {
                valuetext = valuetext + items[items.Length-1].Trim().Split(' ')[0].Trim() + " as '" + values[items.Length - 1].Trim().Replace("'", "''") + "'";
            }
            else
            {
                // This trims the comma after the last collected column when the final item has no
                // alias.
                valuetext = valuetext.Substring(0, valuetext.Length - 1);
            }
			results += valuetext;
			results = results + " from " + tableName;
			// with (nolock) is a table hint, so the read does not take shared locks.
			results = results + " with (nolock) where " + values[values.Length - 1].Trim() + ";";
			return results;
        }
        //select AutoID as 'item1',DataFileld as 'item2' from tb_Test
		private string getSelect(string tableName, string values)
		{
			// Selects every column, with the caller's condition appended as written.
			string results = string.Empty;
			//获得select语句
			results = "select *" + " from " + tableName;
			//结尾的where参数 判断参数values的长度
				results = results + " with (nolock) where " + values + ";";
			return results;
		}
		/// <summary>
		/// Returns its argument unchanged.
		/// </summary>
		private string getCtrDb(string values)
		{
			//获取created database语句 操作创建数据库专用（指带用户管理界面中的部分功能和 基础数据管理的部分功能）
			return values;
		}
		/// <summary>
		/// 字段值作为参数传给sql语句，返回参数名
		/// </summary>
		private string addParameter(string value)
		{
			// The name comes from the current size of the shared list, so within one batch the
			// values are numbered @p0, @p1 and so on, in the order the builders add them.
			string name = "@p" + returnParameters.Count;
			returnParameters.Add(new SqlParameter(name, value));
			return name;
		}
		string IDBControl.ReturnResults
		{
			get { return returnResults; }
		}
		IDataParameter[] IDBControl.ReturnParameters
		{
			// ToArray gives the caller a new array, so changing it does not touch the internal
			// list.
			get { return returnParameters.ToArray(); }
		}
		/// <summary>
		/// Each visitDB only reorders its arguments into the matching getSQL overload.
		/// </summary>
		bool IDBControl.visitDB(string[] values, string[] items,string tableName,int controlType)
		{
			//获取sql语句
			return getSQL(tableName,controlType,values,items);
		}
		bool IDBControl.visitDB(string[][] values, string[][] items, string[] tableName,int[] controlType)
		{
			//获取sql语句
			return getSQL(tableName,controlType,values,items);
		}
		bool IDBControl.visitDB(string values, string tableName, int controlType)
		{
			//获取sql语句
			return getSQL(tableName, controlType, values);
		}
		/// <summary>
		/// Holds the text of the last successful build, and starts out empty.
		/// </summary>
		private string returnResults = string.Empty; //定义返回Sql语句的变量
		/// <summary>
		/// Filled by addParameter as the builders run; getSQL does not clear it.
		/// </summary>
		private List<IDataParameter> returnParameters = new List<IDataParameter>(); //sql语句的参数
	}
}
