/*
 * Converts alerts, settings, smart filters, scheduled tasks and update templates read from an
 * older build into the newer controller types, and appends accessor objects for them to lists the
 * caller owns. The constructor keeps references to those lists, so the caller reads the results
 * from them after Transform returns. Transform runs the steps in a fixed order. Smart filters go
 * before scheduled tasks because tasks look up renamed filter names in _smartFilterMapping, which
 * filter conversion fills. Alerts, application settings and templates are written only when
 * _firstRun is set, and user settings only when _userSettingsAlreadyMigrated is false. Scheduled
 * tasks and private filters are converted on every call.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using MELRERO.Core;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.UpdateTemplate;
using SYVIRIO.DataMigrationTool.Alerts;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    public sealed class Transforms34087
    {
        private readonly List<global::SYVIRIO.Controllers.DatabaseSchema.Accessors.AlertsAccessor> _alerts;
        private readonly global::SYVIRIO.DataMigrationTool.Alerts.AlertsController _alertsController;
        private readonly List<ApplicationSettingsAccessor> _applicationSettings;
        private readonly ConfigurationOptions _configurationOptions;
        /// <summary>
        /// When false, TransformAlerts, TransformApplicationSettings and TransformTemplates add
        /// nothing, and shared filters are converted whatever the old shared settings flag says.
        /// </summary>
        private readonly bool _firstRun;
        /// <summary>
        /// Upper-cased name and usage pairs that are already taken before this run; converted
        /// filters are never added under one of these without going through DeconflictFilter.
        /// </summary>
        private readonly HashSet<(string Name, global::SYVIRIO.Controllers.SmartFilter.FilterUsage Usage)> _loadedFilterNames;
        /// <summary>
        /// Upper-cased name and usage of each filter added during this run, so name clash tests
        /// ignore letter case.
        /// </summary>
        private readonly HashSet<(string Name, global::SYVIRIO.Controllers.SmartFilter.FilterUsage Usage)> _convertedFilterNames = new HashSet<(string, SYVIRIO.Controllers.SmartFilter.FilterUsage)>();
        private readonly List<global::SYVIRIO.Controllers.SmartFilter.SmartFilterGroup> _migratedFilters;
        private readonly List<ScheduledTask> _oldScheduledTasks;
        /// <summary>
        /// Read by most steps; TransformApplicationSettings also changes its NextCertWarningDate.
        /// </summary>
        private readonly SettingsData _oldSettings;
        private readonly List<global::SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup> _oldSmartFilters;
        /// <summary>
        /// Maps an old filter's upper-cased name and usage to the name it was stored under.
        /// DeconflictFilter fills it; ConvertFilter reads it for nested rules and
        /// TransformScheduledTasks reads it for task filters.
        /// </summary>
        private readonly Dictionary<(string Name, global::SYVIRIO.Controllers.SmartFilter.FilterUsage Usage), string> _smartFilterMapping = new Dictionary<(string, SYVIRIO.Controllers.SmartFilter.FilterUsage), string>();
        private readonly List<TemplateAssignment> _oldTemplateAssociations;
        private readonly List<SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate> _oldTemplates;
        private readonly string _sccmServerName;
        private readonly List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor> _scheduledTasks;
        private readonly List<SmartFilterGroupAccessor> _smartFilters;
        private readonly List<AlertSubscriptionAccessor> _subscribers;
        /// <summary>
        /// Names of old tasks to remove, added by TransformScheduledTasks when a task's filter name
        /// is remapped.
        /// </summary>
        private readonly List<string> _tasksToDelete;
        /// <summary>
        /// Each new task paired with the scheduler argument string built for it, queued together
        /// with the matching entry in _tasksToDelete.
        /// </summary>
        private readonly List<(global::SYVIRIO.Controllers.Scheduler.ScheduledTask scheduledTask, string argumentsString)> _tasksToSchedule;
        private readonly List<TemplateAssociationAccessor> _templateAssociations;
        private readonly List<UpdateTemplateAccessor> _updateTemplates;
        private readonly List<UserSettingsAccessor> _userSettings;
        /// <summary>
        /// When true, TransformUserSettings adds nothing.
        /// </summary>
        private readonly bool _userSettingsAlreadyMigrated;

        /// <summary>
        /// Only stores the arguments; the lists are held by reference, so every Add in the steps
        /// below lands in the caller's collections.
        /// </summary>
        internal Transforms34087(
            bool firstRun,
            string sccmServerName,
            global::SYVIRIO.DataMigrationTool.Alerts.AlertsController alertsController,
            List<global::SYVIRIO.Controllers.DatabaseSchema.Accessors.AlertsAccessor> alerts,
            List<ApplicationSettingsAccessor> applicationSettings,
            ConfigurationOptions configurationOptions,
            HashSet<(string Name, global::SYVIRIO.Controllers.SmartFilter.FilterUsage Usage)> loadedFilterNames,
            List<global::SYVIRIO.Controllers.SmartFilter.SmartFilterGroup> migratedFilters,
            List<ScheduledTask> oldScheduledTasks,
            SettingsData oldSettings,
            List<global::SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup> oldSmartFilters,
            List<TemplateAssignment> oldTemplateAssociations,
            List<SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate> oldTemplates,
            List<Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor> scheduledTasks,
            List<SmartFilterGroupAccessor> smartFilters,
            List<AlertSubscriptionAccessor> subscribers,
            List<string> tasksToDelete,
            List<(global::SYVIRIO.Controllers.Scheduler.ScheduledTask scheduledTask, string argumentsString)> tasksToSchedule,
            List<TemplateAssociationAccessor> templateAssociations,
            List<UpdateTemplateAccessor> updateTemplates,
            List<UserSettingsAccessor> userSettings,
            bool userSettingsAlreadyMigrated)
        {
            _firstRun = firstRun;
            _sccmServerName = sccmServerName;
            _alertsController = alertsController;
            _alerts = alerts;
            _applicationSettings = applicationSettings;
            _configurationOptions = configurationOptions;
            _loadedFilterNames = loadedFilterNames;
            _migratedFilters = migratedFilters;
            _oldScheduledTasks = oldScheduledTasks;
            _oldSettings = oldSettings;
            _oldSmartFilters = oldSmartFilters;
            _oldTemplateAssociations = oldTemplateAssociations;
            _oldTemplates = oldTemplates;
            _scheduledTasks = scheduledTasks;
            _smartFilters = smartFilters;
            _subscribers = subscribers;
            _tasksToDelete = tasksToDelete;
            _tasksToSchedule = tasksToSchedule;
            _templateAssociations = templateAssociations;
            _updateTemplates = updateTemplates;
            _userSettings = userSettings;
            _userSettingsAlreadyMigrated = userSettingsAlreadyMigrated;
        }

        /// <summary>
        /// username appears in the names of renamed filters and is the owner of every user settings
        /// row.
        /// </summary>
        internal void Transform(string username)
        {
            TransformAlerts();
            TransformApplicationSettings();
            TransformSmartFilters(username);
            TransformScheduledTasks();
            TransformTemplates();
            TransformUserSettings(username);
        }

        /// <summary>
        /// Builds a Report-category copy with mapped group and match types. Rules are not cloned:
        /// each old rule object is edited in place and then added to the new filter, so the old
        /// filter sees the same edits.
        /// </summary>
        private SmartFilterGroup ConvertFilter(global::SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup filter)
        {
            var converted = new SmartFilterGroup();
            converted.Name = filter.Name;
            converted.FilterCategory = FilterCategory.Report;
            converted.FilterGroupTypes = ConvertGroupType(filter.FilterGroupTypes);
            converted.MatchType = ConvertMatchType(filter.MatchType);

            foreach (var rule in filter.Rules)
            {
                // The nested name is swapped only for filters whose group type bits all lie inside
                // AllComposite, and only when a rename was recorded for it; the lookup upper-cases
                // the name to match the mapping keys. Nested filters therefore need to be
                // converted before the composites that use them.
                if (global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.AllComposite.HasFlag(filter.FilterGroupTypes) &&
                    _smartFilterMapping.ContainsKey((rule.NestedFilterName.ToUpperInvariant(), converted.Usage)))
                {
                    // ReSharper disable once StringLiteralTypo
                    rule.NestedFilterName = _smartFilterMapping[(rule.NestedFilterName.ToUpperInvariant(), converted.Usage)];
                }

                // The comparison ignores case, so a field written as customtemplate is renamed as
                // well.
                if (string.Equals(rule.Field, "CustomTemplate", StringComparison.OrdinalIgnoreCase))
                {
                    rule.Field = "UpdateTemplate";
                }

                converted.Rules.Add(rule);
            }

            return converted;
        }

        /// <summary>
        /// Maps each single old group type to its new counterpart; for example, Package becomes
        /// Installer and WsusPublication becomes Software. Any value not listed, including a
        /// combination of several flags, yields GroupTypes.None.
        /// </summary>
        private static GroupTypes ConvertGroupType(global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes filterGroupType)
        {
            switch (filterGroupType)
            {
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.Package:
                    return GroupTypes.Installer;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.PackageComposite:
                    return GroupTypes.InstallerComposite;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.WsusComposite:
                    return GroupTypes.SatelliteComposite;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.WsusPublication:
                    return GroupTypes.Software;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.All:
                    return GroupTypes.All;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.AllComposite:
                    return GroupTypes.Composite;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.AllPackage:
                    return GroupTypes.InstallerBase;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.AllWsus:
                    return GroupTypes.SoftwareBase;
                default:
                    return GroupTypes.None;
            }
        }

        /// <summary>
        /// Only Any and All carry over; every other old match style becomes BuiltIn.
        /// </summary>
        private static MatchStyle ConvertMatchType(global::SYVIRIO.DataMigrationTool.SmartFilter.MatchStyle filterMatchType)
        {
            switch (filterMatchType)
            {
                case global::SYVIRIO.DataMigrationTool.SmartFilter.MatchStyle.Any:
                    return MatchStyle.Any;
                case global::SYVIRIO.DataMigrationTool.SmartFilter.MatchStyle.All:
                    return MatchStyle.All;
                default:
                    return MatchStyle.BuiltIn;
            }
        }

        /// <summary>
        /// Writes fixed names so the stored text does not depend on the current culture; an unknown
        /// option is stored as an empty string.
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
        /// Same scheme as the language option: a fixed name for each known value and an empty
        /// string for anything else.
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
        /// Each added filter is recorded in three places: the accessor list for storage,
        /// _migratedFilters for later equivalence checks, and _convertedFilterNames for the
        /// case-insensitive clash test.
        /// </summary>
        private void AddConvertedFilter(SmartFilterGroup converted)
        {
            _smartFilters.Add(new SmartFilterGroupAccessor(converted));
            _migratedFilters.Add(converted);
            _convertedFilterNames.Add((converted.Name.ToUpperInvariant(), converted.Usage));
        }

        /// <summary>
        /// Called when the converted name clashes with a taken name. Only the first filter in
        /// _migratedFilters with the same name, ignoring case, is compared. If that filter is
        /// equivalent, the new one is not added and no mapping is recorded, so references to it
        /// keep the old name.
        /// </summary>
        private void DeconflictFilter(SmartFilterGroup converted, global::SYVIRIO.DataMigrationTool.SmartFilter.SmartFilterGroup filter, string username)
        {
            foreach (var migratedFilter in _migratedFilters)
            {
                if (!migratedFilter.Name.Equals(converted.Name, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Check if the filter migration is identical and no need to create a new one
                if (MigrationUtilities.SmartFiltersEquivalent(migratedFilter, converted))
                {
                    return;
                }

                // Example: filter "Patches" converted for user "user1" on computer "PC01" becomes
                // "Patches user1", then the PrivateConverted resource text, then "PC01", all
                // joined by spaces.
                converted.Name = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0} {1} {2} {3}",
                    converted.Name,
                    username,
                    Resources.PrivateConverted,
                    EnvironmentExtensions.GetComputerName(ComputerNameFormat.JustName));
                // oldName keeps the first renamed form, so each retry appends one fresh GUID to it
                // instead of stacking GUIDs; the loop ends once the name is free in both name
                // sets.
                var oldName = converted.Name;
                while (_convertedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)) ||
                       _loadedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)))
                {
                    converted.Name = string.Format(CultureInfo.CurrentCulture, "{0} {1}", oldName, Guid.NewGuid());
                }
                // Stops after the first same-named migrated filter; later matches are not
                // examined.
                break;
            }

            // Reached after a rename, or when no migrated filter shares the name; in the second
            // case the filter keeps its converted name.
            AddConvertedFilter(converted);
            // If the same old name and usage is renamed twice, for example when two old filters
            // differ only in letter case, the later rename replaces the earlier mapping.
            _smartFilterMapping[(filter.Name.ToUpperInvariant(), converted.Usage)] = converted.Name;
        }

        /// <summary>
        /// First run only. Starts from the default alert set and copies state from every current
        /// alert with the same Id; a default alert with no match keeps its default values.
        /// </summary>
        private void TransformAlerts()
        {
            if (!_firstRun)
            {
                return;
            }

            var alerts = MigrationUtilities.CreateAlerts();
            foreach (var alert in alerts)
            {
                foreach (var currentAlert in _alertsController.Alerts)
                {
                    if (alert.Id != currentAlert.Id)
                    {
                        continue;
                    }

                    alert.IsActive = currentAlert.IsActive;
                    alert.IsEnabled = currentAlert.IsEnabled;
                    alert.Severity = currentAlert.Severity;
                    alert.TriggeredAt = currentAlert.TriggeredAt;
                    // Earlier trigger times are raised to the smallest value SQL datetime accepts.
                    if (alert.TriggeredAt < SqlDateTime.MinValue.Value)
                    {
                        alert.TriggeredAt = SqlDateTime.MinValue.Value;
                    }
                    alert.TriggeredByMachine = currentAlert.TriggeredByMachine;
                    alert.TriggeredByUser = currentAlert.TriggeredByUser;
                    // Subscriptions are appended, so if several current alerts share an Id, their
                    // subscribers accumulate on the one default alert.
                    foreach (string subscriber in currentAlert.Subscriptions)
                    {
                        alert.Subscribers.Add(subscriber);
                    }
                }

                _alerts.Add(new global::SYVIRIO.Controllers.DatabaseSchema.Accessors.AlertsAccessor(alert));
                // One subscription row per subscriber, tied to the alert by its Id and its final
                // TriggeredAt.
                foreach (var subscriber in alert.Subscribers)
                {
                    _subscribers.Add(new AlertSubscriptionAccessor(alert.Id, alert.TriggeredAt, subscriber));
                }
            }
        }

        /// <summary>
        /// First run only. Values are stored as strings formatted with the invariant culture, and
        /// blank optional strings are left out entirely.
        /// </summary>
        private void TransformApplicationSettings()
        {
            if (!_firstRun)
            {
                return;
            }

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

            // WsusServerPort is written only together with a non-blank server name, never on its
            // own.
            if (!string.IsNullOrWhiteSpace(_oldSettings.WsusServerName))
            {
                _applicationSettings.Add(new ApplicationSettingsAccessor("WsusServerName", _oldSettings.WsusServerName));
                _applicationSettings.Add(new ApplicationSettingsAccessor("WsusServerPort", _oldSettings.WsusServerPort.ToString(CultureInfo.InvariantCulture)));
            }

            // migrated most recent settings
            _applicationSettings.Add(new ApplicationSettingsAccessor("CertWarningDays", _oldSettings.CertWarningDays.ToString(CultureInfo.InvariantCulture)));
            _applicationSettings.Add(new ApplicationSettingsAccessor("RevisionsUIDownloadOption", RevisionToUnlocalizedString(_oldSettings.RevisionsUIDownloadOption)));

            // The clamp changes _oldSettings itself, not just the stored string; the date is then
            // stored in the round-trip "o" format.
            if (_oldSettings.NextCertWarningDate <= SqlDateTime.MinValue.Value)
            {
                _oldSettings.NextCertWarningDate = SqlDateTime.MinValue.Value;
            }
            // ReSharper disable once StringLiteralTypo
            _applicationSettings.Add(new ApplicationSettingsAccessor("NextCertWarningDate", _oldSettings.NextCertWarningDate.ToString("o", DateTimeFormatInfo.InvariantInfo)));
            // The proxy choice goes into _configurationOptions rather than into the settings list.
            _configurationOptions.UseProxy = _oldSettings.UseProxyCredentials;
        }

        /// <summary>
        /// Converts each old filter of the given scope whose group type bits all fall inside types;
        /// by HasFlag rules, a zero group type passes any mask. A free name is added directly, and
        /// a taken one goes through DeconflictFilter.
        /// </summary>
        private void TransformFilterByScopeAndType(global::SYVIRIO.DataMigrationTool.SmartFilter.FilterScope scope, global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes types, string username)
        {
            foreach (var filter in _oldSmartFilters)
            {
                if (filter.Scope != scope || !types.HasFlag(filter.FilterGroupTypes))
                {
                    continue;
                }

                var converted = ConvertFilter(filter);
                if (!_convertedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)) &&
                    !_loadedFilterNames.Contains((converted.Name.ToUpperInvariant(), converted.Usage)))
                {
                    AddConvertedFilter(converted);
                }
                else
                {
                    DeconflictFilter(converted, filter, username);
                }
            }
        }

        /// <summary>
        /// Runs on every call. Each old task is copied field by field; the fields the old data
        /// lacks get fixed values, and TaskType is set to RefreshComplete.
        /// </summary>
        private void TransformScheduledTasks()
        {
            foreach (var task in _oldScheduledTasks)
            {
                var schedule = new global::SYVIRIO.Controllers.Scheduler.ScheduledTask();
                schedule.CatalogDownload = task.CatalogDownload;
                schedule.Details = task.Details;
                schedule.Enabled = task.Enabled;
                schedule.MarkedForDeletion = task.MarkedForDeletion;
                schedule.OwningConsoleMachineName = task.OwningConsoleMachineName;
                schedule.OwningUserName = task.OwningUserName;
                schedule.Publish = task.Publish;
                schedule.PublishMetadataOnly = task.PublishMetadataOnly;
                schedule.PublishRevisions = task.PublishRevisions;
                schedule.RunAsProxyUser = task.RunAsProxyUser;
                schedule.RunAsSameCredentialsForProxy = task.RunAsSameCredentialsForProxy;
                schedule.RunAsUseProxy = task.RunAsUseProxy;
                schedule.RunAsUser = task.RunAsUser;
                schedule.RunDisconnected = task.RunDisconnected;
                schedule.Schedule = task.Schedule;
                schedule.SoftwareUpdateGroup = task.SoftwareUpdateGroup;
                schedule.Synchronize = task.Synchronize;
                schedule.TaskName = task.TaskName;
                schedule.UserDescription = task.UserDescription;

                // add new data since any scheduled tasks created before that would be considered refresh complete tasks
                schedule.AddAllSelectedToSoftwareUpdateGroup = task.AddAllSelectedToSoftwareUpdateGroup;
                schedule.Cve = false;
                schedule.TaskType = TaskType.RefreshComplete;
                schedule.UpdateApplications = false;
                schedule.UseRecommendedProductsFilter = false;
                schedule.UseIntune = false;
                schedule.UseSccm = false;

                // The lookup key is the upper-cased filter name with FilterUsage.Reports; when no
                // entry exists or the filter is empty, the task keeps task.Filter unchanged and is
                // not rescheduled.
                var filterToReplace = false;
                // If the user is no longer using shared settings, migrate the filters for this task.
                if (!_oldSettings.IsSharedSettingsEnabled &&
                    !string.IsNullOrEmpty(task.Filter) &&
                    _smartFilterMapping.ContainsKey((task.Filter.ToUpperInvariant(), global::SYVIRIO.Controllers.SmartFilter.FilterUsage.Reports)))
                {
                    filterToReplace = true;
                    // We need to map the filter because we may have migrated and renamed filters to be able to store them all.
                    // ReSharper disable once StringLiteralTypo
                    schedule.Filter = _smartFilterMapping[(task.Filter.ToUpperInvariant(), global::SYVIRIO.Controllers.SmartFilter.FilterUsage.Reports)];
                }
                else
                {
                    schedule.Filter = task.Filter;
                }

                // If we have a filter swap out
                if (filterToReplace)
                {
                    string args;
                    // Ordinal, case-sensitive comparison: RunAsUser "svc" with owner "admin"
                    // counts as another user, and so does "Admin" against "admin"; an empty
                    // RunAsUser never does.
                    var runningAsOtherUser = !string.IsNullOrEmpty(schedule.RunAsUser) && !string.Equals(schedule.RunAsUser, schedule.OwningUserName, StringComparison.Ordinal);
                    args = TaskScheduler.GetScheduleCreationArgumentsFromTask(schedule, runningAsOtherUser, _sccmServerName);

                    // Add it to be scheduled and delete the old one.
                    _tasksToSchedule.Add((schedule, args));
                    // The old task is removed under the name read from the old task.
                    _tasksToDelete.Add(task.TaskName);
                }

                if (schedule.TaskName.Length > 64)
                {
                    schedule.TaskName = schedule.TaskName.Chop(64);
                }

                _scheduledTasks.Add(new Controllers.DatabaseSchema.Accessors.ScheduledTaskAccessor(schedule));
            }
        }

        /// <summary>
        /// Shared filters are converted on later runs, or on the first run only if the old build
        /// had shared settings on; private filters are converted on every call.
        /// </summary>
        private void TransformSmartFilters(string username)
        {
            if (!_firstRun || _oldSettings.IsSharedSettingsEnabled)
            {
                // IsSharedSettingsEnabled: we determine the old setting to see if they were using shared filters.
                // If this is false on the first run they don't want to migrate shared filters to the server.
                TransformFilterByScopeAndType(global::SYVIRIO.DataMigrationTool.SmartFilter.FilterScope.Shared, global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.All, username);
            }

            // Private base filters go first so that their renames are already in
            // _smartFilterMapping when the private composites that nest them are converted.
            TransformFilterByScopeAndType(global::SYVIRIO.DataMigrationTool.SmartFilter.FilterScope.Private, global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.Package | global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.WsusPublication, username);
            TransformFilterByScopeAndType(global::SYVIRIO.DataMigrationTool.SmartFilter.FilterScope.Private, global::SYVIRIO.DataMigrationTool.SmartFilter.GroupTypes.AllComposite, username);
        }

        /// <summary>
        /// First run only; adds one accessor per old template and one per template assignment, with
        /// their ids copied unchanged.
        /// </summary>
        private void TransformTemplates()
        {
            if (!_firstRun)
            {
                return;
            }

            foreach (var template in _oldTemplates)
            {
                var upd = new UpdateTemplate(template.TemplateId, template.TemplateName, template.TemplateDescription, template.PreInstallScript, template.PostInstallScript, template.PathToFiles, template.FileNames);
                _updateTemplates.Add(new UpdateTemplateAccessor(upd));
            }

            foreach (var templateAssociation in _oldTemplateAssociations)
            {
                var association = new TemplateAssociation(templateAssociation.UpdateId, templateAssociation.TemplateId);
                _templateAssociations.Add(new TemplateAssociationAccessor(association));
            }
        }

        /// <summary>
        /// Every row added here is owned by username.
        /// </summary>
        private void TransformUserSettings(string username)
        {
            if (_userSettingsAlreadyMigrated)
            {
                return;
            }

            // Only do this the first time we're migrating. The others were already migrated and should not be stomping on the most recently modified values.
            // Migrated per-user settings.
            _userSettings.Add(new UserSettingsAccessor("CopyAllDownloadsToLocalSource", _oldSettings.CopyAllDownloadsToLocalSource.ToString(CultureInfo.InvariantCulture), username));
            _userSettings.Add(new UserSettingsAccessor("LanguageOptionForDisplay", LanguageDisplayOptionToUnlocalizedString(_oldSettings.LanguageDisplayOption), username));
            _userSettings.Add(new UserSettingsAccessor("LatestUpdateVersionSuppressed", "0.0.0.0", username));
            _userSettings.Add(new UserSettingsAccessor("LocalSourceFolder", _oldSettings.LocalSourceFolder, username));
            _userSettings.Add(new UserSettingsAccessor("SuppressedEndOfLifeMessageIds", string.Empty, username));
            _userSettings.Add(new UserSettingsAccessor("UseLocalSourceFolder", _oldSettings.UseLocalSourceFolder.ToString(CultureInfo.InvariantCulture), username));
            _userSettings.Add(new UserSettingsAccessor("UserSpecifiedLanguages", _oldSettings.UserSpecifiedLanguages.ToString(), username));
        }
    }
}
