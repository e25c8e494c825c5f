/*
 * Drives the migration wizard. LoadExecute seeds the page list with a welcome page, a site-server
 * page and a failure page, and NextExecuteAsync acts on whichever page the wizard currently shows.
 * Leaving the site-server page connects to the site, detects the migration version and appends the
 * database, install, task-reschedule and completion pages. Leaving the database page runs the
 * migration, and leaving the reschedule page reschedules tasks. Each step relies on fields set by
 * the step before it (_connectionSettings, _version, _migrationController), so the steps must run
 * in that order, and the shared _failurePage is inserted after whichever page failed and removed
 * once that step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.WQL;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.UserControls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Controls;
using Resources = SYVIRIO.DataMigrationTool.Properties.Resources;

namespace SYVIRIO.DataMigrationTool
{
    public sealed class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed to MigrationController for the migration; stays at its default when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// Bound as the wizard's pages. Pages are inserted and removed as the flow advances, so
        /// positions are looked up with IndexOf each time rather than stored.
        /// </summary>
        private readonly ObservableCollection<PageViewModel> _pages = new ObservableCollection<PageViewModel>();
        private readonly ISccmConnection _sccmConnection;
        private readonly Wizard _wizard;

        private DatabaseConnectionSettings _connectionSettings;

        private PageViewModel _databasePage;
        /// <summary>
        /// True only when detection found a database version and the saved settings are not a new
        /// install. It decides whether the database page shows the saved server and database name
        /// or the defaults.
        /// </summary>
        private bool _doesDatabaseExist;
        private PageViewModel _failurePage;

        private PageViewModel _installPage;

        private MigrationController _migrationController;
        /// <summary>
        /// True for any detected version other than Unknown; selects the finish text shared by the
        /// install and completion pages.
        /// </summary>
        private bool _shouldMigrateSettings;
        private PageViewModel _siteServerPage;

        private PageViewModel _taskReschedulePage;
        private string _userAccount;
        private SupportedVersion _version;

        /// <summary>
        /// Leaves the SCCM connection and the wizard null and the token at its default; only the
        /// commands are wired.
        /// </summary>
        public MainViewModel()
        {
            CancelClickCommand = new DelegateCommand(CancelExecute);
            LoadCommand = new DelegateCommand(LoadExecute);
            NextClick = new AsyncCommand(NextExecuteAsync);
        }

        public MainViewModel(ISccmConnection sccmConnection, Wizard wizard, CancellationToken token)
        {
            _cancellationToken = token;
            _sccmConnection = sccmConnection;
            _wizard = wizard;

            CancelClickCommand = new DelegateCommand(CancelExecute);
            LoadCommand = new DelegateCommand(LoadExecute);
            NextClick = new AsyncCommand(NextExecuteAsync);
        }

        public DelegateCommand CancelClickCommand { get; }

        public Action CloseAction { get; set; }

        public DelegateCommand LoadCommand { get; }

        public AsyncCommand NextClick { get; }

        public ObservableCollection<PageViewModel> Pages => _pages;

        private void CancelExecute()
        {
            // CloseAction must be assigned before Cancel is clicked.
            CloseAction();
        }

        private void LoadExecute()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductUsage, "dmt.UI.LoadExecute"));

            // An account that is already set is kept. Otherwise the current user's principal name
            // is used, and later its SID locates the settings file.
            if (string.IsNullOrEmpty(_userAccount))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, "dmt.UI.LoadExecute.UsingDefaultUserAccount: Yes"));
                _userAccount = ActiveDirectoryUpn.GetCurrentUserPrincipalName();
            }
            else
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, "dmt.UI.LoadExecute.UsingDefaultUserAccount: No"));
            }

            _pages.Add(new PageViewModel {Text = XamlResources.Instructions, Type = PageType.Welcome});

            _pages.Add(_siteServerPage = new PageViewModel {Text = XamlResources.SetSiteServer, Type = PageType.SiteServer});

            // The failure page starts directly after the site-server page; a successful detection
            // removes it.
            _pages.Add(_failurePage = new PageViewModel {Text = XamlResources.ConnectionFailed, CanGoBack = true, CanGoNext = false, Type = PageType.Common});
        }

        private void PerformDetectionAndAddPages(PageViewModel page)
        {
            try
            {
                // Connects to the site named on the page before anything else, so a bad name stops
                // here and no pages are added.
                _sccmConnection.SetSiteAndServer(page.SiteServerName);
            }
            // NOTE: While these conditions are not strictly necessary, it renders a cleaner log of the connection state.
            catch(Exception ex) when (ex is WqlQueryException || ex is KeyNotFoundException)
            {
                Logging.WriteLog(Resources.CouldNotConnectToSiteServer);
                // Reinserts the failure page right after the site-server page only when it is
                // missing, so repeated failures do not add it twice.
                if(!_pages.Contains(_failurePage)) { _pages.Insert(_pages.IndexOf(_siteServerPage) + 1, _failurePage); }
                return;
            }

            // If the database page already exists, detection ran on an earlier pass. Only the
            // failure page is dropped, and no pages are added again.
            if(_pages.Contains(_databasePage)) { _pages.Remove(_failurePage); return; } // We are going back from the failure page

            // Translates the account name to its SID; the SID string is passed to
            // MigrationUtilities.GetFilePath for the detector.
            var userAccountSid = (SecurityIdentifier)new NTAccount(_userAccount).Translate(typeof(SecurityIdentifier));

            _connectionSettings = new DatabaseConnectionSettings();
            _connectionSettings.Load();

            var migrationDetector = new MigrationDetector(MigrationUtilities.GetFilePath(userAccountSid.ToString()), _sccmConnection, _connectionSettings);

            // The detected version decides everything below: whether to stop, whether a database
            // exists and which texts are shown.
            _version = migrationDetector.DetectMigrationCase();

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.PerformDetectionAndAddPages.MigrationVersion: {_version.Localized()}"));

            // For a version flagged as ancient, the failure page becomes a dead end that only
            // allows cancel. Removing the site-server page leaves no page to go back to.
            if(_version.IsAncient())
            {
                var message = string.Format(CultureInfo.CurrentCulture, Resources.VersionTooOld_1, _version.Localized());
                Logging.WriteLog(message);
                _failurePage.Text = message;
                _failurePage.CanCancel = true;
                _failurePage.CanGoBack = false;
                _failurePage.CanGoNext = false;
                _pages.Remove(_siteServerPage);

                return;
            }

            Logging.WriteLog(Resources.RunningMigrationFor_1, _version.Localized());

            _doesDatabaseExist = _version.IsDatabaseVersion() && !_connectionSettings.IsNewInstall;
            
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.PerformDetectionAndAddPages.DatabaseExists: {_doesDatabaseExist.ToYesNo()}"));

            var databasePageTitle = _doesDatabaseExist ? XamlResources.ExistingDatabaseTitle : XamlResources.NewDatabaseTitle;
            // With an existing database the page is prefilled from the saved settings; otherwise
            // it proposes localhost and the branded default database name.
            var serverName = _doesDatabaseExist ? _connectionSettings.ServerInstance : "localhost";
            var databaseName = _doesDatabaseExist ? _connectionSettings.DatabaseName : Branded.DefaultDatabaseName;
            _shouldMigrateSettings = _version != SupportedVersion.Unknown;

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.PerformDetectionAndAddPages.ShouldMigrateSettings: {_shouldMigrateSettings.ToYesNo()}"));

            var completionText = _shouldMigrateSettings ? XamlResources.FinishMigration : XamlResources.FinishNew;

            // Removes the failure page before the remaining pages are appended in wizard order.
            _pages.Remove(_failurePage);
            _pages.Add(_databasePage = new PageViewModel {Text = databasePageTitle, DatabaseServer = serverName, DatabaseName = databaseName, Type = PageType.Database});
            _pages.Add(_installPage = new PageViewModel {Text = completionText, Type = PageType.Install});
            _pages.Add(_taskReschedulePage = new PageViewModel() {Text = XamlResources.RescheduleTasks, Type = PageType.TaskReschedule});

            _pages.Add(new PageViewModel {Text = completionText, Type = PageType.Completion});
        }

        private async Task MigrateDatabaseAsync(PageViewModel page)
        {
            Logging.WriteLog(page.DatabaseName);
            // Locks the install page in a waiting state until the migration finishes or fails.
            _installPage.CanGoNext = false;
            _installPage.CanGoBack = false;
            _installPage.WaitForInstall = true;

            if(File.Exists(_connectionSettings.FilePath))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, "dmt.UI.MigrateDatabaseAsync.ConnectionSettingsFile.Exists: Yes"));
                try
                {
                    // Opens the existing settings file for writing and closes it at once as a
                    // write test. OpenWrite does not truncate, so the file's contents stay as they
                    // were.
                    using(File.OpenWrite(_connectionSettings.FilePath))
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, "dmt.UI.MigrateDatabaseAsync.ConnectionSettingsFile.WriteTest.Success"));
                        Logging.WriteLog(SYVIRIO.DataMigrationTool.Properties.XamlResources.VerifiedWriteAccess_1, _connectionSettings.FilePath);
                    }
                }
                catch(Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductFailure, "dmt.UI.MigrateDatabaseAsync.ConnectionSettingsFile.WriteTest.Failure"));
                    // A failed write test stops before any database work and lets the user go
                    // back.
                    _installPage.CanGoBack = true;
                    _installPage.WaitForInstall = false;
                    _installPage.Text = string.Format(CultureInfo.CurrentCulture, SYVIRIO.DataMigrationTool.Properties.XamlResources.ErrorSavingConnectionString_1, _connectionSettings.FilePath);

                    return;
                }
            }

            var connectionStringBuilder = DatabaseController.CreateConnectionString(page.DatabaseName, page.DatabaseServer);
            // The new connection string is only staged here; it is committed to the settings
            // further below, and only after a successful migration.
            _connectionSettings.SetConnectionStringSettings(connectionStringBuilder);

            _migrationController = new MigrationController(_version, _connectionSettings, _sccmConnection, _cancellationToken);

            bool success;
            string databaseName;
            // ConfigureAwait(true) resumes on the captured UI context, so the page properties and
            // _pages can be changed after the await. The returned database name becomes the
            // install page text.
            try
            {
                (success, databaseName) =
                await _migrationController.PerformMigrationAsync(_userAccount, EnvironmentExtensions.GetUserName(UserNameFormat.SamCompatible)).ConfigureAwait(true);
            }
            catch(Exception ex)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductFailure, $"dmt.UI.MigrateDatabaseAsync.PerformMigrationAsync.Failure: {ex.ToString()}"));
                Logging.WriteLog(ex);
                // When there is an inner exception, it gets its own telemetry message and log
                // entry.
                if(ex.InnerException != null)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductFailure, $"dmt.UI.MigrateDatabaseAsync.PerformMigrationAsync.Failure: {ex.InnerException.ToString()}"));
                    Logging.WriteLog(ex.InnerException);
                }
                _installPage.Text = SYVIRIO.DataMigrationTool.Properties.XamlResources.UnspecifiedFailure;
                _installPage.WaitForInstall = false;
                _installPage.CanGoBack = true;
                // The page is reset so the user can go back, and then the exception is rethrown to
                // the command.
                throw;
            }

            // Permissions are attempted only when at least one group is selected on the database
            // page. Their outcome is added as a second line under the database name.
            var selectedGroups = _databasePage.GetSelectedGroups();
            string completionMessage;
            if (selectedGroups.Count > 0)
            {
                bool groupPermissionsSet = await _migrationController.UpdateGroupPermissionsAsync(selectedGroups);
                completionMessage = string.Format(CultureInfo.CurrentCulture, "{0}\n{1}", databaseName,
                                                groupPermissionsSet ? XamlResources.GroupPermissionsSet : XamlResources.GroupPermissionsFailed);
            }
            else
            {
                completionMessage = databaseName;
            }
            _installPage.Text = completionMessage;

            // Check if there are any tasks to offer to reschedule and remove the page if not
            if(_migrationController.TasksToReschedule == null || !_migrationController.TasksToReschedule.Any())
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.MigrateDatabaseAsync.RescheduleTasks.NoTasksFound"));
                _pages.Remove(_taskReschedulePage);
            }

            // Success unlocks Next, deletes deprecated storage items for the same two user names
            // passed to the migration and commits the staged connection string. Failure leaves the
            // settings uncommitted and only re-enables Back.
            if(success)
            {
                _installPage.CanCancel = false;
                _installPage.WaitForInstall = false;
                _installPage.CanGoNext = true;

                MigrationController.DeleteDeprecatedStorageItems(_userAccount, EnvironmentExtensions.GetUserName(UserNameFormat.SamCompatible));

                _connectionSettings.CommitConnectionStringSettings();

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.MigrateDatabaseAsync.Success"));
            }
            else
            {
                _installPage.WaitForInstall = false;
                _installPage.CanGoBack = true;

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductFailure, $"dmt.UI.MigrateDatabaseAsync.Failure"));
            }
        }

        private async Task NextExecuteAsync()
        {
            // Does nothing unless the wizard's selected item is a PageViewModel.
            if(!(_wizard.SelectedItem is PageViewModel page)) { return; }

            // At most one of these branches runs, chosen by the type of the page being left.
            if(page.Type == PageType.SiteServer)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductUsage, "dmt.UI.NextExecuteAsync.LeavingSiteServerPage"));
                PerformDetectionAndAddPages(page);
            }

            if (page.Type == PageType.Database)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductUsage, "dmt.UI.NextExecuteAsync.LeavingDatabasePage"));
                await MigrateDatabaseAsync(page).ConfigureAwait(true);
            }

            if (page.Type == PageType.TaskReschedule)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductUsage, "dmt.UI.NextExecuteAsync.LeavingRescheduleTasksPage"));
                RescheduleTasks(page);
            }
        }

        private void RescheduleTasks(PageViewModel page)
        {
            try
            {
                // _migrationController is created by MigrateDatabaseAsync, which must have run
                // before this.
                _migrationController.RescheduleTasks(page.RunAsCredential);
            }
            catch (Exception ex) when (ex is COMException || ex is Win32Exception || ex is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ProductFailure, $"dmt.UI.RescheduleTasks.Failure: {ex.ToString()}"));
                // On a COM, Win32 or access error, the reschedule page shows the message and
                // blocks Next. A failure page with the same text is inserted right after it, but
                // only once.
                _taskReschedulePage.Text = string.Format(CultureInfo.CurrentCulture, Resources.FailedToRescheduleScheduledTasks_1, ex.Message);
                _taskReschedulePage.CanGoBack = true;
                _taskReschedulePage.CanGoNext = false;
                _failurePage.Text = _taskReschedulePage.Text;
                if(!_pages.Contains(_failurePage)) { _pages.Insert(_pages.IndexOf(_taskReschedulePage) + 1, _failurePage); }
                return;
            }

            // Remove does nothing when the failure page is not in the list.
            _pages.Remove(_failurePage);
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.ExpectedState, $"dmt.UI.RescheduleTasks.Success"));
            _taskReschedulePage.Text = SYVIRIO.DataMigrationTool.Properties.Resources.SuccessfullyRescheduledTasks;
        }
     }
}
