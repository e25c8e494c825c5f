/*
 * Stages shared storage accessor entities in one DbContext and writes them in a single database
 * transaction. The context comes from SharedStorageContextFactory or from the caller.
 * BeginMigration opens the transaction, AddItem adds entities to the matching set, and
 * FinishMigration saves, commits and clears the transaction so a new migration can begin.
 */
using System;
using System.Data.Entity;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool
{
    internal sealed class MigratorRepository
    {
        private readonly DbContext _context;
        private DbContextTransaction _transaction;

        internal MigratorRepository()
        {
            var contextFactory = new SharedStorageContextFactory();
            _context = contextFactory.Create();
        }

        internal MigratorRepository(DbContext context)
        {
            _context = context;
        }

        internal void AddItem<T>(T item) where T : class, Controllers.DatabaseSchema.Accessors.ISharedStorageAccessor
        {
            _context.Set<T>().Add(item);
        }

        /// <summary>
        /// Only one transaction may be open per repository; a second call before FinishMigration
        /// throws.
        /// </summary>
        internal void BeginMigration()
        {
            if (_transaction != null)
            {
                throw new InvalidOperationException(XamlResources.MigrationAlreadyInProgress);
            }
            _transaction = _context.Database.BeginTransaction();
        }

        /// <summary>
        /// Must follow BeginMigration, since _transaction is null until then.
        /// </summary>
        internal void FinishMigration()
        {
            _context.SaveChanges();
            _transaction.Commit();
            _transaction.Dispose();
            _transaction = null;
        }
    }
}
