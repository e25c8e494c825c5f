/*
 * Carries one user's scheduled tasks, smart filters, alerts, templates and settings from the older
 * stored format into database accessor rows. Calls must go in order: LoadAsync fills the "old"
 * lists and `_oldSettings`. Transform builds a Transforms34087 that is handed every list, old and
 * new, by reference. Save then writes whatever the output lists hold through one
 * MigratorRepository. FindTasksToDelete and FindTasksToSchedule return lists that are also handed
 * to that transformer; PerformTaskDelete and PerformTaskSchedule act on the Windows task
 * scheduler. `_firstRun` decides whether alerts, shared templates and shared smart filters are
 * loaded, and whether proxy settings and versions are saved.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Core.Win32;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.Alerts;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.DataMigrationTool.SmartFilter;
using SYVIRIO.UserControls;
using FilterUsage = SYVIRIO.Controllers.SmartFilter.FilterUsage;
using GroupTypes = SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes;
using AlertsAccessor = SYVIRIO.Controllers.DatabaseSchema.Accessors.AlertsAccessor;


namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
  public sealed class Migrator34087 : IMigrator
  {
    /// <summary>
    /// The alerts controller is built once here, so the instance loaded in LoadAsync is the same
    /// one later handed to the transformer.
    /// </summary>
    public Migrator34087(bool firstRun, ISccmConnection sccmConnection)
    {
      _firstRun = firstRun;
      _sccmConnection = sccmConnection;
      _alertsController = new AlertsController(sccmConnection);
    }


    /// <summary>
    /// Returns the backing list itself rather than a copy; it stays empty until Transform has
    /// passed it to the transformer.
    /// </summary>
    public IReadOnlyList<string> FindTasksToDelete()
    {
      return _tasksToDelete;
    }


    public IReadOnlyList<(SYVIRIO.Controllers.Scheduler.ScheduledTask scheduledTask, string name)> FindTasksToSchedule()
    {
      return _tasksToSchedule;
    }


    /// <summary>
    /// Runs synchronously and returns an already-completed task. The order matters: `_oldSettings`
    /// must be loaded before LoadSmartFilters and the ScheduledTaskController are used, because
    /// both read it.
    /// </summary>
    public Task LoadAsync(string upnUsername, string samUsername, DatabaseConnectionSettings connectionSettings, CancellationToken cancellationToken)
    {
      Argument.NotNull(connectionSettings, nameof(connectionSettings));

      var (configPath, storagePath) = MigrationUtilities.GetConfigAndStoragePaths(upnUsername);

      // A null or empty SAM name falls back to the current process user's SAM account name.
      if (string.IsNullOrEmpty(samUsername))
        samUsername = EnvironmentExtensions.GetUserName(UserNameFormat.SamAccountName);

      // Rejects names that do not parse, or that parse into another format such as a UPN, so the
      // scheduled task loader only ever receives a SAM-format account.
      if (!WindowsAccount.TryParse(samUsername, out var account) || account.Format != AccountFormat.SamAccountName)
        throw new ArgumentException(Resources.AccountMustBeSAM, nameof(samUsername));

      _oldSettings = SettingsData.Load(_firstRun, configPath);

      // Checked against the target database; the flag is only passed on to the transformer.
      _userSettingsAlreadyMigrated = MigrationUtilities.HasUserMigratedSettings(upnUsername, connectionSettings.ConnectionString);

      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.Load.UserSettingsAlreadyMigrated: {0}", _userSettingsAlreadyMigrated.ToYesNo())));
      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.Load.SharedSettingsEnabled: {0}", _oldSettings.IsSharedSettingsEnabled.ToYesNo())));

      LoadSmartFilters(storagePath, connectionSettings);

      _scheduledTaskController = new ScheduledTaskController(_oldSettings);

      _scheduledTaskController.LoadTasks(_firstRun, samUsername, connectionSettings);

      // Copies the loaded tasks into the list the transformer receives; calling LoadAsync again
      // would append them a second time.
      _oldScheduledTasks.AddRange(_scheduledTaskController.ScheduledTasks);

      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.Load.CountOfScheduledTasks: {0}", _oldScheduledTasks.Count)));

      // On later runs the alerts controller and the template lists stay unloaded, so the
      // transformer sees them empty.
      if (_firstRun)
      {
        _alertsController.Load(_oldSettings.IsSharedSettingsEnabled);

        LoadTemplates();
      }

      return Task.CompletedTask;
    }


    public void PerformTaskDelete(string taskName)
    {
      MSTaskSchedulerTasks.DeleteTaskByName(taskName);
    }


    /// <summary>
    /// All three arguments must be non-null. ScheduleDescription reads Schedule.IntervalSummary, so
    /// the task's Schedule must also be set.
    /// </summary>
    public void PerformTaskSchedule(SYVIRIO.Controllers.Scheduler.ScheduledTask scheduledTask, Credential credential, string arguments)
    {
      Argument.NotNull(scheduledTask, nameof(scheduledTask));
      Argument.NotNull(credential, nameof(credential));
      Argument.NotNull(arguments, nameof(arguments));

      SYVIRIO.Controllers.Scheduler.TaskScheduler.ScheduleTask(scheduledTask.Schedule, credential, scheduledTask.ScheduleDescription, arguments, scheduledTask.TaskName);
    }


    /// <summary>
    /// With asIndependentTransaction the writes are bracketed by BeginMigration and
    /// FinishMigration; otherwise the caller's dbContext governs when they are committed. If any
    /// step throws, FinishMigration is not reached.
    /// </summary>
    public void Save(bool asIndependentTransaction, DbContext dbContext)
    {
      var repository = new MigratorRepository(dbContext);

      if (asIndependentTransaction)
        repository.BeginMigration();

      SaveAlerts(repository);

      SaveApplicationSettings(repository);

      // Proxy settings go through ConfigurationOptions rather than the repository.
      SaveProxySettings();

      SaveSmartFilters(repository);

      SaveScheduledTasks(repository);

      SaveTemplates(repository);

      SaveUserSettings(repository);

      SaveVersions(repository);

      if (asIndependentTransaction)
        repository.FinishMigration();
    }


    /// <summary>
    /// Must follow LoadAsync, because the transformer is built from the loaded lists. A fresh
    /// transformer is made on every call, while `_versions` is appended to each time.
    /// </summary>
    public void Transform(string username)
    {
      MakeTransformer();

      _transformer.Transform(username);

      CreateVersions();
    }


    private void CreateVersions()
    {
      _versions.AddRange(MigrationUtilities.BuildVersions());
    }


    /// <summary>
    /// `settingsPath` receives the storage path from LoadAsync. On later runs, filters already in
    /// the database are loaded first so their names can be recorded. On the first run with shared
    /// settings enabled, shared filters come first. Private filters from disk are always appended
    /// last.
    /// </summary>
    private void LoadSmartFilters(string settingsPath, DatabaseConnectionSettings connectionSettings)
    {
      if (!_firstRun)
        _migratedFilters.AddRange(MigrationUtilities.LoadMigratedSmartFilters(connectionSettings.ConnectionString));

      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.LoadSmartFilters.FirstRun: {0}", _firstRun.ToYesNo())));
      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.LoadSmartFilters.CountOfExistingMigratedFilters: {0}", _migratedFilters.Count)));

      // Names are upper-cased with the invariant culture and paired with their usage. For example,
      // "Critical" with usage U becomes ("CRITICAL", U), so names differing only in case collide,
      // but equal names with different usages do not.
      foreach (var migratedFilter in _migratedFilters)
        _loadedFilterNames.Add((migratedFilter.Name.ToUpperInvariant(), migratedFilter.Usage));

      // `_migratedFilters` is only filled when not on the first run, and shared filters are only
      // read on the first run, so at most one of the two sources contributes.
      if (_firstRun && _oldSettings.IsSharedSettingsEnabled)
      {
        using (var repository = new SharedSmartFiltersRepository())
        {
          foreach (var smartFilterAccessor in repository.LoadSmartFilters())
            _oldSmartFilters.Add(AccessorUtilities.Deserialize<SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup>(smartFilterAccessor.SmartFilterGroupSerialized));
        }

        StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.LoadSmartFilters.CountOfSharedSmartFilters: {0}", _oldSmartFilters.Count)));
      }

      var oldFilters = SmartFilterLoader.Load(GroupTypes.All, false, settingsPath, _sccmConnection);

      StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Migrator, string.Format(CultureInfo.InvariantCulture, "dmt.Migrator34087.LoadSmartFilters.CountOfPrivateSmartFilters: {0}", oldFilters.Count)));

      _oldSmartFilters.AddRange(oldFilters);
    }


    /// <summary>
    /// Runs only on the first run, and only when shared settings are enabled. Custom templates are
    /// deserialized first; then each assignment becomes a (Id, TemplateId) pair.
    /// </summary>
    private void LoadTemplates()
    {
      if (!_oldSettings.IsSharedSettingsEnabled)
        return;

      using (var repository = new SharedCustomTemplatesRepository())
      {
        foreach (var customTemplateAccessor in repository.LoadCustomTemplates())
          _oldTemplates.Add(AccessorUtilities.Deserialize<SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate>(customTemplateAccessor.CustomTemplateSerialized));
      }

      using (var repository = new SharedTemplateAssignmentsRepository())
      {
        foreach (var templateAssignmentAccessor in repository.LoadTemplateAssignments())
          _oldTemplateAssociations.Add(new TemplateAssignment(templateAssignmentAccessor.Id, templateAssignmentAccessor.TemplateId));
      }
    }


    /// <summary>
    /// Every list is passed by reference, so anything the transformer adds lands in the same lists
    /// that Save and the Find methods read.
    /// </summary>
    private void MakeTransformer()
    {
      _transformer = new Transforms34087(_firstRun,
                                         _sccmConnection.ServerName,
                                         _alertsController,
                                         _alerts,
                                         _applicationSettings,
                                         _configurationOptions,
                                         _loadedFilterNames,
                                         _migratedFilters,
                                         _oldScheduledTasks,
                                         _oldSettings,
                                         _oldSmartFilters,
                                         _oldTemplateAssociations,
                                         _oldTemplates,
                                         _scheduledTasks,
                                         _smartFilters,
                                         _subscribers,
                                         _tasksToDelete,
                                         _tasksToSchedule,
                                         _templateAssociations,
                                         _updateTemplates,
                                         _userSettings,
                                         _userSettingsAlreadyMigrated);
    }


    /// <summary>
    /// Alerts are added before subscribers within the same repository.
    /// </summary>
    private void SaveAlerts(MigratorRepository repository)
    {
      foreach (var alert in _alerts)
        repository.AddItem(alert);

      foreach (var subscriber in _subscribers)
        repository.AddItem(subscriber);
    }


    private void SaveApplicationSettings(MigratorRepository repository)
    {
      foreach (var applicationSetting in _applicationSettings)
        repository.AddItem(applicationSetting);
    }


    private void SaveProxySettings()
    {
      if (_firstRun)
        _configurationOptions.Save();
    }


    private void SaveScheduledTasks(MigratorRepository repository)
    {
      foreach (var scheduledTask in _scheduledTasks)
        repository.AddItem(scheduledTask);
    }


    private void SaveSmartFilters(MigratorRepository repository)
    {
      foreach (var smartFilter in _smartFilters)
        repository.AddItem(smartFilter);
    }


    /// <summary>
    /// Templates are added before their associations.
    /// </summary>
    private void SaveTemplates(MigratorRepository repository)
    {
      foreach (var updateTemplate in _updateTemplates)
        repository.AddItem(updateTemplate);

      foreach (var templateAssociation in _templateAssociations)
        repository.AddItem(templateAssociation);
    }


    private void SaveUserSettings(MigratorRepository repository)
    {
      foreach (var userSettings in _userSettings)
        repository.AddItem(userSettings);
    }


    private void SaveVersions(MigratorRepository repository)
    {
      //
      // Only save the migrator version the first time.
      //

      if (!_firstRun)
        return;

      foreach (var version in _versions)
        repository.AddItem(version);
    }


    /// <summary>
    /// Created in the constructor from the SCCM connection; loaded only on the first run.
    /// </summary>
    private readonly AlertsController _alertsController;

    private readonly List<AlertsAccessor> _alerts = new List<AlertsAccessor>();

    private readonly List<ApplicationSettingsAccessor> _applicationSettings = new List<ApplicationSettingsAccessor>();

    /// <summary>
    /// Upper-cased names and usages of filters already migrated; empty on the first run.
    /// </summary>
    private readonly HashSet<(string, FilterUsage)> _loadedFilterNames = new HashSet<(string, FilterUsage)>();

    private readonly List<SYVIRIO.Controllers.SmartFilter.SmartFilterGroup> _migratedFilters = new List<SYVIRIO.Controllers.SmartFilter.SmartFilterGroup>();

    /// <summary>
    /// Legacy tasks as loaded by the ScheduledTaskController; they are input for the transformer,
    /// not saved directly.
    /// </summary>
    private readonly List<ScheduledTask> _oldScheduledTasks = new List<ScheduledTask>();

    private readonly List<SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup> _oldSmartFilters = new List<SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup>();

    private readonly List<TemplateAssignment> _oldTemplateAssociations = new List<TemplateAssignment>();

    private readonly List<SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate> _oldTemplates = new List<SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate>();

    /// <summary>
    /// Handed to the transformer and written only on the first run, by SaveProxySettings.
    /// </summary>
    private readonly ConfigurationOptions _configurationOptions = new ConfigurationOptions();

    private readonly bool _firstRun;

    private readonly ISccmConnection _sccmConnection;

    private readonly List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor> _scheduledTasks = new List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor>();

    private readonly List<SmartFilterGroupAccessor> _smartFilters = new List<SmartFilterGroupAccessor>();

    private readonly List<AlertSubscriptionAccessor> _subscribers = new List<AlertSubscriptionAccessor>();

    /// <summary>
    /// Backing list for FindTasksToDelete.
    /// </summary>
    private readonly List<string> _tasksToDelete = new List<string>();

    /// <summary>
    /// Backing list for FindTasksToSchedule, paired with a name string.
    /// </summary>
    private readonly List<(SYVIRIO.Controllers.Scheduler.ScheduledTask, string)> _tasksToSchedule = new List<(SYVIRIO.Controllers.Scheduler.ScheduledTask, string)>();

    private readonly List<TemplateAssociationAccessor> _templateAssociations = new List<TemplateAssociationAccessor>();

    private readonly List<UpdateTemplateAccessor> _updateTemplates = new List<UpdateTemplateAccessor>();

    private readonly List<UserSettingsAccessor> _userSettings = new List<UserSettingsAccessor>();

    /// <summary>
    /// Filled by Transform through MigrationUtilities.BuildVersions; SaveVersions writes it only on
    /// the first run.
    /// </summary>
    private readonly List<VersionAccessor> _versions = new List<VersionAccessor>();


    /// <summary>
    /// Null until LoadAsync runs; Transform called earlier would hand null to the transformer.
    /// </summary>
    private SettingsData _oldSettings;

    private ScheduledTaskController _scheduledTaskController;

    /// <summary>
    /// Replaced on each Transform call.
    /// </summary>
    private Transforms34087 _transformer;

    private bool _userSettingsAlreadyMigrated;
  }
}
