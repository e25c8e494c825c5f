using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using MELRERO.Data.Properties;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Provides translations between .NET exceptions and ANSI SQL exceptions.
    /// </summary>
    internal static class ExceptionTranslator
    {
        /// <summary>
        /// Translate a SqlException into provider neutral <see cref="DbAccessLayerException"/>.
        /// </summary>
        /// <param name="ex">Provider-specific exception.</param>
        /// <returns>Provider neutral Exception.</returns>
        internal static DbAccessLayerException TranslateSqlException(SqlException ex)
        {
            // Assumes at least one error; classification is based on the first one.
            SqlError handledError = ex.Errors[0];
            int errorNumber = handledError.Number;
            // Error 3621 only says the statement was terminated; when a second error is present,
            // that one holds the real cause.
            if (errorNumber == 3621)
            {
                if(ex.Errors.Count > 1)
                {
                    // The statement has been terminated; the second error holds the actual cause.
                    handledError = ex.Errors[1];
                    errorNumber = handledError.Number;
                }
                else
                {
                    // Message came as expected (i.e. "The statement has been terminated.")
                    return new DbAccessLayerException(string.Format(CultureInfo.CurrentCulture, Resources.GenericException_1, ex.Message), ex);
                }
            }

            switch (errorNumber)
            {
                // Timeouts
                case -2:
                    // Client timeouts use number -2; a null Server on the error falls back to the
                    // generic exception instead of a command timeout.
                    if (handledError.Server != null)
                    {
                        return new CommandTimeoutException(Resources.SqlCommandTimeout, ex);
                    }
                    return new DbAccessLayerException(string.Format(CultureInfo.CurrentCulture, Resources.GenericException_1, ex.Message), ex);

                    // Statement Conflict was raised.
                case 547:
                    // 547 is a constraint conflict, such as a foreign key or check constraint.
                    return new StatementConflictException(string.Format(CultureInfo.CurrentCulture, Resources.StatementConflict_1, ex.Message), ex);

                    // Deadlock occurred.
                case 1205:
                    return new TransactionDeadlockException(string.Format(CultureInfo.CurrentCulture, Resources.TransactionDeadlock_1, ex.Message), ex);

                    // Unique index violation.
                case 2601:
                    // 2601 and 2627 both mean a duplicate key, from a unique index and a unique or
                    // primary key constraint respectively, with different messages.
                    return new DuplicateKeyException(string.Format(CultureInfo.CurrentCulture, Resources.ViolationOfUniqueIndex_1, ex.Message), ex);

                    // Constraint violation.
                case 2627:
                    return new DuplicateKeyException(string.Format(CultureInfo.CurrentCulture, Resources.ViolationOfConstraint_1, ex.Message), ex);

                // Unknown numbers still keep the original SqlException as the inner exception.
                default:
                    // Any other error is reported generically.
                    return new DbAccessLayerException(string.Format(CultureInfo.CurrentCulture, Resources.GenericException_1, ex.Message), ex);
            }
        }

        /// <summary>
        /// Translate a SqlException into provider neutral <see cref="DbAccessLayerException"/> considering cancellation of the execution.
        /// </summary>
        /// <param name="ex">Provider-specific exception.</param>
        /// <param name="cancellationToken">The cancellation instruction.</param>
        /// <returns>Provider neutral Exception.</returns>
        internal static Exception TranslateSqlExceptionWithCancellation(SqlException ex, CancellationToken cancellationToken)
        {
            // Translation happens first, so the cancellation check can inspect the wrapped
            // SqlException.
            var translatedException = TranslateSqlException(ex);
            // Both conditions are needed: a requested cancellation alone does not hide a real SQL
            // failure that happened at the same time.
            if (cancellationToken.IsCancellationRequested && translatedException.IsCancelledExceptionState())
            {
                // The execution was cancelled on request.
                return new OperationCanceledException(translatedException.Message, translatedException, cancellationToken);
            }

            // All other errors.
            return translatedException;
        }
    }
}
