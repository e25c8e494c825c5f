/*
 * Persists per-group update states keyed by SoftwareUpdateGroup and InstanceName. Saves convert
 * UpdateGroupState objects into accessors and stage them together. Removals delete rows matching
 * both a group and a name, either for many names in one group or for separate group and name
 * pairs. Transactional writes await CommitChangesAsync before the transaction commits, and they
 * rethrow EntityException as DatabaseFrameworkException.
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
    internal sealed class UpdateGroupStatesRepository : RepositoryBase<UpdateGroupStateAccessor>
    {
        internal async Task AddOrUpdateSugStatesAsync(IReadOnlyList<UpdateGroupState> sugStates, CancellationToken cancellationToken)
        {
            // An empty list returns at once, before any transaction is opened.
            if (sugStates.Count == 0)
            {
                return;
            }

            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(sugStates.Select(state => new UpdateGroupStateAccessor(state)).ToArray());
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal Task<IReadOnlyList<UpdateGroupStateAccessor>> LoadUpdateGroupStatesAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal void UpdateGroupStateCleanUp()
        {
            // Cutoff is 60 days before the current UTC time; a state last modified 61 days ago
            // matches, while one modified 59 days ago or exactly at the cutoff does not.
            var cutoffDate = DateTime.UtcNow - TimeSpan.FromDays(60);
            DeleteWhere(entity => entity.LastModifiedAt < cutoffDate);
        }

        internal async Task RemoveUpdateGroupStatesByIdsAsync(uint groupId, IReadOnlyList<string> updateIds, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    foreach (var id in updateIds)
                    {
                        // Both conditions must hold, so groupId limits every delete to one group;
                        // the name match asks for StringComparison.Ordinal.
                        DeleteWhere(entity => entity.SoftwareUpdateGroup == groupId && entity.InstanceName.Equals(id, StringComparison.Ordinal));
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

        internal async Task RemoveUpdateGroupStatesByGroupAndIdAsync(IReadOnlyList<(uint GroupId, string UpdateId)> stateKeys, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    foreach (var key in stateKeys)
                    {
                        // Each key pairs its own group with its own name, so a name can be removed
                        // from one group and kept in another; for example the key (3, "A") affects
                        // "A" only in group 3.
                        DeleteWhere(entity => entity.SoftwareUpdateGroup == key.GroupId && entity.InstanceName.Equals(key.UpdateId, StringComparison.Ordinal));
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
