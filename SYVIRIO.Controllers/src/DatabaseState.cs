/*
 * Possible states of the database; Valid is the zero default and the other members count up in
 * order.
 */
namespace SYVIRIO.Controllers
{
    public enum DatabaseState
    {
        Valid,
        Missing,
        Error,
        NoVersions,
        OldVersions,
        NewVersions,
        DataMigrationAvailable,
        Preupgrade,
        AllVersionsMatch,
        SchemaRequiresReadOnlyAccess
    }
}
