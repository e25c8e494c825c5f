/*
 * Database tables by name, with None as zero. The rest count up from 1 in order, so inserting a
 * member renumbers every member after it.
 */
namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// Database tables used by SCCM Connector.
    /// </summary>
    public enum DatabaseTable
    {
        None,
        Settings,
        UpdateTemplates,
        TemplateAssociations,
        ScheduledTasks,
        AlertEvents,
        AlertSubscriptions,
        OperationStates,
        SmartFilters,
        UpdateGroupState,
        TableVersion,
        Alerts,
        Applications,
    }
}
