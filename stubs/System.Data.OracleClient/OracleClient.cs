// Stand-in for System.Data.OracleClient, written for this project: Mono's assembly of that name
// needs Oracle's client library and an Oracle server, neither of which can be had here. It holds
// only the types and members that Dorrarex.jalvotra's OrcaleHelper uses, and hands the work on to
// SQLite through Mono.Data.Sqlite; "Data Source" in the connection string names the database file.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        // Like the framework's connections, a disposed connection can be given a connection
        // string and opened again.
        public void Dispose()
        {
            Inner.Close();
        }

        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(Inner.BeginTransaction());
        }
    }

    public sealed class OracleTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal OracleTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private OracleConnection connection;
        private OracleTransaction transaction;

        public OracleCommand()
        {
        }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OracleConnection Connection
        {
            get { return connection; }
            set { connection = value; Inner.Connection = value == null ? null : value.Inner; }
        }

        public OracleTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; Inner.Transaction = value == null ? null : value.Inner; }
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        public IDataParameterCollection Parameters
        {
            get { return Inner.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Inner.ExecuteScalar();
        }

        public void Dispose()
        {
        }
    }

    public sealed class OracleDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            return new SqliteDataAdapter(SelectCommand.Inner).Fill(dataSet, startRecord, maxRecords, srcTable);
        }
    }
}
