/*
 * Logon kinds with explicit int values; the three LOGON32_ names are aliases of Network, Batch and
 * NewCredentials.
 */
namespace MELRERO.Core.Win32
{
	public enum LogOnType : int
	{
		Network = 3,
		Batch = 4,
		Service = 5,
		NetworkClearText = 8,
		NewCredentials = 9,
		LOGON32_LOGON_NETWORK = Network,
		LOGON32_LOGON_BATCH = Batch,
		LOGON32_LOGON_NEW_CREDENTIALS = NewCredentials,
	}
}
