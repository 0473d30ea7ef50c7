/*
 * Gives Oracle the same execution surface as the OleDb helper: one connection and one command per
 * instance, opened per call and then closed and disposed in finally. Stored procedures run in a
 * transaction begun by CreateCommandForProc and committed by the caller. The data adapter is also
 * an instance field, replaced on each call that needs one. ExecuteSqlTransaction differs from the
 * OleDb version: it splits its text on ';' and runs each non-empty piece in one shared
 * transaction.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Web.SessionState;

namespace Dorrarex.jalvotra.SQLDAL
{
    class OrcaleHelper:IDBHelper
    {
        /// <summary>
        /// Shared adapter that ExecuteSqlTransaction, ExecuteSqlDataSet and RunProc each replace
        /// with a new one.
        /// </summary>
        private OracleDataAdapter da;
        #region 设置连接参数
        protected string _dbURL;        //数据库连接接口
        protected string dbURLstr
        {
            get { return _dbURL; }
            set { _dbURL = value; }
        } 
        #endregion
        #region 如果你只连接一个数据库，可以写一个构造函数
        public OrcaleHelper(string dbURL)
        {
            dbURLstr = dbURL;
        }
        #endregion
        #region 创建连接、指令、数据适配器
        // Connection
        protected OracleConnection conn = new OracleConnection();

        // Command
        protected OracleCommand comm = new OracleCommand();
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
            // into this one.
            comm.Parameters.Clear();
            if (prams != null)
                foreach (IDataParameter parameter in prams)
                    comm.Parameters.Add(parameter);
        }
        #endregion
        #region 根据参数建立oracle命令
        /// <summary>
        /// 通过一个存储过程生成一个oracle命令和对应的参数
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="prams"></param>
        /// <returns></returns>
        private OracleCommand CreateCommandForProc(string procName, ref IDataParameter[] prams)
        {
            //定义 Oracle命令
            OracleCommand cmd = null;
            // Opens the connection, creates a stored-procedure command on it and begins a
            // transaction. The caller commits through cmd.Transaction and closes the connection
            // afterwards.
            try
            {
                //开启一个连接
                openConnection();
                cmd = new OracleCommand(procName, conn);
                //设置命令的类型为存储过程
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                //启动一个Oracle事务
                OracleTransaction trans = conn.BeginTransaction();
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
            // Closing first means the transaction below starts on a connection that has just been
            // opened.
            closeConnection();//关闭连接
            openConnection();//打开连接

            da = new OracleDataAdapter();
            OracleTransaction tran = conn.BeginTransaction();
            comm.Transaction = tran;
            // Parameters are set once, before the loop, so every statement piece runs with the
            // same parameter collection.
            try
            {
                //设置执行用的Sql语句
                setParameters(prams);
                // Example: "delete from a where x=1;select * from a;" splits into three pieces.
                // The delete runs as a non-query, the select fills the DataSet, and the empty
                // piece after the last ';' is skipped.
                for (int i = 0; i < sqlstr.Split(';').Length; i++)
                {
                    //跳过空语句（如最后一个分号之后）
                    if (sqlstr.Split(';')[i].Trim().Length == 0)
                        continue;
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = sqlstr.Split(';')[i];
                    //如果Sql语句含有select（不分大小写）
                    if (!(sqlstr.Split(';')[i].ToLower().Replace("select", "").Length == sqlstr.Split(';')[i].Length))
                    {
                        da.SelectCommand = comm;
                        // The DataSet is reset for every piece that contains "select", so only the
                        // last such piece's rows remain when the method returns.
                        ds.Reset();
                        //添加查询指令，通过OracleDataAdapter 对象到 DataSet对象
                        da.Fill(ds, StartIndex, Count, VisualTableName);
                    }
                    else
                    {
                        //执行Oracle指令，返回影响行数
                        comm.ExecuteNonQuery();
                    }
                }

                // A single commit covers all pieces, and the catch rolls back every one of them if
                // any piece fails.
                tran.Commit();
            }
            catch (Exception ex)
            {
                // The caller then sees a new Exception that holds only the original message text.
                tran.Rollback();
                throw new Exception(ex.Message);
            }
            finally
            {
                closeConnection();//关闭连接
            }
        } 
        #endregion
        #region 执行（处理存储过程）
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sqlstr">Sql语句</param>
        /// <returns></returns>
        public int ExecuteSql(string sqlstr, IDataParameter[] prams)
        {
            // Runs the text without a transaction and returns the affected-row count.
            int result;
            try
            {
                //打开连接
                openConnection();
                //设置命令类型
                comm.CommandType = System.Data.CommandType.Text;
                //设置命令语句
                comm.CommandText = sqlstr;
                setParameters(prams);
                //返回一个整数
                result = comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                //关闭连接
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
        public DataSet ExecuteSqlDataSet(string sqlstr, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams)
        {
            // Rows from StartIndex, up to Count of them (0 means all), go into table
            // VisualTableName of a new DataSet.
            da = new OracleDataAdapter();
            DataSet ds = new DataSet();
            try
            {
                //打开连接
                openConnection();
                //设置命令类型为text
                comm.CommandType = System.Data.CommandType.Text;
                //设置执行的命令
                comm.CommandText = sqlstr;
                setParameters(prams);
                //添加命令
                da.SelectCommand = comm;
                //将数据注入就数据适配器
                da.Fill(ds, StartIndex, Count, VisualTableName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                //关闭连接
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
        public object ExecuteSqlObj(string sqlstr)
        {
            // Takes no parameters. ExecuteScalar gives the first column of the first row, or null
            // when no row comes back.
            object result = new object();
            try
            {
                //打开数据库的连接
                openConnection();
                //设置执行命令的类型为Text
                comm.CommandType = System.Data.CommandType.Text;
                //设置执行的命令语句
                comm.CommandText = sqlstr;
                result = comm.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                //关闭连接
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
                // With a null array the procedure runs with no parameters.
                IDataParameter[] prams = null;
                //根据参数生成命令
                OracleCommand comm = CreateCommandForProc(procName, ref prams);
                // The local comm hides the shared field and carries the transaction begun in
                // CreateCommandForProc.
                object obj = comm.ExecuteScalar();
                // The commit happens after the scalar is read. A null scalar then converts to 0.
                comm.Transaction.Commit();
                //转换类型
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
        /// parameters can be read from the array after the call.
        /// </summary>
        public int ExecProc(string procName, ref IDataParameter[] prams)
        {
            int result;
            try
            {
                //根据参数生成命令
                OracleCommand comm = CreateCommandForProc(procName, ref prams);
                //返回Sql语句结果
                object obj = comm.ExecuteScalar();
                comm.Transaction.Commit();
                //转化成整数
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
            DataSet ds=new DataSet();
            try
            {
                //把存储过程和给定的参数生成Cmmmond命令
                OracleCommand comm = CreateCommandForProc(procName, ref prams);
                //整合创建OracleDataAdapter适配器
                da = new OracleDataAdapter(comm);
                //向数据集中填加数据
                da.Fill(ds,StartIndex,Count,VisualTableName);
                // The transaction is committed only after Fill succeeds. If Fill fails, the
                // exception is rethrown and the connection is then closed in finally.
                comm.Transaction.Commit();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                //关闭数据库连接
                closeConnection();
            }
            return ds;
 
        } 
        #endregion
    }
}
