namespace Dalrotia.SoftwareUpdater.Core.NamedPipe
{
	// ReSharper disable InconsistentNaming
	public enum ELauncherExecuteCommands
	{
		// Open the ui with requested dashboard
		OpenDashboard = 0,

		// ID as the second argument
		OpenProductDashboard,

		// Open logon dashboard
		OpenLogonDashboard,

		// Called by the command upgrade (license info)
		GetUpgradeLink,

		// Called by the command updates (licensing)
		GetManagedApplicationListSigned,

		// Called by the command updates (licensing)
		GetManagedApplicationList,

		// Called by the command install instruction (licensing)
		GetInstallInstructions,

		// Validate the license
		ValidateLicense,

		// Update the license
		UpdateLicense
	};
}
