/*
 * Three revision handling choices; Update is zero and the default.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
	public enum RevisionsOption
	{
		Update,
		Prompt,
		Ignore
	}
}
