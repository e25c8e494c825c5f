/*
 * Maps data access operations and database table identifiers to display strings from the project's
 * resource class, so a message about a load, save or remove on a table can use localized wording.
 * Both methods are plain switches with no shared state.
 */
namespace SYVIRIO.Controllers.DatabaseSchema
{
    public static class DatabaseEnumExtensions
    {
        /// <summary>
        /// Returns the resource text for Load, Save or Remove. Any other value, including an
        /// integer cast to the enum that matches no member, gives an empty string instead of
        /// throwing.
        /// </summary>
        public static string ToLocalized(this DataAccessType accessType)
        {
            switch (accessType)
            {
                case DataAccessType.Load:
                    return SYVIRIO.Controllers.Properties.Resources.Load;
                case DataAccessType.Save:
                    return SYVIRIO.Controllers.Properties.Resources.Save;
                case DataAccessType.Remove:
                    return SYVIRIO.Controllers.Properties.Resources.Remove;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each listed table maps to its own resource entry, so the label users see comes from the
        /// resources and not from the enum member's name.
        /// </summary>
        public static string ToLocalized(this DatabaseTable databaseTable)
        {
            switch (databaseTable)
            {
                case DatabaseTable.AlertEvents:
                    return SYVIRIO.Controllers.Properties.Resources.AlertEvents;
                case DatabaseTable.Alerts:
                    return SYVIRIO.Controllers.Properties.Resources.Alerts;
                case DatabaseTable.AlertSubscriptions:
                    return SYVIRIO.Controllers.Properties.Resources.AlertSubscriptions;
                case DatabaseTable.Applications:
                    return SYVIRIO.Controllers.Properties.Resources.Applications;
                case DatabaseTable.OperationStates:
                    return SYVIRIO.Controllers.Properties.Resources.OperationStates;
                case DatabaseTable.ScheduledTasks:
                    return SYVIRIO.Controllers.Properties.Resources.ScheduledTasks;
                case DatabaseTable.SmartFilters:
                    return SYVIRIO.Controllers.Properties.Resources.SmartFilters;
                case DatabaseTable.TableVersion:
                    return SYVIRIO.Controllers.Properties.Resources.TableVersion;
                case DatabaseTable.TemplateAssociations:
                    return SYVIRIO.Controllers.Properties.Resources.TemplateAssociations;
                case DatabaseTable.UpdateGroupState:
                    return SYVIRIO.Controllers.Properties.Resources.UpdateGroupState;
                case DatabaseTable.UpdateTemplates:
                    return SYVIRIO.Controllers.Properties.Resources.UpdateTemplates;
                case DatabaseTable.Settings:
                    return SYVIRIO.Controllers.Properties.Resources.Settings;
                // Unlisted or out-of-range values give an empty string, so a message being built
                // gets a blank table name instead of an exception.
                default:
                    return string.Empty;
            }
        }
    }
}
