/*
 * Generic repository base that wraps one database context, created by a factory in the constructor
 * and disposed by Dispose, for entity type T. Reads go through a cached set query with change
 * tracking off. Writes are staged by AddOrUpdate and DeleteWhere and reach the database only when
 * CommitChanges or CommitChangesAsync runs. Read and staging methods log SqlException and
 * ArgumentException instead of throwing, and the read methods then return null. Commit methods
 * return false for the listed save failures and rethrow anything else.
 */
using MELRERO.Core;
using SYVIRIO.Controllers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    public abstract class RepositoryBase<T> : IRepository<T>
        where T : class, ISharedStorageAccessor
    {
        /// <summary>
        /// Owned by this instance for its whole life; every method shares it, so staged changes
        /// build up here until a commit.
        /// </summary>
        private readonly SharedStorageContext34087 _context;
        /// <summary>
        /// Built once from the context's set, so every read starts from the same query and adds its
        /// own filters.
        /// </summary>
        private readonly IQueryable<T> _query;

        protected RepositoryBase()
        {
            var contextFactory = new SharedStorageContext34087Factory();
            _context = contextFactory.Create();
            _query = _context.Set<T>();
        }

        protected SharedStorageContext34087 Context => _context;

        protected IQueryable<T> Query => _query;

        /// <summary>
        /// Matches the entity by key against the database and either inserts it or marks it
        /// modified. If this fails, the error is only logged, so the caller cannot tell that
        /// nothing was staged.
        /// </summary>
        public void AddOrUpdate(T entityToAdd)
        {
            try
            {
                _context.Set<T>().AddOrUpdate(entityToAdd);
            }
            catch (SqlException sqlExecption)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, sqlExecption.Message);

            }
            catch (ArgumentException e)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, e.Message);
            }
        }

        /// <summary>
        /// Returns true once all staged changes are saved. Update, validation and invalid-operation
        /// failures are logged and give false, while any other exception is logged and rethrown.
        /// </summary>
        public bool CommitChanges()
        {
            try
            {
                _context.SaveChanges();
            }
            catch (Exception exception)
            {
                Logging.WriteLog(Properties.Resources.ErrorSavingDataToDatabase);
                Logging.WriteLog(exception);

                // A SqlException is not in this list, so here it is rethrown, whereas the async
                // version returns false for it.
                if (exception is DbUpdateException
                    || exception is DbEntityValidationException
                    || exception is InvalidOperationException)
                {
                    return false;
                }

                throw;
            }

            return true;
        }

        public async Task<bool> CommitChangesAsync(CancellationToken ct)
        {
            try
            {
                await _context.SaveChangesAsync(ct).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Logging.WriteLog(Properties.Resources.ErrorSavingDataToDatabase);
                Logging.WriteLog(exception);

                if (exception is DbUpdateException
                    || exception is DbEntityValidationException
                    || exception is InvalidOperationException
                    || exception is SqlException)
                {
                    return false;
                }

                throw;
            }

            return true;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Entities come back detached because tracking is off. Calling AddOrUpdate on them is how
        /// their changes get saved. Null means a logged error, not an empty table.
        /// </summary>
        public IReadOnlyList<T> GetAll()
        {
            try
            {
                return _query.AsNoTracking().ToArray();
            }
            catch (SqlException sqlExecption)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, sqlExecption.Message);
                return null;
            }
            catch (ArgumentException e)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Enumerates the tracked query rather than a no-tracking one, because Remove needs
        /// entities attached to the context. Rows are only deleted on the next commit.
        /// </summary>
        protected void DeleteWhere(Expression<Func<T, bool>> predicate)
        {
            try
            {
                foreach (var entity in _query.Where(predicate))
                {
                    _context.Set<T>().Remove(entity);
                }
            }
            catch (SqlException sqlExecption)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, sqlExecption.Message);
            }
            catch (ArgumentException e)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, e.Message);
            }
        }

        /// <summary>
        /// Only the managed path disposes the context. A finalizer call with disposing false does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_context != null)
                    _context.Dispose();
            }
        }


        /// <summary>
        /// Async form of GetAll with the same null-on-error result. The cancellation token is
        /// passed to the query.
        /// </summary>
        protected async Task<IReadOnlyList<T>> GetAllAsync(CancellationToken ct)
        {
            try
            {
                return await _query.AsNoTracking().ToArrayAsync(ct).ConfigureAwait(false);
            }
            catch (SqlException sqlExecption)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, sqlExecption.Message);
                return null;
            }
            catch (ArgumentException e)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, e.Message);
                return null;
            }
        }
      
        /// <summary>
        /// The predicate is translated to SQL, so it may only use expressions the provider can
        /// translate. Matches come back detached, and null signals a logged error.
        /// </summary>
        protected async Task<IReadOnlyList<T>> GetWhereAsync(Expression<Func<T, bool>> predicate, CancellationToken ct)
        {
            predicate.NotNull(nameof(predicate));

            try
            {
                return await _query.AsNoTracking()
                              .Where(predicate)
                              .ToArrayAsync(ct)
                              .ConfigureAwait(false);
            }
            catch (SqlException sqlExecption)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, sqlExecption.Message);
                return null;
            }
            catch (ArgumentException e)
            {
                Logging.WriteLog(Properties.Resources.SqlErrorAccessingDatabase_1, e.Message);
                return null;
            }
        }

    }
}
