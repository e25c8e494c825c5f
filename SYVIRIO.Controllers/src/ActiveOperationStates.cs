/*
 * Stores and reads one serialized operation state per package for publications. Each call opens
 * and disposes its own OperationStateRepository, so no connection or state is kept between calls.
 * Writes build an OperationState and go through SaveAsync's add-or-update call, and reads
 * deserialize the stored text back into OperationState objects. UpdateAsync is the only method
 * that reads before it writes: it finds the stored state and saves a changed copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The stored states of publication operations, one for each package.
    /// </summary>
    public static class ActiveOperationStates
    {
        /// <summary>
        /// Records the same status for each of the packages.
        /// </summary>
        public static async Task AddAllAsync(Guid publicationId, IEnumerable<PackageInfo> packageInfos, OperationStatus status)
        {
            // Packages are saved one after another, each awaited before the next and each with its
            // own repository. An empty sequence saves nothing, and a failure stops the loop with
            // the earlier packages already saved.
            foreach (var packageInfo in packageInfos)
                await AddAsync(publicationId, packageInfo.PackageId, packageInfo.Title, status).ConfigureAwait(false);
        }

        public static async Task AddAllAsync(Guid publicationId, IEnumerable<Guid> packageIds, OperationStatus status)
        {
            // Same as the overload above, but every state is saved with a null title, since only
            // identifiers are given.
            foreach (var packageId in packageIds)
                await AddAsync(publicationId, packageId, null, status).ConfigureAwait(false);
        }

        /// <summary>
        /// The state is built only from these arguments; details default to null, and the save
        /// cannot be cancelled unless a token is passed.
        /// </summary>
        public static Task AddAsync(Guid publicationId, Guid packageId, string title, OperationStatus status, string details = null, CancellationToken cancellationToken = default) =>
            SaveAsync(new OperationState(publicationId, packageId, title, status, details), cancellationToken);

        /// <summary>
        /// Whether a state has changed after <paramref name="since"/> (UTC).
        /// </summary>
        public static async Task<bool> AnySinceAsync(DateTime since, CancellationToken cancellationToken)
        {
            // The comparison is left to the repository; pass a UTC time, since UpdateAsync stamps
            // LastStatusChange with DateTime.UtcNow.
            using (var repository = new OperationStateRepository())
                return await repository.HasChangedSinceAsync(since, cancellationToken).ConfigureAwait(false);
        }

        public static async Task ClearStaleRecordsAsync(CancellationToken cancellationToken)
        {
            using (var repository = new OperationStateRepository())
                await repository.OperationStateCleanUpAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The state of the package, or null.
        /// </summary>
        public static async Task<OperationState> FindAsync(Guid packageId, CancellationToken cancellationToken)
        {
            using (var repository = new OperationStateRepository())
            {
                // The lookup is by package identifier, and a package with no stored row gives null
                // here rather than an exception.
                OperationStateAccessor accessor = await repository.LoadOperationStateByIdAsync(packageId, cancellationToken).ConfigureAwait(false);
                return accessor == null ? null : AccessorUtilities.Deserialize<OperationState>(accessor.OperationStateSerialized);
            }
        }

        /// <summary>
        /// The states by package identifier.
        /// </summary>
        public static async Task<ReadOnlyDictionary<Guid, OperationState>> ReadAsync(CancellationToken cancellationToken)
        {
            using (var repository = new OperationStateRepository())
            {
                IReadOnlyList<OperationStateAccessor> accessors = await repository.LoadOperationStatesAsync(cancellationToken).ConfigureAwait(false);
                // Keys are package identifiers. ToDictionary throws ArgumentException if two
                // stored rows share one, and no rows give an empty dictionary. The read-only
                // wrapper keeps callers from changing the map.
                return new ReadOnlyDictionary<Guid, OperationState>(accessors.ToDictionary(accessor => accessor.PackageId, accessor => AccessorUtilities.Deserialize<OperationState>(accessor.OperationStateSerialized)));
            }
        }

        public static async Task RemoveAllAsync(IEnumerable<Guid> packageIds, CancellationToken cancellationToken)
        {
            using (var repository = new OperationStateRepository())
                await repository.RemoveByIdsAsync(packageIds, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes the status and details of the package's state; a package with no state is left without one.
        /// </summary>
        public static async Task UpdateAsync(Guid packageId, OperationStatus status, string details, CancellationToken cancellationToken)
        {
            // A missing state ends the update here, so this method never creates a state.
            OperationState existing = await FindAsync(packageId, cancellationToken).ConfigureAwait(false);
            if (existing == null)
                return;

            // The new state starts from the stored one; then status and details are replaced and
            // LastStatusChange is stamped with the current UTC time.
            var state = new OperationState(existing) { Status = status, Details = details, LastStatusChange = DateTime.UtcNow };
            await SaveAsync(state, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes a freshly built state whether or not the package already has one, unlike
        /// UpdateAsync, which leaves packages with no state alone.
        /// </summary>
        public static Task UpdateOrAddAsync(Guid publicationId, Guid packageId, string title, OperationStatus status, string details = null, CancellationToken cancellationToken = default) =>
            SaveAsync(new OperationState(publicationId, packageId, title, status, details), cancellationToken);

        private static async Task SaveAsync(OperationState state, CancellationToken cancellationToken)
        {
            // Every write in this class ends here, with a repository opened for this one save and
            // disposed after it.
            using (var repository = new OperationStateRepository())
                await repository.AddOrUpdateOperationStateAsync(state, cancellationToken).ConfigureAwait(false);
        }
    }
}
