// Stand-in for SQL Server under EF6: the ADO.NET provider that EF reaches under the
// invariant name System.Data.SqlClient (factory, connection, transaction). A connection names its database as a
// SQL Server connection string does (Data Source, Initial Catalog); it opens only a database that exists, joins
// the ambient transaction (TransactionScope) as it opens, and runs its commands in its transaction, if any.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Transaction = System.Transactions.Transaction;

namespace SqlServer.StandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() => new StandInConnection();

        public override DbCommand CreateCommand() => new StandInCommand();

        public override DbParameter CreateParameter() => new StandInParameter();

        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new SqlConnectionStringBuilder();
    }

    public sealed class StandInConnection : DbConnection
    {
        internal const string ServerName = "SqlServer.StandIn";
        private SqlConnectionStringBuilder _builder = new SqlConnectionStringBuilder();
        private string _connectionString = string.Empty;
        private ConnectionState _state = ConnectionState.Closed;
        private string _database;

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value ?? string.Empty;
                _builder = new SqlConnectionStringBuilder(_connectionString);
                _database = _builder.InitialCatalog;
            }
        }

        public override string Database => _database;

        public override string DataSource => _builder.DataSource;

        /// <summary>
        /// This is a fixed version, given even while closed; SqlConnection reports the server's own
        /// version and throws while the connection is closed.
        /// </summary>
        public override string ServerVersion => "11.00.0000";

        public override ConnectionState State => _state;

        internal string FilePath => DatabaseFile.PathOf(DataSource, string.IsNullOrEmpty(Database) ? "master" : Database);

        /// <summary>The transaction whose copy of the data this connection's commands use, if any.</summary>
        internal Session Session => LocalTransaction?.Session ?? Enlisted;

        internal StandInTransaction LocalTransaction { get; set; }

        private Session Enlisted { get; set; }

        protected override DbProviderFactory DbProviderFactory => StandInFactory.Instance;

        /// <summary>
        /// Opening a connection that is already open just runs again here, where SqlConnection
        /// throws. The ambient transaction is joined whatever the connection string's Enlist
        /// keyword says.
        /// </summary>
        public override void Open()
        {
            DatabaseFile.Run(FilePath, catalog => 0, false);
            SetState(ConnectionState.Open);
            if (Transaction.Current != null)
                EnlistTransaction(Transaction.Current);
        }

        public override void Close()
        {
            LocalTransaction?.Dispose();
            Enlisted = null;
            SetState(ConnectionState.Closed);
        }

        private void SetState(ConnectionState state)
        {
            ConnectionState old = _state;
            _state = state;
            if (old != state)
                OnStateChange(new StateChangeEventArgs(old, state));
        }

        /// <summary>
        /// This only changes the name. SqlConnection requires an open connection and checks that
        /// the database exists.
        /// </summary>
        public override void ChangeDatabase(string databaseName) => _database = databaseName;

        public override void EnlistTransaction(Transaction transaction) =>
            Enlisted = transaction == null ? null : Session.Of(transaction, FilePath);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // No open state is required here, and the isolation level is only stored.
            // SqlConnection throws while closed and sets the level on the server.
            if (LocalTransaction != null || Enlisted != null)
                throw new InvalidOperationException("SqlConnection does not support parallel transactions.");
            return LocalTransaction = new StandInTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };

        /// <summary>Runs a command in this connection's transaction, or alone on the file.</summary>
        internal T Run<T>(Func<Catalog, T> command, bool writes)
        {
            if (_state != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
            Session session = Session;
            return session != null ? session.Run(command, writes) : DatabaseFile.Run(FilePath, command, writes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }

    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection _connection;

        internal StandInTransaction(StandInConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            IsolationLevel = isolationLevel;
            Session = new Session(connection.FilePath);
        }

        public override IsolationLevel IsolationLevel { get; }

        internal Session Session { get; }

        protected override DbConnection DbConnection => _connection.LocalTransaction == this ? _connection : null;

        public override void Commit()
        {
            if (_connection.LocalTransaction != this)
                throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            Session.Commit();
            _connection.LocalTransaction = null;
        }

        public override void Rollback()
        {
            if (_connection.LocalTransaction != this)
                throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            Session.Rollback();
            _connection.LocalTransaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _connection.LocalTransaction == this)
                Rollback();
            base.Dispose(disposing);
        }
    }
}
