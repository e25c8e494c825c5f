/*
 * Filter usage kinds; Catalog is zero and therefore the default.
 */
namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	public enum FilterUsage
	{
		Catalog = 0,
		Published = 1
	}
}
