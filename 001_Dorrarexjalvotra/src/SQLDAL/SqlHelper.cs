/*
 * Runs SQL text and stored procedures against SQL Server through one SqlConnection and one
 * SqlCommand per instance. Each public method opens the connection if it is closed, does its work,
 * and closes and disposes both objects in finally, so calls on one instance must not overlap. Text
 * methods reuse comm; procedure methods build their own SqlCommand inside a transaction that they
 * commit after running. Errors are rethrown as a plain Exception carrying only the original
 * message, so callers see neither the original type nor its stack.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Dorrarex.jalvotra.SQLDAL
{
    /// <summary>
    /// Each instance has its own connection and command, on the connection string it was made with.
    /// </summary>
    class SqlHelper : IDBHelper
    {
        protected SqlConnection conn = new SqlConnection();
        protected SqlCommand comm = new SqlCommand();
        protected string _dbURL;
        /// <summary>
        /// Holds the constructor's connection string, which is applied to conn every time the
        /// connection is opened.
        /// </summary>
        protected string dbURLstr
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
        private void openConnection()
        {
            // Only a closed connection gets the string and is opened; an already open one is left
            // as it is.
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
                    throw new Exception(e.Message);
                }
            }
        }
        private void closeConnection()
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
            // Disposing the connection and command after every call means openConnection
            // sets the connection string again each time.
            conn.Dispose();
            comm.Dispose();
        }
        /// <summary>
        /// The caller commits the command's transaction once the procedure has run.
        /// </summary>
        private SqlCommand CreateCommandForProc(string procName, ref IDataParameter[] prams)
        {
            SqlCommand cmd = null;
            try
            {
                openConnection();
                cmd = new SqlCommand(procName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The transaction belongs to conn; if the caller stops before Commit, closing the
                // connection in closeConnection discards the uncommitted work.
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
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return cmd;
        }
        private void setParameters(IDataParameter[] prams)
        {
            // Cleared first because comm is shared, so parameters from an earlier call do not
            // carry over.
            comm.Parameters.Clear();
            if (prams != null)
            {
                foreach (IDataParameter p in prams)
                {
                    comm.Parameters.Add(p);
                }
            }
        }
        public int ExecuteSql(string sqlstr, IDataParameter[] prams)
        {
            try
            {
                openConnection();
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;
                setParameters(prams);
                // Returns the number of rows affected as reported by ExecuteNonQuery.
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

                // Gives the first column of the first row, or null when the query returns no rows.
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
        public void ExecuteSqlTransaction(string sqlstr, ref DataSet ds, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams)
        {
            // Closes first so the transaction starts on a freshly opened connection.
            closeConnection();
            openConnection();
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlTransaction trans = conn.BeginTransaction();
            comm.Transaction = trans;
            try
            {
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;
                setParameters(prams);
                // Any SQL text containing "select", in any case, is filled as a query. Everything
                // else is executed as a non-query.
                if (sqlstr.ToLower().Replace("select", "").Length != sqlstr.Length)
                {
                    adapter.SelectCommand = comm;
                    ds.Reset();
                    // Fill skips StartIndex rows and loads at most Count rows, e.g. StartIndex 20
                    // and Count 10 give result rows 21 to 30 as table VisualTableName; Count 0
                    // loads all remaining rows.
                    adapter.Fill(ds, StartIndex, Count, VisualTableName);
                }
                else
                {
                    // e.g. "UPDATE t SET a=1" contains no "select" and runs here. "INSERT INTO t
                    // SELECT ..." does contain it and goes through Fill instead.
                    comm.ExecuteNonQuery();
                }
                trans.Commit();

            }
            catch (Exception e)
            {
                // Errors are rolled back and handed on; ds has not changed.
                trans.Rollback();
                throw new Exception(e.Message);
            }
            finally
            {
                closeConnection();

            }
        }
        public DataSet ExecuteSqlDataSet(string sqlstr, string VisualTableName, int StartIndex, int Count, IDataParameter[] prams)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            try
            {
                openConnection();
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlstr;
                setParameters(prams);

                adapter.SelectCommand = comm;
                // Unlike ExecuteSqlTransaction, no transaction wraps this read.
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
                // A null parameter array means the procedure is called with no parameters.
                SqlCommand cmd = CreateCommandForProc(procName, ref prams);
                // No scalar value gives 0.
                object str = cmd.ExecuteScalar();
                cmd.Transaction.Commit();
                // The first column of the first row is converted to int, e.g. a procedure that
                // ends with SELECT 7 returns 7.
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
                cmd.Transaction.Commit();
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
                // The transaction is committed only after Fill succeeds; an exception skips the
                // commit.
                cmd.Transaction.Commit();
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
