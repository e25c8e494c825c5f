/*
 * Runs the data migration from the command line: ConsoleMigrator parses switches into fields,
 * resolves the user account and the database connection settings, detects which migration case
 * applies, then drives MigrationController through the migration and its follow-up steps. The
 * steps share state through fields, so they depend on call order. ProcessCommandLineArguments
 * fills the switch values. ValidateParameters then sets the account names and creates
 * _connectionSettings. DetermineVersionAsync needs both to set _version, which
 * PerformMigrationAsync passes on. Each step reports through StateEventAggregator telemetry
 * messages and the log.
 */
namespace SYVIRIO.DataMigrationTool
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using Properties;
    using MELRERO.Core;
    using Controllers;
    using Controllers.DatabaseSchema;
    using Controllers.ProductImprovement;
    using Controllers.Wmi;
    using Controllers.WQL;
    using MELRERO.Core.Security;
    using Forms;
    using UserControls;

    /// <summary>
    /// Owns the parsed password and the console attachment, and releases both in Dispose.
    /// </summary>
    internal sealed class ConsoleMigrator : IDisposable
    {
        #region Constants

        /// <summary>
        /// Switch names are stored upper-case because ProcessCommandLineArguments upper-cases a
        /// matched switch before comparing it with these constants in its switch statement.
        /// </summary>
        private const string ArgDatabaseName = "-DATABASENAME";
        private const string ArgPassword = "-PASSWORD";
        private const string ArgPermissions = "-PERMISSIONS";
        private const string ArgSccmServer = "-SCCMSERVER";
        private const string ArgSqlInstance = "-SQLINSTANCE";
        private const string ArgUsername = "-USERNAME";

        #endregion

        #region Fields

        private readonly string[] _args;
        /// <summary>
        /// Collects every value that follows -PERMISSIONS; PerformMigrationAsync sets group
        /// permissions only when this list is non-empty.
        /// </summary>
        private readonly List<string> _permissionsGroups = new List<string>();

        private readonly ISccmConnection _sccmConnection;
        /// <summary>
        /// Recognised switches, compared case-insensitively, so "-sqlinstance" is treated as a
        /// switch just like "-SQLINSTANCE".
        /// </summary>
        private readonly HashSet<string> _validArgs = new HashSet<string>(
            new[]
            {
                ArgDatabaseName,
                ArgPassword,
                ArgPermissions,
                ArgSccmServer,
                ArgSqlInstance,
                ArgUsername
            },
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Null until ValidateDatabaseParameters creates and loads it, so DetermineVersionAsync and
        /// PerformMigrationAsync need ValidateParameters to have run first.
        /// </summary>
        private DatabaseConnectionSettings _connectionSettings;
        private string _databaseName;
        /// <summary>
        /// Set only when -PERMISSIONS-style parsing reaches a -PASSWORD value and the conversion
        /// succeeds; a null value makes PerformMigrationAsync stop before rescheduling tasks.
        /// </summary>
        private SecureString _password;
        private string _samUserAccount;
        private string _sccmServerName;
        private string _sqlInstance;
        private TelemetryReceiver _telemetryReceiver;
        private string _upnUserAccount;
        /// <summary>
        /// Set by DetermineVersionAsync and handed to MigrationController by PerformMigrationAsync.
        /// </summary>
        private SupportedVersion _version;

        #endregion

        #region Constructors and Destructors

        internal ConsoleMigrator(string[] args, ISccmConnection sccmConnection)
        {
            // The arguments are only stored here and are parsed later by
            // ProcessCommandLineArguments; the result of attaching to the console below is not
            // checked.
            _args = args;
            _sccmConnection = sccmConnection;

            // Get console instance to display non-silent mode information
            NativeMethods.AttachConsole(-1);
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// The null-conditional calls let Dispose run whether or not a password was parsed;
        /// FreeConsole pairs with the AttachConsole call in the constructor.
        /// </summary>
        public void Dispose()
        {
            _password?.Dispose();
            _telemetryReceiver?.Dispose();
            _telemetryReceiver = null;

            NativeMethods.FreeConsole();
        }

        #endregion

        /// <summary>
        /// Sets _version, which the migration depends on.
        /// </summary>
        internal async Task DetermineVersionAsync(CancellationToken cancellationToken)
        {
            // NTAccount throws on a null or empty name, so _upnUserAccount must already be set by
            // ValidateParameters; the resulting SID string selects the file path given to the
            // detector.
            var securityIdentifier = (SecurityIdentifier)new NTAccount(_upnUserAccount).Translate(typeof(SecurityIdentifier));
            var detector = new MigrationDetector(
                MigrationUtilities.GetFilePath(securityIdentifier.ToString()),
                _sccmConnection,
                _connectionSettings);

            // ConfigureAwait(false) lets the rest run on any thread, which is fine because it only
            // stores the field, logs and publishes telemetry.
            var version = await detector.DetectMigrationCaseAsync(cancellationToken).ConfigureAwait(false);

            _version = version;

            Logging.WriteLog(Resources.RunningMigrationFor_1, _version.Localized());

            StateEventAggregator.Publish(new TelemetryMessage(
                TelemetryCategory.Information,
                string.Format(CultureInfo.InvariantCulture, "dmt.Console.DetermineVersion.MigrationVersion: {0}", _version.Localized())));
        }

        /// <summary>
        /// Stops early on a failed write test, a thrown migration error or a declined migration; in
        /// each case the connection settings are not committed, so the stored settings stay as they
        /// were.
        /// </summary>
        internal async Task PerformMigrationAsync()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.Console.PerformMigrationAsync"));

            // The write test runs only when the settings file already exists; File.OpenWrite opens
            // it without truncating, so a successful test leaves the content unchanged.
            if (File.Exists(_connectionSettings.FilePath))
            {
                StateEventAggregator.Publish(new TelemetryMessage(
                    TelemetryCategory.Information,
                    "dmt.Console.PerformMigrationAsync.ConnectionSettingsFile.Exists: Yes"));
                try
                {
                    using (File.OpenWrite(_connectionSettings.FilePath))
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(
                            TelemetryCategory.Information,
                            "dmt.Console.PerformMigrationAsync.ConnectionSettingsFile.WriteTest.Success"));
                        Logging.WriteLog(
                            XamlResources.VerifiedWriteAccess_1,
                            _connectionSettings.FilePath);
                    }
                }
                catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(
                        TelemetryCategory.Error,
                        string.Format(CultureInfo.InvariantCulture, "dmt.Console.PerformMigrationAsync.ConnectionSettingsFile.WriteTest.Failure: {0}", e.ToString())));
                    Logging.WriteLog(string.Format(
                        CultureInfo.CurrentCulture,
                        XamlResources.ErrorSavingConnectionString_1,
                        _connectionSettings.FilePath));
                    // A settings file that cannot be written would make the later commit fail, so
                    // the migration is not started.
                    return;
                }
            }

            // Applies command-line database values even when ValidateDatabaseParameters returned
            // early for an existing database; for example, with an existing configuration plus
            // -SQLINSTANCE and -DATABASENAME, only this step applies them.
            if (!string.IsNullOrEmpty(_databaseName) && !string.IsNullOrEmpty(_sqlInstance))
            {
                var connectionStringBuilder = DatabaseController.CreateConnectionString(_databaseName, _sqlInstance);

                _connectionSettings.SetConnectionStringSettings(connectionStringBuilder);
            }

            // CancellationToken.None means the migration started here cannot be cancelled by the
            // caller.
            var controller = new MigrationController(_version, _connectionSettings, _sccmConnection, CancellationToken.None);

            bool performMigration;
            string migrationErrorMessage;

            // The tuple carries whether the migration went ahead and a message; the message is
            // shown as an error when the flag is false and logged as the status text when it is
            // true.
            try
            {
                (performMigration, migrationErrorMessage) = await controller.PerformMigrationAsync(_upnUserAccount, _samUserAccount)
                    .ConfigureAwait(true);
            }
            catch (Exception e)
            {
                StateEventAggregator.Publish(new TelemetryMessage(
                    TelemetryCategory.Error,
                    string.Format(CultureInfo.InvariantCulture, "dmt.Console.MigrateDatabaseAsync.PerformMigrationAsync.Failure: {0}", e.ToString())));
                Logging.WriteLog(e.Message);
                Logging.WriteLog(e);
                // The inner exception is published and logged separately so its details are kept
                // alongside the outer exception.
                if (e.InnerException != null)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(
                        TelemetryCategory.Error,
                        string.Format(CultureInfo.InvariantCulture, "dmt.Console.MigrateDatabaseAsync.PerformMigrationAsync.Failure: {0}", e.InnerException.ToString())));
                    Logging.WriteLog(e.InnerException);
                }
                return;
            }

            // A false flag with no exception is reported to the console as well as the log, so the
            // user sees why nothing happened.
            if (!performMigration)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Error, "dmt.Console.MigrateDatabaseAsync.Failure"));
                Console.WriteLine(migrationErrorMessage);
                Logging.WriteLog(migrationErrorMessage);
                return;
            }

            // Committing only after a successful migration keeps a failed run from replacing the
            // stored connection settings.
            _connectionSettings.CommitConnectionStringSettings();

            MigrationController.DeleteDeprecatedStorageItems(_upnUserAccount, _samUserAccount);

            // The permissions result is logged on a second line under the migration message, for
            // example "message\nGroupPermissionsSet".
            if (_permissionsGroups.Count > 0)
            {
                var accessResult = await controller.UpdateGroupPermissionsAsync(_permissionsGroups).ConfigureAwait(true);
                Logging.WriteLog(string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}\n{1}",
                    migrationErrorMessage,
                    accessResult ? XamlResources.GroupPermissionsSet : XamlResources.GroupPermissionsFailed));
            }
            else
            {
                Logging.WriteLog(migrationErrorMessage);
            }

            // Without a password the method returns after the migration and permissions steps, so
            // neither task rescheduling nor the success message and telemetry happen.
            if (_password == null)
            {
                return;
            }

            RescheduleTasks(controller);

            Logging.WriteLog(XamlResources.MigrationSuccess);
            Console.WriteLine(XamlResources.MigrationSuccess);
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.MigrateDatabaseAsync.Success"));
        }

        /// <summary>
        /// Static, so usage can be printed without an instance; each switch line is its constant
        /// name followed by the localized help text.
        /// </summary>
        internal static void PrintUsage()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.Console.PrintUsage"));

            Console.WriteLine(string.Empty);
            Console.WriteLine(Resources.Usage);
            Console.WriteLine(Resources.UsageExample);
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture,"  {0} {1}", ArgSccmServer, Resources.SccmServerHelp));
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "  {0} {1}", ArgUsername, Resources.UsernameHelp));
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "  {0} {1}", ArgSqlInstance, Resources.SqlInstanceHelp));
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "  {0} {1}", ArgDatabaseName, Resources.DatabaseNameHelp));
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "  {0} {1}", ArgPassword, Resources.PasswordHelp));
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "  {0} {1}", ArgPermissions, Resources.PermissionsHelp));
        }

        /// <summary>
        /// Works as a small state machine: a recognised switch becomes the current switch, and the
        /// next value is stored and resets it, except for -PERMISSIONS, which keeps taking values.
        /// For example "-SCCMSERVER s1 -PERMISSIONS g1 g2 -USERNAME u" gives server s1, groups g1
        /// and g2, and user u. A value with no pending switch, as in "-SCCMSERVER s1 extra",
        /// returns false. A repeated switch overwrites the earlier value.
        /// </summary>
        internal bool ProcessCommandLineArguments()
        {
            // Clearing the groups keeps repeated calls from accumulating them; the other fields
            // are not reset and keep earlier values unless overwritten.
            _permissionsGroups.Clear();
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.Console.ProcessCommandLineArguments"));

            string currentSwitch = string.Empty;

            foreach (var arg in _args)
            {
                if (_validArgs.Contains(arg))
                {
                    currentSwitch = arg.ToUpperInvariant();
                }
                else
                {
                    switch (currentSwitch)
                    {
                        case ArgDatabaseName:
                            _databaseName = arg;
                            break;

                        case ArgSccmServer:
                            _sccmServerName = arg;
                            break;

                        case ArgSqlInstance:
                            _sqlInstance = arg;
                            break;

                        case ArgPermissions:
                            _permissionsGroups.Add(arg);
                            // continue skips the reset below, so -PERMISSIONS stays current and
                            // each following non-switch value is added as another group.
                            continue;

                        case ArgUsername:
                            _samUserAccount = arg;
                            break;

                        case ArgPassword:
                            try
                            {
                                // On a CryptographicException the failure is only logged and
                                // parsing continues, leaving _password as it was, which is null on
                                // a first call.
                                _password = arg.ToCharArray().FromClearTextCharArray();
                            }
                            catch (CryptographicException e)
                            {
                                Logging.WriteLog(e);
                            }

                            break;

                        default:
                            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Error, "dmt.Console.ProcessCommandLineArguments.InvalidArgument"));
                            Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, Resources.InvalidArgument_1, arg));
                            // Returns at the first stray value; fields assigned before it keep
                            // their values.
                            return false;
                    }

                    currentSwitch = string.Empty;
                }
            }

            return true;
        }

        /// <summary>
        /// Only WQL query and missing-key failures are turned into false; any other exception from
        /// SetSiteAndServer propagates to the caller.
        /// </summary>
        internal bool TrySetSiteServer()
        {
            try
            {
                _sccmConnection.SetSiteAndServer(_sccmServerName);
            }
            catch (Exception e) when (e is WqlQueryException || e is KeyNotFoundException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(
                    TelemetryCategory.Error,
                    string.Format(CultureInfo.InvariantCulture, "dmt.Console.TrySetSiteServer.Failure: {0}", e.ToString())));
                Logging.WriteLog(Resources.CouldNotConnectToSiteServer);
                return false;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.TrySetSiteServer.Success"));
            return true;
        }

        /// <summary>
        /// Requires a server name, then fills both account forms: with no -USERNAME it uses the
        /// current user's SAM-compatible name and UPN, otherwise it looks up the UPN for the given
        /// SAM name. It finishes with the database checks.
        /// </summary>
        internal bool ValidateParameters()
        {
            if (string.IsNullOrEmpty(_sccmServerName))
            {
                StateEventAggregator.Publish(new TelemetryMessage(
                    TelemetryCategory.Error,
                    "dmt.Console.ValidateParameters.SccmServerName.IsNullOrEmpty: Yes"));
                return false;
            }

            if (string.IsNullOrEmpty(_samUserAccount))
            {
                try
                {
                    // If the SAM lookup succeeds but the UPN lookup throws, _samUserAccount stays
                    // set even though the method returns false.
                    _samUserAccount = EnvironmentExtensions.GetUserName(UserNameFormat.SamCompatible);
                    _upnUserAccount = ActiveDirectoryUpn.GetCurrentUserPrincipalName();
                }
                catch (Exception e) when (e is UserPrincipalException || e is Win32Exception)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Error, "dmt.Console.ValidateParameters.GetSamUserAcount.Failure"));
                    Logging.WriteLog(e.Message);
                    return false;
                }
            }
            else
            {
                try
                {
                    _upnUserAccount = ActiveDirectoryUpn.GetUserPrincipalName(_samUserAccount);
                }
                catch (UserPrincipalException e)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Error, "dmt.Console.ValidateParameters.GetUpnUserAcount.Failure"));
                    Logging.WriteLog(e.Message);
                    return false;
                }
            }

            return ValidateDatabaseParameters();
        }

        /// <summary>
        /// Needs a non-null _password, which PerformMigrationAsync checks before calling; a null or
        /// empty task list only logs that there is nothing to reschedule.
        /// </summary>
        private void RescheduleTasks(MigrationController controller)
        {
            if (controller.TasksToReschedule == null || controller.TasksToReschedule.Count == 0)
            {
                Logging.WriteLog(Resources.NoTasksToReschedule);
                return;
            }

            if (controller.TasksToReschedule != null && controller.TasksToReschedule.Any())
            {
                StateEventAggregator.Publish(new TelemetryMessage(
                    TelemetryCategory.Information,
                    string.Format(CultureInfo.InvariantCulture, "dmt.Console.RescheduleTasks.TasksCount: {0}", controller.TasksToReschedule.Count)));
                Logging.WriteLog(Resources.ReschedulingTasks);
                // The tasks are rescheduled under the UPN account, with the command-line password
                // converted to SecureData for the credential.
                SecureData secureData = _password.ToSecureData();
                var credential = new Credential(_upnUserAccount, secureData);
                try
                {
                    controller.RescheduleTasks(credential);
                }
                catch (Exception e) when (e is COMException || e is Win32Exception || e is UnauthorizedAccessException)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(
                        TelemetryCategory.Error,
                        string.Format(CultureInfo.InvariantCulture, "dmt.Console.RescheduleTasks.Failure: {0}", e.ToString())));
                    Logging.WriteLog(Resources.FailedToRescheduleScheduledTasks_1, e);
                    return;
                }

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.RescheduleTasks.Success"));
                Logging.WriteLog(Resources.SuccessfullyRescheduledTasks);
            }
        }

        /// <summary>
        /// Creates and loads fresh settings on every call, replacing any earlier instance, and
        /// returns true when an existing configured database is found or when both database
        /// switches are supplied.
        /// </summary>
        private bool ValidateDatabaseParameters()
        {
            _connectionSettings = new DatabaseConnectionSettings();
            _connectionSettings.Load();

            // DetermineVersionAsync runs after this, so the stored settings are checked as its
            // detection does first. An existing database configuration needs no database switches.
            if (!_connectionSettings.IsNewInstall && DatabaseValidation.DoesDatabaseExist(_connectionSettings))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.ValidateDatabaseParameters.DatabaseExists: Yes"));
                return true;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.ValidateDatabaseParameters.DatabaseExists: No"));
            // A new install needs both switches; for example, only -SQLINSTANCE without
            // -DATABASENAME returns false.
            if (string.IsNullOrEmpty(_databaseName) || string.IsNullOrEmpty(_sqlInstance))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.ValidateDatabaseParameters.Failure"));
                return false;
            }

            var connectionStringBuilder = DatabaseController.CreateConnectionString(_databaseName, _sqlInstance);

            // The connection string is only staged here; it is stored when PerformMigrationAsync
            // commits after a successful migration.
            _connectionSettings.SetConnectionStringSettings(connectionStringBuilder);
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.Console.ValidateDatabaseParameters.Success"));
            return true;
        }
    }

    /// <summary>
    /// A plain pair of a group name and a selection flag, with no behaviour of its own.
    /// </summary>
    public sealed class SelectableGroupItem
    {
        public string Group { get; set; }

        public bool IsSelected { get; set; }
    }
}
