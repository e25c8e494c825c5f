/*
 * Reads every alert event row and saves one event at a time, each save inside its own transaction
 * on the repository's context. Entity Framework EntityException failures are rethrown as
 * DatabaseFrameworkException, with the original kept as the inner exception.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Threading;
    using System.Threading.Tasks;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;

    internal sealed class AlertEventsRepository : RepositoryBase<AlertEventAccessor>
    {
        protected override int Version { get { return TableVersions.AlertEventAccessor; } }

        internal Task<IReadOnlyList<AlertEventAccessor>> LoadAlertEventsAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task SaveAlertEventAsync(AlertEventAccessor accessor, CancellationToken cancellationToken)
        {
            try
            {
                // If CommitChangesAsync throws, leaving the using block disposes the uncommitted
                // transaction, which rolls it back. transaction.Commit runs only after the save
                // has succeeded.
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(accessor);
                    await CommitChangesAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    transaction.Commit();
                }
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }
    }
}
