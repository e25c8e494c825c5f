/*
 * Migrates an older installation's settings into the SQL database and removes that installation's
 * leftover per-user files. PerformMigrationAsync works out whether this is a first run and asks
 * the supported version for a migrator. With no migrator it falls back to
 * SetupWithNoMigratorAsync. With one, it loads and transforms the old settings, then creates,
 * updates or saves into the database. The migrator and the task list it finds are kept in fields,
 * so RescheduleTasks relies on a successful migration that produced a migrator. Group permission
 * updates share one open connection across all groups, and DeleteDeprecatedStorageItems is a
 * static cleanup step that touches no instance state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core.Security;
using MELRERO.Data;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.Alerts;
using SYVIRIO.DataMigrationTool.HistoricVersions;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.UserControls;
using ScheduledTaskController = SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.ScheduledTaskController;

namespace SYVIRIO.DataMigrationTool
{
    /// <summary>
    /// Holds one migration run: the constructor only stores its inputs, and the mutable fields are
    /// filled in by PerformMigrationAsync for use by the later calls.
    /// </summary>
    internal sealed class MigrationController
    {
        private readonly CancellationToken _cancellationToken;
        private readonly DatabaseConnectionSettings _connectionSettings;
        private readonly ISccmConnection _sccmConnection;
        private readonly SupportedVersion _version;
        /// <summary>
        /// Stays null until PerformMigrationAsync runs, and stays null if the version supplies no
        /// migrator; TrySaveAsync, TryUpdateDatabase and RescheduleTasks all call through it.
        /// </summary>
        private IMigrator _migrator;
        /// <summary>
        /// Assigned only at the end of the successful migrator path of PerformMigrationAsync; until
        /// then it is null, and RescheduleTasks enumerates it directly.
        /// </summary>
        private IReadOnlyList<string> _tasksToReschedule;

        internal MigrationController(SupportedVersion version, DatabaseConnectionSettings connectionSettings, ISccmConnection sccmConnection, CancellationToken cancellationToken)
        {
            _version = version;
            _connectionSettings = connectionSettings;
            _sccmConnection = sccmConnection;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Recomputed on every access from the machine-wide application data folder plus the
        /// branded company and product folder names, ending in a "Tasks" subfolder.
        /// </summary>
        public static string ScheduledTasksConfigFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Branding.Branded.CompanyFolderName, Branding.Branded.ProductFolderName, "Tasks");

        public IReadOnlyList<string> TasksToReschedule => _tasksToReschedule;

        /// <summary>
        /// The order matters: the server login is created (if missing) first, and its UserName
        /// names the database user that maps to it, which is then enrolled in roles. The two
        /// creation calls run synchronously before the returned task, and any exceptions from them
        /// propagate to the caller.
        /// </summary>
        internal static Task AssignSqlRolesAsync(string accountName, SqlConnection connectionToDatabase, CancellationToken cancellationToken)
        {
            var loginOnServer = SqlPermissions.CreateSqlLoginOnServerIfNotExists(connectionToDatabase, accountName);
            var loginOnDatabase = SqlPermissions.CreateSqlLoginOnDatabaseIfNotExists(connectionToDatabase, loginOnServer.UserName);
            return SqlRoles.EnrollAccountAsync(connectionToDatabase, loginOnDatabase, cancellationToken);
        }

        /// <summary>
        /// Each removal sits in its own try block, so a failed delete is logged and the next item
        /// is still attempted; only IOException and UnauthorizedAccessException are caught, and
        /// anything else propagates.
        /// </summary>
        internal static void DeleteDeprecatedStorageItems(string upnUserAccount, string samUserAccount)
        {
            Logging.WriteLog(Resources.CleaningUpStorage);
            // This call can throw IdentityNotMappedException when the account cannot be translated
            // to a SID, and nothing in this method catches that.
            RemovePatchConfigFile(upnUserAccount);
            var operationStatusConfigFile = Path.Combine(PropertiesController.ApplicationDataPath, "OperationStatus.xml");

            try
            {
                // File.Delete does not throw for a file that is already gone, so a missing status
                // file passes silently.
                File.Delete(operationStatusConfigFile);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.FailedToDelete_1, operationStatusConfigFile);
            }

            var manualMarkConfigFile = Path.Combine(PropertiesController.ApplicationDataPath, "UpdateGroupStates.xml");

            try
            {
                File.Delete(manualMarkConfigFile);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.FailedToDelete_1, manualMarkConfigFile);
            }

            // Records the file currently being examined so the catch below can log which one
            // failed; it stays empty if the failure happens before the first file, for example in
            // GetFiles.
            var path = string.Empty;

            try
            {
                var dirInfo = new DirectoryInfo(ScheduledTasksConfigFolder);

                if (!dirInfo.Exists)
                {
                    // With no tasks folder there are no task files to examine.
                    return;
                }

                // The catch is outside the loop, so the first file that fails to load or delete
                // stops the scan, and the remaining files are left in place.
                foreach (var fileInfo in dirInfo.GetFiles())
                {
                    path = fileInfo.FullName;

                    // Only task files whose stored owning user matches the SAM account name,
                    // ignoring case, are removed; tasks owned by other users are kept.
                    if (!string.Equals(ScheduledTaskController.LoadLocalTask(fileInfo.FullName).OwningUserName, samUserAccount, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    fileInfo.Delete();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.FailedToDelete_1, path);
            }

            var alertsConfigFolder = AlertsController.AlertsConfigFolder;

            try
            {
                // Recursive delete removes the folder with all its contents; a missing folder
                // raises DirectoryNotFoundException, which derives from IOException and is
                // therefore only logged.
                Directory.Delete(alertsConfigFolder, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.FailedToDelete_1, alertsConfigFolder);
            }
        }

        /// <summary>
        /// The flow is: detect first run, pick a migrator, load, transform, then write to the
        /// database, and finally record the tasks to reschedule. Every failure returns false with a
        /// user-facing message, and success returns the success text plus the status from the
        /// database step.
        /// </summary>
        internal async Task<(bool Success, string StatusMessage)> PerformMigrationAsync(string upnUserAccount, string samUserAccount)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.PerformMigrationAsync"));

            // A first run means the database is absent or not valid. For example, an existing
            // database reported as out of date gives firstRun = true, while an existing valid one
            // gives false.
            var firstRun = !DatabaseValidation.DoesDatabaseExist(_connectionSettings);

            if (!firstRun)
            {
                var state = await DatabaseValidation.IsDatabaseUpToDateAsync(_connectionSettings.ConnectionString, true, _cancellationToken).ConfigureAwait(false);

                firstRun = state != DatabaseState.Valid;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.PerformMigrationAsync.FirstRun: {0}", firstRun.ToYesNo())));

            // The result depends on both the first-run flag and the connection passed in; null
            // means this version has nothing to migrate here.
            _migrator = _version.MigratorFromVersion(firstRun, _sccmConnection);

            if (_migrator == null)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.MigratorIsNull: Yes"));

                // The no-migrator path decides the outcome alone, so _tasksToReschedule is never
                // assigned on this branch.
                return await SetupWithNoMigratorAsync(upnUserAccount).ConfigureAwait(false);
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.MigratorIsNull: No"));

            // Loading must finish before Transform, which works on what LoadAsync gathered for the
            // given accounts.
            await _migrator.LoadAsync(upnUserAccount, samUserAccount, _connectionSettings, _cancellationToken).ConfigureAwait(false);

            // Transform runs on the thread pool; the token only prevents the work from starting
            // and does not interrupt it once running.
            await Task.Run(() => _migrator.Transform(upnUserAccount), _cancellationToken).ConfigureAwait(false);

            // Carries the text from the create or update step so it can be passed through
            // TrySaveAsync and appended to the final success message.
            var statusMessage = string.Empty;

            // Existence is checked again after loading. A missing database is created empty, then
            // the migrated settings are written through TrySaveAsync.
            if (!DatabaseValidation.DoesDatabaseExist(_connectionSettings))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.DatabaseExists: No"));

                (var create, statusMessage) = await Task.Run(TryCreateDatabase).ConfigureAwait(false);

                if (!create)
                {
                    return (false, statusMessage);
                }

                (var save, statusMessage) = await TrySaveAsync(statusMessage).ConfigureAwait(false);

                if (!save)
                {
                    return (false, statusMessage);
                }
            }
            else
            {
                // The database exists but is not valid: TryUpdateDatabase hands _migrator.Save to
                // the update routine, so the settings are written as part of the update rather
                // than through TrySaveAsync.
                var state = await DatabaseValidation.IsDatabaseUpToDateAsync(_connectionSettings.ConnectionString, true, _cancellationToken).ConfigureAwait(false);

                if (state != DatabaseState.Valid)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.DatabaseExists: Yes"));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.DatabaseValid: No"));

                    (var update, statusMessage) = await Task.Run(TryUpdateDatabase).ConfigureAwait(false);

                    if (!update)
                    {
                        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.PerformMigrationAsync.DatabaseUpdate.Failure"));

                        return (false, statusMessage);
                    }

                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.PerformMigrationAsync.DatabaseUpdate.Success"));
                }
                else
                {
                    // The database is already current, so the migrated settings are written
                    // straight away, and statusMessage is still empty at this point.
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.DatabaseExists: Yes"));
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.DatabaseValid: Yes"));

                    (var save, statusMessage) = await TrySaveAsync(statusMessage).ConfigureAwait(false);

                    if (!save)
                    {
                        return (false, statusMessage);
                    }
                }
            }

            // Collected only after the database write succeeded; RescheduleTasks later deletes
            // exactly these entries.
            _tasksToReschedule = _migrator.FindTasksToDelete();

            var builder = new StringBuilder();

            // The first line is the generic success text; the second is whatever the create,
            // update or save step reported, which may be an empty line.
            builder.AppendLine(XamlResources.MigrationSuccess);
            builder.AppendLine(statusMessage);

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.PerformMigrationAsync.Success"));

            return (true, builder.ToString());
        }

        /// <summary>
        /// Deletes every old task found during migration before scheduling the new ones, so an old
        /// and a new task do not both exist when scheduling starts. Each new task is scheduled
        /// under the given credential together with the old task it replaces. Exceptions from the
        /// migrator are not caught here.
        /// </summary>
        internal void RescheduleTasks(Credential credential)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.RescheduleTasks"));

            foreach (var task in _tasksToReschedule)
            {
                _migrator.PerformTaskDelete(task);
            }

            // Counted only for the telemetry message below; the enumeration itself is driven by
            // FindTasksToSchedule.
            var tasksToSchedule = 0;

            foreach ((var newTask, var oldTask) in _migrator.FindTasksToSchedule())
            {
                tasksToSchedule++;

                _migrator.PerformTaskSchedule(newTask, credential, oldTask);
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.RescheduleTasks.CountOfTasksToReschedule: {0}", tasksToSchedule)));
        }

        /// <summary>
        /// The await happens inside the using scope, so the storage context stays open until Save
        /// finishes on the thread pool and is disposed afterwards. On success the incoming message
        /// is returned unchanged; only ConfigurationOptionsException is turned into a failure
        /// result.
        /// </summary>
        internal async Task<(bool Success, string StatusMessage)> TrySaveAsync(string statusMessage)
        {
            using var context = new SharedStorageContext(_connectionSettings.ConnectionString);

            try
            {
                await Task.Run(() =>
                {
                    _migrator.Save(true, context);
                }).ConfigureAwait(false);

                return (true, statusMessage);
            }
            catch (ConfigurationOptionsException exception)
            {
                // A new ConfigurationOptions instance is built only to read the configuration file
                // path for the error message.
                var options = new ConfigurationOptions();

                statusMessage = string.Format(CultureInfo.CurrentCulture, Resources.FailedWriteToConfigFile_1, options.ConfigurationOptionsPath);

                Logging.WriteLog(statusMessage);

                // The inner exception is logged separately when present; the outer exception
                // itself is not written to the log.
                if (exception.InnerException != null)
                {
                    Logging.WriteLog(exception.InnerException);
                }

                return (false, statusMessage);
            }
        }

        /// <summary>
        /// Projects the selected items to their group names; the resulting string array binds to
        /// the IReadOnlyList&lt;string&gt; overload below.
        /// </summary>
        internal Task<bool> UpdateGroupPermissionsAsync(IReadOnlyList<SelectableGroupItem> groups)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.UpdateGroupPermissionsAsync"));

            return UpdateGroupPermissionsAsync(groups.Select(item => item.Group).ToArray());
        }

        /// <summary>
        /// One connection is opened and reused for every group. Each group is attempted even after
        /// an earlier one fails, and the result is true only if all succeed. For example, groups
        /// "A", "" and "B" process A and B but return false because of the empty entry. An empty
        /// list returns true.
        /// </summary>
        internal async Task<bool> UpdateGroupPermissionsAsync(IReadOnlyList<string> groups)
        {
            var success = true;

            using (var connectionToDatabase = new SqlConnection(_connectionSettings.ConnectionString))
            {
                await MELRERO.Data.DbAccessLayer.Connection.OpenAsync(connectionToDatabase, _cancellationToken).ConfigureAwait(false);

                foreach (var group in groups)
                {
                    var singleSuccess = await UpdatePermissionsAsync(group, connectionToDatabase).ConfigureAwait(false);

                    success = singleSuccess && success;
                }
            }

            StateEventAggregator.Publish(success ? new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.UpdateGroupPermissionsAsync.Success") : new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.UpdateGroupPermissionsAsync.Failure"));

            return success;
        }

        /// <summary>
        /// A null or empty account uses the current user's settings path. Otherwise the account
        /// name is translated to its SID, and the SID string selects the per-user file. File.Delete
        /// ignores a file that does not exist.
        /// </summary>
        private static void RemovePatchConfigFile(string userAccount)
        {
            var patchUserSettingsPath = string.IsNullOrEmpty(userAccount) ? UserSettingsRepository.UserSettingsPath : UserSettingsRepository.GetFilePath(new NTAccount(userAccount).Translate(typeof(SecurityIdentifier)).ToString());

            try
            {
                File.Delete(patchUserSettingsPath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.RemovePatchConfigFile.Failure: {0}", ex.ToString())));
                Logging.WriteLog(Resources.FailedToDelete_1, patchUserSettingsPath);
            }
        }

        /// <summary>
        /// Three outcomes: no database, so it is created and seeded (true); a database that exists
        /// but is not valid is left as is (false); a valid database means there are no settings to
        /// migrate (true).
        /// </summary>
        private async Task<(bool Success, string StatusMessage)> SetupWithNoMigratorAsync(string userAccount)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.SetupWithNoMigratorAsync"));

            if (!DatabaseValidation.DoesDatabaseExist(_connectionSettings))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.DatabaseExists: No"));

                var installBuilder = new StringBuilder();

                try
                {
                    // Creation runs on the thread pool, then the version records are seeded. Only
                    // InvalidOperationException is caught, so SQL errors from either call
                    // propagate to the caller.
                    await Task.Run(() => DatabaseController.CreateDatabase(_connectionSettings.ConnectionString)).ConfigureAwait(false);
                    await DatabaseController.SeedDatabaseVersionsAsync(_connectionSettings.ConnectionString, _cancellationToken).ConfigureAwait(false);
                }
                catch (InvalidOperationException)
                {
                    installBuilder.AppendLine(XamlResources.ErrorCreatingDatabase);

                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.SetupWithNoMigratorAsync.Failure {0}", installBuilder.ToString())));

                    return (false, installBuilder.ToString());
                }

                installBuilder.AppendLine(XamlResources.InstallationSuccess);
                installBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, XamlResources.CreatedNewDatabase_2, _connectionSettings.DatabaseName, _connectionSettings.ServerInstance));

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.Success"));

                return (true, installBuilder.ToString());
            }

            var state = await DatabaseValidation.IsDatabaseUpToDateAsync(_connectionSettings.ConnectionString, true, _cancellationToken).ConfigureAwait(false);

            // No migrator exists to bring the database up to date here, so the result is a failure
            // telling the user both that nothing was migrated and that the database remains out of
            // date.
            if (state != DatabaseState.Valid)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.DatabaseExists: Yes"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.DatabaseValid: No"));

                var upgradeBuilder = new StringBuilder();

                upgradeBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, XamlResources.NoSettingsToMigrate_1, userAccount));
                upgradeBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, XamlResources.DatabaseStillOutOfDate_1, _connectionSettings.DatabaseName));

                return (false, upgradeBuilder.ToString());
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.DatabaseExists: Yes"));
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.DatabaseValid: Yes"));

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.SetupWithNoMigratorAsync.NoSettingsToMigrate.Success"));

            // Success still reports that there were no settings to migrate for this account.
            return (true, string.Format(CultureInfo.CurrentCulture, XamlResources.NoSettingsToMigrate_1, userAccount));
        }

        /// <summary>
        /// Runs on the thread pool from PerformMigrationAsync. On success it returns the "created"
        /// message, which PerformMigrationAsync then passes to TrySaveAsync.
        /// </summary>
        private (bool Success, string StatusMessage) TryCreateDatabase()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.TryCreateDatabase"));

            try
            {
                DatabaseController.CreateDatabase(_connectionSettings.ConnectionString);

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.TryCreateDatabase.Success"));

                return (true, string.Format(CultureInfo.CurrentCulture, XamlResources.CreatedNewDatabase_2, _connectionSettings.DatabaseName, _connectionSettings.ServerInstance));
            }
            catch (InvalidOperationException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.TryCreateDatabase.Failure"));

                return (false, XamlResources.ErrorCreatingDatabase);
            }
        }

        /// <summary>
        /// The update routine receives the version and the migrator's Save method, so a successful
        /// return means both the schema update and the settings write have completed.
        /// </summary>
        private (bool Success, string StatusMessage) TryUpdateDatabase()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.TryUpdateDatabase"));

            var statusBuilder = new StringBuilder();

            try
            {
                DatabaseController.UpdateDatabase(_connectionSettings.ConnectionString, _version, _migrator.Save);

                statusBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, XamlResources.UpdatedDatabase_2, _connectionSettings.DatabaseName, _connectionSettings.ServerInstance));
                statusBuilder.AppendLine(XamlResources.DoNotUseOldVersions);

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.TryUpdateDatabase.Success"));

                return (true, statusBuilder.ToString());
            }
            catch (System.Data.Entity.Migrations.Infrastructure.MigrationsException exception)
            {
                Logging.WriteLog(XamlResources.ErrorUpdatingDatabaseMigrationsTable);
                Logging.WriteLog(exception);

                statusBuilder.AppendLine(XamlResources.ErrorUpdatingDatabaseMigrationsTable);

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.TryUpdateDatabase.Failure: {0}", statusBuilder.ToString())));

                return (false, statusBuilder.ToString());
            }
            catch (SqlException exception)
            {
                Logging.WriteLog(XamlResources.ErrorUpdatingDatabaseRollingBack);
                Logging.WriteLog(exception);

                statusBuilder.AppendLine(XamlResources.ErrorUpdatingDatabaseRollingBack);

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, string.Format(CultureInfo.InvariantCulture, "dmt.MigrationController.TryUpdateDatabase.Failure: {0}", statusBuilder.ToString())));

                return (false, statusBuilder.ToString());
            }
        }

        /// <summary>
        /// A null or empty group name fails at once without touching the database. Identity-mapping
        /// and SQL errors from role assignment are logged and reported as false, and other
        /// exceptions propagate.
        /// </summary>
        private async Task<bool> UpdatePermissionsAsync(string group, SqlConnection connectionToDatabase)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Method, "dmt.MigrationController.UpdatePermissionsAsync"));

            if (string.IsNullOrEmpty(group))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.UpdatePermissionsAsync.NoGroups.Failure"));

                return false;
            }

            try
            {
                await AssignSqlRolesAsync(group, connectionToDatabase, _cancellationToken).ConfigureAwait(false);
            }
            catch (IdentityNotMappedException exception)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.UpdatePermissionsAsync.IdentityNotMappedException.Failure"));
                Logging.WriteLog(exception);

                return false;
            }
            catch (SqlException exception)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Failure, "dmt.MigrationController.UpdatePermissionsAsync.SqlException.Failure"));
                Logging.WriteLog(exception);

                return false;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Information, "dmt.MigrationController.UpdatePermissionsAsync.Success"));

            return true;
        }
    }
}
