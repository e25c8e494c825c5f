/*
 * Waits for WSUS synchronization to pick up published updates, then adds the pending update-group
 * requests to their software update groups and drops requests whose updates have become
 * superseded. RunAsync and UpdateWithoutSyncAsync both load the pending requests from
 * UpdateGroupStates and hand that one in-memory list to the helpers. The helpers set Removed or
 * Superseded on its items, so later steps in the same pass skip those items. Both entry points
 * loop until EvaluationCompleteAsync reports done, sleeping the configured interval between
 * passes. COMException passes are retried until the attempt count reaches ten; other non-critical
 * errors are logged and end the loop, and critical ones are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
    internal static class SyncCompleteMonitor
    {
        /// <exception cref="ArgumentNullException"><paramref name="sccmConnection"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="settingsData"/> is <see langword="null"/>.</exception>
        internal static async Task RunAsync(ISccmConnection sccmConnection, SettingsData settingsData)
        {
            // Both arguments are checked before any state is loaded, so a null argument throws
            // before anything is read or changed.
            Argument.NotNull(sccmConnection, "sccmConnection");
            Argument.NotNull(settingsData, "settingsData");

            // Counter tracking for logging messages indicating the check is still ongoing
            var noticeCounter = 0;

            // Incremented on every pass, including passes that finish without error, so the cap in
            // the COMException handler counts passes overall and not only failed ones.
            var attemptCount = 0;
            while (true)
            {
                ++attemptCount;

                // Reloaded at the start of each pass, so requests that RemoveAsync persisted as
                // handled in an earlier pass are not processed again.
                var updateGroupStates = await UpdateGroupStates.RetrieveAsync(CancellationToken.None)
                                                               .ConfigureAwait(continueOnCapturedContext: false);
                if (updateGroupStates.Count == 0)
                {
                    // If nothing's requested, we can stop monitoring sync progress
                    break;
                }

                try
                {
                    // A fresh SccmCommands is created and disposed on each pass; the helpers
                    // called inside it open their own instances as well.
                    using (var sccmCommands = new SccmCommands(sccmConnection))
                    {
                        // The first time is the last change of the site's sync state and the
                        // second is the last successful sync, both for this site code and WSUS
                        // server.
                        var (lastSyncStateTime, lastSuccessfulSyncTime) = sccmCommands.LastSynchronizationTimes(sccmConnection.SiteCode, settingsData.WsusServerName);

                        var categories = sccmCommands.FindCategorySubscriptions().ToArray();

                        // Runs before the sync checks, so vendor or product categories that the
                        // requests need get subscribed even on passes where nothing is
                        // synchronized yet.
                        SubscribeToCategories(updateGroupStates, categories, sccmConnection);

                        // Sync is considered complete when the sync state last change or a successful sync
                        // happened after the last publishing time recorded.
                        var updatesHaveBeenSynced = updateGroupStates.Any(item => item.PublishedTime < lastSyncStateTime);
                        // Any single request published before a time is enough. Example: a request
                        // published at 10:00, a sync state change at 10:30 and the last success at
                        // 09:00 give synced true and successful false. Superseded cleanup then
                        // runs, but nothing is added to groups.
                        var updatesHaveBeenSuccessfullySynced = updateGroupStates.Any(item => item.PublishedTime < lastSuccessfulSyncTime);
                        if (updatesHaveBeenSynced)
                        {
                            if (updatesHaveBeenSuccessfullySynced)
                            {
                                Logging.WriteLog(Resources.WsusSynchronizationCompleted);
                                // The successful sync time is the cutoff, so only requests
                                // published before it are added; later ones wait for a future
                                // pass.
                                await AddSynchronizedUpdatesToSoftwareUpdateGroupAsync(updateGroupStates, lastSuccessfulSyncTime, sccmConnection)
                                    .ConfigureAwait(continueOnCapturedContext: false);
                            }

                            // Runs after a failed sync too, as long as the sync state changed
                            // after some request was published.
                            await RemoveRequestsForSupersededUpdatesAsync(updateGroupStates, settingsData)
                                .ConfigureAwait(continueOnCapturedContext: false);
                        }

                        // Completion is read from the persisted state rather than from the
                        // in-memory list.
                        var isComplete = await UpdateGroupStates.EvaluationCompleteAsync(CancellationToken.None)
                                                                .ConfigureAwait(continueOnCapturedContext: false);
                        if (isComplete)
                        {
                            break;
                        }

                        // Ticked only on passes that go on to sleep, so the waiting notice tracks
                        // actual waits.
                        noticeCounter = TickNoticeCounter(noticeCounter);
                        // Thread.Sleep blocks the current thread inside this async method for the
                        // whole interval.
                        Thread.Sleep(TimeSpan.FromMinutes(PropertiesController.SyncMonitorCheckIntervalMinutes));
                    }
                }
                catch (COMException ex)
                {
                    // In some cases WMI throws an exception here due to a race-condition during site synchronization
                    Logging.WriteLog(ex);

                    // Checked with equality against the overall attempt count, so the cap triggers
                    // only when a COMException occurs on exactly the tenth pass.
                    if (attemptCount == 10)
                    {
                        // Cap the retries at a reasonable level
                        Logging.WriteLog(Resources.MaxAttemptsReached);
                        break;
                    }

                    noticeCounter = TickNoticeCounter(noticeCounter);
                    Thread.Sleep(TimeSpan.FromMinutes(PropertiesController.SyncMonitorCheckIntervalMinutes));
                    continue;
                }
                catch (Exception ex)
                {
                    Logging.WriteLog(ex);

                    // Non-critical errors end the monitoring after being logged; the caller gets
                    // no exception for them.
                    if (ex.IsCritical())
                    {
                        throw;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Uses the current UTC time as the cutoff instead of a sync time, so every request
        /// published before now qualifies. There is no direct null check here;
        /// AddSynchronizedUpdatesToSoftwareUpdateGroupAsync checks sccmConnection on the first
        /// pass.
        /// </summary>
        internal static async Task UpdateWithoutSyncAsync(ISccmConnection sccmConnection, SettingsData settingsData)
        {
            // Loaded once, unlike RunAsync, so Removed and Superseded flags set on the list
            // persist across passes.
            var updateGroupStates = await UpdateGroupStates.RetrieveAsync(CancellationToken.None)
                                                           .ConfigureAwait(continueOnCapturedContext: false);

            // If nothing's requested, we can stop right away
            if (updateGroupStates.Count == 0)
            {
                Logging.WriteLog(Resources.NoUpdatesToAddToGroup);
                return;
            }

            var attemptCount = 0;
            while (true)
            {
                // Taken fresh each pass, so requests published between passes also qualify.
                var lastSuccessfulSyncTime = DateTime.UtcNow;
                ++attemptCount;

                try
                {
                    await AddSynchronizedUpdatesToSoftwareUpdateGroupAsync(updateGroupStates, lastSuccessfulSyncTime, sccmConnection)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    await RemoveRequestsForSupersededUpdatesAsync(updateGroupStates, settingsData)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    var isComplete = await UpdateGroupStates.EvaluationCompleteAsync(CancellationToken.None)
                                                            .ConfigureAwait(continueOnCapturedContext: false);
                    if (isComplete)
                    {
                        break;
                    }

                    // Here the cap also ends a loop that finishes without error, after ten passes.
                    if (attemptCount == 10)
                    {
                        // Cap the retries at a reasonable level
                        Logging.WriteLog(Resources.MaxAttemptsReached);
                        break;
                    }

                    Thread.Sleep(TimeSpan.FromMinutes(PropertiesController.SyncMonitorCheckIntervalMinutes));
                }
                catch (COMException ex)
                {
                    // In some cases WMI throws an exception here due to a race-condition during site synchronization
                    Logging.WriteLog(ex);

                    if (attemptCount == 10)
                    {
                        // Cap the retries at a reasonable level
                        Logging.WriteLog(Resources.MaxAttemptsReached);
                        break;
                    }

                    Thread.Sleep(TimeSpan.FromMinutes(PropertiesController.SyncMonitorCheckIntervalMinutes));
                    continue;
                }
                catch (Exception ex)
                {
                    Logging.WriteLog(ex);

                    if (ex.IsCritical())
                    {
                        throw;
                    }

                    break;
                }
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="sccmConnection"/> is <see langword="null"/>.</exception>
        private static async Task AddSynchronizedUpdatesToSoftwareUpdateGroupAsync(IReadOnlyList<UpdateGroupState> items, DateTime lastSuccessfulSyncTime, ISccmConnection sccmConnection)
        {
            // Called from both loops; its SccmCommands is separate from any the caller holds.
            Argument.NotNull(sccmConnection, "sccmConnection");

            using (var sccmCommands = new SccmCommands(sccmConnection))
            {
                // Keyed by GroupId for the lookups below; a duplicate GroupId from
                // FindSoftwareUpdateGroups makes ToDictionary throw.
                var allSoftwareUpdateGroups = sccmCommands.FindSoftwareUpdateGroups().ToDictionary(group => group.GroupId);

                // Process the requests software update group by software update group
                foreach (var requestsBySoftwareUpdateGroup in items.GroupBy(g => g.GroupId))
                {
                    var groupId = requestsBySoftwareUpdateGroup.Key;

                    // When the group is missing, every request for it is removed from storage and
                    // flagged Removed, so the superseded step ignores them.
                    if (!allSoftwareUpdateGroups.ContainsKey(groupId))
                    {
                        // Group not found (may have been removed from the SCCM console) - remove all requests
                        Logging.WriteLog(Resources.SoftwareUpdateGroupNotFound_2, groupId, requestsBySoftwareUpdateGroup.First().GroupName);
                        var staleUpdateIds = requestsBySoftwareUpdateGroup.Select(item => item.UpdateId).ToArray();
                        Logging.WriteLog(Resources.RemovedRequests_3, staleUpdateIds.Length, groupId, requestsBySoftwareUpdateGroup.First().GroupName);
                        await UpdateGroupStates.RemoveAsync(groupId, staleUpdateIds, CancellationToken.None)
                                               .ConfigureAwait(continueOnCapturedContext: false);
                        foreach (var item in requestsBySoftwareUpdateGroup)
                        {
                            item.Removed = true;
                        }
                        continue;
                    }

                    // Only requests published before the cutoff are eligible; the rest stay
                    // pending.
                    var updatesToAdd = requestsBySoftwareUpdateGroup
                                      .Where(item => item.PublishedTime < lastSuccessfulSyncTime).ToArray();
                    if (updatesToAdd.Length > 0)
                    {
                        // Several requests in one group can name the same update, so ids are
                        // deduplicated before the add call.
                        var updateIds = updatesToAdd.Select(item => item.UpdateId)
                                                    .Distinct()
                                                    .ToArray();
                        // Only the ids that AddToSoftwareUpdateGroup returns as handled are
                        // removed below; unreturned ids stay pending and are tried again on a
                        // later pass.
                        var updatesHandled = sccmCommands.AddToSoftwareUpdateGroup(groupId,
                                                                                   allSoftwareUpdateGroups[groupId].Name,
                                                                                   updateIds);
                        // Removal in storage and the Removed flags cover the same handled ids,
                        // keeping the list and persisted state in step.
                        await UpdateGroupStates.RemoveAsync(groupId, updatesHandled, CancellationToken.None)
                                               .ConfigureAwait(continueOnCapturedContext: false);
                        // Update the calling class in-memory representation for reporting
                        foreach (var update in updatesToAdd.Where(update => updatesHandled.Contains(update.UpdateId)))
                        {
                            update.Removed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no publisher could be made; callers treat null as a reason to skip
        /// superseded checks.
        /// </summary>
        private static async Task<IReadOnlyList<WsusUpdate>> GetPublishedAsync(SettingsData settingsData)
        {
            // The init may take some time and would block the UI thread
            var wsusPublisher = await Task.Run(() => WsusManager.MakePublisherAndConnectAsync(settingsData))
                                          .ConfigureAwait(continueOnCapturedContext: false);

            // If connection is severed - may not always have had a chance to publish through Publish Monitor
            if (wsusPublisher == null)
            {
                return null;
            }

            Logging.WriteLog(Resources.RetrievingData);
            // Fetches the list of published updates that RemoveRequestsForSupersededUpdatesAsync
            // compares against request ids.
            return WsusManager.GetPublished(wsusPublisher);
        }

        /// <summary>
        /// Returns the product categories that must be subscribed and also sets IsSubscribed on
        /// those shared Category objects. A subscribed vendor (Company) category covers all its
        /// products, so products are checked only when the vendor is missing or unsubscribed.
        /// Vendor and product names match case-insensitively.
        /// </summary>
        private static IReadOnlyList<Category> NotSubscribed(IReadOnlyList<UpdateGroupState> updateGroupStates, IReadOnlyCollection<Category> categories)
        {
            // All unique vendor-product combinations
            var distinctUpdateGroupItems = new HashSet<(string Vendor, string Product)>(updateGroupStates.Select(item => (item.VendorName, item.ProductName)));
            var vendorProductsUpdated = new List<Category>();

            // Pairs are deduplicated exactly, but matching ignores case. So ("Contoso","App") and
            // ("contoso","app") both reach the same category. Setting IsSubscribed on the first
            // match keeps the second from adding it again.
            foreach (var (vendor, product) in distinctUpdateGroupItems)
            {
                var vendorCategory = categories.FirstOrDefault(category => category.CategoryType == CategoryType.Company &&
                                                                           string.Equals(category.Company, vendor, StringComparison.OrdinalIgnoreCase));
                // Is not subscribed if not found or if not marked as subscribed
                if (vendorCategory == null || vendorCategory.IsSubscribed == false)
                {
                    // A product category is added only if it exists and is not yet subscribed; a
                    // missing category is silently skipped.
                    var vendorProductCategory = categories.FirstOrDefault(category => category.CategoryType == CategoryType.Product &&
                                                                                      string.Equals(category.Company, vendor, StringComparison.OrdinalIgnoreCase) &&
                                                                                      string.Equals(category.Product, product, StringComparison.OrdinalIgnoreCase));
                    // Only subscribe if found and not yet marked as subscribed
                    if (vendorProductCategory != null && vendorProductCategory.IsSubscribed == false)
                    {
                        vendorProductsUpdated.Add(vendorProductCategory);
                        vendorProductCategory.IsSubscribed = true;
                    }
                }
            }

            return vendorProductsUpdated;
        }

        /// <exception cref="ArgumentNullException"><paramref name="sccmConnection"/> is <see langword="null"/>.</exception>
        private static void SubscribeToCategories(IReadOnlyList<UpdateGroupState> updateGroupStates, IReadOnlyList<Category> categories, ISccmConnection sccmConnection)
        {
            // NotSubscribed has already flipped IsSubscribed in memory before SetSubscription is
            // tried.
            Argument.NotNull(sccmConnection, "sccmConnection");
            var vendorProductsUpdated = NotSubscribed(updateGroupStates, categories);
            // SccmCommands is opened only when at least one category needs changing.
            if (vendorProductsUpdated.Any())
            {
                using (var sccmCommands = new SccmCommands(sccmConnection))
                {
                    try
                    {
                        sccmCommands.SetSubscription(vendorProductsUpdated);
                    }
                    catch (Exception ex)
                    {
                        // Non-critical failures are logged with message and stack trace and
                        // swallowed, so the monitoring pass continues.
                        if (ex.IsCritical())
                        {
                            throw;
                        }

                        Logging.WriteLog(Resources.ErrorAlteringSubscription_3, ex.Message, Environment.NewLine, ex.StackTrace);
                    }
                }
            }
        }

        private static async Task RemoveRequestsForSupersededUpdatesAsync(IReadOnlyList<UpdateGroupState> requests, SettingsData settingsData)
        {
            // Optimization to avoid retrieving list of published updates if removal isn't necessary
            if (requests.All(request => request.Removed))
            {
                // If every request is already Removed, the WSUS connection and published-update
                // fetch are skipped.
                return;
            }

            // Connects to WSUS on every call, once per pass of either loop.
            var updatesPublished = await GetPublishedAsync(settingsData)
                                          .ConfigureAwait(continueOnCapturedContext: false);

            // If the connection towards WSUS cannot be made - simply escape here
            if (updatesPublished == null)
            {
                return;
            }

            // Requests are matched to published updates by UniqueId equal to UpdateId; a request
            // with no match keeps Superseded unset.
            foreach (var request in requests.Where(request => !request.Removed))
            {
                var wsusUpdate = updatesPublished.FirstOrDefault(update => update.UniqueId == request.UpdateId);
                if (wsusUpdate != null && wsusUpdate.Update.IsSuperseded)
                {
                    request.Superseded = true;
                }
            }

            // Receives the full list with the Superseded flags just set.
            await UpdateGroupStates.RemoveSupersededAsync(requests, CancellationToken.None)
                                   .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Post-decrement means the notice logs when the counter is 0 and then resets to 15.
        /// Example: starting at 0, the first call logs and returns 15, and the next fifteen calls
        /// count down to 0. The seventeenth call logs again, so the notice repeats every sixteenth
        /// wait.
        /// </summary>
        private static int TickNoticeCounter(int noticeCounter)
        {
            if (noticeCounter-- == 0)
            {
                Logging.WriteLog(Resources.WaitingForSyncCompletion);
                noticeCounter = 15;
            }

            return noticeCounter;
        }
    }
}
