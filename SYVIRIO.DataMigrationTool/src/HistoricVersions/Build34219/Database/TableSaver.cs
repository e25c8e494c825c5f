/*
 * Writes the already-upgraded rows of one table into a MigratorRepository. SaveTable chooses a
 * handler by comparing the table name with simple type names taken from nameof. Each handler casts
 * every element of the list to the accessor version it expects, builds the matching target
 * accessor from that element's fields, and passes it to AddItem one at a time in list order. The
 * list must therefore already hold the versions recorded by TableTransformer.BuildVersions:
 * version 2 for alert events, applications, scheduled tasks and smart filter groups, and version 1
 * for the rest.
 */
using System;
using System.Collections.Generic;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.SmartFilter;
using AlertEventDetails = SYVIRIO.Controllers.Alerts.AlertEventDetails;
using AlertsAccessor = SYVIRIO.Controllers.DatabaseSchema.Accessors.AlertsAccessor;
using ApplicationAccessorV2 = SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2.ApplicationAccessor;
using ApplicationSettingsAccessorV1 = SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1.ApplicationSettingsAccessor;
using IntuneApplicationAccessorV1 = SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1.IntuneApplicationAccessor;
using SharedStorageAccessor = SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.SharedStorageAccessor;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database
{
    internal static class TableSaver
    {
        /// <summary>
        /// Matching is ordinal and case-sensitive, as with any C# string switch. A table name
        /// outside these fourteen cases falls through the switch with no error, and nothing is
        /// added.
        /// </summary>
        internal static void SaveTable(string table, IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            switch (table)
            {
                // nameof yields only the simple name, so this case matches the string
                // "AlertEventAccessor" whichever namespace the type comes from.
                case nameof(AlertEventAccessor):
                    SaveAlertEventAccessors(accessors, repository);
                    break;
                case nameof(AlertsAccessor):
                    SaveAlertsAccessors(accessors, repository);
                    break;
                case nameof(AlertSubscriptionAccessor):
                    SaveAlertSubscriptionAccessors(accessors, repository);
                    break;
                case nameof(ApplicationAccessor):
                    SaveApplicationAccessors(accessors, repository);
                    break;
                case nameof(ApplicationSettingsAccessor):
                    SaveApplicationSettingsAccessors(accessors, repository);
                    break;
                case nameof(IntuneApplicationAccessor):
                    SaveIntuneApplicationAccessors(accessors, repository);
                    break;
                case nameof(OperationStateAccessor):
                    SaveOperationStateAccessors(accessors, repository);
                    break;
                case nameof(ScheduledTaskAccessor):
                    SaveScheduledTaskAccessors(accessors, repository);
                    break;
                case nameof(SmartFilterGroupAccessor):
                    SaveSmartFilterGroupAccessors(accessors, repository);
                    break;
                case nameof(TemplateAssociationAccessor):
                    SaveTemplateAssociationAccessors(accessors, repository);
                    break;
                case nameof(UpdateGroupStateAccessor):
                    SaveUpdateGroupStateAccessors(accessors, repository);
                    break;
                case nameof(UpdateTemplateAccessor):
                    SaveUpdateTemplateAccessors(accessors, repository);
                    break;
                case nameof(UserSettingsAccessor):
                    SaveUserSettingsAccessors(accessors, repository);
                    break;
                case nameof(VersionAccessor):
                    SaveVersionAccessors(accessors, repository);
                    break;
            }
        }

        /// <summary>
        /// Every row must be an Accessors.v2.AlertEventAccessor. The typed foreach casts each
        /// element and throws InvalidCastException on any other accessor type, so a list that was
        /// not upgraded to version 2 fails here.
        /// </summary>
        private static void SaveAlertEventAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v2.AlertEventAccessor accessor in accessors)
            {
                // Details arrive in serialized form. They are turned into an AlertEventDetails
                // object because the target constructor takes the object rather than the text.
                AlertEventDetails details = AccessorUtilities.Deserialize<AlertEventDetails>(accessor.Details);

                // Guid.Parse throws FormatException when InstanceName is not a GUID, and
                // ArgumentNullException when it is null. Either stops the loop, leaving the rows
                // before this one already added to the repository.
                repository.AddItem(new AlertEventAccessor(Guid.Parse(accessor.InstanceName), accessor.Id, accessor.TriggeredAt, accessor.NotifiedAt, details));
            }

        }

        /// <summary>
        /// Each v1 alert field is copied across unchanged. The target constructor takes Id after
        /// TriggeredAt and TriggeredBy fields rather than first, so the argument order must follow
        /// it.
        /// </summary>
        private static void SaveAlertsAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.AlertsAccessor accessor in accessors)
            {
                repository.AddItem(new AlertsAccessor(accessor.IsEnabled, accessor.IsActive, accessor.TriggeredByMachine, accessor.TriggeredByUser, accessor.TriggeredAt, accessor.Id, accessor.Severity));
            }

        }

        /// <summary>
        /// Only Id, TriggeredAt and InstanceName are carried from each v1 subscription row. The
        /// values are passed without conversion.
        /// </summary>
        private static void SaveAlertSubscriptionAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.AlertSubscriptionAccessor accessor in accessors)
            {
                repository.AddItem(new AlertSubscriptionAccessor(accessor.Id, accessor.TriggeredAt, accessor.InstanceName));
            }

        }

        /// <summary>
        /// Reads the v2 application shape, which holds IntuneImportedVersion alongside
        /// ImportedVersion. Both are passed through as read.
        /// </summary>
        private static void SaveApplicationAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (ApplicationAccessorV2 accessor in accessors)
            {
                // The import status is not taken from the source row. Every migrated application
                // starts at ImportStatus.NotStarted.
                repository.AddItem(new ApplicationAccessor(accessor.ApplicationId, accessor.InstanceName, accessor.ImportedVersion, accessor.IntuneImportedVersion, accessor.ContentFolder, accessor.UpdateInPlace, accessor.Owner, ImportStatus.NotStarted));
            }
        }

        /// <summary>
        /// Each v1 setting keeps its InstanceName and Value pair exactly as stored.
        /// </summary>
        private static void SaveApplicationSettingsAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (ApplicationSettingsAccessorV1 accessor in accessors)
            {
                repository.AddItem(new ApplicationSettingsAccessor(accessor.InstanceName, accessor.Value));
            }
        }

        /// <summary>
        /// IntuneId, ApplicationId, InstanceName and DeploymentTypeId are passed in that order.
        /// Nothing here checks that ApplicationId matches a saved application.
        /// </summary>
        private static void SaveIntuneApplicationAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (IntuneApplicationAccessorV1 accessor in accessors)
            {
                repository.AddItem(new IntuneApplicationAccessor(accessor.IntuneId, accessor.ApplicationId, accessor.InstanceName, accessor.DeploymentTypeId));
            }
        }

        /// <summary>
        /// The serialized operation state is kept as text, keyed by PackageId, and is neither
        /// deserialized nor validated here.
        /// </summary>
        private static void SaveOperationStateAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.OperationStateAccessor accessor in accessors)
            {
                repository.AddItem(new OperationStateAccessor(accessor.PackageId, accessor.OperationStateSerialized));
            }
        }

        /// <summary>
        /// Scheduled tasks come from the v2 accessor, and their serialized text passes through
        /// unchanged under the same InstanceName.
        /// </summary>
        private static void SaveScheduledTaskAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v2.ScheduledTaskAccessor accessor in accessors)
            {
                repository.AddItem(new ScheduledTaskAccessor(accessor.InstanceName, accessor.ScheduledTaskSerialized));
            }
        }

        /// <summary>
        /// Reads the v2 smart filter group shape, the one that carries UsageType alongside the
        /// serialized group.
        /// </summary>
        private static void SaveSmartFilterGroupAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v2.SmartFilterGroupAccessor accessor in accessors)
            {
                // UsageType is carried over as stored, with no range check.
                repository.AddItem(new SmartFilterGroupAccessor(accessor.InstanceName, accessor.SmartFilterGroupSerialized, accessor.UsageType));
            }
        }

        /// <summary>
        /// Each association keeps its Id and TemplateId pair as stored.
        /// </summary>
        private static void SaveTemplateAssociationAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.TemplateAssociationAccessor accessor in accessors)
            {
                repository.AddItem(new TemplateAssociationAccessor(accessor.Id, accessor.TemplateId));
            }
        }

        private static void SaveUpdateGroupStateAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.UpdateGroupStateAccessor accessor in accessors)
            {
                // The cast converts SoftwareUpdateGroup to the uint the target constructor takes.
                // In C#'s default unchecked context, a negative signed value would wrap, for
                // example -1 to 4294967295, instead of throwing.
                repository.AddItem(new UpdateGroupStateAccessor(accessor.InstanceName, (uint)accessor.SoftwareUpdateGroup, accessor.UpdateGroupStateSerialized));
            }
        }

        /// <summary>
        /// The custom template stays in serialized form, keyed by Id.
        /// </summary>
        private static void SaveUpdateTemplateAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.UpdateTemplateAccessor accessor in accessors)
            {
                repository.AddItem(new UpdateTemplateAccessor(accessor.Id, accessor.CustomTemplateSerialized));
            }
        }

        /// <summary>
        /// Value and User are copied together with InstanceName, so each setting remains tied to
        /// the same user after migration.
        /// </summary>
        private static void SaveUserSettingsAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.UserSettingsAccessor accessor in accessors)
            {
                repository.AddItem(new UserSettingsAccessor(accessor.InstanceName, accessor.Value, accessor.User));
            }
        }
        /// <summary>
        /// Saves whatever VersionAccessor rows it is given. When the list comes from
        /// TableTransformer.TransformTable, those rows are the fixed list from BuildVersions rather
        /// than the source table's rows.
        /// </summary>
        private static void SaveVersionAccessors(IReadOnlyList<SharedStorageAccessor> accessors, MigratorRepository repository)
        {
            foreach (Accessors.v1.VersionAccessor accessor in accessors)
            {
                repository.AddItem(new VersionAccessor(accessor.InstanceName, accessor.Version));
            }
        }
    }
}
