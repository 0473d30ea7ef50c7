/*
 * Only a contract: visitDB takes one table's values and items, parallel arrays for several tables,
 * or a single value string, each with a control type.
 */
using System.Data;

namespace Dorrarex.jalvotra.DAL
{
	/// <summary>
	/// 返回sql代码的接口，Enginer 通过 DBType 选出实现它的 &lt;DBType&gt;Control 类
	/// </summary>
	interface IDBControl
	{
		string ReturnResults { get; }
		IDataParameter[] ReturnParameters { get; }
		bool visitDB(string[] values, string[] items, string tableName, int controlType);
		bool visitDB(string[][] values, string[][] items, string[] tableName, int[] controlType);
		bool visitDB(string values, string tableName, int controlType);
	}
}
