/*
 * Backs one page of a WPF migration wizard, and the Type property picks a database, site-server or
 * task-reschedule page. Editing the server, site-server or user name shows a warning status and
 * turns CanGoNext off. The matching command turns it back on only when its test passes: a SQL
 * login to master, an SCCM site-server connection, or scheduling and then deleting a throwaway
 * task under the given account. Status is exposed as paired message and colour strings for the
 * view to bind. The domain group list comes from Active Directory for the current Windows
 * identity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.Mvvm;
using MELRERO.Core.Security;
using MELRERO.Data.DbAccessLayer;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.WQL;
using SYVIRIO.DataMigrationTool.Properties;
using XamlResources = SYVIRIO.DataMigrationTool.Properties.XamlResources;
using TaskScheduler = SYVIRIO.Controllers.Scheduler.TaskScheduler;
namespace SYVIRIO.DataMigrationTool
{
    public sealed class PageViewModel : ViewModelBase
    {
        /// <summary>
        /// Field initializer, so the domain lookup runs once when the view model is constructed,
        /// not each time InstallDomain is read.
        /// </summary>
        private readonly string _installDomain = string.Format(CultureInfo.CurrentCulture, XamlResources.DomainTrustRelationship_1, ActiveDirectoryDomain.GetDomainName());

        /// <summary>
        /// Held while DatabaseServer and DatabaseName are read together into a connection string
        /// builder.
        /// </summary>
        private readonly object _connectionStateLock = new object();

        private readonly string _waitText = XamlResources.Migrating;

        private readonly string _productUses = string.Format(CultureInfo.CurrentCulture, XamlResources.XUsesIntegratedWindowsAuthentication_1, Branded.FullProductDisplayName);

        /// <summary>
        /// Set only after ScheduleTestTask succeeds. A later failed validation turns CanGoNext off
        /// but leaves the previously accepted credential here.
        /// </summary>
        private Credential _runAsCredential;

        public PageViewModel()
        {
            RefreshGroupsClick = new DelegateCommand(RefreshGroupsExecuteAsync);
            TestConnection = new DelegateCommand(TestConnectionExecuteAsync);
            TestSiteServer = new DelegateCommand(TestSiteServerExecuteAsync);
            // Takes an object parameter because the view passes the PasswordBox control itself,
            // and the password is read from it inside ValidateUserCredentials.
            ValidateCredentials = new DelegateCommand<object>(ValidateCredentialsExecute);

            // These values are the defaults
            WaitForInstall = false;
            // WaitForInstall above goes through its setter, so NotWaitForInstall also starts as
            // true.
            CanGoBack = true;
            CanCancel = true;
        }

        public bool CanCancel
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool CanGoBack
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool CanGoNext
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Plain auto-property: it raises no change notification and, unlike DatabaseServer, does
        /// not reset the connection status.
        /// </summary>
        public string DatabaseName { get; set; }

        public string DatabaseServer
        {
            get => GetValue<string>();
            set
            {
                // The status is reset before the new value is stored, so any earlier successful
                // test no longer counts and Next stays disabled until TestConnection passes again.
                ConnectionStatusMessage = XamlResources.TestConnectionToContinue;
                ConnectionStatusColor = XamlResources.WarningColor;
                CanGoNext = false;

                SetValue(value);
            }
        }

        public IList<SelectableGroupItem> Groups
        {
            get => GetValue<List<SelectableGroupItem>>();
            set => SetValue(value);
        }

        public string InstallDomain => _installDomain;
        public bool NotWaitForInstall
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public string SiteServerName
        {
            get => GetValue<string>();
            set
            {
                // Same reset as DatabaseServer, so a changed site-server name has to pass
                // TestSiteServer again.
                ConnectionStatusMessage = XamlResources.TestConnectionToContinue;
                ConnectionStatusColor = XamlResources.WarningColor;
                CanGoNext = false;

                SetValue(value);
            }
        }

        public string Username
        {
            get => GetValue<string>();
            set
            {
                // A new user name invalidates any earlier validation, so ValidateCredentials must
                // be run again before Next is enabled.
                CredentialValidationStatusMessage = XamlResources.ValidateCredentialsToContinue;
                CredentialValidationStatusColor = XamlResources.WarningColor;
                CanGoNext = false;

                SetValue(value);
            }
        }

        public string CredentialValidationStatusColor
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CredentialValidationStatusMessage
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string ProductUses => _productUses;

        public DelegateCommand RefreshGroupsClick { get; }

        public string ConnectionStatusColor
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string ConnectionStatusMessage
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public DelegateCommand TestConnection { get; }

        public DelegateCommand TestSiteServer { get; }

        public DelegateCommand<object> ValidateCredentials { get; }

        public Credential RunAsCredential => _runAsCredential;

        public string Text
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public PageType Type
        {
            get => GetValue<PageType>();
            set
            {
                // The value is stored first, and only then does the page-specific setup run. Any
                // other page type just stores the value.
                SetValue(value);

                switch (value)
                {
                    case PageType.Database:
                    case PageType.SiteServer:
                        ConnectionStatusMessage = XamlResources.TestConnectionToContinue;
                        ConnectionStatusColor = XamlResources.WarningColor;

                        // Runs synchronously on the setter's thread, so the Active Directory query
                        // finishes before the setter returns.
                        RefreshGroups();
                        break;
                    case PageType.TaskReschedule:
                    {
                        CredentialValidationStatusMessage = XamlResources.ValidateCredentialsToContinue;
                        CredentialValidationStatusColor = XamlResources.WarningColor;
                        break;
                    }
                }
            }
        }

        public bool WaitForInstall
        {
            get => GetValue<bool>();
            set
            {
                SetValue(value);
                // Keeps the inverse flag in step, so the view can bind to either one without a
                // converter.
                NotWaitForInstall = !value;
            }
        }

        public string WaitText => _waitText;

        internal List<SelectableGroupItem> GetSelectedGroups()
        {
            // Groups stays null until RefreshGroups has run, which happens when Type becomes
            // Database or SiteServer or the refresh command runs.
            return Groups.Where(static group => group.IsSelected).ToList();
        }

        private async Task ConnectSiteServerAsync()
        {
            // An empty name returns without touching the status, so CanGoNext stays false from the
            // setter's reset.
            if (string.IsNullOrEmpty(SiteServerName))
            {
                return;
            }

            CanGoNext = false;
            ConnectionStatusColor = XamlResources.WarningColor;
            ConnectionStatusMessage = XamlResources.TestingConnection;
            ISccmConnection sccmConnection;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the status properties
                // below are set back on the calling thread. SetSiteAndServer itself runs on the
                // thread pool.
                sccmConnection = await new SccmConnectionFactory().GetSccmConnectionAsync().ConfigureAwait(true);
                await Task.Run(() => sccmConnection.SetSiteAndServer(SiteServerName)).ConfigureAwait(true);
            }
            catch (Exception ex) when (ex is WqlQueryException or KeyNotFoundException)
            {
                // Only these two exception types are turned into a failed status. Any other
                // exception leaves the "testing" warning showing and propagates out of the async
                // void command handler.
                Logging.WriteLog(Resources.CouldNotConnectToSiteServer);
                ConnectionStatusColor = XamlResources.ErrorColor;
                ConnectionStatusMessage = XamlResources.ConnectionFailed;

                return;
            }

            CanGoNext = true;
            ConnectionStatusColor = XamlResources.SuccessColor;
            ConnectionStatusMessage = XamlResources.ConnectionSucceeded;
        }

        private SqlConnectionStringBuilder GetConnectionFromValues()
        {
            SqlConnectionStringBuilder sqlConnectionSb;
            lock (_connectionStateLock)
            {
                // Integrated security means the login is made as the Windows account running the
                // tool. No password is stored in the string.
                sqlConnectionSb = new SqlConnectionStringBuilder
                {
                    DataSource = DatabaseServer,
                    InitialCatalog = DatabaseName,
                    IntegratedSecurity = true
                };
            }

            return sqlConnectionSb;
        }

        private void RefreshGroups()
        {
            using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
            {
                // Every group starts unselected, so GetSelectedGroups returns an empty list until
                // the user ticks some.
                IList<SelectableGroupItem> groups = ActiveDirectoryGroup.GetDomainGroupNames(currentIdentity).Select(static groupName => new SelectableGroupItem { Group = groupName, IsSelected = false }).ToList();

                Groups = groups;
            }
        }

        /// <summary>
        /// RefreshGroups runs on the thread pool here, so Groups is assigned from a background
        /// thread, unlike the call from the Type setter.
        /// </summary>
        private async void RefreshGroupsExecuteAsync() => await Task.Run(RefreshGroups).ConfigureAwait(true);

        private async void TestConnectionExecuteAsync() => await TestUserConnectionAsync().ConfigureAwait(true);

        private async void TestSiteServerExecuteAsync() => await ConnectSiteServerAsync().ConfigureAwait(true);

        private void ValidateCredentialsExecute(object passwordBoxControl) => ValidateUserCredentials(passwordBoxControl);

        private void ValidateUserCredentials(object passwordBoxControl)
        {
            // Anything that is not a PasswordBox, including null, is treated as a failed
            // validation.
            if (passwordBoxControl is not PasswordBox passwordBox)
            {
                CanGoNext = false;
                CredentialValidationStatusColor = XamlResources.ErrorColor;
                CredentialValidationStatusMessage = XamlResources.FailedToValidateCredentials;

                return;
            }

            using (System.Security.SecureString securePassword = passwordBox.SecurePassword)
            {
                SecureData pw = securePassword.ToSecureData();
                Credential credential = new Credential(Username, pw);

                // The credential is accepted only if ScheduleTestTask returns true, meaning the
                // account has log-on-as-batch-job rights and a task could be registered under it.
                if (ScheduleTestTask(credential))
                {
                    _runAsCredential = credential;
                    CanGoNext = true;
                    CredentialValidationStatusColor = XamlResources.SuccessColor;
                    CredentialValidationStatusMessage = XamlResources.CredentialsValidated;

                    return;
                }

                Logging.WriteLog(XamlResources.FailedToValidateCredentials);
                CanGoNext = false;
                CredentialValidationStatusMessage = XamlResources.FailedToValidateCredentials;
                CredentialValidationStatusColor = XamlResources.ErrorColor;
            }
        }

        private static bool ScheduleTestTask(Credential credential)
        {
            Credential localCredential = credential;
            // One minute ahead, so the run-once trigger lies in the future when it is registered.
            DateTime dt = DateTime.Now.AddMinutes(1);
            Schedule schedule = ScheduleBuilder.CreateRunOnceLocalTime(dt);
            // The name comes from the trigger time, so 14:05:09.042 gives "Test-14-05-09.042". Two
            // tests would collide only if they were scheduled in the same millisecond.
            string uniqueTaskName = string.Format(CultureInfo.InvariantCulture, "Test-{0:00}-{1:00}-{2:00}.{3:000}", dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
            // The rights are checked before anything is scheduled, so an account without batch
            // logon never leaves a task behind.
            if (!TaskScheduler.HasLogOnAsBatchJobPrivileges(localCredential))
            {
                return false;
            }

            if (!TaskScheduler.ScheduleTask(schedule, localCredential, "Scheduling Test", string.Empty, uniqueTaskName, false))
            {
                return false;
            }

            // The task is removed right after it is registered, so it should never actually run.
            // The return value of the delete is not checked.
            TaskScheduler.DeleteTaskByName(uniqueTaskName, false);

            return true;
        }

        private async Task TestUserConnectionAsync()
        {
            CanGoNext = false;
            ConnectionStatusColor = XamlResources.WarningColor;
            ConnectionStatusMessage = XamlResources.TestingConnection;
            bool isConnected = false;
            SqlConnectionStringBuilder sb = GetConnectionFromValues();
            // Ten seconds, so an unreachable server fails the test quickly instead of waiting for
            // the default timeout.
            sb.ConnectTimeout = 10;
            string sqlServer = sb.DataSource;
            // Only this builder is changed, not DatabaseName. The test proves the server and login
            // work, not that the configured database exists.
            sb.InitialCatalog = "master";

            try
            {
                using (SqlConnection connection = new SqlConnection(sb.ConnectionString))
                {
                    // Only DbAccessLayerException is caught below. Any other exception escapes
                    // before the failure status is set.
                    await Connection.OpenAsync(connection, CancellationToken.None).ConfigureAwait(true);
                    isConnected = true;

                    CanGoNext = true;
                    ConnectionStatusColor = XamlResources.SuccessColor;
                    ConnectionStatusMessage = XamlResources.ConnectionSucceeded;
                }
            }
            catch (DbAccessLayerException ex)
            {
                Logging.WriteLog(XamlResources.UserTestFailed_1, sqlServer);
                Logging.WriteLog(ex);
            }

            // The flag is still false whether the catch ran or not, so every handled failure ends
            // here with the error status and Next disabled.
            if (!isConnected)
            {
                CanGoNext = false;
                ConnectionStatusColor = XamlResources.ErrorColor;
                ConnectionStatusMessage = XamlResources.ConnectionFailed;
            }
        }
    }
}
