/*
 * Enumerates nine downloader modes, numbered zero through eight in declaration order.
 */
namespace MELRERO.Wsus.Publisher {
	public enum DownloaderMode {
		DownloadAndVerify,
		DownloadVerifyAndCache,
		SearchCacheAndVerify,
		CopyAllFiles,
		CopyAllToLocalSource,
		DownloadToDataFolder,
		DownloadToLocalSource,
		Recover,
		AutoRetryNetworkFailure
	}
}
