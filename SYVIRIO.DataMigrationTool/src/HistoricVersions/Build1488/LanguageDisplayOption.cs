/*
 * Language display choices, with Unspecified as the zero default value.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build1488
{
	public enum LanguageDisplayOption
	{
		Unspecified,
		All,
		BasedOnSup,
		UserSpecified
	}
}
