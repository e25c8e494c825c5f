/*
 * Assigns a numeric code and, for most members, a Description string to each deployment status.
 * The numbers fall in bands: 1 to 13 for patch outcomes, 20 to 45 for progress steps, 80 to 98 for
 * connection and virtual-deployment errors, and 99 to 103 for completion and staged deployment.
 * Further bands cover virtual-machine failures (150 to 166) and tracker errors (180 to 195), plus
 * 270 and 817. Many numbers and labels coincide with those in the console and target enums, though
 * not all.
 */
using System.Linq;
using System.ComponentModel;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	/// Describes the possible status messages for reporting back from the
	/// PatchEngine to the console. 
	/// </summary>
	public enum TrackerStatus
	{
		/// <summary>
		/// Invalid is -1 and has no Description, so the default value 0 is None rather than
		/// Invalid.
		/// </summary>
		Invalid = -1,

		/// <summary>
		/// The label for None is DEFPKG_OP_NONE, not NONE as in the console state enums.
		/// </summary>
		[Description("DEFPKG_OP_NONE")]
		None = 0,
        [Description("FAILED")]
		Failed = 1,
        [Description("COPIED")]
		Copied = 2,
        [Description("SCHEDULED")]
		Scheduled = 3,
        [Description("EXECUTING")]
		Executing = 4,
        [Description("EXECUTED")]
		Executed = 5,
        [Description("PENDINGREBOOT")]
		PendingReboot = 6,
        /// <summary>
        /// Codes 1 to 13 keep the numbers of the matching PatchStateConsole members, e.g.
        /// VerifiedMissing is 7 in both, though the labels there are spelled differently.
        /// </summary>
        [Description("VERIFIEDMISSING")]
		VerifiedMissing = 7,
        [Description("VERIFIEDFIXED")]
		VerifiedFixed = 8,
        [Description("UNABLETOVERIFY")]
		UnableToVerify = 9,
        [Description("CANCELED")]
		Canceled = 10,
        [Description("COMPLETENOTVERIFIED")]
		CompleteNotVerified = 11,
        [Description("PENDINGRESCAN")]
		PendingRescan = 12,
        [Description("INFERREDFIXED")]
		InferredFixed = 13,
        [Description("WAITFORSERVER")]
		WaitForServer = 20,
        [Description("INITIALIZE")]
		Initialize = 21,
        /// <summary>
        /// Steps 22 to 30 have failure counterparts in the 150 block, e.g. PowerOn 23 and
        /// PowerOnFailed 152, or PowerOff 25 and PowerOffFailed 155.
        /// </summary>
        [Description("DISABLENETWORK")]
		DisableNetwork = 22,
        [Description("POWERON")]
		PowerOn = 23,
        [Description("MONITORSTATUS")]
		MonitorStatus = 24,
        [Description("POWEROFF")]
		PowerOff = 25,
        [Description("ENABLENETWORK")]
		EnableNetwork = 26,
        [Description("ENABLESYSPREP")]
		EnableSysprep = 27,
        [Description("TAKESNAPSHOT")]
		TakeSnapshot = 28,
        [Description("CLEANUPSNAPSHOT")]
		CleanupSnapshot = 29,
        [Description("CONVERTTOTEMPLATE")]
		ConvertToTemplate = 30,
        [Description("PATCHDOWNLOADEDRETRY")]
        PatchDownloadRetry = 31,
        [Description("BUILDING DEPLOYMENT PACKAGE")]
        BuildingDeploymentPackage = 32,
        [Description("DEPLOYING PACKAGES")]
        DeployingPackages = 33,

        /// <summary>
        /// 34 equals both SafeRebootPending and FinishedPendingReboot in MachineStateTarget.
        /// </summary>
        [Description("FINISHEDPENDINGREBOOT")]
		FinishedPendingReboot = 34,
        [Description("DOWNLOADEDFILE")]
		DownloadedFile = 35,
        [Description("RESCANNING")]
		RescanInProgress = 36,

        [Description("DOWNLOADINGFILES")]
        DownloadingFiles = 37,
        /// <summary>
        /// 38 to 40 are per-file outcomes that match FileDownloading, FileDownloadFailed and
        /// FileDownloadCompleted in PatchStateTarget; 41 and 42 are the all-files outcomes that
        /// match MachineStateTarget.
        /// </summary>
        [Description("FILEDOWNLOADSTARTED")]
        FileDownloadStarted = 38,
        [Description("FILEDOWNLOADFAILED")]
        FileDownloadFailed = 39,
        [Description("FILEDOWNLOADCOMPLETED")]
        FileDownloadCompleted = 40,
        [Description("FILEDOWNLOADSCOMPLETED")]
		FileDownloadsCompleted = 41,
        [Description("FILEDOWNLOADSFAILED")]
		FileDownloadsFailed = 42,
        /// <summary>
        /// In MachineStateTarget these three states are numbered 32, 35 and 36; here those numbers
        /// mean BuildingDeploymentPackage, DownloadedFile and RescanInProgress.
        /// </summary>
        [Description("INSTALLING")]
		Installing = 43,
        [Description("EXTERNALREBOOTREQUESTED")]
		ExternalRebootRequested = 44,
        [Description("REBOOTED")]
		Rebooted = 45,

		//Critical details
		Error452 = 80,
		/// <summary>
		/// Alias of Error452. As a numeric floor it also lies below Finished (99), Uninstalled
		/// (100) and the staged-deployment values 101 to 103, not only below the error codes.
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
        [Description("VIRTUALDEPLOYMENTFAILED")]
        VirtualDeploymentFailed = 95,
        [Description("VIRTUAL_DEPLOYMENT_INPROGRESS")]
        VirtualDeploymentInProgress = 96,
        [Description("PREDEPLOYSNAPSHOTFAILED")]
        PreDeploySnapshotFailed = 97,
        [Description("CONVERTTOVMFAILED")]
        ConvertToVirtualMachineFailed = 98,

        /// <summary>
        /// 99 matches Finished in MachineStateTarget and Executed in PatchStateTarget.
        /// </summary>
        [Description("FINISHED")]
		Finished = 99,

		//Uninstall Specific Details
        [Description("UNINSTALLED")]
		Uninstalled = 100,

		//New StagedDeployment error messages
		StagedDeploymentScheduled = 101,
		FailedToScheduleStagedDeployment = 102,
        /// <summary>
        /// UserCanceled (103, CANCEL) is a separate code from Canceled (10, CANCELED).
        /// </summary>
        [Description("CANCEL")]
        UserCanceled = 103,

		//New Detailed Error messages from Virtual Edition
		VirtualDeploymentFailedNativeError = 150,
        /// <summary>
        /// Description codes here do not follow the member names: DisableNetworkFailed reports
        /// GENERIC_ERROR, and PowerOnFailed, PowerOffFailed, EnableNetworkFailed and
        /// EnableSysprepFailed have none.
        /// </summary>
        [Description("GENERIC_ERROR")]
        DisableNetworkFailed = 151,
        PowerOnFailed = 152,
        [Description("BAD_HST_LOGIN")]
        MonitorStatusInvalidHostCredentials = 153,
        [Description("BAD_GUEST_LOGIN")]
        MonitorStatusInvalidGuestCredentials = 154,
        PowerOffFailed = 155,
        EnableNetworkFailed = 156,
        EnableSysprepFailed = 157,
        [Description("CLONING_ERROR")]
        TakeSnapshotPostDeployFailed = 158,
        [Description("CLONECLEANUPERROR")]
        CleanupSnapshotRemovalFailed = 159,
        [Description("CLONECONVERTERR")]
        ConvertToTemplateFailed = 160,
        [Description("VMINVALIDSTATE")]
        VirtualDeploymentFailedInvalidState = 161,
        [Description("VMEXPIREDERROR")]
        VirtualDeploymentFailedExpirationTimeExceeded = 162,
        [Description("VMTIMEEXCEEDED")]
        VirtualDeploymentFailedTimeExceeded = 163,
        [Description("GUESTTOOLSNOTRUNNING")]
        MonitorStatusVMwareToolsNotRunning = 164,
        [Description("VMLOCKED")]
        VirtualMachineLocked = 165,
        [Description("OFFLINE_NOT_SUPPORTED")]
        OfflineOperationsNotSupported = 166,
        
        //New Calvavex Tracker errors
		NativeError = 180,
		UnableToConnectToVirtualServer = 181,
        /// <summary>
        /// Codes 180 to 195 share numbers with the MachineStateConsole and PatchStateConsole
        /// errors. Code 189, however, is PatchRemovedDueToMissingFile here but
        /// PatchRemovedDueToMissingUninstall in PatchStateConsole.
        /// </summary>
        [Description("VM_NOTFOUND")]
        UnableToFindVirtualMachine = 182,
        [Description("ERROR_CREATING_DEFPKG")]
        ErrorCreatingDeploymentPackage = 183,
		UnableToDeployToSuspendedVirtualMachine = 184,
        [Description("OFFLINEDISTRIBUTIONSERVERSNOTSUPPORTED")]
        UnableToDeployToOfflineVirtualMachineUsingDistributionServers = 185,
        [Description("ONLINECREDENTIALSNOTAVAILABLE")]
        OnlineCredentialsAreNotAvailable = 186,
        [Description("FAILED_TO_SCHEDULE_PATCH_DEPLOYMENT")]
        FailedToSchedulePatchDeployment = 187,
        [Description("PATCH_COPY_FAILED")]
        PatchCopyFailed = 188,
        [Description("PATCH_REMOVED_DUE_TO_MISSING_FILE")]
        PatchRemovedDueToMissingFile = 189,
        [Description("VENDOR_PATCH_LICENSE_LIMIT_EXCEEDED")]
        NotLicensedToDeployPatch = 190,
        [Description("LANGUAGE_NOT_AVAILABLE")]
        LanguageDownloadNotAvailable = 191,
        [Description("FILE_VALIDATION_FAILED")]
        FileValidationFailed = 192,
        [Description("FILE_NOT_FOUND")]
        FileIsMissing = 193,
        [Description("LICENSELIMITEXCEEDED")]
        DeploymentLicensesExceeded = 194,
        [Description("OUTOFDISKSPACE")]
        OutOfDiskSpace = 195,
        
        [Description("MACHINE_MISMATCH")]
        MachineMismatch = 270,

	    /// <summary>
	    /// 817 is the largest code; Invalid at -1 is the smallest.
	    /// </summary>
	    [Description("VMXFILENOTFOUND")]
	    UnableToOpenVmxFile = 817
	};
}
