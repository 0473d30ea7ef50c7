using System;
using System.Data;
using System.Data.SqlClient;

namespace Dorrarex.jalvotra.SQLDAL
{
    /// <summary>
    /// All instances share one static connection and command. Each new instance replaces the
    /// connection string for all of them, and concurrent use shares that state.
    /// </summary>
    class SqlHelper : IDBHelper
    {
        protected static SqlConnection conn = new SqlConnection();
        protected static SqlCommand comm = new SqlCommand();
        protected static string _dbURL;
        protected static string dbURLstr
        {
            get
            {
                return _dbURL;
            }
            set
            {
                _dbURL = value;
            }
        }
        public SqlHelper(string dbURL)
        {
            dbURLstr = dbURL;
        }
        private static void openConnection()
        {
            if (conn.State == ConnectionState.Closed)
            {
                conn.ConnectionString = dbURLstr;
                comm.Connection = conn;
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    // Rethrowing with only the message drops the original exception type and stack
                    // trace.
                    throw new Exception(e.Message);
                }
            }
        }
        private static void closeConnection()
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
            // Disposing the shared connection and command after every call means openConnection
            // sets the connection string again each time.
            conn.Dispose();
            comm.Dispose();
        }
        /// <summary>
        /// Errors are swallowed, so the method can return null, or a command whose transaction is
        /// never committed before closeConnection disposes it.
        /// </summary>
        private SqlCommand CreateCommandForProc(string procName, ref IDataParameter[] prams)
        {
            SqlCommand cmd = null;
            try
            {
                openConnection();
                cmd = new SqlCommand(procName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlTransaction trans = conn.BeginTransaction();
                cmd.Transaction = trans;
                if (prams != null)
                {
                    foreach (IDataParameter p in prams)
                    {
                        cmd.Parameters.Add(p);
                    }
                }
            }
            catch
            {
            }
            return cmd;
        }
        public int ExecuteSql(string sqlstr)
        {
            try
            {
                openConnection();
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;
                return comm.ExecuteNonQuery();

            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
        }
        public Object ExecuteSqlObj(string sqlstr)
        {
            object o = new object();
            try
            {
                openConnection();
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;

                o = comm.ExecuteScalar();
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
            return o;

        }
        public void ExecuteSqlTransaction(string sqlstr, ref DataSet ds, string VisualTableName, int StartIndex, int Count)
        {
            // Closes first, so a connection left open by an earlier call is reset before a
            // transaction starts.
            closeConnection();
            openConnection();
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlTransaction trans = conn.BeginTransaction();
            comm.Transaction = trans;
            try
            {
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;
                // Any SQL text containing lowercase "select" is filled as a query. Everything else
                // is executed as a non-query.
                if (sqlstr.Replace("select", "").Length != sqlstr.Length)
                {
                    adapter.SelectCommand = comm;
                    ds.Reset();
                    // Fills at most Count rows starting at StartIndex. Earlier rows are still read
                    // from the server and then skipped.
                    adapter.Fill(ds, StartIndex, Count, VisualTableName);
                }
                else
                {
                    comm.ExecuteNonQuery();
                }
                trans.Commit();

            }
            catch
            {
                // Errors are rolled back and swallowed. The caller only sees that ds has not
                // changed.
                trans.Rollback();
            }
            finally
            {
                closeConnection();

            }
        }
        public DataSet ExecuteSqlDataSet(string sqlstr, string VisualTableName, int StartIndex, int Count)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            try
            {
                openConnection();
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;

                adapter.SelectCommand = comm;
                adapter.Fill(ds, StartIndex, Count, VisualTableName);
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
            return ds;
        }
        public int ExecProc(string procName)
        {
            try
            {
                IDataParameter[] prams = null;
                SqlCommand cmd = CreateCommandForProc(procName, ref prams);
                // Throws NullReferenceException when the procedure returns no scalar value. It is
                // then rethrown as a plain Exception.
                string str = cmd.ExecuteScalar().ToString();
                return Convert.ToInt32(str);
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
        }
        public int ExecProc(string procName, ref IDataParameter[] prams)
        {
            try
            {
                SqlCommand cmd = CreateCommandForProc(procName, ref prams);
                object str = cmd.ExecuteScalar();
                return Convert.ToInt32(str);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
        }
        public DataSet RunProc(string procName, string VisualTableName, int StartIndex, int Count, ref IDataParameter[] prams)
        {
            DataSet outs = new DataSet();
            try
            {

                SqlCommand cmd = CreateCommandForProc(procName, ref prams);
                SqlDataAdapter adap = new SqlDataAdapter(cmd);
                adap.Fill(outs, StartIndex, Count, VisualTableName);
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();
            }
            return outs;
        }

    }
}
