/*
 * Reads, deletes and saves Intune rows that are linked to an application by ApplicationId.
 * ClearImportedVersionAndDeleteAsync also writes to the applications table, pairing an
 * ApplicationsRepository update with the Intune row deletion. ApplicationsRepository calls back
 * into DeleteByIdAsync here for its combined delete.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Threading;
    using System.Threading.Tasks;
    using MELRERO.Core;
    using SYVIRIO.Controllers.ApplicationManagement;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;

    public sealed class IntuneApplicationRepository : RepositoryBase<IntuneApplicationAccessor>
    {
        /// <summary>
        /// An application may have several rows; an unknown id gives an empty list.
        /// </summary>
        public Task<IReadOnlyList<IntuneApplicationAccessor>> GetByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            return GetWhereAsync(item => item.ApplicationId == id, cancellationToken);
        }

        protected override int Version { get { return TableVersions.IntuneApplicationAccessor; } }

        internal async Task ClearImportedVersionAndDeleteAsync(ApplicationData application, CancellationToken cancellationToken)
        {
            try
            {
                using (var repository = new ApplicationsRepository())
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    // The caller's ApplicationData is changed in place before anything is saved,
                    // so it keeps the cleared version and status even if a later step fails.
                    application.IntuneImportedVersion = null;
                    application.Status = null;
                    repository.AddOrUpdate(application.ToAccessor());
                    DeleteWhere(entity => entity.ApplicationId == application.ApplicationId);
                    // The applications update is saved first through the other repository's
                    // context, then the Intune deletion through this one. The final Commit applies
                    // to the transaction on this repository's context.
                    await repository.CommitChangesAsync(cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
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

        /// <summary>
        /// Saves without its own transaction. ApplicationsRepository.DeleteByIdIncludeIntuneAsync
        /// calls it from inside that method's transaction block.
        /// </summary>
        internal async Task DeleteByIdAsync(Guid applicationId, CancellationToken cancellationToken)
        {
            try
            {
                DeleteWhere(entity => entity.ApplicationId == applicationId);
                await CommitChangesAsync(cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }

        internal async Task SaveApplicationsAsync(IntuneApplicationAccessor[] accessor, CancellationToken cancellationToken)
        {
            Argument.NotNull(accessor, nameof(accessor));

            try
            {
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    // All accessors are written in one transaction, so if one fails, none of them
                    // is saved.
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
