/*
 * Repository contract restricted to SharedStorageAccessor subclasses. Next to single adds it takes
 * arrays in one call, and its asynchronous commit returns no result value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Repositories
{
    internal interface IRepository<T> : IDisposable where T : SharedStorageAccessor
    {
        void AddOrUpdate(T entityToAdd);

        void AddOrUpdate(T[] entitiesToAdd);

        Task CommitChangesAsync(CancellationToken cancellationToken);

        IReadOnlyList<T> GetAll();
    }
}
