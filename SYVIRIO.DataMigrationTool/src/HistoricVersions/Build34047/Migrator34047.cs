/*
 * Moves an older build's settings, smart filters, scheduled tasks and alerts into the current
 * database schema. LoadAsync reads the old settings file, previously migrated filters, old smart
 * filters, scheduled tasks and alerts into fields. Transform converts them into accessor lists and
 * a filter rename map, and Save writes those lists through a MigratorRepository. The calls must
 * run in that order, because the Transform and Save steps dereference the settings loaded by
 * LoadAsync. The first-run flag gates loading of alerts and the transformation or saving of
 * alerts, application settings, proxy options and versions. Transform also fills the task lists
 * returned by FindTasksToDelete and FindTasksToSchedule, whose entries the caller passes to
 * PerformTaskDelete and PerformTaskSchedule.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using Res = SYVIRIO.DataMigrationTool.Properties.Resources;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Core.Win32;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SDTAlerts       = SYVIRIO.DataMigrationTool.Alerts;
using SDTSmartFilter  = SYVIRIO.DataMigrationTool.SmartFilter;
using SYVIRIO.UserControls;
using SccmController = SYVIRIO.Controllers;
using TaskScheduler  = SYVIRIO.Controllers.Scheduler.TaskScheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    /// <summary>
    /// Implements <see cref="IMigrator"/> for 2.0 Release 4 Hotfix 1. Build 34047
    /// </summary>
    public sealed class Migrator34047 : IMigrator
    {
        #region Fields

        /// <summary>
        /// Each accessor list is filled by the matching Transform step and written by the matching
        /// Save step.
        /// </summary>
        private readonly List<AlertsAccessor>                                      _alerts                 = new List<AlertsAccessor>();
        private readonly List<ApplicationSettingsAccessor>                         _applicationSettings    = new List<ApplicationSettingsAccessor>();
        private readonly ConfigurationOptions                                      _configurationOptions   = new ConfigurationOptions();
        /// <summary>
        /// Upper-cased name and usage of every filter converted in this run; together with
        /// _loadedFilterNames it detects name clashes without regard to case.
        /// </summary>
        private readonly HashSet<(string name, FilterUsage usage)>                 _convertedFilterNames   = new HashSet<(string name, FilterUsage usage)>();
        /// <summary>
        /// Gates alert loading, the alert, application setting and proxy transforms, and version
        /// saving, and selects whether shared filters and migrated database filters are loaded.
        /// </summary>
        private readonly bool                                                      _firstRun;
        /// <summary>
        /// Upper-cased name and usage of each filter already in the database; it is filled only
        /// when this is not the first run.
        /// </summary>
        private readonly HashSet<(string name, FilterUsage usage)>                 _loadedFilterNames      = new HashSet<(string name, FilterUsage usage)>();
        /// <summary>
        /// Starts with the filters already in the database and grows with each converted filter, so
        /// DeconflictFilter also compares against filters converted earlier in this run.
        /// </summary>
        private readonly List<SmartFilterGroup>                                    _migratedFilters        = new List<SmartFilterGroup>();
        private readonly List<ScheduledTask>                                       _oldScheduledTasks      = new List<ScheduledTask>();
        private readonly List<SDTSmartFilter.SmartFilterGroup>                     _oldSmartFilters        = new List<SDTSmartFilter.SmartFilterGroup>();
        private readonly List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor> _scheduledTasks = new List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor>();
        private readonly SDTAlerts.AlertsController                                _alertsController;
        private readonly ISccmConnection                                           _sccmConnection;
        /// <summary>
        /// Key is the old filter name upper-cased plus usage; value is the name the filter was
        /// renamed to. Only DeconflictFilter adds entries, so filters kept under their own name
        /// have none.
        /// </summary>
        private readonly Dictionary<(string name, FilterUsage usage), string>      _smartFilterMapping     = new Dictionary<(string name, FilterUsage usage), string>();
        private readonly List<SmartFilterGroupAccessor>                            _smartFilters           = new List<SmartFilterGroupAccessor>();
        private readonly List<AlertSubscriptionAccessor>                           _subscribers            = new List<AlertSubscriptionAccessor>();
        /// <summary>
        /// Old task names to remove; filled by TransformScheduledTasks for tasks whose filter was
        /// renamed.
        /// </summary>
        private readonly List<string>                                              _tasksToDelete          = new List<string>();
        /// <summary>
        /// Tasks paired with the schedule arguments built for them, filled in step with
        /// _tasksToDelete.
        /// </summary>
        private readonly List<(SccmController.Scheduler.ScheduledTask task, string scheduleArguments)> _tasksToSchedule = new List<(SccmController.Scheduler.ScheduledTask task, string scheduleArguments)>();
        private readonly List<UserSettingsAccessor>                                _userSettings           = new List<UserSettingsAccessor>();
        private readonly List<VersionAccessor>                                     _versions               = new List<VersionAccessor>();
        /// <summary>
        /// Set by LoadAsync. Transform and Save dereference it, so they fail if LoadAsync has not
        /// run.
        /// </summary>
        private SettingsData _oldSettings;

        private ScheduledTaskController _scheduledTaskController;
        /// <summary>
        /// When true, TransformUserSettings adds nothing, so existing per-user settings are not
        /// added again.
        /// </summary>
        private bool                    _userSettingsAlreadyMigrated;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Migrator34047" /> class.
        /// </summary>
        /// <param name="firstRun">
        /// True if our stored procedures have already been deployed; otherwise, false.
        /// </param>
        /// <param name="sccmConnection">
        /// The connection to SCCM.
        /// </param>
        public Migrator34047(bool firstRun, ISccmConnection sccmConnection)
        {
            _firstRun = firstRun;
            _sccmConnection = sccmConnection;
            // The alerts controller is created for every run but loaded only on first run in
            // LoadAsync.
            _alertsController = new SDTAlerts.AlertsController(sccmConnection);
        }

        #endregion

        #region IMigrator

        /// <summary>
        /// Gets the tasks that are no longer used by DMT v3 and should be deleted.
        /// </summary>
        /// <returns>
        /// A collection of tasks.
        /// </returns>
        public IReadOnlyList<string> FindTasksToDelete()
        {
            return _tasksToDelete;
        }

        /// <summary>
        /// Gets the collection of tasks for which the schedule needs to be re-created to work with DMT v3.
        /// </summary>
        /// <returns>
        /// The collection of tasks and schedule arguments that need to be (re)scheduled for use with DMT v3.
        /// </returns>
        public IReadOnlyList<(SccmController.Scheduler.ScheduledTask scheduledTask, string name)> FindTasksToSchedule()
        {
            return _tasksToSchedule;
        }

        /// <summary>
        /// Loads information stored in previous version to aid in the migration.
        /// </summary>
        /// <param name="upnUsername">
        /// The UPN Username to use when loading from the file system. Must be in <see cref="UserNameFormat.UPN"/> format.
        /// </param>
        /// <param name="samUsername">
        /// The SAM username to use when loading from the file system. Must be in <see cref="UserNameFormat.SamAccountName"/> format.
        /// </param>
        /// <param name="connectionSettings">
        /// The connection settings for connecting to the database.
        /// </param>
        /// <param name="cancellationToken">
        /// The token to monitor for cancellation requests.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connectionSettings"/> is <see langword="null"/>.
        /// <para>-or-</para>
        /// <paramref name="upnUsername"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="upnUsername"/> is empty.
        /// </exception>
        public Task LoadAsync(string upnUsername, string samUsername, DatabaseConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            Argument.NotNull(connectionSettings, nameof(connectionSettings));
            // The config file path and the smart filter storage path are both derived from the UPN
            // name.
            var (configPath2016, storagePath) = MigrationUtilities.GetConfigAndStoragePaths(upnUsername);

            // A null or empty SAM name falls back to the current user's name in SAM format.
            if (string.IsNullOrEmpty(samUsername))
            {
                samUsername = EnvironmentExtensions.GetUserName(UserNameFormat.SamAccountName);
            }

            // A value that does not parse, or parses in a format other than SAM, throws before
            // anything is loaded.
            bool parsed = WindowsAccount.TryParse(samUsername, out WindowsAccount actualSamUsername);
            if (!parsed || actualSamUsername.Format != AccountFormat.SamAccountName)
            {
                throw new ArgumentException(Res.AccountMustBeSAM, nameof(samUsername));
            }

            // The old settings are loaded first because their shared-settings flag steers filter
            // loading, and the task controller is built from them.
            _oldSettings = SettingsData.Load(configPath2016, _sccmConnection);

            _userSettingsAlreadyMigrated = MigrationUtilities.HasUserMigratedSettings(upnUsername, connectionSettings.ConnectionString);

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.UserSettingsAlreadyMigrated: {_userSettingsAlreadyMigrated.ToYesNo()}"));
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.SharedSettingsEnabled: {_oldSettings.IsSharedSettingsEnabled.ToYesNo()}"));

            // Filters already in the database are only loaded when this is not the first run, so
            // names that the new filters could clash with are known before Transform.
            if (!_firstRun)
            {
                try
                {
                    _migratedFilters.AddRange(MigrationUtilities.LoadMigratedSmartFilters(connectionSettings.ConnectionString));
                }
                catch (ArgumentException)
                {
                    // A missing database is logged rather than thrown, and the run goes on with
                    // whatever filters were added.
                    Logging.WriteLog(Res.NoDatabaseForMigratingFilters);
                }

                foreach (var existingFilter in _migratedFilters)
                {
                    // The key is upper-cased with the invariant culture to match the keys built in
                    // AddConvertedFilter and the clash checks.
                    _loadedFilterNames.Add((existingFilter.Name.ToUpperInvariant(), existingFilter.Usage));
                }
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.FirstRun: {_firstRun.ToYesNo()}"));
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfExistingMigratedFilters: {_migratedFilters.Count}"));
            // Shared filters are included only when shared settings are on and this is the first
            // run. The telemetry below reports the whole count as shared in that case and as
            // private otherwise.
            _oldSmartFilters.AddRange(SDTSmartFilter.SmartFilterLoader.Load(SDTSmartFilter.GroupTypes.All, _oldSettings.IsSharedSettingsEnabled && _firstRun, storagePath, _sccmConnection));
            if (_oldSettings.IsSharedSettingsEnabled && _firstRun)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfSharedSmartFilters: {_oldSmartFilters.Count}"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfPrivateSmartFilters: {0}"));
            }
            else
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfSharedSmartFilters: {0}"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfPrivateSmartFilters: {_oldSmartFilters.Count}"));
            }

            _scheduledTaskController = new ScheduledTaskController(_oldSettings);
            // The task controller's loaded tasks are copied into _oldScheduledTasks, which
            // TransformScheduledTasks reads.
            _scheduledTaskController.LoadTasks(_sccmConnection, _firstRun, samUsername);
            _oldScheduledTasks.AddRange(_scheduledTaskController.ScheduledTasks);
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Local, $"dmt.Migrator34047.Load.CountOfScheduledTasks: {_oldScheduledTasks.Count}"));

            // Alerts load only on first run, matching TransformAlerts, which returns early
            // otherwise.
            if (_firstRun)
            {
                _alertsController.Load(_oldSettings.IsSharedSettingsEnabled);
            }

            // All the work runs synchronously and the returned task is already complete.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the task deletion.
        /// </summary>
        /// <param name="taskName">
        /// The name of the task to delete.
        /// </param>
        public void PerformTaskDelete(string taskName)
        {
            // Expects a name from FindTasksToDelete, which holds the old task names.
            MSTaskSchedulerTasks.DeleteTaskByName(taskName);
        }

        /// <summary>
        /// Runs the task schedule.
        /// </summary>
        /// <param name="scheduledTask">
        /// The scheduled task to convert to a schedule.
        /// </param>
        /// <param name="credential">
        /// The credentials to use to schedule the task.
        /// </param>
        /// <param name="arguments">
        /// The arguments to use when scheduling.
        /// </param>
        public void PerformTaskSchedule(SccmController.Scheduler.ScheduledTask scheduledTask, Credential credential, string arguments)
        {
            Argument.NotNull(scheduledTask, nameof(scheduledTask));
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNull(arguments, nameof(arguments));

            // Schedule, description and name come from the task itself, and the arguments are the
            // ones paired with it in FindTasksToSchedule.
            TaskScheduler.ScheduleTask(scheduledTask.Schedule,
                                        credential,
                                        scheduledTask.ScheduleDescription,
                                        arguments,
                                        scheduledTask.TaskName);
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        /// <param name="asIndependentTransaction">
        /// True to save as a new transaction ignoring the existing <see cref="IDbContext.Database"/> transaction, if any; otherwise, false to save with the ongoing transaction, if any.
        /// </param>
        /// <param name="dbContext">
        /// The open database context from which to transform.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dbContext"/> is <see langword="null"/>.
        /// </exception>
        public void Save(bool asIndependentTransaction, DbContext dbContext)
        {
            var repository = new MigratorRepository(dbContext);

            // With an independent transaction, BeginMigration and FinishMigration bracket every
            // add. Otherwise the adds join the caller's ongoing transaction. If any step throws,
            // FinishMigration is not reached.
            if (asIndependentTransaction)
            {
                repository.BeginMigration();
            }

            SaveAlerts(repository);
            SaveApplicationSettings(repository);
            // Proxy options are saved to the configuration options rather than the repository, and
            // only on first run.
            SaveProxySettings();
            SaveSmartFilters(repository);
            SaveScheduledTasks(repository);
            SaveUserSettings(repository);
            SaveVersions(repository);

            if (asIndependentTransaction)
            {
                repository.FinishMigration();
            }
        }

        /// <summary>
        /// Converts older stored information into the format used by the current version.
        /// </summary>
        /// <param name="username">
        /// The user that owns the information to migrate.
        /// </param>
        public void Transform(string username)
        {
            // Filters must be transformed before scheduled tasks, because TransformScheduledTasks
            // reads the rename map that TransformSmartFilters fills.
            TransformAlerts();
            TransformApplicationSettings();
            TransformSmartFilters(username);
            TransformScheduledTasks();
            TransformUserSettings(username);
            CreateVersions();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The filter is recorded three ways: as an accessor for Save, in _migratedFilters for
        /// later equivalence checks, and in the name set for clash checks.
        /// </summary>
        private void AddConvertedFilter(SmartFilterGroup converted)
        {
            _smartFilters.Add(new SmartFilterGroupAccessor(converted));
            _migratedFilters.Add(converted);
            _convertedFilterNames.Add((converted.Name.ToUpperInvariant(), converted.Usage));
        }

        /// <summary>
        /// The name is copied unchanged and the category is fixed to Untyped. Usage is left at the
        /// new object's default, and that default is the usage every lookup in this method uses.
        /// </summary>
        private SmartFilterGroup ConvertFilter(SDTSmartFilter.SmartFilterGroup filter)
        {
            var converted = new SmartFilterGroup
            {
                Name = filter.Name,
                FilterCategory = FilterCategory.Untyped,
                FilterGroupTypes = ConvertGroupType(filter.FilterGroupTypes),
                MatchType = ConvertMatchType(filter.MatchType)
            };

            foreach (var rule in filter.Rules)
            {
                // If there is a mapping, convert to filter name.
                if (SDTSmartFilter.GroupTypes.AllComposite.HasFlag(filter.FilterGroupTypes) && _smartFilterMapping.ContainsKey((rule.NestedFilterName.ToUpperInvariant(), converted.Usage)))
                {
                    rule.NestedFilterName = _smartFilterMapping[(rule.NestedFilterName.ToUpperInvariant(), converted.Usage)];
                }

                converted.Rules.Add(rule);
            }

            return converted;
        }

        /// <summary>
        /// Maps one value to one value, with WsusPublication becoming WsusSubscription. Any value
        /// not listed, such as an unlisted flag combination, becomes None.
        /// </summary>
        private static GroupTypes ConvertGroupType(SDTSmartFilter.GroupTypes filterGroupType)
        {
            switch (filterGroupType)
            {
                case SDTSmartFilter.GroupTypes.Package:
                    return GroupTypes.Package;
                case SDTSmartFilter.GroupTypes.PackageComposite:
                    return GroupTypes.PackageComposite;
                case SDTSmartFilter.GroupTypes.WsusComposite:
                    return GroupTypes.WsusComposite;
                case SDTSmartFilter.GroupTypes.WsusPublication:
                    return GroupTypes.WsusSubscription;
                case SDTSmartFilter.GroupTypes.All:
                    return GroupTypes.All;
                case SDTSmartFilter.GroupTypes.AllComposite:
                    return GroupTypes.AllComposite;
                case SDTSmartFilter.GroupTypes.AllPackage:
                    return GroupTypes.AllPackage;
                case SDTSmartFilter.GroupTypes.AllWsus:
                    return GroupTypes.AllWsus;
                default:
                    return GroupTypes.None;
            }
        }

        /// <summary>
        /// Any match style other than Any or All becomes None.
        /// </summary>
        private static MatchStyle ConvertMatchType(SDTSmartFilter.MatchStyle filterMatchType)
        {
            switch (filterMatchType)
            {
                case SDTSmartFilter.MatchStyle.Any:
                    return MatchStyle.Any;

                case SDTSmartFilter.MatchStyle.All:
                    return MatchStyle.All;

                default:
                    return MatchStyle.None;
            }
        }

        private void CreateVersions()
        {
            // Versions are built on every run, but SaveVersions writes them only on first run.
            _versions.AddRange(MigrationUtilities.BuildVersions());
        }

        /// <summary>
        /// Called when the converted name and usage already exist among the converted or loaded
        /// names. It looks for the first migrated filter with the same name, ignoring case and
        /// usage.
        /// </summary>
        private void DeconflictFilter(SmartFilterGroup converted, SDTSmartFilter.SmartFilterGroup filter, string username)
        {
            foreach (var existingFilter in _migratedFilters)
            {
                if (existingFilter.Name.Equals(converted.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Check to see if the one we have is mostly the same. In that case we don't need to touch it at all.
                    if (MigrationUtilities.SmartFiltersEquivalent(existingFilter, converted))
                    {
                        return;
                    }

                    // For example, filter "Updates" from user "u1" on computer "PC1" becomes
                    // "Updates u1 <PrivateConverted text> PC1".
                    converted.Name = string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {3}", converted.Name, username, Res.PrivateConverted, EnvironmentExtensions.GetComputerName(ComputerNameFormat.NetBIOS));
                    var origName = converted.Name;

                    // If the suffixed name is also taken, a new GUID is appended to that suffixed
                    // name, not to the previous attempt, until an unused name appears.
                    while (_convertedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage))
                           || _loadedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)))
                    {
                        converted.Name = string.Format(CultureInfo.CurrentCulture, "{0} {1}", origName, Guid.NewGuid());
                    }

                    // Only the first same-named filter is considered. If none matches, the filter
                    // is added under its original name.
                    break;
                }
            }

            AddConvertedFilter(converted);
            // Maps the old upper-cased name to the final name. ConvertFilter uses this for later
            // composite rules and TransformScheduledTasks uses it for job filters. If the same old
            // name and usage come through this path twice, the later rename replaces the earlier.
            _smartFilterMapping[(filter.Name.ToUpperInvariant(), converted.Usage)] = converted.Name;
        }

        /// <summary>
        /// Stores fixed English names instead of localized text. An unknown value gives an empty
        /// string.
        /// </summary>
        private static string LanguageDisplayOptionToUnlocalizedString(LanguageDisplayOption option)
        {
            switch (option)
            {
                case LanguageDisplayOption.All:
                    return "All";

                case LanguageDisplayOption.BasedOnSup:
                    return "BasedOnSup";

                case LanguageDisplayOption.Unspecified:
                    return "Unspecified";

                case LanguageDisplayOption.UserSpecified:
                    return "UserSpecified";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Stores fixed English names instead of localized text. An unknown value gives an empty
        /// string.
        /// </summary>
        private static string RevisionToUnlocalizedString(RevisionsOption option)
        {
            switch (option)
            {
                case RevisionsOption.Ignore:
                    return "Ignore";

                case RevisionsOption.Prompt:
                    return "Prompt";

                case RevisionsOption.Update:
                    return "Update";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Every alert accessor is added, then every subscription accessor.
        /// </summary>
        private void SaveAlerts(MigratorRepository repository)
        {
            foreach (var alert in _alerts)
            {
                repository.AddItem(alert);
            }

            foreach (var subscriber in _subscribers)
            {
                repository.AddItem(subscriber);
            }
        }

        private void SaveApplicationSettings(MigratorRepository repository)
        {
            foreach (var applicationSetting in _applicationSettings)
            {
                repository.AddItem(applicationSetting);
            }
        }

        private void SaveProxySettings()
        {
	        if (_firstRun)
	        {
		        _configurationOptions.Save();
            }
        }

        private void SaveScheduledTasks(MigratorRepository repository)
        {
            foreach (var scheduledTask in _scheduledTasks)
            {
                repository.AddItem(scheduledTask);
            }
        }

        private void SaveSmartFilters(MigratorRepository repository)
        {
            foreach (var filter in _smartFilters)
            {
                repository.AddItem(filter);
            }
        }

        private void SaveUserSettings(MigratorRepository repository)
        {
            foreach (var setting in _userSettings)
            {
                repository.AddItem(setting);
            }
        }

        private void SaveVersions(MigratorRepository repository)
        {
            // Versions are written only on first run, although CreateVersions builds them every
            // time.
            if (!_firstRun)
            {
                return;
            }

            foreach (var version in _versions)
            {
                repository.AddItem(version);
            }
        }

        private void TransformAlerts()
        {
            if (!_firstRun)
            {
                return;
            }

            // Starts from the default alert set, so the defaults decide which alerts exist. An old
            // alert whose Id is not among them is dropped, and a default with no matching old
            // alert keeps its default state.
            var defaultAlertsFrom34047 = MigrationUtilities.CreateAlerts();

            foreach (var a34047 in defaultAlertsFrom34047)
            {
                foreach (var alert in _alertsController.Alerts)
                {
                    // Every loaded alert with the same Id is applied, so if several match, later
                    // ones overwrite the fields and their subscriptions accumulate.
                    if (a34047.Id != alert.Id)
                    {
                        continue;
                    }

                    a34047.IsActive = alert.IsActive;
                    a34047.IsEnabled = alert.IsEnabled;
                    a34047.Severity = alert.Severity;
                    a34047.TriggeredAt = alert.TriggeredAt;

                    // A SQL datetime cannot hold a value earlier than SqlDateTime.MinValue, such
                    // as DateTime.MinValue, so earlier timestamps are raised to that minimum.
                    if (a34047.TriggeredAt < SqlDateTime.MinValue.Value)
                    {
                        a34047.TriggeredAt = SqlDateTime.MinValue.Value;
                    }

                    a34047.TriggeredByMachine = alert.TriggeredByMachine;
                    a34047.TriggeredByUser = alert.TriggeredByUser;

                    foreach (string subscription in alert.Subscriptions)
                    {
                        a34047.Subscribers.Add(subscription);
                    }
                }

                _alerts.Add(new AlertsAccessor(a34047));

                foreach (string subscriber in a34047.Subscribers)
                {
                    // Each subscriber becomes its own row, keyed by the alert Id and the adjusted
                    // trigger time.
                    _subscribers.Add(new AlertSubscriptionAccessor(a34047.Id, a34047.TriggeredAt, subscriber));
                }
            }
        }

        private void TransformApplicationSettings()
        {
            if (!_firstRun)
            {
                return;
            }

            // Blank optional strings are skipped rather than stored, and values are written as
            // invariant-culture strings.
            if (!string.IsNullOrWhiteSpace(_oldSettings.ActivationKey))
            {
                _applicationSettings.Add(new ApplicationSettingsAccessor("ActivationKey", _oldSettings.ActivationKey));
            }

            _applicationSettings.Add(new ApplicationSettingsAccessor("IsSecureConnection", _oldSettings.IsSecureConnection.ToString(CultureInfo.InvariantCulture)));
            _applicationSettings.Add(new ApplicationSettingsAccessor("RevisionsPeriodicJobOption", _oldSettings.RevisionsPeriodicJobOption.ToString(CultureInfo.InvariantCulture)));
            _applicationSettings.Add(new ApplicationSettingsAccessor("RunDisconnected", _oldSettings.RunDisconnected.ToString(CultureInfo.InvariantCulture)));

            if (!string.IsNullOrWhiteSpace(_oldSettings.TimestampServer))
            {
                _applicationSettings.Add(new ApplicationSettingsAccessor("TimestampServer", _oldSettings.TimestampServer));
            }

            // The port is written only together with a non-blank server name.
            if (!string.IsNullOrWhiteSpace(_oldSettings.WsusServerName))
            {
                _applicationSettings.Add(new ApplicationSettingsAccessor("WsusServerName", _oldSettings.WsusServerName));
                _applicationSettings.Add(new ApplicationSettingsAccessor("WsusServerPort", _oldSettings.WsusServerPort.ToString(CultureInfo.InvariantCulture)));
            }

            _applicationSettings.Add(new ApplicationSettingsAccessor("CertWarningDays", _oldSettings.CertWarningDays.ToString(CultureInfo.InvariantCulture)));
            _applicationSettings.Add(new ApplicationSettingsAccessor("RevisionsUIDownloadOption", RevisionToUnlocalizedString(_oldSettings.RevisionsUIDownloadOption)));

            // Dates at or below the SQL minimum are set to that minimum. This changes _oldSettings
            // itself before the date is stored in round-trip "o" format.
            if (_oldSettings.NextCertWarningDate <= SqlDateTime.MinValue.Value)
            {
                _oldSettings.NextCertWarningDate = SqlDateTime.MinValue.Value;
            }

            _applicationSettings.Add(new ApplicationSettingsAccessor("NextCertWarningDate", _oldSettings.NextCertWarningDate.ToString("o", DateTimeFormatInfo.InvariantInfo)));
            // This value only takes effect through SaveProxySettings, which runs on first run
            // only.
            _configurationOptions.UseProxy = _oldSettings.UseProxyCredentials;
        }

        /// <summary>
        /// A filter is taken when its scope matches and all its group flags lie within the given
        /// types. For example, Package | WsusPublication picks Package and WsusPublication filters
        /// but not composites.
        /// </summary>
        private void TransformFilterByScopeAndType(SDTSmartFilter.FilterScope scope, SDTSmartFilter.GroupTypes types, string username)
        {
            foreach (var filter in _oldSmartFilters)
            {
                if (filter.Scope != scope || !types.HasFlag(filter.FilterGroupTypes))
                {
                    continue;
                }

                var converted = ConvertFilter(filter);

                // A name with no clash is added as is and gets no mapping entry. A clash goes to
                // DeconflictFilter, which may rename, drop or add the filter.
                if (!_convertedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)) && !_loadedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)))
                {
                    AddConvertedFilter(converted);
                }
                else
                {
                    DeconflictFilter(converted, filter, username);
                }
            }
        }

        private void TransformScheduledTasks()
        {
            foreach (var oldTask in _oldScheduledTasks)
            {
                // Old fields are copied one to one. Fields that the old task lacks are set to
                // false, and the task type is fixed to UpdateApplications.
                var newTask = new SccmController.Scheduler.ScheduledTask
                              {
                                  CatalogDownload = oldTask.CatalogDownload,
                                  Details = oldTask.Details,
                                  Enabled = oldTask.Enabled,
                                  MarkedForDeletion = oldTask.MarkedForDeletion,
                                  OwningConsoleMachineName = oldTask.OwningConsoleMachineName,
                                  OwningUserName = oldTask.OwningUserName,
                                  Publish = oldTask.Publish,
                                  PublishMetadataOnly = oldTask.PublishMetadataOnly,
                                  PublishRevisions = oldTask.PublishRevisions,
                                  RunAsProxyUser = oldTask.RunAsProxyUser,
                                  RunAsSameCredentialsForProxy = oldTask.RunAsSameCredentialsForProxy,
                                  RunAsUseProxy = oldTask.RunAsUseProxy,
                                  RunAsUser = oldTask.RunAsUser,
                                  RunDisconnected = oldTask.RunDisconnected,
                                  Schedule = oldTask.Schedule,
                                  SoftwareUpdateGroup = oldTask.SoftwareUpdateGroup,
                                  Synchronize = oldTask.Synchronize,
                                  TaskName = oldTask.TaskName,
                                  UserDescription = oldTask.UserDescription,
                                  AddAllSelectedToSoftwareUpdateGroup = false,
                                  Cve = false,
                                  TaskType = SccmController.AutomationScheduler.TaskType.UpdateApplications,
                                  UpdateApplications = false,
                                  UseRecommendedProductsFilter = false,
                                  UseIntune = false,
                                  UseSccm = false
                              };

                bool needsReschedule = false;

                // A filter is remapped only when shared settings are off and the filter was
                // renamed under usage Both. Renames under any other usage are not looked up here.
                if (!_oldSettings.IsSharedSettingsEnabled && !string.IsNullOrEmpty(oldTask.Filter) && _smartFilterMapping.ContainsKey((oldTask.Filter.ToUpperInvariant(), FilterUsage.Both)))
                {
                    needsReschedule = true;
                    newTask.Filter = _smartFilterMapping[(oldTask.Filter.ToUpperInvariant(), FilterUsage.Both)];
                }
                else
                {
                    newTask.Filter = oldTask.Filter;
                }

                // A renamed filter changes the task's arguments, so the task is queued for a new
                // schedule and its old entry is queued for deletion by its original name.
                if (needsReschedule)
                {
                    // The comparison is ordinal and so case-sensitive. An owner and a run-as user
                    // that differ only in case count as different users.
                    var runAsDifferentUser = !string.IsNullOrEmpty(newTask.RunAsUser) && !string.Equals(newTask.RunAsUser, newTask.OwningUserName, StringComparison.Ordinal);
                    var taskScheduleArguments = TaskScheduler.GetScheduleCreationArgumentsFromTask(newTask, runAsDifferentUser, _sccmConnection.ServerName);

                    _tasksToSchedule.Add((newTask, taskScheduleArguments));
                    _tasksToDelete.Add(oldTask.TaskName);
                }

                // Names longer than 64 characters pass through Chop(64) before the accessor is
                // built. The schedule arguments were built before this step, and the delete list
                // holds the old name.
                if (newTask.TaskName.Length > 64)
                {
                    newTask.TaskName = newTask.TaskName.Chop(64);
                }

                _scheduledTasks.Add(new Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor(newTask));
            }
        }

        /// <summary>
        /// Shared filters of all types go first, on first run with shared settings only, so private
        /// filters that clash with them are the ones renamed.
        /// </summary>
        private void TransformSmartFilters(string username)
        {
            if (_firstRun && _oldSettings.IsSharedSettingsEnabled)
            {
                TransformFilterByScopeAndType(SDTSmartFilter.FilterScope.Shared, SDTSmartFilter.GroupTypes.All, username);
            }

            // Private simple filters come before private composites, so ConvertFilter can rewrite
            // composite rules that refer to renamed simple filters.
            TransformFilterByScopeAndType(SDTSmartFilter.FilterScope.Private, SDTSmartFilter.GroupTypes.Package | SDTSmartFilter.GroupTypes.WsusPublication, username);
            TransformFilterByScopeAndType(SDTSmartFilter.FilterScope.Private, SDTSmartFilter.GroupTypes.AllComposite, username);
        }

        private void TransformUserSettings(string username)
        {
            if (!_userSettingsAlreadyMigrated)
            {
                _userSettings.Add(new UserSettingsAccessor("CopyAllDownloadsToLocalSource", _oldSettings.CopyAllDownloadsToLocalSource.ToString(CultureInfo.InvariantCulture), username));
                _userSettings.Add(new UserSettingsAccessor("LanguageOptionForDisplay", LanguageDisplayOptionToUnlocalizedString(_oldSettings.LanguageDisplayOption), username));
                _userSettings.Add(new UserSettingsAccessor("LatestUpdateVersionSuppressed", "0.0.0.0", username));
                _userSettings.Add(new UserSettingsAccessor("LocalSourceFolder", _oldSettings.LocalSourceFolder, username));
                _userSettings.Add(new UserSettingsAccessor("SuppressedEndOfLifeMessageIds", string.Empty, username));
                _userSettings.Add(new UserSettingsAccessor("UseLocalSourceFolder", _oldSettings.UseLocalSourceFolder.ToString(CultureInfo.InvariantCulture), username));
                _userSettings.Add(new UserSettingsAccessor("UserSpecifiedLanguages", _oldSettings.UserSpecifiedLanguages.ToString(), username));
            }
        }

        #endregion
    }
}
