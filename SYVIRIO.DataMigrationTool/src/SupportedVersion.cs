/*
 * Versions numbered 1 to 7; Unknown is an alias of None, so both are zero and compare equal.
 */
namespace SYVIRIO.DataMigrationTool
{
	public enum SupportedVersion
	{
		None = 0,
		Unknown = None,
		Version24Update0 = 1,
		Version24Update1 = 2,
		Version24Update2 = 3,
		Version20191 = 4,
		Version20192 = 5,
		Version20201 = 6,
		VersionNext = 7
	}
}
