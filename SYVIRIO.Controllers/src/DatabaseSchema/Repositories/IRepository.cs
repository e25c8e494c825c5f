using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace SYVIRIO.Controllers.DatabaseSchema.Repositories
{
    /// <summary>
    /// Repository to access a schema object.  Provides methods to retrieve, update, and create a given entity.
    /// </summary>
    /// <typeparam name="T">The shared storage accessor type to save and load.</typeparam>
    internal interface IRepository<T> : IDisposable where T : class, ISharedStorageAccessor
    {
        /// <summary>
        /// Changes are staged here and are not written until CommitChangesAsync is called.
        /// </summary>
        void AddOrUpdate(T entityToAdd);

        /// <summary>
        /// Stages several entities in a single call.
        /// </summary>
        void AddOrUpdate(T[] entitiesToAdd);

        /// <summary>
        /// Commits all changes to the database asynchronously.
        /// </summary>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        Task CommitChangesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns every entity of this type.
        /// </summary>
        IReadOnlyList<T> GetAll();
    }
}
