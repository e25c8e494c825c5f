/*
 * Match modes; None is zero and the default, followed by Any and All.
 */
namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	public enum MatchStyle
	{
		None = 0,
		Any = 1,
		All = 2
	}
}
