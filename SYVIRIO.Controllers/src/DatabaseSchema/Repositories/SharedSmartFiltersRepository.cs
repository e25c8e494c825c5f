/*
 * Stores smart filter group records and wraps each write in an explicit database transaction.
 * Every write method stages changes with DeleteWhere or AddOrUpdate, saves them with
 * CommitChangesAsync, and only then calls transaction.Commit. If anything throws before Commit,
 * disposing the transaction rolls the staged work back. Entity Framework EntityException failures
 * are rethrown as DatabaseFrameworkException.
 */
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class SharedSmartFiltersRepository : RepositoryBase<SmartFilterGroupAccessor>
    {
        protected override int Version => 2;

        internal async Task DeleteByNameAsync(string name, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    DeleteWhere(entity => entity.InstanceName == name);
                    // Changes are saved inside the open transaction, and they become permanent
                    // only when Commit runs on the next line.
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exc)
            {
                // Only EntityException is wrapped, keeping the original message and inner
                // exception. Other exceptions, such as cancellation, pass through unchanged.
                throw new DatabaseFrameworkException(exc.Message, exc);
            }
        }

        internal async Task OverwriteFilterAsync(SmartFilterGroupAccessor filterToSave, SmartFilterGroupAccessor filterToRemove,
            IEnumerable<SmartFilterGroupAccessor> filtersThatReferencedOldFilter, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // The delete matches on filterToRemove's InstanceName, so filterToSave can
                    // carry a different name. Because the delete and the saves share one
                    // transaction, they commit together or not at all.
                    DeleteWhere(entity => entity.InstanceName == filterToRemove.InstanceName);
                    AddOrUpdate(filterToSave);

                    // Each filter that referenced the old one is upserted in the same transaction
                    // as the replacement.
                    foreach (var filter in filtersThatReferencedOldFilter)
                    {
                        AddOrUpdate(filter);
                    }

                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exc)
            {
                throw new DatabaseFrameworkException(exc.Message, exc);
            }
        }

        internal async Task OverwriteFilterNoNameChange(SmartFilterGroupAccessor filterToSave, SmartFilterGroupAccessor filterToRemove,
            IReadOnlyList<SmartFilterGroupAccessor> filtersThatReferencedOldFilter, CancellationToken cancellationToken)
        {
            try
            {
                // The delete commits before the second transaction begins. If saving later fails,
                // the old filter stays removed. The DatabaseFrameworkException this call throws is
                // not an EntityException, so the catch below lets it pass through.
                await DeleteByNameAsync(filterToRemove.InstanceName, cancellationToken).ConfigureAwait(true); // delete is in its own transaction!
                using (var transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(filterToSave);

                    foreach (var filter in filtersThatReferencedOldFilter)
                    {
                        AddOrUpdate(filter);
                    }

                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exc)
            {
                throw new DatabaseFrameworkException(exc.Message, exc);
            }
        }

        internal Task<IReadOnlyList<SmartFilterGroupAccessor>> LoadSmartFiltersAsync(CancellationToken cancellationToken)
        {
            // This has no try/catch, so errors from GetAllAsync reach the caller without being
            // wrapped.
            return GetAllAsync(cancellationToken);
        }

        internal async Task SaveSmartFilterAsync(SmartFilterGroupAccessor filterToSave, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // A single upsert is committed in its own transaction.
                    AddOrUpdate(filterToSave);
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exc)
            {
                throw new DatabaseFrameworkException(exc.Message, exc);
            }
        }
    }
}
