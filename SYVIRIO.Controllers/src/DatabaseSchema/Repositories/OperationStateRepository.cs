/*
 * Persists operation states, matched by PackageId, through the RepositoryBase helpers. Each write
 * method follows the same sequence. It opens a transaction on the shared Context, stages adds,
 * updates or deletes, awaits CommitChangesAsync, and commits the transaction last. If an exception
 * escapes before transaction.Commit, disposing the uncommitted Entity Framework transaction rolls
 * its work back. Only EntityException is rewrapped as DatabaseFrameworkException, keeping the
 * original as the inner exception, and other exception types pass through unchanged. Reads go
 * straight to GetAllAsync, GetWhereAsync and GetAnyWhereAsync without a transaction or exception
 * wrapping.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class OperationStateRepository : RepositoryBase<OperationStateAccessor>
    {
        internal async Task AddOrUpdateOperationStateAsync(OperationState operationState, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // The domain state is wrapped in an accessor before staging, and nothing is
                    // committed until CommitChangesAsync runs and the transaction commits.
                    AddOrUpdate(new OperationStateAccessor(operationState));
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    // Reached only after CommitChangesAsync succeeds; if that call throws or is
                    // cancelled, the using block disposes the transaction without committing it.
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task AddOrUpdateOperationStatesAsync(IReadOnlyList<OperationState> operationStates, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // ToArray materialises the projection once, so every state is staged in a
                    // single AddOrUpdate call and commits in one transaction; an empty list still
                    // opens and commits a transaction.
                    AddOrUpdate(operationStates.Select(item => new OperationStateAccessor(item)).ToArray());
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal Task<IReadOnlyList<OperationStateAccessor>> LoadOperationStatesAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task<OperationStateAccessor> LoadOperationStateByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            var result = await GetWhereAsync(item => item.PackageId == id, cancellationToken).ConfigureAwait(false);
            // Returns the first match or null; a null result and an empty list both count as not
            // found, and if several rows share the PackageId only index 0 is returned.
            return result == null || result.Count == 0 ? null : result[0];
        }

        internal Task<bool> HasChangedSinceAsync(DateTime since, CancellationToken cancellationToken)
        {
            // The comparison is strict, so a row whose LastModifiedAt equals since does not count
            // as a change.
            return GetAnyWhereAsync(item => item.LastModifiedAt > since, cancellationToken);
        }

        internal async Task OperationStateCleanUpAsync(CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Cutoff is 30 days before the current UTC time; a row last modified 31 days
                    // ago is deleted, one modified 29 days ago stays, and one exactly at the
                    // cutoff stays because the test is strict.
                    var cutoffDate = DateTime.UtcNow - TimeSpan.FromDays(30);
                    DeleteWhere(entity => entity.LastModifiedAt < cutoffDate);
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task RemoveByIdsAsync(IEnumerable<Guid> packageIds, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Each id stages its own delete, and since C# 5 the foreach variable is fresh
                    // per iteration, so each lambda captures its own packageId. All deletes commit
                    // together in one transaction.
                    foreach (var packageId in packageIds)
                    {
                        DeleteWhere(entity => entity.PackageId.Equals(packageId));
                    }

                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Version value this repository reports through the RepositoryBase override.
        /// </summary>
        protected override int Version => 1;
    }
}
