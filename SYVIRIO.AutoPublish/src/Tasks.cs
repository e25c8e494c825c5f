/*
 * Carries out three scheduled-task jobs against a WSUS server: deleting updates, expiring updates,
 * and removing the recurring task when it no longer applies. Deletion and expiry each read
 * revision ids from an update file, match them against a preloaded WsusUpdate list, write a status
 * per update through PublisherUtilities, and turn the outcome into a ReturnCode. Before deleting,
 * UpdateDeleter drops every update that a bundle outside the deletion set still contains. It
 * remembers that it did so and reports failure even after an otherwise successful delete.
 * TaskHandler deletes the recurring scheduled task unless it is a local task that is not marked
 * for deletion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using ReturnCode = SYVIRIO.Controllers.ReturnCode;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

using TaskScheduler = SYVIRIO.Controllers.Scheduler.TaskScheduler;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// Holds the connections and the update list for one deletion run. _foundUpdateInBundle is
    /// written by the bundle check and read after deletion, so DeleteUpdatesAsync relies on
    /// FindUpdatesToDeleteAsync running that check first.
    /// </summary>
    internal sealed class UpdateDeleter
    {
        private readonly ISccmConnection _sccmConnection;

        private readonly SettingsData _settingsData;

        private readonly PublisherUtilities _utilities;

        private readonly IWsusConnection _wsusConnection;

        private readonly IReadOnlyList<WsusUpdate> _wsusUpdates;

        private bool _foundUpdateInBundle;

        internal UpdateDeleter(
            IReadOnlyList<WsusUpdate> wsusUpdates,
            IWsusConnection wsusConnection,
            ISccmConnection sccmConnection,
            PublisherUtilities publisherUtilties,
            SettingsData settingsData)
        {
            _wsusUpdates = wsusUpdates;
            _wsusConnection = wsusConnection;
            _sccmConnection = sccmConnection;
            _utilities = publisherUtilties;
            _settingsData = settingsData;
        }

        /// <summary>
        /// Selects the preloaded updates whose UniqueId is in the given set, so any id not in that
        /// list is silently dropped, and passes them to CategoryCleaner with the inverse of
        /// areBundleIds. Sorting on !IsBundle puts bundles first, because false orders before true.
        /// A missing WSUS connection, a false result from the cleaner or any non-critical exception
        /// gives PublisherFailure; critical exceptions are rethrown.
        /// </summary>
        public async Task<ReturnCode> DeleteUpdatesByIdAsync(
            ICollection<Guid> updateIdsToDelete,
            bool areBundleIds)
        {
            Argument.NotNull(updateIdsToDelete, "updateIdsToDelete");

            try
            {
                if (_wsusConnection == null)
                {
                    Logging.WriteLog(Resources.ErrorDeletingUpdatesNoWsus);
                    return ReturnCode.PublisherFailure;
                }

                // The cleaner is disposed when the block ends, including on the early return or an
                // exception.
                using (var cleaner = new CategoryCleaner(_settingsData, _wsusConnection, _sccmConnection))
                {
                    var updatesToDelete =
                        _wsusUpdates.Where(update => updateIdsToDelete.Contains(update.UniqueId))
                            .OrderBy(upd => !upd.IsBundle)
                            .ToList();

                    if (!await cleaner.DeleteUpdatesAsync(updatesToDelete, !areBundleIds).ConfigureAwait(false))
                    {
                        Logging.WriteLog(Resources.ErrorDeletingUpdatesGeneral);
                        return ReturnCode.PublisherFailure;
                    }
                }
            }
            catch (Exception e)
            {
                if (e.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(Resources.ErrorDeletingUpdates_1, e.Message);
                if (e.InnerException != null)
                {
                    Logging.WriteLog(e.InnerException.Message);
                }

                return ReturnCode.PublisherFailure;
            }

            return ReturnCode.Success;
        }

        /// <summary>
        /// An empty id list is a failure and nothing is deleted; this covers both an unreadable
        /// file and the case where every id was held back by a bundle. A successful delete is still
        /// reported as PublisherFailure when any update was held back, so a partial deletion does
        /// not look complete.
        /// </summary>
        internal async Task<ReturnCode> DeleteUpdatesAsync(string updateFile)
        {
            var updateIdsToDelete = await FindUpdatesToDeleteAsync(updateFile).ConfigureAwait(false);
            if (updateIdsToDelete.Count == 0)
            {
                return ReturnCode.PublisherFailure;
            }

            var returnCode = await DeleteUpdatesByIdAsync(updateIdsToDelete, false).ConfigureAwait(false);
            return returnCode == ReturnCode.Success && _foundUpdateInBundle ? ReturnCode.PublisherFailure : returnCode;
        }

        /// <summary>
        /// Examines only the non-bundle updates in the deletion set. Example: update U sits in
        /// bundles B1 and B2. Deleting {U, B1} holds U back because B2 remains, marks U Failed and
        /// logs why; deleting {U, B1, B2} lets U go. An update in no bundle is never held back, and
        /// ids with no matching WsusUpdate are not examined.
        /// </summary>
        private async Task<HashSet<Guid>> FindUpdatesInBundlesAsync(ICollection<Guid> updateIdsToDelete)
        {
            var updatesInBundles = new HashSet<Guid>();
            var updatesToDelete =
                _wsusUpdates.Where(update => updateIdsToDelete.Contains(update.UniqueId)).ToArray();
            var bundleIdsBeingDeleted = updatesToDelete.Where(update => update.IsBundle).Select(bundle => bundle.UniqueId);
            foreach (var updateToDelete in updatesToDelete.Where(update => !update.IsBundle))
            {
                // For each bundle containing this update, a bundle outside the deletion set keeps
                // this update from being deleted.
                var relatedBundles = updateToDelete.Update.GetRelatedUpdates(UpdateRelationship.UpdatesThatBundleThisUpdate).Cast<IUpdate>();
                foreach (var relatedBundle in relatedBundles)
                {
                    if (!bundleIdsBeingDeleted.Contains(relatedBundle.Id.UpdateId))
                    {
                        var details =
                            String.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                Resources.UpdateIsInBundle_2,
                                updateToDelete.Title,
                                updateToDelete.UniqueId);
                        await
                            _utilities.UpdateOrAddStatusAsync(
                                updateToDelete,
                                OperationStatus.Failed,
                                details).ConfigureAwait(false);
                        Logging.WriteLog(details);
                        updatesInBundles.Add(updateToDelete.UniqueId);

                        // don't need to go through checking the other bundles
                        break;
                    }
                }
            }

            // Overwritten on every call, so the flag reflects only the most recent check.
            _foundUpdateInBundle = !updatesInBundles.IsEmpty();
            return updatesInBundles;
        }

        /// <summary>
        /// A null revision list becomes an empty list, which DeleteUpdatesAsync treats as failure.
        /// </summary>
        private async Task<List<Guid>> FindUpdatesToDeleteAsync(string updateFile)
        {
            var revisionIdList = PublisherUtilities.GetUpdateRevisionIdList(updateFile);
            if (revisionIdList == null)
            {
                return new List<Guid>();
            }

            var updateIdsToDelete = revisionIdList.Select(id => id.UpdateId).ToList();

            // make sure that all bundles being deleted don't have updates that are still applicable
            foreach (var updateId in await FindUpdatesInBundlesAsync(updateIdsToDelete).ConfigureAwait(false))
            {
                updateIdsToDelete.Remove(updateId);
            }

            return updateIdsToDelete;
        }
    }

    /// <summary>
    /// One instance per expiry run. FindUpdatesToExpire sets _desiredCount, and ExpireUpdatesAsync
    /// then compares the success count against it, so the find step must run first.
    /// </summary>
    internal sealed class UpdateExpirer
    {
        private readonly PackagePublisher _packagePublisher;

        private readonly PublisherUtilities _utilities;

        private readonly IReadOnlyList<WsusUpdate> _wsusUpdates;

        private int _desiredCount;

        internal UpdateExpirer(
            IReadOnlyList<WsusUpdate> wsusUpdates,
            PackagePublisher packagePublisher,
            PublisherUtilities publisherUtilities)
        {
            _wsusUpdates = wsusUpdates;
            _packagePublisher = packagePublisher;
            _utilities = publisherUtilities;
        }

        /// <summary>
        /// Expires the matched updates, then writes each update's status as it stands after the
        /// expire call, adding a failure detail only for Failed. The run succeeds only when the
        /// success count equals the number of listed ids, so an unmatched id counts against it: 3
        /// ids with 2 matches that both expire give 2 of 3 and ExpireFailure. If nothing matches,
        /// ExpireFailure is returned before anything is expired.
        /// </summary>
        public async Task<ReturnCode> ExpireUpdatesAsync(string updateFile)
        {
            var wsusUpdates = FindUpdatesToExpire(updateFile);
            if (wsusUpdates.Length == 0)
            {
                return ReturnCode.ExpireFailure;
            }

            int successes = WsusManager.ExpireUpdates(wsusUpdates, _packagePublisher);
            foreach (var wsusUpdate in wsusUpdates)
            {
                await
                    _utilities.UpdateOrAddStatusAsync(
                        wsusUpdate,
                        wsusUpdate.OperationStatus,
                        wsusUpdate.OperationStatus ==
                        OperationStatus.Failed ? Resources.ExpireUpdatesFailedReturnCode : null).ConfigureAwait(false);
            }

            Logging.WriteLog(Resources.ExpiredXofY_2, successes, _desiredCount);

            // if any of them failed, give an informative message
            if (successes != _desiredCount)
            {
                Logging.WriteLog(Resources.SeeSoftwareDistributionLog);
                return ReturnCode.ExpireFailure;
            }

            return ReturnCode.Success;
        }

        /// <summary>
        /// The inner join on UniqueId and UpdateId keeps only updates present in both lists and
        /// yields one result per matching pair. A null revision list returns an empty array without
        /// writing the expiring log line.
        /// </summary>
        private WsusUpdate[] FindUpdatesToExpire(string updateFile)
        {
            var revisionIdList = PublisherUtilities.GetUpdateRevisionIdList(updateFile);
            if (revisionIdList == null)
            {
                return Array.Empty<WsusUpdate>();
            }

            Logging.WriteLog(Resources.ExpiringUpdates);
            var wsusUpdates =
                _wsusUpdates.Join(
                    revisionIdList,
                    wsusUpdate => wsusUpdate.UniqueId,
                    revision => revision.UpdateId,
                    (wsusUpdate, revision) => wsusUpdate).ToArray();
            // Counts every listed id, whether it matched or not, including ids listed more than
            // once.
            _desiredCount = revisionIdList.Count;
            return wsusUpdates;
        }
    }

    /// <summary>
    /// Both fields are fixed at construction. A null or empty name falls back to the default
    /// recurring task name when the task is looked up.
    /// </summary>
    public class TaskHandler
    {
        private readonly bool _isRecurring;

        private readonly string _taskName;

        public TaskHandler(string taskName, bool isRecurring)
        {
            _taskName = taskName;
            _isRecurring = isRecurring;
        }

        /// <summary>
        /// Returns false and leaves everything in place in four cases: the handler isn't recurring,
        /// the lookup throws one of the listed exceptions, no task is found, or the task is local
        /// and not marked for deletion. A local task that is marked for deletion is removed from
        /// the scheduler and then from the database; a database failure there only produces a
        /// warning. Every remaining case, including any task that isn't local, deletes the
        /// recurring task if it is scheduled and returns true.
        /// </summary>
        internal async Task<bool> DeleteTaskIfMachineChangedAsync(CancellationToken cancellationToken)
        {
            if (!_isRecurring)
            {
                return false;
            }

            var taskName = String.IsNullOrEmpty(_taskName) ? TaskScheduler.RecurringTaskName : _taskName;
            ScheduledTask task;
            try
            {
                task = await ScheduledTaskController.GetTaskByNameAsync(taskName, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e is DatabaseFrameworkException || e is DataException ||
                                      e is VersionException || e is ConfigurationOptionsException ||
                                      e is UserPrincipalException)
            {
                Logging.WriteExceptionAndInnerExceptions(e);
                return false;
            }

            if (task == null)
            {
                Logging.WriteLog(Resources.ScheduledTaskNotFound_1, taskName);
                return false;
            }

            // Only a task that isn't local, or a local task marked for deletion, gets past this
            // block.
            if (task.IsLocal)
            {
                if (!task.MarkedForDeletion)
                {
                    return false;
                }

                // if it is local and marked for deletion, just delete it before trying anything else
                TaskScheduler.DeleteTaskByName(taskName, true);
                try
                {
                    // remove from the local database as well
                    await ScheduledTaskController.DeleteTaskAsync(task, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e) when (e is DatabaseFrameworkException || e is DataException)
                {
                    Logging.WriteLog(Resources.WarningFailedToDeleteTask);
                    Logging.WriteExceptionAndInnerExceptions(e);
                }
            }

            // A recurring task that isn't scheduled is only logged; the method still returns true.
            if (TaskScheduler.IsRecurringTaskScheduled(_taskName))
            {
                TaskScheduler.DeleteRecurringTask(_taskName);
            }
            else
            {
                Logging.WriteLog(Resources.ScheduledTaskNotFound_1, taskName);
            }

            // we have already deleted the scheduled task, return true
            return true;
        }

        /// <summary>
        /// A true result from the deletion check maps to MachineChanged. Any other outcome,
        /// including a failed lookup or a missing task, yields Success.
        /// </summary>
        internal async Task<ReturnCode> TaskChecksAsync(CancellationToken cancellationToken)
        {
            // check that the machine hasn't changed since creating this scheduled task
            if (await DeleteTaskIfMachineChangedAsync(cancellationToken).ConfigureAwait(false))
            {
                return ReturnCode.MachineChanged;
            }

            return ReturnCode.Success;
        }
    }
}
