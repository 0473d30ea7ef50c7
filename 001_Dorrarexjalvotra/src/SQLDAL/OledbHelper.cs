/*
 * Runs SQL text and stored procedures over OleDb through a single connection and a single command
 * object held per instance. Every public method opens the connection if it is closed, sets the
 * command text and parameters, executes, and then calls closeConnection in finally, which closes
 * and disposes both shared objects. Stored-procedure calls go through CreateCommandForProc, which
 * opens the connection and begins a transaction that the caller commits. Any failure is rethrown
 * as a plain Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.SessionState;

namespace Dorrarex.jalvotra.SQLDAL
{
    /// <summary>
    ///OleDb方式的数据库访问类
    /// </summary>
    class OledbHelper : IDBHelper
    {
        #region 设置连接参数
        /// <summary>
        /// Connection string given to the constructor and applied on every open.
        /// </summary>
        protected string _dbURL;        //数据库连接接口
        protected string dbURLstr
        {
            get { return _dbURL; }
            set { _dbURL = value; }
        }
        #endregion
        #region 如果你只连接一个数据库，可以写一个构造函数
        public OledbHelper(string dbURL)
        {
            dbURLstr = dbURL;
        }
        #endregion
        #region 创建连接、指令、数据适配器
        // Connection
        protected OleDbConnection conn = new OleDbConnection();

        // Command
        protected OleDbCommand comm = new OleDbCommand();
        #endregion
        #region 连接数据库，建立指令关联
        /// <summary>
        ///打开和数据库连接的方法
        /// </summary>
        private void openConnection()
        {
            // Acts only when the state is Closed. The connection string and the command's
            // connection are set again each time before Open.
            if (conn.State == System.Data.ConnectionState.Closed)
            {
                conn.ConnectionString = dbURLstr;
                comm.Connection = conn;
                try
                {
                    //连接打开方法
                    conn.Open();
                }
                catch (Exception ex)
                {
                    //错误捕捉
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Closes the connection if it is open, then disposes both the connection and the shared
        /// command.
        /// </summary>
        private void closeConnection()
        {
            //检查连接对象是不是打开的，是打开则关闭它
            if (conn.State == System.Data.ConnectionState.Open)
                conn.Close();
            //关闭 连接对象
            conn.Dispose();
            //关闭 指令对象
            comm.Dispose();
        } 

        //设置Sql语句的参数
        private void setParameters(IDataParameter[] prams)
        {
            // The collection is cleared first, so parameters from an earlier call are not carried
            // into this one. A null array leaves the command with none.
            comm.Parameters.Clear();
            if (prams != null)
                foreach (IDataParameter parameter in prams)
                    comm.Parameters.Add(parameter);
        }
        #endregion
        #region 根据参数建立OleDb命令
        /// <summary>
        /// 通过一个存储过程生成一个OleDb命令和对应的参数
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="prams"></param>
        /// <returns></returns>
        private OleDbCommand CreateCommandForProc(string procName, ref IDataParameter[] prams)
        {
            //定义 OleDb命令
            OleDbCommand cmd = null;
            // Builds a new command on the shared connection with type StoredProcedure, inside a
            // freshly begun transaction. The caller has to commit through cmd.Transaction, and
            // closeConnection in the caller's finally ends the connection.
            try
            {
                //开启一个连接
                openConnection();
                cmd = new OleDbCommand(procName, conn);
                //设置命令的类型为存储过程
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                //启动一个OleDb事务
                OleDbTransaction trans = conn.BeginTransaction();
                //设置命令的处理事务为启动的事务
                cmd.Transaction = trans;
                //如果给出 IDatareter参数
                if (prams != null)
                    //循环这些参数
                    foreach (IDataParameter parameter in prams)
                        cmd.Parameters.Add(parameter);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return cmd;
        }
        #endregion
        #region 查询 操作（处理存储过程） 无返回值 
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sqlstr">Sql语句</param>
        public void ExecuteSqlTransaction(string sqlstr, ref DataSet ds, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams)
        {
            // Closing before opening means the transaction below starts on a connection that has
            // just been opened.
            closeConnection();
            openConnection();

            OleDbDataAdapter da = new OleDbDataAdapter();
            // The query or statement runs inside this transaction. It is committed on success and
            // rolled back in the catch.
            OleDbTransaction tran = conn.BeginTransaction();
            comm.Transaction = tran;
            try
            {
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = sqlstr;
                setParameters(prams);
                // Removing "select" changes the length only if the lowered text contains that
                // word. "insert into t select ..." therefore fills the DataSet, while "update t
                // set a=1" goes to ExecuteNonQuery.
                if (sqlstr.ToLower().Replace("select", "").Length != sqlstr.Length)
                {
                    da.SelectCommand = comm;
                    ds.Reset();
                    // The caller's DataSet is cleared first. Fill then skips StartIndex rows and
                    // loads at most Count rows into table VisualTableName, where a Count of 0
                    // loads all of them.
                    da.Fill(ds, StartIndex, Count, VisualTableName);
                }
                else
                {   //如果Sql语句不含select{否则}
                    //执行DBMS指令，返回影响行数
                    comm.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (Exception ex)
            {
                //操作失败将会数据还原
                tran.Rollback();
                // The caller sees a new Exception that holds only the original message text.
                throw new Exception(ex.Message);
            }
            finally
            {
                //关闭连接
                closeConnection();
            }
        }
        #endregion
        #region 执行（处理存储过程）
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sqlstr">Sql语句</param>
        /// <returns></returns>
        public int ExecuteSql(string sqlStr, IDataParameter[] prams)
        {
            // Runs the text without a transaction and returns the affected-row count reported by
            // ExecuteNonQuery.
            int result;
            try
            {
                //打开连接
                openConnection();
                //设置命令类型
                comm.CommandType = System.Data.CommandType.Text;
                //设置命令语句
                comm.CommandText = sqlStr;
                setParameters(prams);
                //返回一个整数
                result = comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                //抛出错误异常
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return result;
        }
        #endregion
        #region 查询（不处理存储过程）
        /// <summary>
        /// 执行一个SQL的查询串，得到数据集
        /// </summary>
        /// <param name="sqlstr">执行指令的Sql语句</param>
        /// <param name="VisualTableName">表名</param>
        /// <returns></returns>
        public DataSet ExecuteSqlDataSet(string sqlStr, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams)
        {
            //创建一个OledbDataAdapter 对象（实现与数据库之间的数据通道）
            OleDbDataAdapter da = new OleDbDataAdapter();
            //创建一个DataSet对象(普通数据放到dataset中)
            DataSet ds = new DataSet();
            // Uses the same paging rule as the transaction path: rows from StartIndex, up to Count
            // of them, in table VisualTableName. A new DataSet is returned on each call.
            try
            {
                //打开数据库的连接
                openConnection();
                //设置OleDbCommand对象的执行类型
                comm.CommandType = System.Data.CommandType.Text;
                //设置OleDbCommand的执行语句
                comm.CommandText = sqlStr;
                setParameters(prams);
                //将OleDbDataAdapter 对象创建对象comm（用于读取数据）
                da.SelectCommand = comm;
                //将OleDbDataAdapter 对象(创建在方法中的对象), 利用数据库读取指令对象访问数据库，
                //将数据读取到ds 中（DataSet对象）
                da.Fill(ds, StartIndex, Count, VisualTableName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return ds;

        }
        #endregion
        #region 取得用户数和角色数
        /// <summary>
        /// 执行一条有回传值的Sql语句 返回单个值
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        public object ExecuteSqlObj(string sqlStr)
        {
            // Takes no parameter array and does not call setParameters. ExecuteScalar returns the
            // first column of the first row, or null when no row comes back.
            object result = new object();
            try
            {
                openConnection();
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = sqlStr;
                result = comm.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return result;
        }
        #endregion
        #region 运行一个存储过程，并返回一个整数
        /// <summary>
        /// 执行一个存储过程并只返回一个整数
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public int ExecProc(string procName)
        {
            int result;
            try
            {
                IDataParameter[] prams = null;
                // This local comm hides the shared field, so the procedure runs on the command
                // created for it, and that command carries the transaction.
                OleDbCommand comm = CreateCommandForProc(procName, ref prams);
                object obj = comm.ExecuteScalar();
                comm.Transaction.Commit();
                // A null scalar converts to 0.
                result = Convert.ToInt32(obj);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return result;
        }

        /// <summary>
        /// The given parameter objects are added to the command itself, so output or return-value
        /// parameters in the array can be read by the caller after the call.
        /// </summary>
        public int ExecProc(string procName, ref IDataParameter[] prams)
        {
            int result;
            try
            {
                OleDbCommand comm = CreateCommandForProc(procName, ref prams);
                object obj = comm.ExecuteScalar();
                comm.Transaction.Commit();
                result = Convert.ToInt32(obj);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return result;
        }
        #endregion
        #region 运行一个存储过程，返回一个数据集
        /// <summary>
        /// 执行一个存储过程，并返回一个Result
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataSet RunProc(string procName, string VisualTableName, int StartIndex, int Count, ref IDataParameter[] prams)
        {
            DataSet ds = new DataSet();
            try
            {
                OleDbCommand comm = CreateCommandForProc(procName, ref prams);
                OleDbDataAdapter da = new OleDbDataAdapter(comm);

                // The rows are loaded inside the transaction, which is committed only after Fill
                // succeeds.
                da.Fill(ds, StartIndex, Count, VisualTableName);
                comm.Transaction.Commit();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();
            }
            return ds;

        }
        #endregion
    }
}
