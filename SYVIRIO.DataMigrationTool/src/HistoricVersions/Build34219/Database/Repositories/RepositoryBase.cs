using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Contexts;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories
{
    /// <summary>
    /// Base for the repositories over one table of this build's database. The context follows
    /// the product version: the next version's tables where they changed, else this build's.
    /// </summary>
    internal abstract class RepositoryBase<T> : IRepository<T>
        where T : SharedStorageAccessor
    {
        private readonly SharedStorageContext _context;

        protected RepositoryBase(SupportedVersion version)
        {
            // The cast gives both branches of the conditional the common type
            // SharedStorageContext.
            _context = version == SupportedVersion.VersionNext
                ? (SharedStorageContext)new SharedStorageContextFactory<StorageContextNext>().Create()
                : new SharedStorageContextFactory<StorageContext34219>().Create();
        }

        /// <summary>
        /// AddOrUpdate matches the entity by its key against the database; the change is only
        /// staged until CommitChangesAsync saves it.
        /// </summary>
        public void AddOrUpdate(T entityToAdd)
        {
            _context.Set<T>().AddOrUpdate(entityToAdd);
        }

        public void AddOrUpdate(T[] entitiesToAdd)
        {
            _context.Set<T>().AddOrUpdate(entitiesToAdd);
        }

        /// <summary>
        /// A failed save is logged and ends with an exception of the kinds the callers handle.
        /// </summary>
        public async Task CommitChangesAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Only update, validation and SQL errors are logged here; others, such as
                // cancellation, pass up unlogged.
                await _context.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is DbUpdateException || exception is DbEntityValidationException || exception is SqlException)
            {
                Logging.WriteLog(Properties.Resources.ErrorSavingDataToDatabase);
                Logging.WriteLog(exception);
                // A bare throw keeps the original exception and stack for the caller.
                throw;
            }
        }

        public void Dispose()
        {
            // The context is created by this repository and released only here.
            _context.Dispose();
        }

        public IReadOnlyList<T> GetAll()
        {
            // Entities are read without tracking, so edits to them are saved only if passed back
            // through AddOrUpdate.
            return _context.Set<T>().AsNoTracking().ToArray();
        }

        protected async Task<IReadOnlyList<T>> GetAllAsync(CancellationToken cancellationToken)
        {
            return await _context.Set<T>().AsNoTracking().ToArrayAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
