using MELRERO.Core;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Creates connections to a SQL Server database.
    /// </summary>
    public sealed class ConnectionDispenser
    {
        /// <summary>
        /// Exactly one of the two fields is set, depending on which constructor was used.
        /// </summary>
        private readonly Connection _connection;
        private readonly string _connectionString;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDispenser"/> class
        /// when given a database connection.
        /// </summary>
        /// <param name="connection">The Sql database connection.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is a null reference (Nothing in Visual Basic).</exception>
        public ConnectionDispenser(Connection connection)
        {
            Argument.NotNull(connection, "connection");

            _connection = connection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDispenser"/> class
        /// when given a string that contains the connection string.
        /// </summary>
        /// <param name="connectionString">
        /// The connection used to open the SQL Server database.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connectionString"/> is a null reference (Nothing in Visual Basic).</exception>
        public ConnectionDispenser(string connectionString)
        {
            Argument.NotNullOrEmpty(connectionString, "connectionString");

            _connectionString = connectionString;
        }

        /// <summary>
        /// Acquires a connection to a SQL Server database.
        /// </summary>
        public Connection AcquireConnection()
        {
            // A dispenser built from a connection string creates an independent connection each
            // time.
            if (_connection == null)
            {
                return new Connection(_connectionString);
            }
            // A dispenser built from a connection returns children that share its SqlConnection
            // and transaction and never close it.
            return new Connection(_connection);
        }
    }
}
