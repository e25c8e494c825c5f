using System;
using System.Data;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Core.Threading.Tasks;
using MELRERO.Core.Win32;
using MELRERO.Data.Properties;
using System.Data.SqlClient;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Connection contains all the information that is necessary to connect to and work with a server.
    /// It wraps a <see cref="SqlConnection"/> and keeps track of the transaction the connection is enlisted in.
    /// </summary>
    public sealed class Connection : IRepositoryConnection, IDisposable
    {
        /// <summary>
        /// Default number of open attempts, including the first one.
        /// </summary>
        private const int MaxRetryAttempts = 3;
        /// <summary>
        /// When set, this instance shares another connection and must not close it on Dispose.
        /// </summary>
        private readonly Connection _parentConn;
        private SqlConnection _connection;
        /// <summary>
        /// The transaction this connection works in; null means it is not enlisted.
        /// </summary>
        private Transaction _tx;

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class.
        /// Contains ready to use connection and transaction settings dependent on parent connection.
        /// </summary>
        /// <param name="connection">The parent connection on which new connection will be initialized with parent settings.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is a null reference (Nothing in Visual Basic).</exception>
        public Connection(Connection connection)
        {
            Argument.NotNull(connection, "connection");

            _parentConn = connection;
            // The parent's SqlConnection and transaction are shared, not copied, so the child uses
            // the same physical connection.
            _connection = connection._connection;
            _tx = connection._tx;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class
        /// when given a string that contains the connection string.
        /// </summary>
        /// <param name="connectionString">
        /// The connection used to open the SQL Server database.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connectionString"/> is a null reference (Nothing in Visual Basic).</exception>
        public Connection(string connectionString)
        {
            Argument.NotNullOrEmpty(connectionString, "connectionString");

            _connection = new SqlConnection(connectionString);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class with ready to use connection and transaction settings.
        /// </summary>
        /// <param name="connection">Sql connection.</param>
        /// <param name="transaction">Sql transaction.</param>
        /// <param name="ownsConnection">Indicates whether the connection is to be closed when this instance is disposed.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is a null reference (Nothing in Visual Basic).</exception>
        public Connection(SqlConnection connection, Transaction transaction, bool ownsConnection)
        {
            Argument.NotNull(connection, "connection");

            _connection = connection;
            _tx = transaction;
            // Pointing the parent at itself marks the connection as not owned, so Dispose leaves
            // it open.
            _parentConn = ownsConnection ? null : this;
        }

        /// <summary>
        /// Indicates whether the connection is enlisted in a transaction.
        /// </summary>
        /// <returns>
        /// <c>true</c> if enlisted. Otherwise <c>false</c>.
        /// </returns>
        public bool Enlisted
        {
            get { return _tx != null; }
        }

        internal SqlConnection SqlConnection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Ensures that the connection is enlisted in a transaction.
        /// </summary>
        /// <exception cref="InvalidOperationException">The connection is not enlisted in a transaction.</exception>
        public void EnsureEnlisted()
        {
            if (!Enlisted)
            {
                throw new InvalidOperationException(Resources.ConnectionMustBeTransacted);
            }
        }

        /// <summary>
        /// Opens a <see cref="SqlConnection"/> object.
        /// </summary>
        /// <param name="connection">The connection that is to be opened.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        public static void Open(SqlConnection connection)
        {
            Argument.NotNull(connection, "connection");

            AttemptOpen(connection, MaxRetryAttempts);
        }

        /// <summary>
        /// Opens a <see cref="SqlConnection"/> object.
        /// </summary>
        /// <param name="connection">The connection that is to be opened.</param>
        /// <param name="maxConnectionAttempts">The maximum number of connection attempts.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        public static void Open(SqlConnection connection, int maxConnectionAttempts)
        {
            Argument.NotNull(connection, "connection");

            AttemptOpen(connection, maxConnectionAttempts);
        }

        /// <summary>
        /// Asynchronously opens a <see cref="SqlConnection"/> object.
        /// </summary>
        /// <param name="connection">The connection that is to be opened.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public static Task OpenAsync(SqlConnection connection)
        {
            Argument.NotNull(connection, "connection");

            return AttemptOpenAsync(connection, MaxRetryAttempts, CancellationToken.None);
        }

        /// <summary>
        /// Asynchronously opens a <see cref="SqlConnection"/> object.
        /// </summary>
        /// <param name="connection">The connection that is to be opened.</param>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a null reference (<b>Nothing</b> in Visual Basic).</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public static Task OpenAsync(SqlConnection connection, CancellationToken cancellationToken)
        {
            Argument.NotNull(connection, "connection");

            return AttemptOpenAsync(connection, MaxRetryAttempts, cancellationToken);
        }

        /// <summary>
        /// Initiate the asynchronous process to open a database connection.
        /// </summary>
        /// <param name="callback">The delegate of a method to call when the process completes.</param>
        /// <param name="asyncState">A user-defined object that qualifies or contain information about an asynchronous operation.</param>
        /// <exception cref="ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <returns>An <see cref="IAsyncResult"/> instance that represents the status of the asynchronous operation.</returns>
        public IAsyncResult BeginOpen(AsyncCallback callback, object asyncState)
        {
            return BeginOpen(null, callback, asyncState);
        }

        /// <summary>
        /// Initiate the asynchronous process to open a database connection.
        /// </summary>
        /// <param name="transaction">The transaction (<b>null</b> in Visual Basic) or ambient transaction to use.</param>
        /// <param name="callback">The delegate of a method to call when the process completes.</param>
        /// <param name="asyncState">A user-defined object that qualifies or contain information about an asynchronous operation.</param>
        /// <exception cref="ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <returns>An <see cref="IAsyncResult"/> instance that represents the status of the asynchronous operation.</returns>
        public IAsyncResult BeginOpen(Transaction transaction, AsyncCallback callback, object asyncState)
        {
            return OpenAsync(transaction).ToAsync(callback, asyncState);
        }

        /// <summary>
        /// Finalize an asynchronous database connection process.
        /// </summary>
        /// <param name="asyncResult">asyncResult passed to the method that initiated the asynchronous operation.</param>
        public void EndOpen(IAsyncResult asyncResult)
        {
            Argument.NotNull(asyncResult, "asyncResult");

            try
            {
                ((Task)asyncResult).Wait();
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Closes the connection to the database. 
        /// </summary>
        public void Close()
        {
            _connection.Close();
        }

        /// <summary>
        /// Opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        public void Open()
        {
            Open((Transaction)null);
        }

        /// <summary>
        /// Opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        /// <param name="transaction">The transaction (<b>null</b> in Visual Basic) or ambient transaction to use.</param>
        /// <exception cref="InvalidOperationException">Cannot enlist in a transaction object that is already associated with another connection.</exception>
        public void Open(Transaction transaction)
        {
            var connBuilder = new SqlConnectionStringBuilder(_connection.ConnectionString);
            // When the connection string enlists automatically and an ambient transaction exists,
            // also passing an explicit transaction would enlist the connection in two
            // transactions.
            if (connBuilder.Enlist && Transaction.Current != null && transaction != null)
            {
                throw new InvalidOperationException(Resources.CannotEnlistInExplicitAndAmbientTransaction);
            }

            // A child connection never opens anything itself; it only takes on the parent's
            // transaction.
            if (_parentConn != null)
            {
                var tx = transaction ?? Transaction.Current;
                // Only an explicit transaction is checked against the parent; a differing ambient
                // transaction alone is not rejected here.
                if (transaction != null && !ReferenceEquals(_parentConn._tx, tx))
                {
                    throw new InvalidOperationException(Resources.CannotOpenConnectionWithDifferentTx);
                }
                _tx = _parentConn._tx;
            }
            else if (transaction == null)
            {
                AttemptOpen(_connection, MaxRetryAttempts);
                // With auto-enlistment the open joins the ambient transaction, which is recorded
                // here; it is null if none exists.
                _tx = connBuilder.Enlist ? Transaction.Current : null;
            }
            else
            {
                // Opening and enlisting are retried together, because a pooled connection can open
                // yet fail on enlistment.
                for (var i = 1; i <= MaxRetryAttempts; ++i)
                {
                    // The open retry budget shrinks each round, so attempt 1 allows 3 opens,
                    // attempt 2 allows 2 and attempt 3 allows 1.
                    AttemptOpen(_connection, MaxRetryAttempts - i + 1);

                    try
                    {
                        _connection.EnlistTransaction(transaction);   
                    }
                    catch (SqlException e)
                    {
                        // A retry happens only if enlistment broke the connection and attempts
                        // remain; a failure on an open connection is thrown at once.
                        if (_connection.State != ConnectionState.Open && i < MaxRetryAttempts)
                        {
                            Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, _connection.State, e);
                            continue;
                        }
                        throw new ConnectionException(_connection.DataSource, string.Format(CultureInfo.CurrentCulture,Resources.ServerConnectionFailure_1, _connection.DataSource), e);
                    }

                    // Recorded only after enlistment succeeds, so Enlisted stays false after a
                    // failure.
                    _tx = transaction;
                    break;
                }
            }
        }

        /// <summary>
        /// Asynchronously opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <exception cref="OperationCanceledException">If the connection is closed.</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public Task OpenAsync()
        {
            return OpenAsync((Transaction)null, CancellationToken.None);
        }

        /// <summary>
        /// Asynchronously opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <exception cref="System.ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <exception cref="OperationCanceledException">If the connection is closed.</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public Task OpenAsync(CancellationToken cancellationToken)
        {
            return OpenAsync((Transaction)null, cancellationToken);
        }

        /// <summary>
        /// Asynchronously opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        /// <param name="transaction">The transaction (<b>null</b> in Visual Basic) or ambient transaction to use.</param>
        /// <exception cref="System.ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <exception cref="OperationCanceledException">If the connection is closed.</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public Task OpenAsync(Transaction transaction)
        {
            return OpenAsync(transaction, CancellationToken.None);
        }

        /// <summary>
        /// Asynchronously opens a database connection with the property settings specified by the <see cref="SqlConnection.ConnectionString"/>.
        /// </summary>
        /// <param name="transaction">The transaction (<b>null</b> in Visual Basic) or ambient transaction to use.</param>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <exception cref="System.ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <exception cref="OperationCanceledException">If the connection is closed.</exception>
        /// <returns>A task representing the asynchronous <see cref="Connection"/> operation.</returns>
        public async Task OpenAsync(Transaction transaction, CancellationToken cancellationToken)
        {
            // Async opening refuses an ambient transaction because the ambient transaction does
            // not reliably flow to continuations.
            if (Transaction.Current != null)
            {
                throw new InvalidOperationException(Resources.CannotOpenConnectionAsyncWithAmbientTx);
            }

            if (_parentConn != null)
            {
                if (transaction != null && !ReferenceEquals(_parentConn._tx, transaction))
                {
                    throw new InvalidOperationException(Resources.CannotOpenConnectionWithDifferentTx);
                }
                
                _tx = _parentConn._tx;
            }
            else if (transaction == null)
            {
                // Unlike the synchronous path, _tx is left unset here; with no ambient transaction
                // allowed there is nothing to record.
                await AttemptOpenAsync(_connection, MaxRetryAttempts, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // Same combined open-and-enlist retry as the synchronous Open.
                for (var i = 1; i <= MaxRetryAttempts; ++i)
                {
                    await AttemptOpenAsync(_connection, MaxRetryAttempts - i + 1, cancellationToken).ConfigureAwait(false);

                    try
                    {
                        _connection.EnlistTransaction(transaction);
                    }
                    catch (SqlException e)
                    {
                        if (_connection.State != ConnectionState.Open && i < MaxRetryAttempts)
                        {
                            Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, _connection.State, e);
                            continue;
                        }
                        throw new ConnectionException(_connection.DataSource, string.Format(CultureInfo.CurrentCulture, Resources.ServerConnectionFailure_1, _connection.DataSource), e);
                    }

                    _tx = transaction;
                    break;
                }
            }
        }

        /// <summary>
        /// Releases any resources which were acquired by this connection instance.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                // Only an owned connection is closed; a shared or not-owned one is just released
                // from this wrapper.
                if (_parentConn == null)
                {
                    _connection.Close();
                }
                // Nulling the field makes later calls on this instance fail instead of touching a
                // connection it no longer holds.
                _connection = null;
            }
        }

        #region AttemptOpen

        /// <summary>
        /// When the connection string names a Windows user, the open runs under that user's
        /// impersonation.
        /// </summary>
        private static void AttemptOpen(SqlConnection connection, Int32 maxRetryAttempts)
        {
            var identity = IsSpecificUser(connection.ConnectionString);
            if (identity != null)
            {
                // The logon token is released once the open completes, whether it succeeded or
                // not.
                using (identity)
                {
                    WindowsIdentity.RunImpersonated(identity.AccessToken, () => TryOpen(connection, maxRetryAttempts));
                }
            }
            else
            {
                TryOpen(connection, maxRetryAttempts);
            }
        }

       private static async Task AttemptOpenAsync(SqlConnection connection, Int32 maxRetryAttempts, CancellationToken cancellationToken)
        {
            var identity = IsSpecificUser(connection.ConnectionString);
            if (identity != null)
            {
                using (identity)
                {
                    // The whole async open runs inside RunImpersonated, so the identity stays in
                    // effect until the open completes.
                    await WindowsIdentity.RunImpersonated(identity.AccessToken, async () => await TryOpenAsync(connection, maxRetryAttempts, cancellationToken).ConfigureAwait(false)).ConfigureAwait(false);
                }
            }
            else
            {
                await TryOpenAsync(connection, maxRetryAttempts, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates a WindowsIdentity for the specified user, if user name and domain are provided in the connection string.
        /// </summary>
        /// <param name="connectionString">A connection string specifying SQL Server credentials.</param>
        /// <returns>The WindowsIdentity for the specified user, or null, if no SQL Server credentials are provided.</returns>
        private static WindowsIdentity IsSpecificUser(String connectionString)
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            // Impersonation is used only for integrated security with both a user ID and a
            // password present; otherwise null is returned.
            if (connectionStringBuilder.IntegratedSecurity && !String.IsNullOrEmpty(connectionStringBuilder.UserID) && !String.IsNullOrEmpty(connectionStringBuilder.Password))
            {
                var windowsAccount = WindowsAccount.Parse(connectionStringBuilder.UserID);
                var passwordClearText = connectionStringBuilder.Password.ToCharArray();
                try
                {
                    // ReSharper disable once AssignNullToNotNullAttribute // cannot be null inside using
                    using (var password = passwordClearText.FromClearTextCharArray())
                    {
                        // NEW_CREDENTIALS logon uses the given credentials for outbound network
                        // access only, which covers authenticating to a remote SQL Server.
                        return WindowsIdentityExtensions.LogOnUser(windowsAccount.UserName, windowsAccount.Domain, password, LogOnType.LOGON32_LOGON_NEW_CREDENTIALS);
                    }
                }
                finally
                {
                    // The clear-text copy of the password is wiped whether or not the logon
                    // succeeds.
                    Array.Clear(passwordClearText, 0, passwordClearText.Length);
                }
            }
            return null;
        }

        private static void TryOpen(SqlConnection connection, Int32 maxRetryAttempts)
        {
            // maxRetryAttempts counts total attempts; a value of 0 or less skips every attempt
            // without throwing.
            for (var i = 1; i <= maxRetryAttempts; ++i)
            {
                try
                {
                    connection.Open();
                }
                catch(SqlException e)
                {
                    // Only a connection left unopened is retried; a failure on the last attempt
                    // becomes a ConnectionException.
                    if (connection.State != ConnectionState.Open && i < maxRetryAttempts)
                    {
                        Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, connection.State, e);
                        continue;
                    }
                    throw new ConnectionException(connection.DataSource, string.Format(CultureInfo.CurrentCulture, Resources.ServerConnectionFailure_1, connection.DataSource), e);
                }
                catch (InvalidOperationException e)
                {
                    // An InvalidOperationException is reported with the timeout message once
                    // attempts run out.
                    if (connection.State != ConnectionState.Open && i < maxRetryAttempts)
                    {
                        Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, connection.State, e);
                        continue;
                    }
                    throw new ConnectionException(connection.DataSource, Resources.ConnectionTimeout, e);
                }
                // Reached only after a successful open, which ends the loop.
                break;
            }
        }

        /// <summary>
        /// Async counterpart of TryOpen with the same retry rules; cancellation passes through the
        /// retry loop as OperationCanceledException.
        /// </summary>
        private static async Task TryOpenAsync(SqlConnection connection, Int32 maxRetryAttempts, CancellationToken cancellationToken)
        {
            for (var i = 1; i <= maxRetryAttempts; ++i)
            {
                try
                {
                    await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (SqlException e)
                {
                    if (connection.State != ConnectionState.Open && i < maxRetryAttempts)
                    {
                        Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, connection.State, e);
                        continue;
                    }
                    throw new ConnectionException(connection.DataSource, string.Format(CultureInfo.CurrentCulture, Resources.ServerConnectionFailure_1, connection.DataSource), e);
                }
                catch (InvalidOperationException e)
                {
                    if (connection.State != ConnectionState.Open && i < maxRetryAttempts)
                    {
                        Trace.Out().Warning("Attempting to recover from a broken connection in the database connection pool. Attempt: {0}, connection state: {1}, error: {2}.", i, connection.State, e);
                        continue;
                    }
                    throw new ConnectionException(connection.DataSource, Resources.ConnectionTimeout, e);
                }
                break;
            }
        }

        #endregion AttemptOpen
    }
}
