using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Data.Configuration;
using MELRERO.Data.Properties;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Provides bulk copy operations.
    /// </summary>
    public sealed class BulkCopy<TAccessor> : IDisposable where TAccessor : ReadOnlyAccessorBase, System.Data.IDataRecord
    {
        /// <summary>
        /// Exposes the entity collection as a data reader so SqlBulkCopy can stream rows from it.
        /// </summary>
        private readonly AccessorDataReader<TAccessor> _accessorDataReader;
        /// <summary>
        /// Kept so that error handling can check whether the connection is enlisted in a
        /// transaction.
        /// </summary>
        private readonly Connection _connection;
        private readonly SqlBulkCopy _executingBulkCopy;

        /// <summary>
        /// Creates a BulkCopy class that allows insertion of a collection of entities into a SQL Server table.
        /// </summary>
        /// <param name="connection">The connection to the server.</param>
        /// <param name="tableName">The name of the destination table on the server.</param>
        /// <param name="entities">A collection of entities that should be inserted into the SQL Server table.</param>
        /// <param name="mapColumns">A delegate that maps the columns from the reader to the SQL Server table columns.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="tableName"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="entities"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="mapColumns"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException"><paramref name="tableName"/> is a <see cref="String.Empty"/> string.</exception>
        public BulkCopy(Connection connection, string tableName, IEnumerable<TAccessor> entities, Action<SqlBulkCopyColumnMappingCollection> mapColumns)
            : this(connection, tableName, entities, mapColumns, false)
        {
        }

        /// <summary>
        /// Creates a BulkCopy class that allows insertion of a collection of entities into a SQL Server table.
        /// </summary>
        /// <param name="connection">The connection to the server.</param>
        /// <param name="tableName">The name of the destination table on the server.</param>
        /// <param name="entities">A collection of entities that should be inserted into the SQL Server table.</param>
        /// <param name="mapColumns">A delegate that maps the columns from the reader to the SQL Server table columns.</param>
        /// <param name="lockTable">When true, a bulk update table lock is obtained for the duration of the bulk copy operation; otherwise the default locking behavior applies.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="connection"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="tableName"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="entities"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).
        /// - or - <paramref name="mapColumns"/> is <b>null</b> (<b>Nothing</b> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException"><paramref name="tableName"/> is a <see cref="String.Empty"/> string.</exception>
        public BulkCopy(Connection connection, string tableName, IEnumerable<TAccessor> entities, Action<SqlBulkCopyColumnMappingCollection> mapColumns, bool lockTable)
        {
            Argument.NotNull(connection, "connection");
            Argument.NotNullOrEmpty(tableName, "tableName");
            Argument.NotNull(entities, "entities");
            Argument.NotNull(mapColumns, "mapColumns");

            _connection = connection;
            _accessorDataReader = new AccessorDataReader<TAccessor>(entities);

            // The external transaction argument is null, so the copy runs on the connection's own
            // transaction context; TableLock is used only when the caller asks for it.
            _executingBulkCopy = new SqlBulkCopy(connection.SqlConnection, lockTable ? SqlBulkCopyOptions.TableLock : SqlBulkCopyOptions.Default, null)
            {
                BulkCopyTimeout = (Int32)DatabaseConfiguration.BulkCopyTimeout.TotalSeconds,
                DestinationTableName = tableName
            };

            // Mappings must be added before Copy runs; the delegate receives the live mapping
            // collection to fill in.
            mapColumns(_executingBulkCopy.ColumnMappings);
        }

        /// <summary>
        /// Executes bulk copy operations.
        /// </summary>
        /// <exception cref="InvalidTransactionStateException">The connection is enlisted in a transaction that is in a state that inhibits command execution.</exception>
        /// <exception cref="DbAccessLayerException">Unable to execute the BulkCopy operation.</exception>
        public void Copy()
        {
            try
            {
                _executingBulkCopy.WriteToServer(_accessorDataReader);
            }
            catch (InvalidOperationException e)
            {
                // On an enlisted connection a SQL error with severity above 16 inside an
                // InvalidOperationException is reported as an invalid transaction state, not as a
                // generic failure.
                if (_connection.Enlisted)
                {
                    var sqlEx = e.InnerException as SqlException;
                    if (sqlEx != null && sqlEx.Class > 16)
                    {
                        throw new InvalidTransactionStateException(Resources.InvalidTransactionState, e);
                    }
                }
                // Every other InvalidOperationException is wrapped unchanged in the generic
                // data-access exception.
                throw new DbAccessLayerException(e.Message, e);
            }
            catch (SqlException e)
            {
                // A direct SqlException is mapped to a typed exception such as timeout, deadlock
                // or duplicate key.
                throw ExceptionTranslator.TranslateSqlException(e);
            }
        }

        /// <summary>
        /// Executes bulk copy operations asynchronously.
        /// </summary>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <exception cref="System.ObjectDisposedException">The <see cref="Connection"/> instance has been closed.</exception>
        /// <exception cref="OperationCanceledException">If the connection is closed.</exception>
        /// <exception cref="InvalidTransactionStateException">The connection is enlisted in a transaction that is in a state that inhibits command execution.</exception>
        /// <exception cref="DbAccessLayerException">Unable to execute the BulkCopy operation.</exception>
        // ReSharper disable once UnusedMember.Global // method intended for use, although not always used
        public async Task CopyAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Same error handling as Copy; ConfigureAwait(false) avoids resuming on the
                // caller's synchronization context.
                await _executingBulkCopy.WriteToServerAsync(_accessorDataReader, cancellationToken).ConfigureAwait(false);
            }
            catch (InvalidOperationException e)
            {
                if (_connection.Enlisted)
                {
                    var sqlEx = e.InnerException as SqlException;
                    if (sqlEx != null && sqlEx.Class > 16)
                    {
                        throw new InvalidTransactionStateException(Resources.InvalidTransactionState, e);
                    }
                }
                throw new DbAccessLayerException(e.Message, e);
            }
            catch (SqlException e)
            {
                throw ExceptionTranslator.TranslateSqlException(e);
            }
        }

        /// <summary>
        /// Closes and cleans the instance : closes the data reader and disposes the bulk copy.
        /// </summary>
        public void Dispose()
        {
            // Disposing the reader releases the enumeration over the entities before the bulk copy
            // is closed.
            _accessorDataReader.Dispose();
            _executingBulkCopy.Close();
        }
    }
}
