using System;
using System.Transactions;
using MELRERO.Data.Configuration;

namespace MELRERO.Data
{
    /// <summary>
    /// Provides static methods to create database transactions and transaction scopes.
    /// </summary>
    public static class TransactionFactory
    {
        /// <summary>
        /// Creates a new committable transaction.
        /// </summary>
        /// <returns>The <see cref="CommittableTransaction" /> instance which is ready to use.</returns>
        public static CommittableTransaction CreateCommittableTransaction()
        {
            // ReadOnlyCommitted with the configured command timeout is the default for every
            // overload that omits them, so the transaction cannot outlive a command by design.
            return CreateCommittableTransaction(IsolationLevel.ReadCommitted, DatabaseConfiguration.CommandTimeout);
        }

        /// <summary>
        /// Creates a new committable transaction with the specified value for the isolation level.
        /// </summary>
        /// <param name="isolationLevel">The isolation level of the transaction.</param>
        /// <returns>The <see cref="CommittableTransaction" /> instance which is ready to use.</returns>
        public static CommittableTransaction CreateCommittableTransaction(IsolationLevel isolationLevel)
        {
            // The timeout still follows the configured command timeout; only the isolation level
            // differs from the default.
            return CreateCommittableTransaction(isolationLevel, DatabaseConfiguration.CommandTimeout);
        }

        /// <summary>
        /// Creates a new committable transaction with the specified values for the isolation level and timeout.
        /// </summary>
        /// <param name="isolationLevel">The isolation level of the transaction.</param>
        /// <param name="timeout">The timeout interval of the transaction.</param>
        /// <returns>The <see cref="CommittableTransaction" /> instance which is ready to use.</returns>
        public static CommittableTransaction CreateCommittableTransaction(IsolationLevel isolationLevel, 
            TimeSpan timeout)
        {
            // A timeout of TimeSpan.Zero asks System.Transactions for its own maximum rather than
            // no time at all.
            return new CommittableTransaction(new TransactionOptions
            {
                IsolationLevel = isolationLevel,
                Timeout = timeout
            });
        }

        /// <summary>
        /// Creates a new <see cref="TransactionScope" /> instance.
        /// </summary>
        /// <returns>The <see cref="TransactionScope" /> instance which is ready to use.</returns>
        public static TransactionScope CreateTransactionScope()
        {
            // Same defaults as CreateCommittableTransaction, so scoped and explicit transactions
            // behave alike.
            return CreateTransactionScope(IsolationLevel.ReadCommitted, DatabaseConfiguration.CommandTimeout);
        }

        /// <summary>
        /// Creates a new <see cref="TransactionScope" /> instance with the specified value for the isolation level.
        /// </summary>
        /// <param name="isolationLevel">The isolation level of the transaction.</param>
        /// <returns>The <see cref="TransactionScope" /> instance which is ready to use.</returns>
        public static TransactionScope CreateTransactionScope(IsolationLevel isolationLevel)
        {
            // The timeout still follows the configured command timeout.
            return CreateTransactionScope(isolationLevel, DatabaseConfiguration.CommandTimeout);
        }

        /// <summary>
        /// Creates a new <see cref="TransactionScope" /> instance with the specified values for the isolation level and timeout.
        /// </summary>
        /// <param name="isolationLevel">The isolation level of the transaction.</param>
        /// <param name="timeout">The timeout interval of the transaction.</param>
        /// <returns>The <see cref="TransactionScope" /> instance which is ready to use.</returns>
        public static TransactionScope CreateTransactionScope(IsolationLevel isolationLevel,
            TimeSpan timeout)
        {
            // Required joins an existing ambient transaction; its isolation level must match this
            // one, or the scope constructor throws.
            return new TransactionScope(TransactionScopeOption.Required,
                new TransactionOptions { IsolationLevel = isolationLevel, Timeout = timeout });
        }
    }
}
