/*
 * Only a contract for running SQL and stored procedures; the DataSet members take a visual table
 * name plus StartIndex and Count, and some procedure calls pass parameters by ref.
 */
using System.Data;

namespace Dorrarex.jalvotra.SQLDAL
{
    /// <summary>
    /// 数据访问接口，Enginer 通过 DBType 选出实现它的 &lt;DBType&gt;Helper 类
    /// </summary>
    interface IDBHelper
    {
        int ExecuteSql(string sqlstr, IDataParameter[] prams);
        void ExecuteSqlTransaction(string sqlstr, ref DataSet ds, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams);
        DataSet ExecuteSqlDataSet(string sqlstr, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams);
        int ExecProc(string procName);
        /// <summary>
        /// Passing by ref lets an implementation replace the parameter array itself, not only the
        /// values inside it.
        /// </summary>
        int ExecProc(string procName, ref IDataParameter[] prams);
        DataSet RunProc(string procName, string VisualTableName, int StartIndex, int Count, ref IDataParameter[] prams);
    }
}
