/*
 * Persists scheduled-task accessors identified by InstanceName. It offers single and batch saves,
 * deletes by name or by accessor list, lookup by name and a full load. Each write opens a
 * transaction on Context, stages changes through AddOrUpdate or DeleteWhere, awaits
 * CommitChangesAsync and then commits, so a batch succeeds or fails as a whole. EntityException
 * from a write is rethrown as DatabaseFrameworkException, while reads are not wrapped.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class SharedScheduledTasksRepository : RepositoryBase<ScheduledTaskAccessor>
    {
        internal async Task DeleteByNameAsync(string name, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Targets every row whose InstanceName equals name; when none match nothing is
                    // removed and the transaction still commits.
                    DeleteWhere(entity => entity.InstanceName == name);
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task DeleteScheduledTasksAsync(IReadOnlyList<ScheduledTaskAccessor> accessors, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Only the InstanceName of each passed accessor is used to match rows, so its
                    // other fields play no part in what gets deleted. Every delete is committed in
                    // the same transaction.
                    foreach (var taskAccessor in accessors)
                    {
                        DeleteWhere(accessor => accessor.InstanceName == taskAccessor.InstanceName);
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

        internal async Task<ScheduledTaskAccessor> GetByNameAsync(string name, CancellationToken cancellationToken)
        {
            var result = await GetWhereAsync(accessor => accessor.InstanceName == name, cancellationToken).ConfigureAwait(false);
            // First row with the given name, or null when the result is null or empty.
            return result == null || result.Count == 0 ? null : result[0];
        }

        internal Task<IReadOnlyList<ScheduledTaskAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task SaveScheduledTaskAsync(ScheduledTaskAccessor accessor, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(accessor);
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task SaveScheduledTasksAsync(IReadOnlyList<ScheduledTaskAccessor> accessors, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Copied to an array and staged in one call, so every task in the list commits
                    // in the same transaction.
                    AddOrUpdate(accessors.ToArray());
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
        /// Returns 2, while the other repositories here return 1.
        /// </summary>
        protected override int Version => 2;
    }
}
