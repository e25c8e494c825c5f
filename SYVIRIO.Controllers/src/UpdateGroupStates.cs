/*
 * Stores, reads and removes update-group requests through UpdateGroupStatesRepository, opening a
 * new repository for each call and disposing it before the call returns. Requests are kept in
 * serialized form: AddAllAsync hands the objects to the repository, and RetrieveAsync turns each
 * stored accessor back into an UpdateGroupState. EvaluationCompleteAsync is built on
 * RetrieveAsync, so it loads and deserializes every stored request just to count them. The
 * in-memory Superseded flag decides which requests RemoveSupersededAsync deletes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The stored requests to add published updates to software update groups.
    /// </summary>
    public static class UpdateGroupStates
    {
        /// <summary>
        /// Stores the requests; requests older than the retention limit are dropped in the same commit.
        /// </summary>
        public static async Task AddAllAsync(IReadOnlyList<UpdateGroupState> updateGroupStates)
        {
            using (var repository = new UpdateGroupStatesRepository())
            {
                // The clean-up runs synchronously, before the add, on the same repository
                // instance.
                repository.UpdateGroupStateCleanUp();
                // No cancellation token is taken, so once the store has started it cannot be
                // cancelled.
                await repository.AddOrUpdateSugStatesAsync(updateGroupStates, CancellationToken.None).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// True when no request is stored any more.
        /// </summary>
        public static async Task<bool> EvaluationCompleteAsync(CancellationToken cancellationToken)
        {
            return (await RetrieveAsync(cancellationToken).ConfigureAwait(false)).Count == 0;
        }

        public static async Task RemoveAsync(uint groupId, IEnumerable<Guid> updateIds, CancellationToken cancellationToken)
        {
            using (var repository = new UpdateGroupStatesRepository())
            {
                // Update ids are stored as text, so each Guid becomes its default "D" string; an
                // empty sequence sends an empty array.
                await repository.RemoveUpdateGroupStatesByIdsAsync(groupId, updateIds.Select(id => id.ToString()).ToArray(), cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Removes the stored requests that are marked <see cref="UpdateGroupState.Superseded"/>.
        /// </summary>
        public static async Task RemoveSupersededAsync(IReadOnlyList<UpdateGroupState> updateGroupStates, CancellationToken cancellationToken)
        {
            using (var repository = new UpdateGroupStatesRepository())
            {
                // Keys pair the group id with the update id text. Example: states (5, A,
                // superseded) and (7, A, not superseded) yield the single key (5, "A").
                var keys = updateGroupStates.Where(state => state.Superseded).Select(state => (state.GroupId, state.UpdateId.ToString())).ToArray();
                await repository.RemoveUpdateGroupStatesByGroupAndIdAsync(keys, cancellationToken).ConfigureAwait(false);
            }
        }

        public static async Task<IReadOnlyList<UpdateGroupState>> RetrieveAsync(CancellationToken cancellationToken)
        {
            using (var repository = new UpdateGroupStatesRepository())
            {
                IReadOnlyList<UpdateGroupStateAccessor> accessors = await repository.LoadUpdateGroupStatesAsync(cancellationToken).ConfigureAwait(false);
                // ToArray runs every deserialization before the using block disposes the
                // repository.
                return accessors.Select(accessor => AccessorUtilities.Deserialize<UpdateGroupState>(accessor.UpdateGroupStateSerialized)).ToArray();
            }
        }
    }
}
