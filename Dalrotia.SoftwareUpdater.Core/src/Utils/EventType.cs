/*
 * Names the event kinds the updater distinguishes, from errors, package and driver install, update
 * and download steps to scans, licensing, configuration, UI actions and heartbeats.
 */
namespace Dalrotia.SoftwareUpdater.Core.Utils
{
	/// <summary>
	/// Values are implicit, so Error is 0, and inserting a member renumbers every later one.
	/// </summary>
	public enum EventType
	{
		Error,
		InstallPackage,
		UninstallPackage,
		ConfigurationUpdate,
		LicenseActivate,
		LicenseUpdate,
		ScanStarted,
		UiOpened,
		VendorUrlOpened,
		ApplicationUpdated,
		SoftwareUpdaterUpdated,
		Heartbeat,
		CalvavexPings,
		InstallPackageClicked,
		DownloadPackageClicked,
		DownloadAllClicked,
		UpdatePackageClicked,
		UpdateAllClicked,
		StartPatchDeploy,
		EndPatchDeploy,
		ScanDriverClicked,
		ScanDriverDone,
		UpdateDriverClicked,
		StartDriverUpdate,
		EndDriverUpdate,
		ScanCompleted,
		ScanFailed,
		QuameniaSync,
		QuameniaError,
		ProgramInstalled,
		RegistryApplicationCollector
	}
}
