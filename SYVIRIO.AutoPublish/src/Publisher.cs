/*
 * Runs one automated publication pass: it loads smart filters, downloads and parses catalogs, and
 * can narrow the active filter to recommended products or CVE matches. It then publishes pending
 * revisions, then the filtered packages, and finally starts a synchronization and sends a summary
 * alert. PerformPublishAsync is the entry point, and the order of its steps matters.
 * ApplyFiltersAsync and IsContentToPublish fill the shared _filteredPackages list and the
 * _publishingContent dictionary that the per-package methods read. Non-bundle packages are
 * published first; bundles are taken out, deleted from the update server, republished last and put
 * back in the list for reporting. Successful packages can be queued for a software update group,
 * and a separate monitor process is started under a global mutex name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Engines.Catalog;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.StatusMessaging;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;
using TaskScheduler = SYVIRIO.Controllers.Scheduler.TaskScheduler;

namespace SYVIRIO.AutoPublish
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal sealed class Publisher
    {
        // ReSharper disable once MemberCanBePrivate.Global
        internal const string _syncCompleteMonitorMutexName = @"Global\25DBDF9A-5001-4C00-8AD9-8B9ED8FE09C9";
        /// <summary>
        /// Receives the catalog, publish, single-package and summary alerts; alert failures of the
        /// version, database-framework and data exception types are logged and never stop the run.
        /// </summary>
        private readonly AlertsController _alertsController;
        private readonly PublisherArguments _arguments;
        private readonly CatalogHandler _catalogHandler;
        /// <summary>
        /// Caller-owned list that ApplyFiltersAsync clears and refills from _packageInfos; bundles
        /// are removed while the other packages publish and appended back afterwards, and its Count
        /// is the denominator in the completion log and the summary alert.
        /// </summary>
        private readonly List<PackageInfo> _filteredPackages;
        /// <summary>
        /// Every known package the filters select from; PrepareToPublishAsync counts the ones
        /// already in the update server.
        /// </summary>
        private readonly List<PackageInfo> _packageInfos;
        private readonly PackagePublisher _packagePublisher;
        private readonly PublisherUtilities _publisherUtilities;
        private readonly ISccmConnection _sccmConnection;
        private readonly SYVIRIO.Controllers.Settings.SettingsData _settingsData;
        private readonly ISmartFiltersController _smartFiltersController;
        private readonly IWsusConnectionFactory _wsusFactory;
        private readonly IReadOnlyList<WsusUpdate> _wsusUpdates;
        /// <summary>
        /// Set when a filter pass or a revisions-only pass queued updates for the software update
        /// group; ApplyFiltersAsync ORs into it, so once true it stays true for the rest of the
        /// run.
        /// </summary>
        private bool _addedPublishedToSug;
        /// <summary>
        /// Created at the start of PerformPublishAsync; every later method that uses it relies on
        /// that having happened first.
        /// </summary>
        private FilterUpdates _filterUpdates;
        /// <summary>
        /// Package content keyed by Guid, replaced by IsContentToPublish and PublishRevisionsAsync
        /// and handed to each PackageHandler, the templates step and the prerequisites step.
        /// </summary>
        private Dictionary<Guid, PublicationContent> _publishingContent;
        private SmartFilterGroup _recommendedProductsFilter;
        /// <summary>
        /// Stays null unless the Cve argument is set; both alert methods then send an empty CVE
        /// list.
        /// </summary>
        private CveController _cveController;

        /// <summary>
        /// Checks that each dependency is non-null with Argument.NotNull before storing it, so a
        /// missing one fails at construction rather than partway through a run.
        /// </summary>
        public Publisher(
            PublisherArguments arguments,
            IReadOnlyList<WsusUpdate> wsusUpdates,
            List<PackageInfo> packageInfos,
            List<PackageInfo> filteredPackages,
            PackagePublisher packagePublisher,
            CatalogHandler catalogHandler,
            AlertsController alertsController,
            IWsusConnectionFactory wsusFactory,
            ISccmConnection sccmConnection,
            PublisherUtilities publisherUtilities,
            SYVIRIO.Controllers.Settings.SettingsData settingsData
        )
        {
            Argument.NotNull(arguments, nameof(arguments));
            Argument.NotNull(wsusUpdates, nameof(wsusUpdates));
            Argument.NotNull(packageInfos, nameof(packageInfos));
            Argument.NotNull(filteredPackages, nameof(filteredPackages));
            Argument.NotNull(packagePublisher, nameof(packagePublisher));
            Argument.NotNull(catalogHandler, nameof(catalogHandler));
            Argument.NotNull(alertsController, nameof(alertsController));
            Argument.NotNull(wsusFactory, nameof(wsusFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(publisherUtilities, nameof(publisherUtilities));
            Argument.NotNull(settingsData, nameof(settingsData));

            _arguments = arguments;
            _wsusUpdates = wsusUpdates;
            _packageInfos = packageInfos;
            _filteredPackages = filteredPackages;
            _packagePublisher = packagePublisher;
            _catalogHandler = catalogHandler;
            _alertsController = alertsController;
            _wsusFactory = wsusFactory;
            _sccmConnection = sccmConnection;
            _publisherUtilities = publisherUtilities;
            _settingsData = settingsData;

            // The smart filter controller is built here rather than passed in, scoped to
            // GroupTypes.AllPackage; FilterUpdates and the filter factories below share this one
            // instance.
            _smartFiltersController = new SmartFiltersController(GroupTypes.AllPackage);
        }

        /// <summary>
        /// Returns the first non-success code from filter loading, preparation or package
        /// publishing; otherwise the result comes from the summary alert step.
        /// </summary>
        internal async Task<ReturnCode> PerformPublishAsync()
        {
            _filterUpdates = new FilterUpdates(_arguments, _wsusUpdates, _settingsData, _smartFiltersController);
            ReturnCode returnCode = await _filterUpdates.LoadSmartFiltersIfNecessaryAsync().ConfigureAwait(false);
            if (returnCode != ReturnCode.Success)
            {
                return returnCode;
            }

            // A value of -1 means no package publication was attempted; SyncIfNecessary and
            // TriggerSummaryPublicationAlertAsync both treat it differently from 0.
            int numberPublished = -1;
            var missingUpdates = false;

            // Catalogs are downloaded and filters swapped only when revisions or packages are to
            // be published; otherwise only the sync step and the summary step run.
            if (_arguments.PublishPackages || _arguments.PublishRevisions)
            {
                returnCode = await PrepareToPublishAsync().ConfigureAwait(false);
                if (returnCode != ReturnCode.Success)
                {
                    return returnCode;
                }

                if (_arguments.RecommendedProducts)
                {
                    SmartFilterGroup currentFilter;

                    // Reuses the newest stored recommended-products filter unless FilterOptions
                    // reports that a new one is needed, judged against the configured valid age.
                    if (!FilterOptions.IsNewRecommendedProductsFilterRequired(_smartFiltersController, _settingsData.ValidAgeOfRecommendedProductsFilter))
                    {
                        _recommendedProductsFilter = FilterOptions.GetNewestRecommendedProductsFilter(_smartFiltersController);
                    }
                    else
                    {
                        // Building a new filter queries the site through a fresh
                        // SccmCommandsFactory and the shared connection, with no cancellation.
                        var sccmCommandsFactory = new SccmCommandsFactory();
                        _recommendedProductsFilter = await FilterOptions.CreateRecommendedProductsFilterAsync(_packageInfos, sccmCommandsFactory,
                            _sccmConnection, _smartFiltersController, CancellationToken.None).ConfigureAwait(false);
                        // The new filter is added to the controller's collection so it sits beside
                        // the stored filters when the filter is swapped by name below.
                        _smartFiltersController.SmartFilters.Add(_recommendedProductsFilter);
                    }

                    currentFilter = _recommendedProductsFilter;

                    // When a named filter was also given, a composite filter is built under that
                    // filter's name with a single Or rule that refers to the recommended-products
                    // filter, and it becomes the filter in effect.
                    if (!string.IsNullOrEmpty(_arguments.FilterName))
                    {
                        SmartFilterGroup compositeFilter =
                            _smartFiltersController.FindFilterByNameAndUsage(_arguments.FilterName, FilterUsage.Publication);
                        var rules = new List<SmartFilterRule>
                        {
                            new SmartFilterRule(_recommendedProductsFilter.Name, SearchOperator.Composite, CompositeType.Or.ToString())
                        };
                        currentFilter = FilterOptions.CreateCompositeFilter(compositeFilter.Name, rules, FilterCategory.UserCreated,
                            _smartFiltersController);
                        _smartFiltersController.SmartFilters.Add(currentFilter);
                    }

                    // The swap and the argument change go together, so later filtering and logging
                    // both use the same filter name.
                    _filterUpdates.SwapToFilter(currentFilter);
                    _arguments.ChangeFilter(currentFilter.Name);
                }

                // Runs after the recommended-products step, and its swap comes last, so when both
                // options are set the CVE filter is the one in effect; the creator receives
                // _arguments with any filter name already changed above.
                if (_arguments.Cve)
                {
                    _cveController = CveControllerFactory.CreateCveController(_arguments.CveSourcePath, _packageInfos);
                    var cveFilterCreator = new CveFilterCreator(_cveController.UpdateIdsWithMatches, _arguments, _smartFiltersController);
                    SmartFilterGroup cveFilter = cveFilterCreator.CreateFilterForCves();
                    // A null filter ends the run with CveSourceNotFound before any revision or
                    // package is published.
                    if (cveFilter == null)
                    {
                        return ReturnCode.CveSourceNotFound;
                    }

                    _filterUpdates.SwapToFilter(cveFilter);
                    _arguments.ChangeFilter(cveFilter.Name);
                }
                // Revisions are published before packages; PublishRevisionsAsync restores the
                // original filter itself once it has swapped.
                if (_arguments.PublishRevisions)
                {
                    await PublishRevisionsAsync().ConfigureAwait(false);
                }

                // numberPublished and missingUpdates change from their defaults only when this
                // branch completes.
                if (_arguments.PublishPackages)
                {
                    (returnCode, numberPublished, missingUpdates) = await PublishUpdatesAsync().ConfigureAwait(false);
                    if (returnCode != ReturnCode.Success)
                    {
                        return returnCode;
                    }
                }
            }

            // Sync is considered even when nothing was published; SyncIfNecessary decides from
            // numberPublished and the PublishPackages flag.
            SyncIfNecessary(numberPublished);

            return await TriggerSummaryPublicationAlertAsync(numberPublished, missingUpdates).ConfigureAwait(false);
        }

        /// <summary>
        /// Called only when a publish pass finds no content. It acts only if AddAllToSug is set and
        /// an earlier pass queued group additions. It takes the same global mutex that
        /// StartSyncCompleteMonitor tests, and if the mutex cannot be acquired nothing is added.
        /// </summary>
        private void AddPublishedToSoftwareUpdateGroup()
        {
            if (_arguments.AddAllToSug && _addedPublishedToSug)
            {
                Mutex globalMutex;
                if (GlobalMutex.Acquire(_syncCompleteMonitorMutexName, out globalMutex))
                {
                    try
                    {
                        Logging.WriteLog(Resources.AddingPreviouslyPublished);
                        // The async update is run and waited on synchronously because this method
                        // is not async; any exception it throws surfaces wrapped in an
                        // AggregateException.
                        Task.Run(async () =>
                        {
                            await SyncCompleteMonitor.UpdateWithoutSyncAsync(_sccmConnection, _settingsData).ConfigureAwait(false);
                        }).Wait();
                    }
                    finally
                    {
                        // Releasing in finally frees the global mutex even when the update throws.
                        globalMutex.ReleaseMutex();
                    }
                }

                // Disposes the handle whether or not it was acquired; the null-conditional covers
                // a null out value.
                globalMutex?.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds _filteredPackages from _packageInfos, using the package list when
        /// UsePackageList is set and the current smart filter otherwise, and keeps any earlier
        /// add-to-group flag by ORing the new one in.
        /// </summary>
        private async Task<ReturnCode> ApplyFiltersAsync()
        {
            // ReSharper disable once InconsistentNaming
            ReturnCode returnCode;
            bool addedPublishedToSug;

            // Clearing first means the list holds only this pass's matches, with nothing left over
            // from the revisions pass.
            _filteredPackages.Clear();

            if (_arguments.UsePackageList)
            {
                (returnCode, addedPublishedToSug) =
                    await _filterUpdates.ApplyPackageListFilterAsync(_packageInfos, _filteredPackages).ConfigureAwait(false);
            }
            else
            {
                (returnCode, addedPublishedToSug) = await _filterUpdates.ApplySmartFilterAsync(_packageInfos, _filteredPackages)
                    .ConfigureAwait(false);
            }

            // ReSharper disable once InconsistentNaming
            _addedPublishedToSug |= addedPublishedToSug;

            return returnCode;
        }

        /// <summary>
        /// Handles a failed Revise and returns how much the expected revision should rise, either 0
        /// or 1. It returns 1 only when the builder error names this package's id, resigning
        /// succeeds, and the second Revise attempt does not throw BuilderException; every other
        /// case returns 0.
        /// </summary>
        private async Task<int> AttemptResignAndReviseAsync(UpdatePackageProcessor processor, PackageInfo packageInfo, string message,
            RequiredAction requiredAction)
        {
            var incrementRevision = 0;

            if (requiredAction == RequiredAction.Revise)
            {
                // The "D" format is the hyphenated id without braces; both sides are upper-cased
                // so the search ignores case.
                string expectedPackageId = packageInfo.PackageId.ToString("D", CultureInfo.InvariantCulture);

                if (message.ToUpperInvariant().Contains(expectedPackageId.ToUpperInvariant()))
                {
                    Logging.WriteLog(Resources.RevisionWarningWillResign, packageInfo.Title);
                    var updateResigner = new UpdateResigner(_wsusUpdates, _packagePublisher, _publisherUtilities, _settingsData);
                    // If resigning fails the package is not retried, and 0 is returned.
                    if (await updateResigner.ResignUpdateAsync(packageInfo.PackageId).ConfigureAwait(false))
                    {
                        incrementRevision = 1;

                        try
                        {
                            // The second attempt forces the Revise action on the now-resigned
                            // update.
                            await processor.ProcessPackageAsync(packageInfo, new STContentDerivedAction(RequiredAction.Revise))
                                .ConfigureAwait(false);
                        }
                        catch (BuilderException exception)
                        {
                            Logging.WriteLog(Resources.ErrorRevisingPackage_1, packageInfo.BulletinId);
                            Logging.WriteLog(exception);
                            // Returns 0 so the expected revision is not raised;
                            // PublishPackageAsync then compares revisions and chooses the result.
                            return 0;
                        }
                    }
                }
            }

            return incrementRevision;
        }

        /// <summary>
        /// Any result other than Success, including FailurePatchFileMissing, produces the failure
        /// text. The text is logged, sent as a status message with matching severity, and returned
        /// for use in the single-package alert.
        /// </summary>
        private string BuildPublishUpdateResultMessage(PublishReturnCode result, PackageInfo packageInfo)
        {
            string message;
            if (result == PublishReturnCode.Success)
            {
                message = string.Format(CultureInfo.CurrentCulture, Resources.SuccessfullyPublishedX_3, packageInfo.Title, packageInfo.Language,
                    packageInfo.PublishedRevision);
                Logging.WriteLog(message);
                StatusMessage.CreateSingleMessage(MessageSeverity.Informational, MessageType.Milestone, message, null,
                    _sccmConnection);
                return string.Format(CultureInfo.CurrentCulture, Resources.SuccessfullyPublishedX_3, packageInfo.Title, packageInfo.Language,
                    packageInfo.PublishedRevision);
            }

            message = string.Format(CultureInfo.CurrentCulture, Resources.FailedToPublish_3, packageInfo.Title, packageInfo.Language,
                packageInfo.PublishedRevision);
            Logging.WriteLog(message);
            StatusMessage.CreateSingleMessage(MessageSeverity.Error, MessageType.Milestone, message, null, _sccmConnection);
            return string.Format(CultureInfo.CurrentCulture, Resources.FailedToPublish_3, packageInfo.Title, packageInfo.Language,
                packageInfo.PublishedRevision);
        }

        /// <summary>
        /// Only logs a warning when the update server reports it cannot synchronize this package;
        /// it never changes the publish result.
        /// </summary>
        private async Task CheckCanSyncUpdateAsync(PackageInfo packageInfo)
        {
            // Detectoids and bundles are skipped without a connection.
            if (packageInfo.IsDetectoid || packageInfo.IsBundle)
            {
                // Not sync'able due to internal limitations
                return;
            }

            // Only ConnectionException is caught; other exceptions propagate through
            // PublishUpdateAsync.
            try
            {
                IWsusConnection wsusConnection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(false);
                string syncNotSupportedReason = null;
                if (wsusConnection != null)
                {
                    // A null connection leaves the reason null, so nothing is logged; a non-empty
                    // string returned here is taken as the reason.
                    syncNotSupportedReason = await wsusConnection.CreateSynchronizer().FindSyncSupportedStatusAsync(packageInfo).ConfigureAwait(false);
                }

                if (!string.IsNullOrEmpty(syncNotSupportedReason))
                {
                    Logging.WriteLog(Resources.WarningMessage_1, syncNotSupportedReason);
                }
            }
            catch (ConnectionException exception)
            {
                // If problems, just log and move on
                Logging.WriteLog(exception);
            }
        }

        /// <summary>
        /// In a republish or revisions-only pass it moves every bundle out of _filteredPackages and
        /// deletes those bundles from the update server by UniqueId. It returns the moved bundles
        /// so RepublishBundlesAsync can publish them again. Otherwise it returns an empty list
        /// without connecting.
        /// </summary>
        private async Task<List<PackageInfo>> DeleteBundlesToRepublishAsync(bool revisionsOnly)
        {
            var bundlesToRepublish = new List<PackageInfo>();
            if (_arguments.Republish || revisionsOnly)
            {
                bundlesToRepublish.AddRange(_filteredPackages.Where(p => p.IsBundle));
                // Removing the bundles keeps them out of PublishNonBundleUpdatesAsync's loop;
                // RepublishBundlesAsync appends them back.
                _filteredPackages.RemoveAll(p => p.IsBundle);
            }

            if (bundlesToRepublish.Count > 0)
            {
                List<Guid> bundleIds = bundlesToRepublish.Select(bundle => bundle.UniqueId).ToList();
                IWsusConnection wsusConnection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(false);
                var updateDeleter = new UpdateDeleter(_wsusUpdates, wsusConnection, _sccmConnection, _publisherUtilities, _settingsData);
                await updateDeleter.DeleteUpdatesByIdAsync(bundleIds, true).ConfigureAwait(false);
            }

            return bundlesToRepublish;
        }

        /// <summary>
        /// Applies only to a full-content, non-revision publish of a package that is neither
        /// metadata-only nor a bundle, with no NewUid override; every other case returns Success at
        /// once. A BuilderException is logged with the package's revision and yields Failure, other
        /// non-critical exceptions yield Failure without logging, and critical ones are rethrown.
        /// </summary>
        private async Task<PublishReturnCode> IncrementRevisionIfNecessaryAsync(bool revisionsOnly, bool metadataOnly,
            PackageInfo packageInfo, UpdatePackageProcessor processor)
        {
            if (!revisionsOnly && !metadataOnly && !packageInfo.IsMetadataOnly && !packageInfo.IsBundle && _arguments.NewUid == Guid.Empty)
            {
                // The highest version already known across the update server's updates and the
                // site is computed first and passed in, so PackageHandler can decide whether the
                // revision must rise.
                uint highestVersion = PackageHandler.HighestVersion(packageInfo, _wsusUpdates, _sccmConnection);

                try
                {
                    var packagehandler = new PackageHandler(_publishingContent, _filteredPackages, _packagePublisher, _publisherUtilities);
                    await packagehandler.IncrementRevisionIfNecessaryAsync(packageInfo, highestVersion, processor, _arguments.MetadataOnly)
                        .ConfigureAwait(false);
                }
                catch (BuilderException exception)
                {
                    Logging.WriteLog(Resources.ErrorIncrementingRevisionNumber_2, packageInfo.BulletinId,
                        packageInfo.PublishedRevisionString);
                    Logging.WriteLog(exception);
                    return PublishReturnCode.Failure;
                }
                catch (Exception exception)
                {
                    if (exception.IsCritical())
                    {
                        throw;
                    }

                    return PublishReturnCode.Failure;
                }
            }

            return PublishReturnCode.Success;
        }

        /// <summary>
        /// Returns false when the filter left nothing to publish, logging that everything was
        /// already published. Otherwise it replaces _publishingContent and returns whether that
        /// content is non-null and non-empty.
        /// </summary>
        private bool IsContentToPublish()
        {
            if (_filteredPackages.Count == 0)
            {
                Logging.WriteLog(Resources.AllPackagesPreviouslyPublished);

                return false;
            }

            if (_arguments.Revise || _arguments.ReviseContent)
            {
                // With Revise or ReviseContent and a revised SDP path, content comes only from
                // that path and the catalog is not read.
                if (!string.IsNullOrWhiteSpace(_arguments.RevisedSdpPath))
                {
                    var packageHandler = new PackageHandler(_publishingContent, _filteredPackages, _packagePublisher, _publisherUtilities);
                    _publishingContent = packageHandler.GetRevisedPublishingContent(_arguments.RevisedSdpPath);
                    return _publishingContent != null && !_publishingContent.IsEmpty();
                }
            }

            // In every other case the content comes from the parsed catalog.
            _publishingContent = _catalogHandler.GetPublishingContentFromCatalog();

            return _publishingContent != null && !_publishingContent.IsEmpty();
        }

        /// <summary>
        /// Checks for a program update, then downloads and parses all imported catalogs. A catalog
        /// failure raises the PackageCatalogError alert and returns the catalog's own status code.
        /// </summary>
        private async Task<ReturnCode> PrepareToPublishAsync()
        {
            await _publisherUtilities.CheckForProgramUpdateAsync().ConfigureAwait(false);

            ReturnCode status = await _catalogHandler.DownloadAndParseCatalogsAsync(AllImportedCatalogs.Yes).ConfigureAwait(false);
            if (status != ReturnCode.Success)
            {
                try
                {
                    await _alertsController.TriggerAlertAsync(AlertId.PackageCatalogError, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception exception) when (exception is VersionException || exception is DatabaseFrameworkException ||
                                                  exception is DataException)
                {
                    Logging.WriteLog(exception.Message);
                }

                return status;
            }

            // Counts packages already in the update server, leaving out detectoids; for example 12
            // of 40 is logged as previously published.
            var publishedCount = _packageInfos.Count(info => info.IsInWsus && !info.IsDetectoid);
            Logging.WriteLog(Resources.PreviouslyPublishedXofY_2, publishedCount, _packageInfos.Count);
            return ReturnCode.Success;
        }

        /// <summary>
        /// Walks _filteredPackages in order and returns the last serial number, the success count
        /// and whether any failure was caused by a missing patch file. The serial rises for every
        /// package, including ones skipped for the trial limit, so it equals the number iterated;
        /// RepublishBundlesAsync continues numbering from it.
        /// </summary>
        private async Task<(int updateSerial, int successes, bool missingPatchFailure)> PublishNonBundleUpdatesAsync(bool revisionsOnly,
            bool metadataOnly, UpdatePackageProcessor processor)
        {
            var updateSerial = 0;
            int updateCount = _filteredPackages.Count;
            var successes = 0;
            var missingPatchFailure = false;
            var updateGroups = new List<UpdateGroupState>();

            foreach (PackageInfo packageInfo in _filteredPackages)
            {
                // The NewUid override only changes the id shown in the log title here; publishing
                // still uses packageInfo.
                Guid packageId = _arguments.NewUid == Guid.Empty ? packageInfo.PackageId : _arguments.NewUid;

                // Add '' for empty titles so we don't get a blank at the beginning of the log message.
                string title = string.Format(CultureInfo.CurrentCulture, "'{0}' {1:D}", packageInfo.Title, packageId);
                Logging.WriteLog(Resources.BeginningPublicationOfX_4, title, packageInfo.Language, ++updateSerial, updateCount);
                // A package over the trial limit is logged and skipped: it is neither a success
                // nor a missing-patch failure.
                if (PublisherUtilities.TrialLicenseLimitedExceeded(packageInfo))
                {
                    Logging.WriteLog(Resources.TrialLicenseProductsExceeded_1, packageInfo.Title);
                }
                else
                {
                    PublishReturnCode publishReturn = await PublishUpdateAsync(packageInfo, revisionsOnly, metadataOnly, processor)
                        .ConfigureAwait(false);
                    if (publishReturn == PublishReturnCode.Success)
                    {
                        successes++;
                        // Successful packages are queued for the software update group only when a
                        // group id is set and the pass is not revisions-only, unless AddAllToSug
                        // is set.
                        if ((!revisionsOnly || _arguments.AddAllToSug) && _arguments.SoftwareUpdateGroupId != 0)
                        {
                            updateGroups.Add(new UpdateGroupState(packageInfo.UniqueId, _arguments.SoftwareUpdateGroupName,
                                _arguments.SoftwareUpdateGroupId, packageInfo.VendorName, packageInfo.ProductName, DateTime.UtcNow));
                        }
                    }
                    else if (publishReturn == PublishReturnCode.FailurePatchFileMissing)
                    {
                        Logging.WriteLog(Resources.FailedToPublishNoAutoDownload_1, packageInfo.Title);
                        missingPatchFailure = true;
                    }
                }
            }

            // Queued group additions are written once after the loop rather than per package.
            await SyncOrAddToSugIfNecessaryAsync(revisionsOnly, updateGroups).ConfigureAwait(false);

            return (updateSerial, successes, missingPatchFailure);
        }

        /// <summary>
        /// Publishes one package and checks that it reached the expected revision. PackageHandler
        /// prepares the SDP and manifest and returns that revision, and
        /// RepublishOrRevisePackageAsync may raise it by 1. Example: expected 3 plus 1 after a
        /// resign gives 4, so a PublishedRevision of 4 is Success and 3 is a failure.
        /// </summary>
        private async Task<PublishReturnCode> PublishPackageAsync(bool revisionsOnly, bool metadataOnly, PackageInfo packageInfo,
            UpdatePackageProcessor processor)
        {
            var packageHandler = new PackageHandler(_publishingContent, _filteredPackages, _packagePublisher, _publisherUtilities);
            int expectedRevision = packageHandler.SetSdpAndManifest(packageInfo, _arguments.ReviseContent, _arguments.Republish, _arguments.NewUid);
            try
            {
                // When the package cannot be published as-is but revise options are set or it
                // could be republished, the republish or revise path is taken.
                if (!packageInfo.CanBePublished(false) && (_arguments.Revise || _arguments.ReviseContent ||
                    packageInfo.CanBePublished(_arguments.Republish)))
                {
                    // Republish won't publish if not needed so try revise if selected or ignoring state.
                    expectedRevision += await RepublishOrRevisePackageAsync(revisionsOnly, metadataOnly, packageInfo, processor)
                        .ConfigureAwait(false);
                } 
                else
                {
                    // Force type since as metadataOnly or bundle type, not allowed to use type determined from package.
                    RequiredAction derivedType = packageInfo.IsBundle ? RequiredAction.Publish : RequiredAction.MetaData;
                    // A null action lets the processor derive the action from the package; a
                    // metadata-only pass or a bundle forces Publish for bundles and MetaData
                    // otherwise.
                    await processor.ProcessPackageAsync(packageInfo,
                            (metadataOnly || packageInfo.IsBundle) ? new STContentDerivedAction(derivedType) : null)
                            .ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                // Critical exceptions are rethrown; any other error is recorded and turned into a
                // failure code by RecordPublishingFailureAsync.
                if (exception.IsCritical())
                {
                    throw;
                }

                return await RecordPublishingFailureAsync(packageInfo, exception).ConfigureAwait(false);
            }

            if (packageInfo.IsDetectoid || packageInfo.IsBundle)
            {
                // Bundles are packages as far as SCCM is concerned, but they don't 'publish' like other packages.
                // Just use the uniqueid, so this checks out okay.
                // Detectoids are bundles, from the point of view of this publisher, so just assume 'success' is the result for their publish.
                return PublishReturnCode.Success;
            }

            // Metadata-only packages are expected at revision 1 whatever PackageHandler returned.
            if (packageInfo.PublishedRevision == (packageInfo.IsMetadataOnly ? 1 : expectedRevision))
            {
                return PublishReturnCode.Success;
            }

            // A revision mismatch counts as a missing patch file unless the download method is
            // Automatic, in which case it is a plain Failure.
            return packageInfo.DownloadMethod == DownloadMethod.Automatic ?
                PublishReturnCode.Failure :
                PublishReturnCode.FailurePatchFileMissing; // Failed due to trying to publish or revise without allowing downloading
        }

        /// <summary>
        /// Publishes the current _filteredPackages in a fixed order: delete bundles to republish,
        /// publish non-bundles, republish bundles, then sync categories if any succeeded. One
        /// processor is shared by all steps. A failed license check returns 0 published, which the
        /// summary treats as a real count and not as -1.
        /// </summary>
        private async Task<(int published, bool missingPatchFailure)> PublishPackagesAsync(bool revisionsOnly, bool metadataOnly)
        {
            // Check license before downloading several gigabytes if necessary.
            if (!PublisherUtilities.CheckLicense())
            {
                return (0, false);
            }

            // Created once so every package in this pass shares the same catalog file name and
            // deployment folder.
            UpdatePackageProcessor processor = new UpdatePackageProcessor(_packagePublisher, Branded.CatalogFileName,
                Branded.DeploymentFolder);

            List<PackageInfo> bundlesToRepublish = await DeleteBundlesToRepublishAsync(revisionsOnly).ConfigureAwait(false);

            (int updateSerial, int nonBundleSuccesses, bool missingPatchFailure) =
                await PublishNonBundleUpdatesAsync(revisionsOnly, metadataOnly, processor).ConfigureAwait(false);

            // Republish the bundles last, because they will fully download the applicable updates and not look for detectoids to be published.
            (int bundleSuccesses, bool bundleMissingPatchFailure) =
                await RepublishBundlesAsync(revisionsOnly, metadataOnly, bundlesToRepublish, updateSerial, processor).ConfigureAwait(false);

            // By this point the bundles are back in _filteredPackages, so the logged total counts
            // them.
            var successes = nonBundleSuccesses + bundleSuccesses;
            Logging.WriteLog(Resources.PublishingCompleteXofY_2, successes, _filteredPackages.Count);

            await SyncCategoriesIfNecessaryAsync(successes).ConfigureAwait(false);

            return (successes, missingPatchFailure || bundleMissingPatchFailure);
        }

        /// <summary>
        /// Publishes only packages that need a revision, using the revised filter, then restores
        /// the original filter. When the swap reports nothing to revise it returns at once and no
        /// restore is needed.
        /// </summary>
        private async Task PublishRevisionsAsync()
        {
            if (!await _filterUpdates.SwapToRevisedFilterAsync(_packageInfos, _filteredPackages).ConfigureAwait(false))
            {
                return;
            }

            // Content is read from the catalog each time, because IsContentToPublish has not run
            // yet in this pass.
            _publishingContent = _catalogHandler.GetPublishingContentFromCatalog();

            (int revisions, bool missingPatchFailure) = await PublishPackagesAsync(true, false).ConfigureAwait(false);
            Logging.WriteLog(Resources.RevisionsPublished_2, revisions, _filteredPackages.Count);

            // Restoring the filter lets the later package pass filter with the original settings;
            // ApplyFiltersAsync also clears the revisions list then.
            _filterUpdates.SwapToOriginalFilter();
        }

        /// <summary>
        /// Runs one package end to end: publish, revision check, sync check, result message and
        /// alert, then cleanup. On success the product is recorded for trial mode, and the revision
        /// step can still turn Success into Failure. The download folder is removed whatever the
        /// result.
        /// </summary>
        private async Task<PublishReturnCode> PublishUpdateAsync(PackageInfo packageInfo, bool revisionsOnly, bool metadataOnly,
            UpdatePackageProcessor processor)
        {
            PublishReturnCode result = await PublishPackageAsync(revisionsOnly, metadataOnly, packageInfo, processor).ConfigureAwait(false);
            if (result == PublishReturnCode.Success)
            {
                CatalogManager.AddPublishedProductInTrialMode(packageInfo);
                result = await IncrementRevisionIfNecessaryAsync(revisionsOnly, metadataOnly, packageInfo, processor).ConfigureAwait(false);
                await CheckCanSyncUpdateAsync(packageInfo).ConfigureAwait(false);
            }

            string message = BuildPublishUpdateResultMessage(result, packageInfo);
            try
            {
                // Alert exceptions of the three listed types are logged only, so one failed alert
                // does not stop the remaining packages.
                await TriggerSinglePublicationAlertAsync(packageInfo.PackageId, result, message).ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is VersionException || exception is DatabaseFrameworkException ||
                                              exception is DataException)
            {
                Logging.WriteLog(exception.Message);
            }

            // Clean up downloaded files, because random prerequisites will cause out-of-resource errors pretty quickly,
            // and CAB files are pretty big; the publisher caches downloaded cabs as well.
            if (Directory.Exists(_packagePublisher.Downloader.DownloadPath(packageInfo)))
            {
                // Deletes recursively, removing all downloaded files for the package.
                Directory.Delete(_packagePublisher.Downloader.DownloadPath(packageInfo), true);
            }

            return result;
        }

        /// <summary>
        /// Filters, checks for content, applies templates unless MetadataOnly, adds prerequisites,
        /// publishes, and clears stale operation records. A filter or template failure returns that
        /// code with -1 published. No content returns Success with -1, so no summary alert is sent.
        /// </summary>
        private async Task<(ReturnCode returnCode, int numberPublished, bool missingUpdates)> PublishUpdatesAsync()
        {
            ReturnCode returnCode = await ApplyFiltersAsync().ConfigureAwait(false);
            if (returnCode != ReturnCode.Success)
            {
                return (returnCode, -1, false);
            }

            if (!IsContentToPublish())
            {
                // Even with nothing new to publish, group additions queued by a revisions-only
                // pass are processed here.
                AddPublishedToSoftwareUpdateGroup();
                return (ReturnCode.Success, -1, false);
            }

            // Templates are skipped in a metadata-only pass; a template failure raises the
            // PublishError alert before returning.
            if (!_arguments.MetadataOnly)
            {
                var updateTemplates = new UpdateTemplates(_publishingContent);
                returnCode = await updateTemplates.ApplyTemplatesAsync().ConfigureAwait(false);
                if (returnCode != ReturnCode.Success)
                {
                    try
                    {
                        await _alertsController.TriggerAlertAsync(AlertId.PublishError, CancellationToken.None).ConfigureAwait(false);
                    }
                    catch (Exception exception) when (exception is VersionException || exception is DatabaseFrameworkException ||
                                                      exception is DataException)
                    {
                        Logging.WriteLog(exception.Message);
                    }

                    return (returnCode, -1, false);
                }
            }

            // Prerequisites are resolved with both package lists and the shared content; the
            // catalog's bundle and detectoid flags are passed in with the call.
            var prerequisiteUpdates =
                new PrerequisiteUpdates(_arguments.PublicationId, _publishingContent, _packageInfos, _filteredPackages, _wsusFactory, _settingsData);

            await prerequisiteUpdates.AddPrerequisitesAsync(_catalogHandler.CatalogHasBundles, _catalogHandler.CatalogHasDetectoids).ConfigureAwait(false);
            (int numberPublished, bool missingPatchPublicationFailure) = await PublishPackagesAsync(false, _arguments.MetadataOnly).ConfigureAwait(false);

            // Runs only after a completed publish pass, not on the early returns above.
            await ActiveOperationStates.ClearStaleRecordsAsync(CancellationToken.None).ConfigureAwait(false);
            return (ReturnCode.Success, numberPublished, missingPatchPublicationFailure);
        }

        /// <summary>
        /// Logs the exception type, message and details and records FailedOther status with the
        /// message. The inner message is logged too, and for a BuilderException its stack as well.
        /// The result follows the same download-method rule as a revision mismatch in
        /// PublishPackageAsync.
        /// </summary>
        private async Task<PublishReturnCode> RecordPublishingFailureAsync(PackageInfo packageInfo, Exception ex)
        {
            Logging.WriteLog(Resources.PublishingError_2, packageInfo.Title, ex.GetType().Name + " " + ex.Message);
            Logging.WriteLog(ex);
            await _publisherUtilities.UpdateOrAddStatusAsync(packageInfo, OperationStatus.FailedOther, ex.Message).ConfigureAwait(false);

            if (ex.InnerException != null)
            {
                Logging.WriteLog(Resources.PublishingError_2, packageInfo.Title, ex.InnerException.Message);
            }

            if (ex is BuilderException && ex.InnerException != null)
            {
                Logging.WriteLog(ex.InnerException.StackTrace);
            }

            return packageInfo.DownloadMethod == DownloadMethod.Automatic ?
                PublishReturnCode.Failure :
                PublishReturnCode.FailurePatchFileMissing; // Failed due to trying to publish or revise without allowing downloading
        }

        /// <summary>
        /// Republishes the bundles taken out by DeleteBundlesToRepublishAsync after all other
        /// packages, numbering from the serial passed in. It queues group additions under the same
        /// rules as the non-bundle loop. Finally it restores the Republish flag and appends the
        /// bundles back to _filteredPackages.
        /// </summary>
        private async Task<(int bundleSuccesses, bool missingPatchFailure)> RepublishBundlesAsync(bool revisionsOnly, bool metadataOnly,
            IReadOnlyCollection<PackageInfo> bundlesToRepublish, int updateSerial, UpdatePackageProcessor processor)
        {
            // Republish the bundles last, because they will fully download the applicable updates and not look for detectoids to be published.
            if (bundlesToRepublish.Count > 0)
            {
                int updateCount = _filteredPackages.Count;
                var bundleSuccesses = 0;
                bool saveRepublish = _arguments.Republish;
                var missingPatchFailure = false;
                // Republish is cleared while the bundles publish, so PackageHandler and
                // CanBePublished see false for them; the saved value is put back after the loop.
                _arguments.Republish = false;
                var updateGroups = new List<UpdateGroupState>();
                foreach (PackageInfo bundle in bundlesToRepublish)
                {
                    Logging.WriteLog(Resources.BeginningPublicationOfX_4, Logging.Id(bundle), bundle.Language, ++updateSerial, updateCount);
                    PublishReturnCode bundleReturn = await PublishUpdateAsync(bundle, revisionsOnly, metadataOnly, processor).ConfigureAwait(false);
                    if (bundleReturn == PublishReturnCode.Success)
                    {
                        bundleSuccesses++;
                        if ((!revisionsOnly || _arguments.AddAllToSug) && _arguments.SoftwareUpdateGroupId != 0)
                        {
                            updateGroups.Add(new UpdateGroupState(bundle.UniqueId, _arguments.SoftwareUpdateGroupName,
                                _arguments.SoftwareUpdateGroupId, bundle.VendorName, bundle.ProductName, DateTime.UtcNow));
                        }
                    }
                    else if (bundleReturn == PublishReturnCode.FailurePatchFileMissing)
                    {
                        Logging.WriteLog(Resources.FailedToPublishNoAutoDownload_1, bundle.Title);
                        missingPatchFailure = true;
                    }
                }

                await SyncOrAddToSugIfNecessaryAsync(revisionsOnly, updateGroups).ConfigureAwait(false);

                _arguments.Republish = saveRepublish;
                // Adding them back makes the completion log and summary alert count bundles as
                // well.
                _filteredPackages.AddRange(bundlesToRepublish); // Put these back in for reporting
                return (bundleSuccesses, missingPatchFailure);
            }

            // With no bundles nothing is changed, and the result is zero successes with no missing
            // patch.
            return (0, false);
        }

        /// <summary>
        /// Returns the amount to add to the expected revision. With Revise, ReviseContent or a
        /// revisions-only pass it runs one forced action. Revise is the default; ReviseContent uses
        /// Publish, or PublishContent for a metadata-only package outside a metadata-only pass.
        /// Otherwise the package is republished with RevisionOnly in a metadata-only pass and
        /// PublishContent in any other.
        /// </summary>
        private async Task<int> RepublishOrRevisePackageAsync(bool revisionsOnly, bool metadataOnly, PackageInfo packageInfo, UpdatePackageProcessor processor)
        {
            object thrown = null;
            var incrementRevision = 0;
            if ((_arguments.Revise || _arguments.ReviseContent) || revisionsOnly)
            {
                RequiredAction requiredAction = _arguments.ReviseContent ? RequiredAction.Publish : RequiredAction.Revise;
                if (requiredAction == RequiredAction.Publish && packageInfo.IsMetadataOnly)
                {
                    if (!metadataOnly)
                    {
                        requiredAction = RequiredAction.PublishContent;
                    }
                }
                // 0 means no error, 1 a BuilderException and 2 a SqlException; the matching
                // exception is kept in thrown and handled after the try block.
                var state = 0;
                try
                {
                    Logging.WriteLog((requiredAction == RequiredAction.Revise) ? Resources.Revising_1 : Resources.PublishingPackage_2,
                        packageInfo.Title, null);
                    await processor.ProcessPackageAsync(packageInfo, new STContentDerivedAction(requiredAction)).ConfigureAwait(false);
                }
                catch (BuilderException exception)
                {
                    thrown = exception;
                    state = 1;
                }
                catch (SqlException exception)
                {
                    thrown = exception;
                    state = 2;
                }

                switch (state)
                {
                    case 1:
                        var exception = (BuilderException)thrown;
                        // A BuilderException goes to the resign path, which only acts for the
                        // Revise action and otherwise returns 0.
                        incrementRevision = await AttemptResignAndReviseAsync(processor, packageInfo, exception.Message, requiredAction).ConfigureAwait(false);
                        break;

                    case 2:
                        // "Instance failure" - catch these, but report them and move on.
                        Logging.WriteLog((SqlException)thrown);
                        // The SqlException case is retried once with the same action; an exception
                        // from this retry is not caught here, and PublishPackageAsync records it.
                        await processor.ProcessPackageAsync(packageInfo, new STContentDerivedAction(requiredAction)).ConfigureAwait(false);
                        break;
                }
            }
            else
            {
                Logging.WriteLog(Resources.Republishing_1, Logging.Id(packageInfo));
                await processor.ProcessPackageAsync(packageInfo,
                        new STContentDerivedAction(metadataOnly ? RequiredAction.RevisionOnly : RequiredAction.PublishContent))
                    .ConfigureAwait(false);
            }

            return incrementRevision;
        }

        /// <summary>
        /// Starts the monitor process only when the global mutex can be acquired; the mutex is
        /// released at once, as the acquire only tests it. If acquire fails, no process is started.
        /// </summary>
        private void StartSyncCompleteMonitor()
        {
            Mutex globalMutex;
            if (GlobalMutex.Acquire(_syncCompleteMonitorMutexName, out globalMutex))
            {
                // Release global mutex since we don't need it; use of the 'acquire' function is just a way to test for a global mutex
                globalMutex.ReleaseMutex();

                // Double quotes are removed from the values so they cannot end the quoted argument
                // early; a server name of sccm01 gives -sccmserver "sccm01" -syncCompleteMonitor,
                // and a null name gives empty quotes.
                string parameters = string.Format(CultureInfo.InvariantCulture, "-sccmserver \"{0}\" -syncCompleteMonitor",
                    _sccmConnection.ServerName?.Replace("\"", string.Empty));
                // The on-behalf-of SID is appended only when one was given.
                if (!string.IsNullOrEmpty(_arguments.OnBehalfOfSid))
                {
                    parameters = string.Format(CultureInfo.InvariantCulture, "{0} -onBehalfOf \"{1}\"", parameters,
                        _arguments.OnBehalfOfSid.Replace("\"", string.Empty));
                }

                TaskScheduler.StartProcess(PropertiesController.PublisherExecutablePath, parameters);
                Logging.WriteLog(Resources.StartedSyncCompleteMonitor);
            }

            globalMutex?.Dispose();
        }

        /// <summary>
        /// Synchronizes categories only when SyncCategories is set and at least one package
        /// succeeded; a null connection logs a sync error instead.
        /// </summary>
        private async Task SyncCategoriesIfNecessaryAsync(int published)
        {
            if (_arguments.SyncCategories && published > 0)
            {
                IWsusConnection wsusConnection = await _wsusFactory.ConnectAsync(_settingsData).ConfigureAwait(false);

                if (wsusConnection != null)
                {
                    await wsusConnection.CreateSynchronizer().SynchronizeCategoriesOnlyAsync().ConfigureAwait(false);
                }
                else
                {
                    Logging.WriteLog(Resources.SyncErrorWsusConnection);
                }
            }
        }

        /// <summary>
        /// With Sync set, starts a synchronization when at least one package was published or the
        /// run was not publishing packages. So a package pass with 0 or -1 published does not sync.
        /// Non-critical errors are logged with message and stack; critical ones are rethrown.
        /// </summary>
        private void SyncIfNecessary(int numberPublished)
        {
            if (_arguments.Sync)
            {
                if (numberPublished > 0 || !_arguments.PublishPackages)
                {
                    try
                    {
                        using (var sccmCommands = new SccmCommands(_sccmConnection))
                        {
                            sccmCommands.SynchronizeNow(false);
                        }
                    }
                    catch (Exception exception)
                    {
                        if (exception.IsCritical())
                        {
                            throw;
                        }

                        Logging.WriteLog(Resources.ErrorStartingSynchronization_3, exception.Message, Environment.NewLine, exception.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Writes queued group additions when a group id is set and the list is non-empty, in a
        /// normal pass or in a revisions-only pass with AddAllToSug. After writing, a normal pass
        /// starts the monitor process at once. A revisions-only pass only sets
        /// _addedPublishedToSug, which AddPublishedToSoftwareUpdateGroup later uses.
        /// </summary>
        private async Task SyncOrAddToSugIfNecessaryAsync(bool revisionsOnly, IReadOnlyList<UpdateGroupState> updateGroups)
        {
            if (!revisionsOnly || _arguments.AddAllToSug)
            {
                if (_arguments.SoftwareUpdateGroupId != 0 && !updateGroups.IsEmpty())
                {
                    foreach (UpdateGroupState updateGroupState in updateGroups)
                    {
                        // One log line per queued update names its product and the target group.
                        Logging.WriteLog(Resources.CreatedRequestToAddToSoftwareUpdateGroup_3, updateGroupState.ProductName,
                            _arguments.SoftwareUpdateGroupId, _arguments.SoftwareUpdateGroupName);
                    }

                    await UpdateGroupStates.AddAllAsync(updateGroups).ConfigureAwait(false);
                    if (!revisionsOnly)
                    {
                        StartSyncCompleteMonitor();
                    }
                    else
                    {
                        _addedPublishedToSug = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the publish count into the run's return code and summary alert. -1 returns Success
        /// with no alert. A single-package run returns Success only if exactly 1 was published and
        /// sends no summary. If every package was published it sends PublishComplete, unless the
        /// list is empty, and returns Success. Otherwise it alerts and returns PublishStatusError,
        /// for example 9 of 10.
        /// </summary>
        private async Task<ReturnCode> TriggerSummaryPublicationAlertAsync(int numberPublished, bool missingUpdates)
        {
            if (numberPublished < 0)
            {
                return ReturnCode.Success;
            }

            // ReSharper disable once InconsistentNaming
            var cves = string.Empty;
            // The CVE list is joined from every matched CVE id; it stays empty without a
            // controller or matches.
            if (_cveController != null)
            {
                if (_cveController.CveIdsWithMatches != null)
                {
                    cves = string.Join(", ", _cveController.CveIdsWithMatches);
                }
            }

            if (_filteredPackages.Count == 1)
            {
                return numberPublished == 1 ? ReturnCode.Success : ReturnCode.PublishStatusError;
            }

            if (numberPublished == _filteredPackages.Count)
            {
                if (!_filteredPackages.IsEmpty())
                {
                    try
                    {
                        await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishComplete,
                            string.Format(CultureInfo.CurrentCulture, Resources.SuccessfullyPublishedXOfY_2,
                                numberPublished, _filteredPackages.Count), _arguments.TaskName, _arguments.TaskType, cves,
                            CancellationToken.None).ConfigureAwait(false);
                    }
                    catch (Exception exception) when (exception is VersionException || exception is DatabaseFrameworkException ||
                                                      exception is DataException)
                    {
                        Logging.WriteLog(exception.Message);
                    }
                }

                return ReturnCode.Success;
            }

            try
            {
                // The missing-updates alert is extra; PublishError is always sent for a partial
                // result.
                if (missingUpdates)
                {
                    await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishMissingUpdates,
                        Resources.FailedToPublishAllPackagesReturnCode, _arguments.TaskName, _arguments.TaskType, cves,
                        CancellationToken.None).ConfigureAwait(false);
                }

                await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishError, Resources.FailedToPublishAllPackagesReturnCode,
                    _arguments.TaskName, _arguments.TaskType, cves, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is VersionException || exception is DatabaseFrameworkException ||
                                              exception is DataException)
            {
                Logging.WriteLog(exception.Message);
            }

            return ReturnCode.PublishStatusError;
        }

        /// <summary>
        /// Sends the per-package alert with the CVE ids matched to this package, or an empty list.
        /// Success sends PublishComplete. A failure sends PublishMissingUpdates first when a patch
        /// file was missing, then PublishError in every failure case. Exceptions propagate to
        /// PublishUpdateAsync, which logs the three listed types.
        /// </summary>
        private async Task TriggerSinglePublicationAlertAsync(Guid packageId, PublishReturnCode returnCode, string message)
        {
            var cveIds = _cveController?.GetCveIdsForUpdate(packageId);
            string cves;

            if (cveIds == null)
            {
                cves = string.Empty;
            }
            else
            {
                cves = string.Join(", ", cveIds);
            }

            if (returnCode == PublishReturnCode.Success)
            {
                await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishComplete, message, _arguments.TaskName, _arguments.TaskType, cves, CancellationToken.None).ConfigureAwait(false);
            }
            else
            {
                if (returnCode == PublishReturnCode.FailurePatchFileMissing)
                {
                    await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishMissingUpdates, message, _arguments.TaskName,
                        _arguments.TaskType, cves, CancellationToken.None).ConfigureAwait(false);
                }

                await _alertsController.TriggerPublicationAlertAsync(AlertId.PublishError, message, _arguments.TaskName,
                    _arguments.TaskType, cves, CancellationToken.None).ConfigureAwait(false);
            }
        }
    }
}
