using System.ComponentModel;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	/// Describes the possible states based on the st tracking system
	/// seen in the console
	/// </summary>
	public enum PatchStateConsole
	{
        [Description("NONE")]
		None = 0,
        [Description("FAILED")]
		Failed = 1,
        [Description("COPIED")]
		Copied = 2,
        /// <summary>
        /// The Description text is shown to users as it stands; changing it alters what users see.
        /// </summary>
        [Description("VERIVIED MISSING")]
		VerifiedMissing = 7,
        [Description("VERIVIED FIXED")]
		VerifiedFixed = 8,
        [Description("UNABLE TO VERIVIED")]
		UnableToVerify = 9,
        [Description("CANCELED")]
		Canceled = 10,
        [Description("COMPLETE_NOT_VERIVIED")]
		CompleteNotVerified = 11,
        [Description("INFERRED_FIXED")]
		InferredFixed = 13,
        [Description("DOWNLOADED_FILE")]
        DownloadedFile = 35,

		//New Patch Tracker error messages
		PatchCopyFailed = 188,
		/// <summary>
		/// The name differs from TrackerStatus.PatchRemovedDueToMissingFile although both are 189,
		/// so matching by name fails here.
		/// </summary>
		PatchRemovedDueToMissingUninstall = 189,
		LanguageDownloadNotAvailable = 191,
        [Description("FILE_VALIDATION_FAILED")]
        FileValidationFailed = 192,
        [Description("FILE_NOT_FOUND")]
        FileIsMissing = 193
	};

	/// <summary>
	/// Describes the possible state for patch IDs as tracked by st. Patchids 
	/// are used to uniquely track which patches require which files.
	/// </summary>
	public enum PatchStateTarget
	{
		/// <summary>
		/// Executed is 99 here but 5 in TrackerStatus, and FileDownloading is 38 where
		/// TrackerStatus uses FileDownloadStarted, so these values do not convert one to one.
		/// </summary>
		None = 0,
		Failed = 1,
		Executing = 4,
		PendingReboot = 6,
		Canceled = 10,
		FileDownloading = 38,
		FileDownloadFailed = 39,
		FileDownloadCompleted = 40,
		Executed = 99,
		Uninstalled = 100,
		LanguageDownloadNotAvailable = 191,
        FileValidationFailed = 192,
        FileIsMissing = 193
	};

}
