/*
 * Stores template associations, each keyed by an update Id, and loads them all back. Adds go
 * through a TemplateAssociationAccessor built from the domain object. Removals match on Id, either
 * for one update or for a list. Every write stages its change, awaits CommitChangesAsync inside a
 * transaction on Context and commits last, rethrowing EntityException as
 * DatabaseFrameworkException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.UpdateTemplate;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    internal sealed class SharedTemplateAssociationsRepository : RepositoryBase<TemplateAssociationAccessor>
    {
        internal async Task AddOrUpdateAssignmentAsync(TemplateAssociation association, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Converted to an accessor before staging, so the base class only receives
                    // accessor rows.
                    AddOrUpdate(new TemplateAssociationAccessor(association));
                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal Task<IReadOnlyList<TemplateAssociationAccessor>> LoadTemplateAssignmentsAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        internal async Task RemoveAssignmentAsync(Guid updateId, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Removes any row whose Id equals updateId; an unknown id removes nothing and
                    // the transaction still commits.
                    DeleteWhere(entity => entity.Id.Equals(updateId));

                    await CommitChangesAsync(cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                }
            }
            catch (EntityException exception)
            {
                throw new DatabaseFrameworkException(exception.Message, exception);
            }
        }

        internal async Task RemoveAssignmentsAsync(IList<Guid> updateIds, CancellationToken cancellationToken)
        {
            try
            {
                using (var transaction = Context.Database.BeginTransaction())
                {
                    // Each id stages its own delete with its own captured value. All deletes
                    // commit in one transaction, so a failure before the commit leaves every
                    // association in place. An empty list commits an empty transaction.
                    foreach (var id in updateIds)
                    {
                        DeleteWhere(entity => entity.Id.Equals(id));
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

        protected override int Version => 1;
    }
}
