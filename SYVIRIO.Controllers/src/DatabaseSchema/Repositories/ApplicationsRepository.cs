/*
 * Reads, saves and deletes application rows through the repository's context. The single save and
 * the batch save each use their own transaction. DeleteByIdAsync saves without one.
 * DeleteByIdIncludeIntuneAsync opens a transaction, has a separate IntuneApplicationRepository
 * delete that application's Intune rows, and then saves the application deletion. Every write
 * rethrows EntityException as DatabaseFrameworkException.
 */
namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MELRERO.Core;
    using SYVIRIO.Controllers.DatabaseSchema.Accessors;

    public sealed class ApplicationsRepository : RepositoryBase<ApplicationAccessor>
    {
        /// <summary>
        /// Counts only strictly later timestamps: with since at 10:00:00, a row modified at exactly
        /// 10:00:00 does not count, and one at 10:00:01 does. An empty table gives false.
        /// </summary>
        public Task<bool> HasChangedSinceAsync(DateTime since, CancellationToken cancellationToken)
        {
            return GetAnyWhereAsync(item => item.LastModifiedAt > since, cancellationToken);
        }

        public Task<IReadOnlyList<ApplicationAccessor>> LoadAllAsync(CancellationToken cancellationToken)
        {
            return GetAllAsync(cancellationToken);
        }

        public async Task SaveApplicationAsync(ApplicationAccessor accessor, CancellationToken cancellationToken)
        {
            Argument.NotNull(accessor, nameof(accessor));

            try
            {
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

        /// <summary>
        /// The whole batch is written in one transaction, so a failure on any accessor rolls all of
        /// them back.
        /// </summary>
        public async Task SaveApplicationsAsync(IReadOnlyCollection<ApplicationAccessor> accessors, CancellationToken cancellationToken)
        {
            try
            {
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    AddOrUpdate(accessors.ToArray());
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

        protected override int Version { get { return TableVersions.ApplicationAccessor; } }

        /// <summary>
        /// No explicit transaction is used; the deletion rests on the single CommitChangesAsync
        /// call. If no row matches the id, nothing is deleted.
        /// </summary>
        internal async Task DeleteByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            try
            {
                DeleteWhere(entity => entity.ApplicationId == id);
                await CommitChangesAsync(cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (EntityException e)
            {
                throw new DatabaseFrameworkException(e.Message, e);
            }
        }

        /// <summary>
        /// The order matters. The application delete is only queued at first. The Intune repository
        /// then removes and saves its own rows on its own context. Only after that are this
        /// context's changes saved and the transaction committed. If the Intune step throws, the
        /// queued application delete is never saved, and the disposed transaction rolls back.
        /// </summary>
        internal async Task DeleteByIdIncludeIntuneAsync(Guid id, CancellationToken cancellationToken)
        {
            try
            {
                // The transaction belongs to this repository's context only. As the using blocks
                // unwind, it is disposed before intuneRepository.
                using (var intuneRepository = new SYVIRIO.Controllers.DatabaseSchema.Repositories.IntuneApplicationRepository())
                using (DbContextTransaction transaction = Context.Database.BeginTransaction())
                {
                    DeleteWhere(entity => entity.ApplicationId == id);
                    await intuneRepository.DeleteByIdAsync(id, cancellationToken)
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
    }
}
