using System.Threading.Tasks;
using System.Transactions;
using MELRERO.Core;

namespace MELRERO.Data
{
    /// <summary>
    /// Provides extensions for <see cref="CommittableTransaction" /> objects.
    /// </summary>
    public static class CommittableTransactionExtensions
    {
        /// <summary>
        /// Commits the transaction asynchronously.
        /// </summary>
        /// <param name="transaction">The <see cref="CommittableTransaction" /> object to wrap.</param>
        /// <returns>
        /// An asynchronous operation.
        /// </returns>
        public static Task CommitAsync(this CommittableTransaction transaction)
        {
            // A null transaction throws here rather than later inside the Begin/End pair.
            Argument.NotNull(transaction, nameof(transaction));

            // The APM pair is wrapped as a task, so a commit failure surfaces when the task is
            // awaited.
            return Task.Factory.FromAsync(transaction.BeginCommit, transaction.EndCommit, null);
        }
    }
}
