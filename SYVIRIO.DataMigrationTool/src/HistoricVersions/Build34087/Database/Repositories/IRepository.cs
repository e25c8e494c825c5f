/*
 * Repository contract for classes implementing ISharedStorageAccessor: add or update single
 * entities, commit synchronously or asynchronously with a bool result, and list all entities.
 */
using System;
using System.Collections.Generic;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories
{
    internal interface IRepository<T> : IDisposable where T : class, ISharedStorageAccessor
    {
        void AddOrUpdate(T entityToAdd);

        bool CommitChanges();

        System.Threading.Tasks.Task<bool> CommitChangesAsync(System.Threading.CancellationToken ct);

        IReadOnlyList<T> GetAll();
    }
}
