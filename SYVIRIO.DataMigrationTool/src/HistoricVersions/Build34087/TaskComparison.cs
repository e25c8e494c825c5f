/*
 * Classifies a task as unaltered, altered or deleted; Unaltered is zero.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
	public enum TaskComparison
	{
		Unaltered,
		Altered,
		Deleted
	}
}
