/*
 * Settings access failure categories, from argument and I/O errors to WMI, RPC and database
 * errors; None is zero.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
	public enum SettingsAccessError
	{
		None,
		Argument,
		FileNotFound,
		InvalidOperation,
		IO,
		Unknown,
		WmiAccessDenied,
		WmiGeneralError,
		RpcServerUnavailable,
		DatabaseNotFound,
		DatabaseVersionError,
		DatabaseGeneralError
	}
}
