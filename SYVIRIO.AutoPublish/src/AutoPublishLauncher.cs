/*
 * Runs a command-line publishing tool. It connects to an SCCM site when a server is named, checks
 * the database, loads per-user settings, then picks one mode from the argument flags and runs it.
 * Setup happens in a fixed order. RequestSetupAsync fills the settings, utilities and alerts
 * controller. RequestPublishingSetupAsync opens WSUS and creates the category cleaner.
 * FindPublishedUpdatesAsync creates the package publisher and reads the published updates. Only
 * after these are the event handler and catalog handler built. The fields act as shared state that
 * each later mode hands to helper objects, and PerformWorkflowAsync wraps the whole run so it ends
 * with a logged return code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ConfigurationManagement.ManagementProvider;
using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.WQL;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// This class represents the main controller used by the utility.
    /// </summary>
    internal sealed class AutoPublishLauncher : IDisposable
    {
        /// <summary>
        /// Every branch of the workflow is chosen from flags on this object, and several of its
        /// values are passed on to helpers.
        /// </summary>
        private readonly PublisherArguments _arguments;
        private readonly ISccmConnectionFactory _connectionFactory = new SccmConnectionFactory();

        /// <summary>
        /// This same list instance is given to the catalog handler, the event handler and the
        /// publishers. Verify mode clears and refills it, and UpdateStatusesAsync reads it when no
        /// package list file exists.
        /// </summary>
        private readonly List<PackageInfo> _filteredPackages = new List<PackageInfo>();
        /// <summary>
        /// Presized to 25000 entries only to avoid regrowth. Verify mode counts it and copies it
        /// into the filtered list after catalogs are parsed.
        /// </summary>
        private readonly List<PackageInfo> _packageInfos = new List<PackageInfo>(25000);
        private readonly IWsusConnectionFactory _wsusFactory = new WsusConnectionFactory();
        /// <summary>
        /// These fields stay null until the setup step that assigns them has run, so the order of
        /// calls in LaunchAutoPublishWorkflowAsync matters.
        /// </summary>
        private AlertsController _alertsController;
        private CatalogHandler _catalogHandler;
        private CategoryCleaner _categoryCleaner;
        private PublicationEventHandler _eventHandler;
        private PackagePublisher _packagePublisher;
        private PublisherUtilities _publisherUtilities;
        /// <summary>
        /// Assigned only in verify-index mode, from the catalog handler.
        /// </summary>
        private Dictionary<Guid, PublicationContent> _publishingContent;
        /// <summary>
        /// Assigned only when an SCCM server argument is given. Otherwise it stays null, and that
        /// null is what the alerts controller, category cleaner and publishers receive.
        /// </summary>
        private ISccmConnection _sccmConnection;
        private SettingsData _settingsData;
        private TaskHandler _taskHandler;
        private IWsusConnection _wsusConnection;
        /// <summary>
        /// Filled by GetPublishedAsync and shared with the delete, expire, resign and publish
        /// helpers.
        /// </summary>
        private IReadOnlyList<WsusUpdate> _wsusUpdates;

        /// <summary>
        /// Only stores the arguments; no connection or settings work happens until the workflow is
        /// launched.
        /// </summary>
        public AutoPublishLauncher(PublisherArguments arguments)
        {
            Argument.NotNull(arguments, nameof(arguments));
            _arguments = arguments;
        }

        /// <summary>
        /// Modes are tried in a fixed order, and the first flag that matches returns. For example,
        /// with both VerifyIndex and DeleteUpdates set, only index verification runs. Each setup
        /// step that fails returns its code at once, so later modes never see half-initialized
        /// fields.
        /// </summary>
        public async Task<ReturnCode> LaunchAutoPublishWorkflowAsync()
        {
            // This mode returns before any connection, database check or settings load, passing a
            // 30-second timeout to the setup service.
            if (_arguments.SetupRunAs)
            {
                return SetupService.ProcessSetupRequest(TimeSpan.FromSeconds(30));
            }

            // Base setup that every later mode depends on: SCCM connection, database check,
            // settings, utilities and alerts controller.
            var result = await RequestSetupAsync().ConfigureAwait(false);
            if (result != ReturnCode.Success)
            {
                return result;
            }

            // Application import or update needs only the settings and alerts controller, so it
            // returns before any WSUS connection is opened.
            if (_arguments.ImportApplications || _arguments.UpdateApplications)
            {
                var taskRunner = new ApplicationTaskRunner(_arguments, _settingsData);
                result = await taskRunner.PerformSetupAsync(_alertsController).ConfigureAwait(false);
                if (result != ReturnCode.Success)
                {
                    return result;
                }

                return await taskRunner.PerformWorkAsync().ConfigureAwait(false);
            }

            // Everything below needs WSUS. This step also creates the category cleaner that
            // Dispose releases.
            result = await RequestPublishingSetupAsync().ConfigureAwait(false);
            if (result != ReturnCode.Success)
            {
                return result;
            }

            // Triggering an alert uses only the SCCM connection and the argument value.
            if (_arguments.TriggerAlert)
            {
                var runner = new TriggerAlertRunner(_sccmConnection, _arguments.TriggerAlertArg);
                return await runner.RunAsync(CancellationToken.None).ConfigureAwait(false);
            }

            // Runs the monitor synchronously until it exits, then returns its code.
            if (_arguments.SyncCompleteMonitor)
            {
                return PublisherSyncCompleteMonitor();
            }

            // Creates the package publisher and loads published updates. This must run before
            // ConfigureEventHandler, which subscribes to the publisher's events.
            result = await FindPublishedUpdatesAsync().ConfigureAwait(false);
            if (result != ReturnCode.Success)
            {
                return result;
            }

            ConfigureEventHandler();
            // The catalog handler receives the same two package lists and publisher that later
            // steps read, so it has to exist before verify or publish mode.
            _catalogHandler = new CatalogHandler(
                _packageInfos,
                _filteredPackages,
                _packagePublisher,
                _alertsController,
                _settingsData);

            if (_arguments.VerifyIndex)
            {
                return await PublisherVerifyIndexAsync().ConfigureAwait(false);
            }

            if (_arguments.DeleteUpdates)
            {
                // Delete mode opens its own WSUS connection from the factory instead of using
                // _wsusConnection.
                var connection = await _wsusFactory.ConnectAsync(_settingsData)
                                                   .ConfigureAwait(false);
                var deleter = new UpdateDeleter(_wsusUpdates, connection, _sccmConnection, _publisherUtilities, _settingsData);
                // Delete, expire and resign all read the revision IDs from the same argument file
                // name.
                return await deleter.DeleteUpdatesAsync(_arguments.UpdateRevisionIdsFileName)
                                    .ConfigureAwait(false);
            }

            if (_arguments.ExpireUpdates)
            {
                var expirer = new UpdateExpirer(_wsusUpdates, _packagePublisher, _publisherUtilities);
                return await expirer.ExpireUpdatesAsync(_arguments.UpdateRevisionIdsFileName).ConfigureAwait(false);
            }

            if (_arguments.ResignUpdates)
            {
                var resigner = new UpdateResigner(_wsusUpdates, _packagePublisher, _publisherUtilities, _settingsData);
                return await resigner.ResignUpdatesAsync(_arguments.UpdateRevisionIdsFileName).ConfigureAwait(false);
            }

            if (_arguments.CleanupCategories)
            {
                return await PublisherCleanupCategoriesAsync().ConfigureAwait(false);
            }

            // The scheduled-task check runs only when a task name is given. When an owner is also
            // supplied, the handler is told to check the owner ID, and any non-success result
            // stops the run.
            if (!string.IsNullOrEmpty(_arguments.TaskName))
            {
                var checkOwnerId = !string.IsNullOrEmpty(_arguments.Owner);
                _taskHandler = new TaskHandler(_arguments.TaskName, checkOwnerId);
                using (var cts = new CancellationTokenSource())
                {
                    result = await _taskHandler.TaskChecksAsync(cts.Token).ConfigureAwait(false);
                    if (result != ReturnCode.Success)
                    {
                        return result;
                    }
                }
            }

            // The deduplication result only chooses which message is logged. Publishing continues
            // below whatever it returns.
            if (_categoryCleaner.IsCompanyDeduplicationRequired())
            {
                // Try to deduplicate any incorrect companies.
                result = await DeduplicateCompaniesAsync().ConfigureAwait(false);
                Logging.WriteLog(result == ReturnCode.Success
                                     ? Resources.SuccessfullyDedupedCategories
                                     : Resources.FailedToDedupeCategories);
            }

            // Default mode: a full publish that reuses every piece of shared state built above.
            var publisher = new Publisher(_arguments, _wsusUpdates, _packageInfos, _filteredPackages,
                                          _packagePublisher, _catalogHandler, _alertsController, _wsusFactory,
                                          _sccmConnection, _publisherUtilities, _settingsData);
            return await publisher.PerformPublishAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// This method wraps the library call to LaunchAutoPublishWorkflow in a try-catch handler that
        /// funnels the exception handling and displays the Code value.
        /// </summary>
        public async Task<ReturnCode> PerformWorkflowAsync()
        {
            // Exceptions for which IsCritical returns true are not caught here and propagate to
            // the caller without the final code line being logged.
            ReturnCode returnCode;
            try
            {
                returnCode = await LaunchAutoPublishWorkflowAsync().ConfigureAwait(false);
            }
            catch (Exception ex) when (!ex.IsCritical())
            {
                returnCode = ReturnCode.UnhandledException;
                Logging.WriteLog(Resources.UnhandledException_3, ex.GetType().ToString(), ex.Message,
                                 ex.StackTrace);
                // Only one level of inner exception is logged; deeper inner exceptions are not
                // written.
                if (ex.InnerException != null)
                {
                    Logging.WriteLog(Resources.InnerException_3, ex.InnerException.GetType().ToString(),
                                     ex.InnerException.Message, ex.InnerException.StackTrace);
                }
            }

            // Written on every path that returns a code. The error prefix is empty only for
            // Success, so a failure line carries the Error text, the numeric code and its
            // looked-up message.
            Logging.WriteLog(Resources.XErrorCodeYZ_3,
                             returnCode == ReturnCode.Success ? string.Empty : Resources.Error,
                             (int)returnCode, ReturnCodeLookup.ReturnCodeMessage(returnCode));

            return returnCode;
        }

        public void Dispose()
        {
            // The cleaner exists only after RequestPublishingSetupAsync succeeded; the
            // null-conditional call skips it otherwise.
            _categoryCleaner?.Dispose();
        }

        private void ConfigureEventHandler()
        {
            // The handler shares the filtered package list and receives both publication progress
            // and downloader progress events. It relies on _packagePublisher already being set by
            // GetPublishedAsync.
            _eventHandler = new PublicationEventHandler(
                _arguments.PublicationId,
                _arguments.MetadataOnly,
                _filteredPackages);
            _packagePublisher.OnPublishPackageProgress += _eventHandler.HandlePublicationEventsAsync;
            _packagePublisher.Downloader.DownloadAndVerifyPackageProgress += _eventHandler.HandleDownloaderProgressEvents;
        }

        /// <summary>
        /// Method called when company deduplication is required to remove duplicate update
        /// categories.
        /// </summary>
        private Task<ReturnCode> DeduplicateCompaniesAsync()
        {
            // This method is not async, so an exception from GetIncorrectCompanyIds, or any
            // exception other than ConnectionException, is thrown directly from the call. The
            // caller's await surfaces it in the same way.
            var incorrectIds = _categoryCleaner.GetIncorrectCompanyIds();
            IReadOnlyList<WsusUpdate> wsusUpdatesToRepublish;
            try
            {
                wsusUpdatesToRepublish = _categoryCleaner.GetUpdatesWithIncorrectCategories(incorrectIds);
            }
            catch (ConnectionException ex)
            {
                Logging.WriteLog(ex);
                return Task.FromResult(ReturnCode.ErrorConnectingToWsus);
            }

            if (!wsusUpdatesToRepublish.Any())
            {
                // There are no updates to update. This is not an error.
                return Task.FromResult(ReturnCode.NothingToPublish);
            }

            // The array is a snapshot of the updates to republish, handed to a separately built
            // Publisher.
            return RepublishUpdatesWithIncorrectCompaniesAsync(wsusUpdatesToRepublish.ToArray());
        }

        private async Task<ReturnCode> FindPublishedUpdatesAsync()
        {
            // A false result means the package publisher could not be created, so no published
            // updates were read.
            var isPublisherReady = await GetPublishedAsync()
                                       .ConfigureAwait(false);
            if (!isPublisherReady)
            {
                Logging.WriteLog(Resources.ErrorRetrievingPackageList);
                // A failure while recording statuses is only logged, so the caller still gets
                // ErrorRetrievingPackageList. Only the three listed exception types are caught.
                try
                {
                    await UpdateStatusesAsync(OperationStatus.FailedToDownload,
                                              Resources.ErrorRetrievingPackageList)
                        .ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException ||
                                           ex is VersionException)
                {
                    Logging.WriteLog(ex.Message);
                }

                return ReturnCode.ErrorRetrievingPackageList;
            }

            Logging.WriteLog(Resources.FoundXPublishedUpdates_1, _wsusUpdates.Count);
            return ReturnCode.Success;
        }

        /// <summary>
        /// This method attempts to connect to WSUS. If successful it retrieves published updates.
        /// </summary>
        /// <returns>true if it was able to connect. If false the caller should abort future actions.</returns>
        private async Task<bool> GetPublishedAsync()
        {
            // A null result is treated as a failed connection, and _wsusUpdates is then left
            // unassigned.
            _packagePublisher = await WsusManager.MakePublisherAndConnectAsync(_settingsData)
                                                 .ConfigureAwait(false);
            if (_packagePublisher == null)
            {
                return false;
            }

            Logging.WriteLog(Resources.RetrievingData);
            // Runs only once a publisher exists, so FindPublishedUpdatesAsync can read
            // _wsusUpdates.Count on the success path.
            _wsusUpdates = WsusManager.GetPublished(_packagePublisher);
            return true;
        }

        private async Task InitializeSettingsDataFromArgumentsAsync(PublisherArguments arguments)
        {
            Argument.NotNull(arguments, nameof(arguments));

            var accountName = string.Empty;

            // The on-behalf-of SID wins over Owner. With both set, the SID's account name is used
            // and Owner is ignored. With neither set, the current user's settings are loaded. A
            // malformed SID makes the constructor throw, and a SID with no account makes Translate
            // throw; both exceptions leave this method.
            if (!string.IsNullOrEmpty(arguments.OnBehalfOfSid))
            {
                var securityIdentifier = new SecurityIdentifier(arguments.OnBehalfOfSid);
                accountName =
                    securityIdentifier.Translate(typeof(NTAccount))
                                      .Value;
            }
            else if (!string.IsNullOrEmpty(arguments.Owner))
            {
                accountName = arguments.Owner;
            }

            // If no account name set default settings now.
            if (string.IsNullOrEmpty(accountName))
            {
                _settingsData = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None)
                                                         .ConfigureAwait(false);
                return;
            }

            _settingsData = await SettingsDataFactory.GetSettingsForGivenUserAsync(
                                                            accountName,
                                                            CancellationToken.None)
                                                     .ConfigureAwait(false);
        }

        private async Task<ReturnCode> PublisherCleanupCategoriesAsync()
        {
            IReadOnlyList<Category> categoriesToRemove;
            try
            {
                // An SmsException while reading the category list becomes
                // ErrorRemovingUnusedCategories.
                categoriesToRemove = PublisherUtilities.GetCategoriesToRemove(
                    _arguments.CategoryListFileName,
                    _sccmConnection);
            }
            catch (SmsException ex)
            {
                Logging.WriteLog(ex);
                return ReturnCode.ErrorRemovingUnusedCategories;
            }

            // A null or empty list is treated as a failure, not as nothing to do.
            if (categoriesToRemove == null || categoriesToRemove.Count == 0)
            {
                Logging.WriteLog(Resources.CategoryCleanupFailedNoCategories);
                return ReturnCode.ErrorRemovingUnusedCategories;
            }

            //Remove the categories in SCCM
            if (!await _categoryCleaner.RemoveCategoriesAsync(categoriesToRemove)
                                       .ConfigureAwait(false))
            {
                return ReturnCode.ErrorRemovingUnusedCategories;
            }

            // Stale operation records are cleared only after the categories were removed
            // successfully.
            await ActiveOperationStates.ClearStaleRecordsAsync(CancellationToken.None).ConfigureAwait(false);
            return ReturnCode.Success;
        }

        private ReturnCode PublisherSyncCompleteMonitor()
        {
            // The Global\ prefix puts the named mutex in the machine-wide namespace, so a second
            // monitor in any session fails to acquire it and returns InstanceAlreadyRunning.
            if (!GlobalMutex.Acquire("Global\\25DBDF9A-5001-4C00-8AD9-8B9ED8FE09C9", out var mutex))
            {
                Logging.WriteLog(Resources.SyncCompleteMonitorIsRunning);
                mutex?.Dispose();
                return ReturnCode.InstanceAlreadyRunning;
            }

            try
            {
                async Task RunSyncCompleteMonitor()
                {
                    await SyncCompleteMonitor.RunAsync(_sccmConnection, _settingsData)
                                             .ConfigureAwait(false);
                }

                // Blocks this thread until the monitor task finishes. GetResult rethrows the
                // task's original exception rather than an AggregateException, so the catch filter
                // below sees the real type.
                Task.Run(RunSyncCompleteMonitor)
                    .GetAwaiter()
                    .GetResult();

                Logging.WriteLog(Resources.SynchronizationMonitorExiting);
                return ReturnCode.Success;
            }
            catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException ||
                                       ex is VersionException)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);
                Logging.WriteLog(Resources.SynchronizationMonitorExiting);
                return ReturnCode.DatabaseCommunicationError;
            }
            finally
            {
                // Releasing in finally frees the mutex on both the success path and the exception
                // path.
                mutex.ReleaseMutex();
                mutex.Dispose();
            }
        }

        private async Task<ReturnCode> PublisherVerifyIndexAsync()
        {
            await _publisherUtilities.CheckForProgramUpdateAsync().ConfigureAwait(false);
            // Catalogs are downloaded without including all imported catalogs. A failure triggers
            // a download alert, and any error raised while raising that alert is only logged
            // before the catalog code is returned.
            var returnCode = await _catalogHandler.DownloadAndParseCatalogsAsync(AllImportedCatalogs.No)
                                                  .ConfigureAwait(false);
            if (returnCode != ReturnCode.Success)
            {
                try
                {
                    await _alertsController.TriggerAlertAsync(AlertId.DownloadCatalogFailed, CancellationToken.None)
                                           .ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is VersionException || ex is DatabaseFrameworkException ||
                                           ex is DataException)
                {
                    Logging.WriteLog(ex.Message);
                }

                return returnCode;
            }

            // Detectoids are excluded from the count. For example, with A in WSUS, B in WSUS but a
            // detectoid, and C not in WSUS, the log reads 1 of 3.
            var numInWsus = _packageInfos.Count(info => info.IsInWsus && !info.IsDetectoid);
            Logging.WriteLog(Resources.PreviouslyPublishedXofY_2, numInWsus, _packageInfos.Count);
            // The filtered list is reset to every parsed package before publishing content is
            // taken from the catalog handler, which holds this same list instance.
            _filteredPackages.Clear();
            _filteredPackages.AddRange(_packageInfos);
            _publishingContent = _catalogHandler.GetPublishingContentFromCatalog();

            return IndexVerifier.Run(_packageInfos, _publishingContent);
        }

        private Task<ReturnCode> RepublishUpdatesWithIncorrectCompaniesAsync(
            IReadOnlyList<WsusUpdate> wsusUpdatesToRepublish)
        {
            // A fresh GUID file name keeps each run's package list separate in the user data
            // folder. For three updates, the file holds their three UniqueId values.
            var fileName = $"{Guid.NewGuid()}.sched";
            var serializedFileName = Path.Combine(PropertiesController.UserDataFolder, fileName);
            var dataToRepublish = wsusUpdatesToRepublish.Select(item => item.UniqueId)
                                                        .ToArray();
            ScheduledTaskController.SerializePackageIds(dataToRepublish, serializedFileName);

            // Builds a new argument set as if from a command line: a new publication ID, this SCCM
            // server, the serialized package file, and the republish, update and sync flags.
            var arguments = new PublisherArguments(new[]
                                                   {
                                                       "-id", Guid.NewGuid()
                                                                  .ToString(),
                                                       "-sccmserver", _sccmConnection.ServerName,
                                                       "-packages", serializedFileName,
                                                       "-republish",
                                                       "-update",
                                                       "-sync"
                                                   });
            // The arguments are processed here, before they are handed to the Publisher.
            arguments.ProcessArguments();

            // Only the update list and the arguments differ from the main publish; the package
            // lists, publisher, catalog handler and connections are the shared instances.
            var publisher = new Publisher(arguments, wsusUpdatesToRepublish, _packageInfos, _filteredPackages,
                                          _packagePublisher, _catalogHandler, _alertsController, _wsusFactory,
                                          _sccmConnection, _publisherUtilities, _settingsData);
            return publisher.PerformPublishAsync();
        }

        private async Task<ReturnCode> RequestPublishingSetupAsync()
        {
            // A null connection maps to ErrorConnectingToWsus, and the category cleaner is then
            // never created.
            _wsusConnection = await _wsusFactory.ConnectAsync(_settingsData)
                                                .ConfigureAwait(false);
            if (_wsusConnection == null)
            {
                return ReturnCode.ErrorConnectingToWsus;
            }

            _categoryCleaner = new CategoryCleaner(_settingsData, _wsusConnection, _sccmConnection);
            return ReturnCode.Success;
        }

        private async Task<ReturnCode> RequestSetupAsync()
        {
            // An SCCM connection is made only when a server is named. A null connection returns
            // UnhandledException, while a WqlQueryException or KeyNotFoundException from
            // SetSiteAndServer returns InvalidParameters.
            if (!string.IsNullOrEmpty(_arguments.SccmServer))
            {
                _sccmConnection = await _connectionFactory.GetSccmConnectionAsync()
                                                          .ConfigureAwait(false);
                if (_sccmConnection == null)
                {
                    Logging.WriteLog(Resources.ErrorConnectingToSccm_1, _arguments.SccmServer);
                    return ReturnCode.UnhandledException;
                }

                try
                {
                    _sccmConnection.SetSiteAndServer(_arguments.SccmServer);
                }
                catch (Exception ex) when (ex is WqlQueryException || ex is KeyNotFoundException)
                {
                    Logging.WriteLog(Resources.ErrorConnectingToSccm_1, _arguments.SccmServer);
                    Logging.WriteLog(ex);
                    return ReturnCode.InvalidParameters;
                }
            }

            var connectionSettings = DatabaseConnectionSettingsFactory.CreateFromConfigFile();
            // Either a missing connection string or a missing database returns
            // DatabaseCommunicationError, and nothing is logged at this point.
            if (!DatabaseValidation.DoesConnectionStringExist(connectionSettings) ||
                !DatabaseValidation.DoesDatabaseExist(connectionSettings))
            {
                return ReturnCode.DatabaseCommunicationError;
            }

            try
            {
                await InitializeSettingsDataFromArgumentsAsync(_arguments)
                    .ConfigureAwait(false);
            }
            catch (Exception ex) when (ex.IsRecoverable())
            {
                Logging.WriteExceptionAndInnerExceptions(ex);
                return ReturnCode.DatabaseCommunicationError;
            }
            catch (ConfigurationOptionsException ex)
            {
                Logging.WriteLog(ex);
                return ReturnCode.SettingsOptionsParameterError;
            }

            // Settings must be loaded before this point, because the utilities and the license
            // refresh both read _settingsData.
            _publisherUtilities = new PublisherUtilities(_arguments.PublicationId, _arguments.OnBehalfOfSid,
                                                         _settingsData);

            _alertsController = new AlertsController(_sccmConnection);

            // The offline override is applied after settings are loaded and before the license
            // refresh, which reads RunDisconnected.
            _publisherUtilities.OverrideOfflineSettings(_arguments.Offline);

            await ActivationManager.RefreshLicenseAsync(_settingsData.RunDisconnected, CancellationToken.None)
                                   .ConfigureAwait(false);
            _publisherUtilities.InitializeProxy();
            PublisherUtilities.SetWorkingDirectory();
            return ReturnCode.Success;
        }

        private async Task UpdateStatusesAsync(OperationStatus status, string details)
        {
            // Statuses are recorded only in package-list mode; otherwise this method does nothing.
            if (!_arguments.UsePackageList)
            {
                return;
            }

            if (File.Exists(_arguments.PackageListFileName))
            {
                var fileName = PackageHandler.GetSelectedPackageIds(_arguments.PackageListFileName);
                // Item2 is the read result and Item1 holds the IDs. If reading the file fails, no
                // status is updated and nothing is logged here.
                if (fileName.Item2 == ReturnCode.Success)
                {
                    foreach (var selectedPackageId in fileName.Item1)
                    {
                        await ActiveOperationStates.UpdateAsync(selectedPackageId, status, details, CancellationToken.None)
                                                   .ConfigureAwait(false);
                    }
                }
            }
            else
            {
                // Without a list file, the IDs come from whatever the filtered list holds when
                // this method is called. Each update is awaited in turn.
                foreach (var selectedPackageId in _filteredPackages.Select(info => info.UniqueId))
                {
                    await ActiveOperationStates.UpdateAsync(selectedPackageId, status, details, CancellationToken.None)
                                               .ConfigureAwait(false);
                }
            }
        }
    }
}
