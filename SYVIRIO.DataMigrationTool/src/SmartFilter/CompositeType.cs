/*
 * Composite operation kinds; None is -1, so the default zero value is Add.
 */
namespace SYVIRIO.DataMigrationTool.SmartFilter
{
    public enum CompositeType
    {
        None = -1,
        Add = 0,
        Remove = 1,
        FilterAgain = 2
    }
}
