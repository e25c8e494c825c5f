/*
 * Filter scopes with explicit values; None is zero and therefore the default.
 */
namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	public enum FilterScope
	{
		None = 0,
		Standard = 1,
		Private = 2,
		Shared = 3
	}
}
