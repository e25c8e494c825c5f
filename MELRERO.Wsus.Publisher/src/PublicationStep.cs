/*
 * Enumerates publication steps with explicit values. Values 0 through 15 form one set, and 16
 * through 25 add ten more, several paralleling earlier names (BeforeDownload 1, BeforeDownloading
 * 16), each with its own number.
 */
namespace MELRERO.Wsus.Publisher {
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

		// The steps under the names that the automation tool's handler switches on.
		BeforeDownloading = 16,
		DownloadFoundFile = 17,
		AfterDownloading = 18,
		BeforePackagingAndPublishing = 19,
		PackagingAndPublishingProgress = 20,
		BeforePublishing = 21,
		AfterPublishing = 22,
		ReviseComplete = 23,
		BeforeDeleting = 24,
		BeforeExpire = 25,
	}
}
