/*
 * Declares WSUS synchronizer calls: fetching the subscription, stopping a sync, starting a
 * categories-only sync that reports a SyncStatus, and asking sync-supported status per package,
 * per package set, or per update and classification.
 */
using MELRERO.Wsus.Publisher;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wsus
{
    /// <summary>
    /// Provides accessor methods into the WSUS Synchronizer.
    /// </summary>
    public interface IWsusSynchronizer
    {
        Task<Microsoft.UpdateServices.Administration.ISubscription> FindSubscriptionAsync();
        Task<string> FindSyncSupportedStatusAsync(PackageInfo package);
        Task<IReadOnlyList<string>> FindSyncSupportedStatusAsync(IReadOnlyCollection<PackageInfo> packages);
        Task<string> FindSyncSupportedStatusAsync(WsusUpdate wsusUpdate, Guid classificationId);
        Task<bool> StopSynchronizationAsync();
        Task<SyncStatus> SynchronizeCategoriesOnlyAsync();
        /// <summary>
        /// UpdateConfigurationState is the one synchronous member of this interface.
        /// </summary>
        Microsoft.UpdateServices.Administration.UpdateServerConfigurationState UpdateConfigurationState();        
    }
}
