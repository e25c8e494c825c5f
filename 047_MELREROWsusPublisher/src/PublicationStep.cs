namespace MELRERO.Wsus.Publisher {
	/// <summary>
	/// Numbered steps reported during publication; the numbers are fixed, so new steps go at the
	/// end.
	/// </summary>
	public enum PublicationStep {
		Unknown = 0,
		BeforeDownload = 1,
		PatchFileFound = 2,
		AfterDownload = 3,
		BeforePackageAndPublish = 4,
		PackageAndPublishProgress = 5,
		BeforePublish = 6,
		AfterPublish = 7,
		BeforeDelete = 8,
		Expiring = 9,
		Revising = 10,
		Approving = 11,
		Declining = 12,
		BeforeResign = 13,
		AfterResign = 14,
		AfterRevise = 15,
	}
}
