/*
 * Page kinds with fixed explicit values running from 0 to 6.
 */
namespace SYVIRIO.DataMigrationTool
{
	public enum PageType
	{
		Welcome = 0,
		Common = 1,
		Database = 2,
		Completion = 3,
		Install = 4,
		TaskReschedule=5,
		SiteServer = 6
	}
}
