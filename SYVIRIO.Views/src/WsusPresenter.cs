/*
 * Keeps an in-memory cache of the updates published to the WSUS server, keyed by update id, and
 * links it to the update editor, the background publication scheduler and the operation-state
 * table. An edit can start from a catalog package or from an existing WSUS update. Both paths
 * build UpdateEditorData, run it through EditUpdateAsync, which keeps showing the editor until a
 * publication is scheduled or the user cancels, and then record an in-progress operation state.
 * Operation-status events restart a one-shot 500 ms timer. When it fires,
 * ProcessOperationStatusesAsync reads the state table, refreshes cached updates and catalog
 * packages, and runs again if more events arrived meanwhile. The shared _publisher is created
 * lazily by RefreshWsusConnectionAsync, and most paths reconnect or bail out while it is null.
 */
namespace SYVIRIO.Views
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using Microsoft.UpdateServices.Administration;
    using MELRERO.Core;
    using MELRERO.Core.Collections.Generic;
    using MELRERO.Engines.Catalog;
    using MELRERO.Wsus.Publisher;
    using MELRERO.Wsus.Publisher.Packaging;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Catalog;
    using SYVIRIO.Controllers.DatabaseSchema;
    using SYVIRIO.Controllers.Licensing;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.Controllers.Wmi;
    using SYVIRIO.Controllers.Wsus;
    using SYVIRIO.Forms;
    using SYVIRIO.UserControls.Dialogs;

    /// <summary>
    /// Manages the presentation of WSUS updates to the end user.  Acts as a liaison between the object
    /// model and the wsus view and associated commands.
    /// </summary>
    internal static class WsusPresenter
    {
        /// <summary>
        /// Starts signaled so the first WaitOne in RefreshPublishedUpdatesInternalAsync passes at
        /// once. Later callers block until the finally block calls Set, so only one full cache
        /// rebuild runs at a time.
        /// </summary>
        private static readonly AutoResetEvent _lockEvent = new AutoResetEvent(true);

        /// <summary>
        /// Debounce delay. Every status event pushes the timer's due time out by this amount, so a
        /// burst of events leads to one processing pass 500 ms after the last event.
        /// </summary>
        private static readonly TimeSpan _uiUpdateThreshold = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Created with no due time, so it never fires until ProcessOperationStatusEvents calls
        /// Change. It has no period, so each Change produces at most one callback on a thread-pool
        /// thread.
        /// </summary>
        private static readonly System.Threading.Timer _uiUpdateTimer = new System.Threading.Timer(StatusUpdateTimerFired);
        /// <summary>
        /// Cache of published updates keyed by UniqueId. A full refresh clears and refills it,
        /// RefreshWsusUpdateAsync replaces single entries, and RemoveUpdate drops them.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, WsusUpdate> _wsusUpdatesByUid =
            new ConcurrentDictionary<Guid, WsusUpdate>();
        /// <summary>
        /// Highest positive notificationId handled by RefreshPublishedUpdatesInternalAsync. A
        /// request whose id is not above it skips the rebuild, while id 0 always rebuilds.
        /// </summary>
        private static int _lastNotificationId;

        /// <summary>
        /// Stays null until a connection succeeds, and every reader checks for null before use.
        /// </summary>
        private static MELRERO.Wsus.Publisher.PackagePublisher _publisher;

        // These members track the state of background processing of operation statuses
        private static bool _statusUpdatesInProgress;
        /// <summary>
        /// Set when a status event arrives during a processing pass. It makes the do-while in
        /// ProcessOperationStatusesAsync run another pass, so later changes are not lost.
        /// </summary>
        private static bool _statusUpdatesPending;
        /// <summary>
        /// Shared by both status readers so the version-mismatch dialog appears at most once per
        /// process. Later mismatches are only logged.
        /// </summary>
        private static bool _statusVersionWarningShown;

        /// <summary>
        /// Raised after a successful full refresh and never reset here. Consumers decide when to
        /// rebuild the view and clear it.
        /// </summary>
        internal static bool WsusViewNeedsUpdate;

        /// <summary> Initializes the <see cref="WsusPresenter"/> class. </summary>
        static WsusPresenter()
        {
            // subscribe to the event triggered when WSUS operation statuses transition from one state to another
            OperationStateWatcher.OperationStatusChanged += ProcessOperationStatusEvents;
        }

        /// <summary>
        /// Exposes the current connection, or null while disconnected.
        /// </summary>
        internal static PackagePublisher Publisher => _publisher;

        /// <summary>
        /// Exposes the cached update objects themselves, so changes to them (such as
        /// OperationStatus) are seen by every holder.
        /// </summary>
        internal static IReadOnlyList<WsusUpdate> WsusUpdates => _wsusUpdatesByUid.Values.AsReadOnlyList();

        /// <summary>
        /// Loads settings and runs the certificate check on the thread pool. Because the async
        /// lambda's task is unwrapped by Task.Run, the await waits for the whole check before
        /// NeedsCertWarning is read.
        /// </summary>
        public static async Task<bool> CheckCertificateWarningAsync(CancellationToken cancellationToken)
        {
            SettingsData settingsData = await SettingsCache.TryGetSettingsAsync(cancellationToken).ConfigureAwait(true);
            var checker = new CertificateChecker(new AppDataCertificateChecker());
            await Task.Run(() => checker.ConnectAndUpdateCertWarningDateAsync(settingsData, cancellationToken)).ConfigureAwait(false);

            return checker.NeedsCertWarning;
        }

        /// <summary>
        /// Launches the update editor for the specified package and publishes the result.</summary>
        /// <param name="package">The SCCM package to associate with the update.</param>
        /// <param name="hasPublishedSupersedingUpdates">Indicates that the superseding indicator should be set if appropriate.</param>
        /// <param name="sccmConnection">Provides access to SCCM connection information.</param>
        /// <param name="cancellationToken">Provides for cancelling the publishing operation.</param>
        /// <returns>True if the update was published.</returns>
        internal static async Task<bool> EditAndPublishUpdateAsync(
            PackageInfo package, bool hasPublishedSupersedingUpdates, ISccmConnection sccmConnection, CancellationToken cancellationToken)
        {
            // Overload for catalog packages. Both arguments are required, and the publishing
            // content fetched below must contain an entry for package.PackageId.
            Argument.NotNull(package, nameof(package));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            var accessor = new CatalogAccessor((await SettingsCache.TryGetSettingsAsync(cancellationToken).ConfigureAwait(true)).CatalogFilePath);
            // fetch package metadata from the catalog database
            Dictionary<Guid, PublicationContent> publicationContent =
                CatalogManager.GetPublishingContent(package.CatalogId, package.PackageId, accessor);

            // Checked after the catalog read but before any dialog opens. Without a connection,
            // neither a download path nor publication is possible.
            if (_publisher == null)
            {
                TaskDialog.ShowOkError(Properties.Resources.NoWsusConnection);
                return false;
            }

            DeployManifest deployManifest = publicationContent[package.PackageId].Manifest;
            // The catalog may store no manifest for a package. Then one is built from the
            // package's SDP XML, and OriginalUpdateId is set to the package id so later edits of
            // the published update can find the catalog entry again.
            if (deployManifest == null)
            {
                deployManifest = new DeployManifest(
                    PackageParser.CreateSoftwareDistributionPackage(publicationContent[package.PackageId].SdpXml),
                    package)
                {
                    DeploymentData =
                    {
                        OriginalUpdateId = package.PackageId
                    }
                };
            }

            // Nested conditional. Not in WSUS gives Add, in WSUS and metadata-only gives Custom,
            // and in WSUS with content gives Ringtail. For example, IsInWsus=true with
            // IsMetadataOnly=false yields Ringtail.
            UpdateOrigin updateOrigin = package.IsInWsus ? package.IsMetadataOnly ? UpdateOrigin.Custom : UpdateOrigin.Ringtail : UpdateOrigin.Add;

            // The literal true sits in the position where the WSUS-update overload passes
            // isV24Update.
            var updateEditorData = new UpdateEditorData(
                package.PackageId,
                package.Title,
                package.Language,
                publicationContent[package.PackageId].SdpXml,
                deployManifest,
                _publisher.Downloader.DownloadPath(package),
                updateOrigin,
                OriginalStateFromTitle(package.Title),
                hasPublishedSupersedingUpdates,
                true,
                package.DownloadMethod, package.DownloadSize);

            PublishedStatus published = await EditUpdateAsync(updateEditorData, _publisher, sccmConnection).ConfigureAwait(false);

            // NotStarted means the user closed the editor without scheduling, so no operation
            // state is recorded.
            if (published == PublishedStatus.NotStarted)
            {
                return false;
            }
            // Records an in-progress state under a new correlation id. A revised publication is
            // keyed by the new update id, otherwise by the original id, so later status processing
            // matches the right update.
            await ActiveOperationStates.AddAsync(
                Guid.NewGuid(),
                published == PublishedStatus.Revised ? updateEditorData.NewId : updateEditorData.Id,
                package.Title, OperationStatus.InProgress, null, cancellationToken).ConfigureAwait(true);

            // After a revision the package is unchecked. A plain publication marks it as scheduled
            // instead.
            if (published == PublishedStatus.Revised)
            {
                package.Checked = false;
            }
            else
            {
                package.SchedulingComplete();
            }

            return true;
        }

        /// <summary>
        /// Launches the update editor for the specified update and publishes the result.
        /// </summary>
        /// <param name="wsusUpdate">The WSUS update to be edited.</param>
        /// <param name="sccmConnection">Provides access to SCCM connection information.</param>
        /// <param name="cancellationToken">Provides for cancelling the publishing operation.</param>
        /// <returns>True if the update was published.</returns>
        internal static async Task<bool> EditAndPublishUpdateAsync(WsusUpdate wsusUpdate, ISccmConnection sccmConnection, CancellationToken cancellationToken)
        {
            // Overload for updates already on the server. The manifest comes from the published
            // package's files, or the catalog, or a new empty one.
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            // The result is a file path: it is opened by XmlReader.Create and deleted afterwards.
            // An empty or whitespace path means the export failed.
            string updateXml = wsusUpdate.ExportPackageMetadata();
            if (string.IsNullOrWhiteSpace(updateXml))
            {
                TaskDialog.ShowOkError(Properties.Resources.ErrorRetrievingSdp);
                return false;
            }

            XmlDocument dom;
            // A null XmlResolver stops the reader from resolving external DTDs or entities while
            // parsing the exported metadata.
            using (XmlReader reader = XmlReader.Create(updateXml, new XmlReaderSettings { XmlResolver = null }))
            {
                dom = PackageParser.EditXmlDoc(reader);
            }

            // The temp export is no longer needed once parsed, because dom carries the metadata
            // from here on.
            File.Delete(updateXml);

            // Metadata-only updates open in DefaultCustom mode, and updates with content open in
            // Default mode.
            UpdateOrigin updateOrigin = wsusUpdate.IsMetadataOnly ? UpdateOrigin.DefaultCustom : UpdateOrigin.Default;

            OriginalState originalState = OriginalStateFromTitle(wsusUpdate.Title);

            DeployManifest deployManifest = null;
            bool isV24Update = false;

            if (wsusUpdate.IsMetadataOnly)
            {
                // Metadata-only updates have no packaged files, so the catalog is the only source.
                // A manifest found there marks the update as v24.
                deployManifest = GetDeployManifestFromCatalog(wsusUpdate.UniqueId, dom);

                isV24Update = deployManifest != null;
            }
            else
            {
                // Get the DeployManifest file out of the package and then attempt to reconstitute the DeployManifest object from that file.
                SettingsData settingsData = await SettingsCache.TryGetSettingsAsync(cancellationToken).ConfigureAwait(true);

                // Fetches DeployManifest.xml from the published package into a temp folder, keyed
                // by file name. A missing key means the package carries no manifest.
                IDictionary<string, string> deployManifestFilePath =
                    WsusManager.GetPublishedFiles(wsusUpdate, settingsData.WsusServerName, new[] { "DeployManifest.xml" });

                if (deployManifestFilePath.ContainsKey("DeployManifest.xml"))
                {
                    // There is a discrepancy in the DeployManifest between v2.1 and later releases.
                    // 
                    // Versions 2.4 to 2.9: xml element is <BatchFileDeployManifest>.  
                    // Versions 3.0 to latest: xml element is <DeployManifest>.

                    string xmlDoc = File.ReadAllText(deployManifestFilePath["DeployManifest.xml"]);
                    // Renames the root element so manifests from the versions described above
                    // deserialize through the single DeployManifest serializer.
                    xmlDoc = xmlDoc.Replace("BatchFileDeployManifest", "DeployManifest");

                    var xmlSerializer = new XmlSerializer(typeof(DeployManifest));
                    // Round-trips the text through UTF-8 bytes so the patched string can be read
                    // by an XmlReader, with resolution off and whitespace ignored.
                    using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlDoc)))
                    using (var reader = new StreamReader(stream))
                    using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null, IgnoreWhitespace = true }))
                    {
                        deployManifest = (DeployManifest)xmlSerializer.Deserialize(xmlReader);

                        // Clears the dirty flag on the loaded script data so it starts as
                        // unmodified after deserialization.
                        deployManifest.CustomScriptData?.ClearDirty();
                    }

                    // Only a manifest whose Version is 24 sets the v24 flag. Other versions still
                    // supply the manifest.
                    if (deployManifest.Version == 24)
                    {
                        isV24Update = true;
                    }
                }

                // If this update was not previously published by the tool and is not a custom update, then create a new DeployManifest based on the contents of the update from the catalog.
                if (deployManifest == null && originalState != OriginalState.Custom)
                {
                    // A manifest found in the catalog means the update came from the catalog, so
                    // it is treated as v24.
                    deployManifest = GetDeployManifestFromCatalog(wsusUpdate.UniqueId, dom);

                    if (deployManifest != null)
                    {
                        isV24Update = true;
                    }
                    else
                    {
                        // If this update was not previously published by the tool and is not in the catalog (not Ringtail-sourced), then create a new DeployManifest.
                        deployManifest = new DeployManifest();
                    }
                }

                // Remove the files for the update from the temp folder.... they will be replaced by the UpdateOnTheFly related functions when the package is published again
                if (deployManifestFilePath.Count > 0)
                {
                    // All fetched files share one temp directory, so deleting the first file's
                    // directory removes them all. It is deleted recursively.
                    string tmpFile = deployManifestFilePath.First().Value;
                    string tmpPath = Path.GetDirectoryName(tmpFile);
                    if (Directory.Exists(tmpPath))
                    {
                        Directory.Delete(tmpPath, true);
                    }
                }
            }

            // Uses the manifest's OriginalUpdateId when present and non-empty, otherwise the
            // update's own id. The lifted comparison is null when the manifest or its
            // DeploymentData is null, for example for a Custom update with no manifest.
            PackageInfo catalogPackage =
                CatalogManager.GetPackageInfoById(
                    deployManifest?.DeploymentData?.OriginalUpdateId is null ||
                    deployManifest.DeploymentData.OriginalUpdateId == Guid.Empty
                        ? wsusUpdate.UniqueId
                        : deployManifest.DeploymentData.OriginalUpdateId);

            // Checked only after the server files are fetched and cleaned up, but before the
            // editor opens.
            if (_publisher == null)
            {
                TaskDialog.ShowOkError(Properties.Resources.NoWsusConnection);
                return false;
            }

            // With no catalog package, the download method falls back to Interactive and the size
            // to BytesToUnitSymbol.Empty.
            var updateEditorData = new UpdateEditorData(
                wsusUpdate.UniqueId,
                wsusUpdate.Title,
                wsusUpdate.Languages,
                dom.OuterXml,
                deployManifest,
                _publisher.Downloader.DownloadPath(wsusUpdate),
                updateOrigin,
                originalState,
                wsusUpdate.Update.IsSuperseded,
                isV24Update,
                catalogPackage?.DownloadMethod ?? DownloadMethod.Interactive,
                catalogPackage?.DownloadSize ?? BytesToUnitSymbol.Empty);

            PublishedStatus published = await EditUpdateAsync(updateEditorData, _publisher, sccmConnection).ConfigureAwait(false);
            if (published == PublishedStatus.NotStarted)
            {
                return false;
            }

            // An empty NewId means the update was republished under its existing id, so the state
            // is keyed by UniqueId.
            await ActiveOperationStates.AddAsync(
                Guid.NewGuid(),
                updateEditorData.NewId == Guid.Empty ? wsusUpdate.UniqueId : updateEditorData.NewId,
                wsusUpdate.Title, OperationStatus.InProgress, null, cancellationToken).ConfigureAwait(true);

            // Marks both the cached update and any catalog package with the same id as scheduled.
            MarkAsScheduled(wsusUpdate);

            return true;
        }

        /// <summary>
        /// Hands every cached update to the catalog.
        /// </summary>
        internal static void SetPublishedProducts()
        {
            CatalogManager.SetPublishedProducts(_wsusUpdatesByUid.Values);
        }

        internal static void UpdatePackageInfoFromUpdateServer(PackageInfo pkgInfo)
        {
            // Does nothing while disconnected.
            _publisher?.UpdatePackageFromUpdateServer(pkgInfo);
        }

        internal static WsusUpdate GetUpdateById(Guid packageId)
        {
            if (!_wsusUpdatesByUid.TryGetValue(packageId, out WsusUpdate value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Given a bundle, provides an enumerable of the bundled update elements.
        /// </summary>
        /// <param name="bundle">Contains the guid to use for the search.</param>
        /// <returns>The bundled updates that are known.</returns>
        internal static WsusUpdate[] GetUpdatesInBundle(WsusUpdate bundle)
        {
            // Resolves each bundled member's UpdateId against the cache. Members that are not
            // cached are dropped, so the array can be shorter than the bundle.
            return bundle.UpdatesBundledByThisUpdate
                .Select(member => GetUpdateById(member.Id.UpdateId))
                .Where(bundledUpdate => bundledUpdate != null)
                .ToArray();
        }

        /// <summary>
        /// Fetches all SCCM publication statuses from the operation state database table, then refreshes the underlying data.
        /// </summary>
        internal static async Task ProcessOperationStatusesAsync(CancellationToken cancellationToken)
        {
            // Each pass clears the pending flag at its start, so an event arriving mid-pass sets
            // it again and triggers another pass. A break leaves the loop, and the finally block
            // still runs.
            do
            {
                try
                {
                    if (_publisher == null)
                    {
                        // Connects lazily. On failure processing stops until the next status event
                        // restarts the timer.
                        bool connected = await RefreshWsusConnectionAsync().ConfigureAwait(false);
                        if (_publisher == null || !connected)
                        {
                            break;
                        }
                    }

                    // Marked in progress before pending is cleared, so an event in between is
                    // still caught by ProcessOperationStatusEvents.
                    _statusUpdatesInProgress = true;
                    _statusUpdatesPending = false;

                    bool reapplyFilter = false;
                    ReadOnlyDictionary<Guid, OperationState> operationStates;
                    try
                    {
                        operationStates = await ActiveOperationStates.ReadAsync(cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e) when (e is DatabaseFrameworkException || e is DataException || e is VersionException)
                    {
                        // Database or version errors end the whole pass. The version dialog
                        // appears once, and every error is logged.
                        if (e is VersionException && !_statusVersionWarningShown)
                        {
                            _statusVersionWarningShown = true;
                            TaskDialog.ShowOkWarning(Properties.Resources.ErrorTitle, e.Message, string.Empty);
                        }

                        Logging.WriteLog(e.Message);
                        break;
                    }

                    var statusesToRemove = new List<Guid>();

                    foreach (KeyValuePair<Guid, OperationState> status in operationStates)
                    {
                        OperationStatus operationStatus = status.Value.Status;
                        WsusUpdate rObj = GetUpdateById(status.Key);

                        // Special processing if operation status indicates that the update may have been deleted via WSUS Administrator or wsus.exe utilities.
                        if (operationStatus.IsSuccessfulCompletion())
                        {
                            // On successful completion the update is fetched again when it is not
                            // cached or the cache copy predates the status change (compared in
                            // UTC). A null result means the update no longer exists on the server,
                            // so its state is queued for removal.
                            if (rObj == null || rObj.LastRead < status.Value.LastStatusChange.ToUniversalTime())
                            {
                                rObj = await RefreshWsusUpdateAsync(status.Key).ConfigureAwait(false);
                                if (rObj != null)
                                {
                                    rObj.OperationStatus = operationStatus;
                                }
                                else
                                {
                                    statusesToRemove.Add(status.Key);
                                }

                                // The cache changed, so the view filter must run again.
                                reapplyFilter = true;
                            }
                        }

                        if (rObj != null)
                        {
                            rObj.OperationStatus = operationStatus;
                        }

                        // Catalog packages are matched by the same id, and the catalog list may be
                        // null.
                        PackageInfo cObj = CatalogManager.Packages?.FirstOrDefault(pkg => pkg.PackageId == status.Key);
                        if (cObj != null)
                        {
                            cObj.OperationStatus = operationStatus;
                            if (status.Value.Status.IsSuccessfulCompletion())
                            {
                                UpdatePackageInfoFromUpdateServer(cObj);
                                // A Details value of "Metadata", in any case, marks the catalog
                                // package as metadata-only.
                                cObj.IsMetadataOnly = string.Equals(status.Value.Details, "Metadata", StringComparison.OrdinalIgnoreCase);
                            }
                        }
                    }

                    // Removal waits until the loop ends so the dictionary being enumerated is not
                    // changed.
                    if (statusesToRemove.Count != 0)
                    {
                        await ActiveOperationStates.RemoveAllAsync(statusesToRemove, cancellationToken).ConfigureAwait(false);
                    }

                    if (reapplyFilter)
                    {
                        WsusViewController.ReapplyFilter();
                    }
                }
                finally
                {
                    // Clears the flag on every exit, including break and exceptions, so later
                    // events do not leave pending set forever.
                    _statusUpdatesInProgress = false;
                }
            }
            while (_statusUpdatesPending);
        }

        /// <summary>
        /// Handler for status changes. If a pass is running, it flags another pass. It always
        /// restarts the debounce timer, so a further pass may follow from the timer too.
        /// </summary>
        internal static void ProcessOperationStatusEvents(object sender, EventArgs e)
        {
            if (_statusUpdatesInProgress)
            {
                _statusUpdatesPending = true;
            }

            _uiUpdateTimer.Change(_uiUpdateThreshold, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Lighter read used after a full rebuild. It copies statuses onto cached updates and skips
        /// the refetch, removal and catalog steps. Errors are handled like
        /// ProcessOperationStatusesAsync.
        /// </summary>
        internal static async Task ReadWsusOperationStatusesAsync()
        {
            ReadOnlyDictionary<Guid, OperationState> operationStates;
            try
            {
                operationStates = await ActiveOperationStates.ReadAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e) when (e is DatabaseFrameworkException || e is DataException || e is VersionException)
            {
                if (e is VersionException && !_statusVersionWarningShown)
                {
                    _statusVersionWarningShown = true;
                    TaskDialog.ShowOkWarning(Properties.Resources.ErrorTitle, e.Message, string.Empty);
                }

                Logging.WriteLog(e.Message);
                return;
            }

            foreach (KeyValuePair<Guid, OperationState> status in operationStates)
            {
                WsusUpdate rObj = GetUpdateById(status.Key);
                if (rObj != null)
                {
                    rObj.OperationStatus = status.Value.Status;
                }
            }
        }

        /// <summary>
        /// Shows a wait cursor over the control while the refresh runs on the thread pool. The
        /// cursor is restored only after the refresh task finishes.
        /// </summary>
        internal static async Task<bool> RefreshPublishedUpdatesAsync(System.Windows.Controls.Control control, int notificationId)
        {
            using (new WpfWaitCursor(control))
            {
                return await Task.Run(() => RefreshPublishedUpdatesInternalAsync(notificationId)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Configures the proxy from settings before creating the publisher. _publisher takes
        /// whatever the connect call returns, so a null result leaves it null and returns false.
        /// </summary>
        internal static async Task<bool> RefreshWsusConnectionAsync()
        {
            SettingsData settings = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(false);
            InitializeProxy(settings);
            _publisher = await WsusManager.MakePublisherAndConnectAsync(settings).ConfigureAwait(false);
            return _publisher != null;
        }

        /// <summary>
        /// Refreshes the specified update from the WSUS server.
        /// </summary>
        /// <param name="updateId">Guid for the package of interest.</param>
        /// <returns>Task.</returns>
        internal static async Task<WsusUpdate> RefreshWsusUpdateAsync(Guid updateId)
        {
            try
            {
                if (_publisher == null)
                {
                    // Reconnects lazily, returning null when no connection can be made.
                    if (!await RefreshWsusConnectionAsync().ConfigureAwait(false))
                    {
                        return null;
                    }
                }

                WsusUpdate newWsusUpdate = _publisher?.RefreshUpdate(updateId);
                if (newWsusUpdate == null)
                {
                    Logging.WriteLog(Properties.Resources.FailedToFindUpdate_1, updateId);
                    return null;
                }

                // Stores the fresh object, replacing any cached one, and returns it.
                return _wsusUpdatesByUid.AddOrUpdate(updateId, newWsusUpdate, (uid, originalUpdate) => newWsusUpdate);
            }
            catch (Exception e)
            {
                // Critical exceptions are rethrown. Others are logged with type and stack trace
                // and reported as null.
                if (e.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, Properties.Resources.LoggingDetail_5,
                    Properties.Resources.FailedToRetrieveUpdatesFromWsus, e.Message, Environment.NewLine, e.GetType().Name, e.StackTrace));
                return null;
            }
        }

        internal static void RemoveUpdate(WsusUpdate update)
        {
            // An id that is not cached is ignored.
            _wsusUpdatesByUid.TryRemove(update.UniqueId, out WsusUpdate removedUpdate);
        }

        private static void InitializeProxy(SettingsData settingsData)
        {
            ProxyConfiguration.Configure(settingsData);
        }

        /// <summary>
        /// Case-insensitive suffix check on the title. EditedIndicator is tested before
        /// CustomIndicator, and a title with neither suffix maps to Ringtail.
        /// </summary>
        private static OriginalState OriginalStateFromTitle(string title)
        {
            OriginalState originalState;
            if (title.EndsWith(WsusUpdate.EditedIndicator, StringComparison.OrdinalIgnoreCase))
            {
                originalState = OriginalState.RingtailRevised;
            }
            else if (title.EndsWith(WsusUpdate.CustomIndicator, StringComparison.OrdinalIgnoreCase))
            {
                originalState = OriginalState.Custom;
            }
            else
            {
                originalState = OriginalState.Ringtail;
            }

            return originalState;
        }

        private static async Task<bool> RefreshPublishedUpdatesInternalAsync(int notificationId)
        {
            try
            {
                // Blocks the thread-pool thread until the previous rebuild releases the event.
                _lockEvent.WaitOne();
                // Stale requests skip the rebuild and fall through to the final return true. For
                // example, with last id 5, id 5 is skipped, id 6 rebuilds and becomes the new last
                // id, and id 0 rebuilds without changing it.
                if (notificationId == 0 || notificationId > _lastNotificationId)
                {
                    if (_publisher == null)
                    {
                        // A newly created publisher goes straight to the rebuild. An existing one
                        // must reconnect and process its known updates first.
                        if (!await RefreshWsusConnectionAsync().ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!await _publisher.ConnectAsync().ConfigureAwait(false))
                        {
                            Logging.WriteLog(Properties.Resources.PackagePublisherConnectionError);
                            return false;
                        }
                        if (!_publisher.ProcessKnownUpdates())
                        {
                            Logging.WriteLog(Properties.Resources.PackagePubisherNoUpdatesProcessed);
                            return false;
                        }
                    }

                    // Rebuilt from scratch so updates no longer published drop out of the cache.
                    _wsusUpdatesByUid.Clear();
                    foreach (WsusUpdate update in WsusManager.GetPublished(_publisher))
                    {
                        _wsusUpdatesByUid.TryAdd(update.UniqueId, update);
                    }

                    // New update objects carry no operation status, so the stored statuses are
                    // applied again.
                    await ReadWsusOperationStatusesAsync().ConfigureAwait(false);
                    WsusViewNeedsUpdate = true;
                    return true;
                }
            }
            catch (Exception e)
            {
                if (e.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, Properties.Resources.LoggingDetail_5,
                    Properties.Resources.FailedToRetrieveUpdatesFromWsus, e.Message, Environment.NewLine, e.GetType().Name, e.StackTrace));
                return false;
            }
            finally
            {
                // A positive id is recorded even when the rebuild failed or was skipped, so the
                // same notification is not processed twice.
                if (notificationId > 0)
                {
                    _lastNotificationId = notificationId;
                }

                // Released on every path, including early returns and rethrown exceptions.
                _lockEvent.Set();
            }

            return true;
        }

        /// <summary>
        /// Timer callback. Connection failures are logged by message only, other non-critical
        /// exceptions are logged in full, and critical ones are rethrown.
        /// </summary>
        private static async void StatusUpdateTimerFired(object state)
        {
            try
            {
                await ProcessOperationStatusesAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (ConnectionException e)
            {
                Logging.WriteLog(e.Message);
            }
            catch (Exception e)
            {
                if (e.IsCritical())
                {
                    throw;
                }
                Logging.WriteLog(e);
            }
        }

        internal static void MarkAsScheduled(WsusUpdate wsusUpdate)
        {
            wsusUpdate.SchedulingComplete();
            CatalogManager.GetPackageInfoById(wsusUpdate.UniqueId)?.SchedulingComplete();
        }

        /// <summary>
        /// Shows the editor modally in a loop. Cancel returns NotStarted. If scheduling returns
        /// null, the same form is shown again so the user can retry. Success copies NewId back to
        /// the caller's data.
        /// </summary>
        private static async Task<PublishedStatus> EditUpdateAsync(UpdateEditorData updateEditorData, PackagePublisher publisher, ISccmConnection sccmConnection)
        {
            Argument.NotNull(updateEditorData, nameof(updateEditorData));
            Argument.NotNull(publisher, nameof(publisher));

            SettingsData settingsData = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
            using (var form = new UpdateEditor2(updateEditorData, publisher, settingsData))
            {
                do
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return PublishedStatus.NotStarted;
                    }

                    Guid correlationId = Guid.NewGuid();

                    UpdateEditorData modifiedData = form.ModifiedData;

                    // Edits to the custom script or command line need ReviseAndUpdate, and
                    // otherwise Revise is enough. ReviseAndUpdate maps to Revised below and Revise
                    // to Published.
                    PublishOption publishOption = modifiedData.IsCustomScriptDirty || modifiedData.IsCommandLineEdited ? PublishOption.ReviseAndUpdate : PublishOption.Revise;

                    var scheduledItem = new ScheduledItem(
                        modifiedData.Id, modifiedData.Title, modifiedData.Language, false,
                        false, false, updateEditorData.DownloadMethod, updateEditorData.DownloadSize,
                        updateEditorData.OriginalUpdateId, settingsData);

                    // Called with an empty array, and the result is passed to the scheduler
                    // unchanged.
                    TrialLicenseInfo trialCounts = CatalogManager.STProductCounts(Array.Empty<string>());
                    bool published = PublicationScheduler.ScheduleBackgroundPublication(
                        correlationId, new[] { scheduledItem }, settingsData, null, 0, publishOption, modifiedData, trialCounts, sccmConnection) != null;

                    if (published)
                    {
                        // Polling is stepped up so the new operation's status changes reach
                        // ProcessOperationStatusEvents.
                        OperationStateWatcher.EnhancePolling();
                        updateEditorData.NewId = modifiedData.NewId;
                        return publishOption == PublishOption.Revise ? PublishedStatus.Published : PublishedStatus.Revised;
                    }
                }
                while (true);
            }
        }

        /// <summary>
        /// Returns null when the package is not in the catalog. Otherwise it writes dom to a temp
        /// file, because SoftwareDistributionPackage is built from a path, and deletes the file
        /// once the manifest has been built.
        /// </summary>
        private static DeployManifest GetDeployManifestFromCatalog(Guid packageId, XmlDocument dom)
        {
            PackageInfo packageInfo = CatalogManager.GetPackageInfoById(packageId);

            if (packageInfo == null)
            {
                return null;
            }

            string tempPath = Path.GetTempFileName();
            try
            {
                dom.Save(tempPath);
                return new DeployManifest(new SoftwareDistributionPackage(tempPath), packageInfo);
            }
            finally
            {
                File.Delete(tempPath);
            }
        }
    }
}
