/*
 * Stores alert accessors, either one at a time or as a batch, and reads them all back with
 * GetAllAsync. Both save paths stage AddOrUpdate inside a transaction on Context, await
 * CommitChangesAsync, and commit the transaction last, so a failure in between leaves nothing
 * committed. EntityException is rethrown as DatabaseFrameworkException with the original as inner
 * exception.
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
    internal sealed class SharedAlertsRepository : RepositoryBase<AlertsAccessor>
    {
        internal Task<IReadOnlyList<AlertsAccessor>> LoadAlertsAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task SaveAlertsAsync(IReadOnlyList<AlertsAccessor> accessors, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // The list is copied to an array and staged in one call, so every alert in it
                    // is committed in the same transaction or none is.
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

        internal async Task SaveAlertAsync(AlertsAccessor accessor, CancellationToken cancellationToken)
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

        protected override int Version => 1;
    }
}
