/*
 * Defines machine-level states: a console set with Description codes, a target set without labels,
 * and an overall tracker state. Several numbers match TrackerStatus, but others reuse a number for
 * a different meaning. Values therefore cannot be cast between these enums without checking each
 * one.
 */
using System.ComponentModel;

namespace MELRERO.Deployment.Tracking
{
	public enum MachineStateConsole
	{
        [Description("NONE")]
		None = 0,
        [Description("FAILED")]
		Failed = 1,
        [Description("COPIED")]
		Copied = 2,
        [Description("SCHEDULED")]
		Scheduled = 3,
        [Description("CANCELED")]
		Canceled = 10,
        /// <summary>
        /// 31 to 33 match TrackerStatus numbers, but for 32 and 33 the labels here use underscores
        /// where TrackerStatus uses spaces.
        /// </summary>
        [Description("PATCHDOWNLOADEDRETRY")]
        PatchDownloadRetry = 31,
        [Description("BUILDING_DEPLOYMENT_PACKAGE")]
        BuildingDeploymentPackage = 32,
        [Description("DEPLOYING_PACKAGES")]
        DeployingPackages = 33,

		//Critical details
		Error452 = 80,
		/// <summary>
		/// Alias of Error452 at 80; every member from here down is numbered 80 or higher.
		/// </summary>
		MinimumDetailStatus = 80,
		Error453 = 81,
		Error230 = 82,
        [Description("BAD_LOGIN_NO_REGISTRY_ACCESS")]
        NoRegistryAccess = 83,
        [Description("PLATFORMISNOTNT")]
        PlatformIsNotNT = 84,
        [Description("OS_ERROR")]
        UnsupportedOperatingSystemServicePack = 85,
        [Description("NOADMINSHAREACCESS")]
        NoAdminShareAccess = 86,
        [Description("NOTFOUND")]
        MachineNotFound = 87,
        [Description("CREDENTIALSINVALID")]
        CredentialsInvalid = 88,
        [Description("FOUNDNOTLISTENING")]
        MachineFoundButIsNotListeningOn139Or445 = 89,
        [Description("NOADMINACCESS")]
        NotAdministrator = 90,
        [Description("COMMUNICATION_ERROR")]
        Error201 = 91,
        [Description("FOUNDFIREWALLED")]
        MachineNotFoundOn139Or445IsFirewalled = 92,
        [Description("BAD_LOGIN")]
        Error202 = 93,
        [Description("UNKNOWN_CE")]
        UnknownCE = 94,
        
        //New Calvavex Tracker errors
        [Description("NATIVEERROR")]
        NativeError = 180,
        [Description("ERROR_CREATING_DEFPKG")]
        ErrorCreatingDeploymentPackage = 183,
        [Description("ONLINECREDENTIALSNOTAVAILABLE")]
        OnlineCredentialsAreNotAvailable = 186,
        [Description("FAILED_TO_SCHEDULE_PATCH_DEPLOYMENT")]
        FailedToSchedulePatchDeployment = 187,
        [Description("MACHINE_MISMATCH")]
        MachineMismatch = 270,
    }

	/// <summary>
	/// Describes the possible state for installations as tracked by st.
	/// </summary>
	public enum MachineStateTarget
	{
		None = 0,
		Failed = 1,
		Canceled = 10,
        DownloadingFiles = 37,
		FileDownloadsComplete = 41,
		FileDownloadsFailed = 42,
		PatchDownloadRetry = 31,
		/// <summary>
		/// Installing (32), ExternalRebootRequested (35) and Rebooted (36) differ from
		/// TrackerStatus, which uses 43, 44 and 45 for them.
		/// </summary>
		Installing = 32,
		SafeRebootPending = 34,
		/// <summary>
		/// Shares 34 with SafeRebootPending, so once a value is stored the two cannot be told
		/// apart.
		/// </summary>
		FinishedPendingReboot = 34,
		ExternalRebootRequested = 35,
		Rebooted = 36,
		Finished = 99
	};

    public enum OverallTrackerState
    {
        /// <summary>
        /// Invalid is -1, so the default value 0 is InProgress rather than Invalid.
        /// </summary>
        [Description("INVALID")]
        Invalid = -1,
        [Description("IN_PROGRESS")]
        InProgress = 0,
        [Description("COMPLETE")]
        Complete  = 1,
        [Description("FAILED")]
        Failed = 2
    };
}
