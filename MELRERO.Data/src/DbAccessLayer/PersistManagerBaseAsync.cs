#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Data.Properties;

#endregion

namespace MELRERO.Data.DbAccessLayer
{
    public abstract partial class PersistManagerBase
    {
        /// <summary>Populates a collection asynchronously.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<IList<TAccessor>> PopulateListAsync<TAccessor>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                // The reader is disposed before the finally block clears the command, and all rows
                // are bound while it is still open.
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, ct),
                    cancellationToken).ConfigureAwait(false))
                {
                    return await ReadResultAsync<TAccessor>(reader, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (SqlException sex)
            {
                // The token is passed along so that an error caused by cancellation can be
                // reported as a cancellation.
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates multiple collections asynchronously.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<Tuple<IList<TAccessor1>, IList<TAccessor2>>> PopulateMultipleResultListAsync<TAccessor1, TAccessor2>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SequentialAccess, ct),
                    cancellationToken).ConfigureAwait(false))
                {

                    // Populate first result
                    IList<TAccessor1> result1 = await ReadResultAsync<TAccessor1>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the second
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    2));
                        }

                    IList<TAccessor2> result2 = await ReadResultAsync<TAccessor2>(reader, cancellationToken).ConfigureAwait(false);
                        return Tuple.Create(result1, result2);
                    }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates multiple collections asynchronously.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<Tuple<IList<TAccessor1>, IList<TAccessor2>, IList<TAccessor3>>> PopulateMultipleResultListAsync<TAccessor1, TAccessor2, TAccessor3>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SequentialAccess, ct),
                    cancellationToken).ConfigureAwait(false))
                {
                    // Populate first result
                        IList<TAccessor1> result1 = await ReadResultAsync<TAccessor1>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the second
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    2));
                        }

                    IList<TAccessor2> result2 = await ReadResultAsync<TAccessor2>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the third
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    3));
                        }

                    IList<TAccessor3> result3 = await ReadResultAsync<TAccessor3>(reader, cancellationToken).ConfigureAwait(false);
                        return Tuple.Create(result1, result2, result3);
                    }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates multiple collections asynchronously.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<Tuple<IList<TAccessor1>, IList<TAccessor2>, IList<TAccessor3>, IList<TAccessor4>>> PopulateMultipleResultListAsync<TAccessor1, TAccessor2, TAccessor3, TAccessor4>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SequentialAccess, ct),
                    cancellationToken).ConfigureAwait(false))
                {
                    // Populate first result
                        IList<TAccessor1> result1 = await ReadResultAsync<TAccessor1>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the second
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    2));
                        }

                    IList<TAccessor2> result2 = await ReadResultAsync<TAccessor2>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the third
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    3));
                        }

                    IList<TAccessor3> result3 = await ReadResultAsync<TAccessor3>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the fourth
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    4));
                        }

                    IList<TAccessor4> result4 = await ReadResultAsync<TAccessor4>(reader, cancellationToken).ConfigureAwait(false);
                        return Tuple.Create(result1, result2, result3, result4);
                    }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates multiple collections asynchronously.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor5">
        ///     The type of the accessor for the fifth resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<Tuple<IList<TAccessor1>, IList<TAccessor2>, IList<TAccessor3>, IList<TAccessor4>, IList<TAccessor5>>> PopulateMultipleResultListAsync<TAccessor1, TAccessor2, TAccessor3, TAccessor4, TAccessor5>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
            where TAccessor5 : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SequentialAccess, ct),
                    cancellationToken).ConfigureAwait(false))
                {
                    // Populate first result
                        IList<TAccessor1> result1 = await ReadResultAsync<TAccessor1>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the second
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    2));
                        }

                    IList<TAccessor2> result2 = await ReadResultAsync<TAccessor2>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the third
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    3));
                        }

                    IList<TAccessor3> result3 = await ReadResultAsync<TAccessor3>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the fourth
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    4));
                        }

                    IList<TAccessor4> result4 = await ReadResultAsync<TAccessor4>(reader, cancellationToken).ConfigureAwait(false);

                        // And populate the fifth
                        if (!await reader.NextResultAsync(cancellationToken).ConfigureAwait(false))
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.ResultNNotPresent_1,
                                    5));
                        }

                    IList<TAccessor5> result5 = await ReadResultAsync<TAccessor5>(reader, cancellationToken).ConfigureAwait(false);
                        return Tuple.Create(result1, result2, result3, result4, result5);
                    }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates an object asynchronously.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<TAccessor> PopulateObjectAsync<TAccessor>(
            SqlCommand command,
            CancellationToken cancellationToken)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess, ct),
                    cancellationToken)
                    .ConfigureAwait(false))
                {
                    if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                    {
                        return null;
                    }

                    var accessor = new TAccessor();
                    // Bind reads in a synchronous way while the reader is positioned on the row;
                    // only ReadAsync awaits.
                    accessor.Bind(reader);
                    return accessor;
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Populates a read-only collection, where each record contains a single scalar value.</summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<IReadOnlyList<T>> PopulateTListAsync<T>(SqlCommand command, CancellationToken cancellationToken)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                var result = new List<T>();
                using (var reader = await AttemptExecuteCommandAsync(
                    ct => command.ExecuteReaderAsync(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, ct),
                    cancellationToken)
                    .ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                    {
                        // Under SequentialAccess a field has to be read asynchronously before the
                        // reader moves on, and GetFieldValueAsync does that.
                        result.Add(await reader.GetFieldValueAsync<T>(0, cancellationToken).ConfigureAwait(false));
                    }
                }
                return result;
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sex, cancellationToken);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>Copies the data of the specified accessor collection to a destination SQL Server table asynchronously.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate entity's fields.
        /// </typeparam>
        /// <param name="tableName">The name of the destination table on the server.</param>
        /// <param name="entities">The data source.</param>
        /// <param name="mapColumns">The action used to map columns between entity and destination.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task BulkInsertAsync<TAccessor>(
            string tableName,
            IEnumerable<TAccessor> entities,
            Action<SqlBulkCopyColumnMappingCollection> mapColumns,
            CancellationToken cancellationToken)
            where TAccessor : ReadOnlyAccessorBase, IDataRecord
        {
            // Arguments
            Argument.NotNullOrEmpty(tableName, nameof(tableName));
            Argument.NotNull(entities, nameof(entities));
            Argument.NotNull(mapColumns, nameof(mapColumns));

            // Execution
            using (var bulkCopy = new BulkCopy<TAccessor>(_conn, tableName, entities, mapColumns))
            {
                // The bulk copy has no retry loop, so a lost connection fails right away.
                await bulkCopy.CopyAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        ///     Executes a Transact-SQL statement against the connection and returns the number
        ///     of rows affected.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="mustAffectRows">
        ///     Indicates whether at least one record must be affected.
        /// </param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <remarks>
        ///     If the command was compiled without the declaration of a return value, then 0 is returned. The value effectively returned
        ///     represents the value of the sum affected by INSERT, DELETE, UPDATE and SELECT statements as well as traditional SET operations.
        /// </remarks>
        protected async Task<int> ExecuteNonQueryAsync(
            SqlCommand command,
            bool mustAffectRows,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execute
            _executingAsyncCommand = command;
            try
            {
                // Here SqlExceptions are translated only inside the retry helper. There is no
                // outer catch for them.
                var result = await AttemptExecuteCommandAsync(command.ExecuteNonQueryAsync, cancellationToken).ConfigureAwait(false);
                if (mustAffectRows && result == 0)
                {
                    throw new NoRowsAffectedException(Properties.Resources.NoRowsAffected);
                }

                return result;
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>
        ///     Executes the query, and returns the first column of
        ///     the first row in the resultset returned by the query.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected async Task<object> ExecuteScalarAsync(
            SqlCommand command,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execute
            _executingAsyncCommand = command;
            try
            {
                return await AttemptExecuteCommandAsync(command.ExecuteScalarAsync, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>
        /// This mirrors AttemptExecuteCommand: up to three tries, and a retry only outside a
        /// transaction and only when the connection is Closed. The token is passed to every attempt
        /// and to the reopen.
        /// </summary>
        private async Task<T> AttemptExecuteCommandAsync<T>(Func<CancellationToken, Task<T>> command, CancellationToken cancellationToken)
        {
            T result;

            // Execution
            SqlException retriableException = null;
            for (var attemptCount = 0; attemptCount < MaxRetryAttempts; ++attemptCount)
            {
                try
                {
                    // On a retry, attempt to reopen the connection if it is not open
                    if (attemptCount > 0 && _conn.SqlConnection.State != ConnectionState.Open)
                    {
                        // OpenAsync respects the token, so a cancellation during a reopen ends the
                        // retries.
                        await Connection.OpenAsync(_conn.SqlConnection, cancellationToken).ConfigureAwait(false);
                    }

                    result = await command(cancellationToken).ConfigureAwait(false);
                }
                catch (InvalidOperationException ioex)
                {
                    if (_conn.Enlisted)
                    {
                        throw new InvalidTransactionStateException(Resources.InvalidTransactionState, ioex);
                    }

                    throw new DbAccessLayerException(ioex.Message, ioex);
                }
                catch (SqlException sqlEx)
                {
                    // If the connection is enlisted, then the connection broke and the retries cannot be recovered.
                    // Otherwise, if the connection was closed, loop again, which will attempt to open the connection.
                    // Otherwise, rethrow
                    if (_conn.Enlisted)
                    {
                        throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sqlEx, cancellationToken);
                    }

                    retriableException = sqlEx;
                    // The retry condition is the same as the synchronous one, so attempt indexes 0
                    // and 1 may loop again and index 2 throws.
                    if ((attemptCount < (MaxRetryAttempts - 1) && _conn.SqlConnection.State == ConnectionState.Closed))
                    {
                        Trace.Out().Warning(
                            "Attempting to recover from a broken connection in the database connection pool. " +
                            "Attempt: {0}, connection state: {1}, error: {2}.",
                            attemptCount + 1,
                            _conn.SqlConnection.State,
                            sqlEx);
                        continue;
                    }

                    throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(sqlEx, cancellationToken);
                }

                return result;
            }

            // All allowed retries are done
            throw ExceptionTranslator.TranslateSqlExceptionWithCancellation(retriableException, cancellationToken);
        }

        /// <summary>Prepares a command to be executed asynchronously.</summary>
        /// <param name="command">The command.</param>
        private void PrepareAsyncCommand(SqlCommand command)
        {
            // All async queries should have an infinite execution timeout
            command.Connection = _conn.SqlConnection;
            // A timeout of 0 means no client-side limit. Async commands end only by finishing, by
            // Cancel or by the token, and that also overwrites any timeout the caller set.
            command.CommandTimeout = 0;
        }

        /// <summary>
        /// This reads rows until the current result set runs out, without moving to the next one.
        /// Callers call NextResultAsync between sets.
        /// </summary>
        private static async Task<List<TAccessor>> ReadResultAsync<TAccessor>(SqlDataReader reader, CancellationToken cancellationToken)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            var result = new List<TAccessor>();
            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
            {
                var accessor = new TAccessor();
                accessor.Bind(reader);
                result.Add(accessor);
            }

            return result;
        }
    }
}
