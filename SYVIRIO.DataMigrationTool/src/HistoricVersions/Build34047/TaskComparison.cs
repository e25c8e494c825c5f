/*
 * Classifies a task as unaltered, altered or deleted; Unaltered is zero.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
	internal enum TaskComparison
	{
		Unaltered,
		Altered,
		Deleted
	}
}
