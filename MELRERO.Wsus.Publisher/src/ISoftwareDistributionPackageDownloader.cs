/*
 * Declares the contract for fetching and checking software distribution package sources. It
 * exposes a download folder and a progress event, and async download-and-verify calls that resolve
 * to a bool. It also offers download-path lookups keyed by package, package info or WSUS update,
 * removal from the download cache, and a synchronous call against a named WSUS server.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher {
	public interface ISoftwareDistributionPackageDownloader {
		string DownloadFolder { get; }
		event EventHandler<DownloadAndVerifyPackageProgressEventArgs> DownloadAndVerifyPackageProgress;
		Task<bool> DownloadAndVerifySourceAsync(SoftwareDistributionPackage package, Guid cacheId, IProgress<PublishSoftwareDistributionPackageEventArgs> sendProgress);
		/// <summary>
		/// Same as the shorter overload, plus a verifyOnly flag.
		/// </summary>
		Task<bool> DownloadAndVerifySourceAsync(SoftwareDistributionPackage package, Guid cacheId, bool verifyOnly, IProgress<PublishSoftwareDistributionPackageEventArgs> sendProgress);
		string DownloadPath(SoftwareDistributionPackage package);
		string DownloadPath(PackageInfo packageInfo);
		string DownloadPath(WsusUpdate wsusUpdate);
		void RemovePackageFromDownloadCache(SoftwareDistributionPackage package);
		bool RetrieveAndVerifyPublishedSource(SoftwareDistributionPackage package, IUpdate update, string wsusServerName);
	}
}
