namespace MELRERO.Wsus.Publisher {
	/// <summary>
	/// Values are explicit numbers and may be stored or compared, so existing numbers must not be
	/// renumbered.
	/// </summary>
	public enum OperationStatus {
		/// <summary>
		///     The a status has been assigned to the GlobalStatus. For internal use only.
		/// </summary>
		None = 0,

		/// <summary>
		///     A package is about to be downloaded.
		/// </summary>
		Scheduled = 1,

		/// <summary>
		///     A package is being downloaded.
		/// </summary>
		Downloading = 2,

		/// <summary>
		///     A local copy of a package is being locally packaged.
		/// </summary>
		Packaging = 3,

		/// <summary>
		///     A locally packaged update is being publsihed.
		/// </summary>
		Publishing = 4,

		/// <summary>
		///     The package has been successfully published.
		/// </summary>
		Published = 5,

		/// <summary>
		///     A failure has occured.
		/// </summary>
		Failed = 6,

		/// <summary>
		///     A service pack is about to be deleted.
		/// </summary>
		Deleting = 7,

		/// <summary>
		///     A service pack is about to be revised.
		/// </summary>
		Revising = 8,

		/// <summary>
		///     A service pack is about to be resigned.
		/// </summary>
		Resigning = 9,

		/// <summary>
		///     A service pack's has been resigned.
		/// </summary>
		ResignComplete = 10,

		/// <summary>
		///     A published service pack is about to be expired.
		/// </summary>
		Expiring = 11,

		/// <summary>
		///     A published service pack has expired.
		/// </summary>
		Expired = 12,

		/// <summary>
		///     The last maintenance and status check could not be found on the file system.
		/// </summary>
		Unknown = 13,

		/// <summary>
		///     The Service Pack has no source of its own, but is a member of a bundle.
		/// </summary>
		WaitingForBundledUpdates = 14,

		/// <summary>
		///     Sent from SPPackage when succesfully revising. We can determine the new package ID now.
		/// </summary>
		Revised = 15,

		/// <summary>
		///     Indiccates that a SP was deleted.
		/// </summary>
		Deleted = 16,

		/// <summary>
		///     Represent a wild card.
		/// </summary>
		All = 17,

		// The states that the console, the automation tool and the views record for a publication.
		InProgress = 18,
		Success = 19,
		Error = 20,
		Failure = 21,
		FailedOther = 22,
		FailedToDownload = 23,
		NoChange = 24,
		PendingRetry = 25,
		ReadyForPush = 26,
		Extracting = 27,
		Republishing = 28,
		GetAdditionalMetadata = 29,
		MissingPrerequisite = 30,
		NewRevisionNumberRequired = 31,
	}
}
