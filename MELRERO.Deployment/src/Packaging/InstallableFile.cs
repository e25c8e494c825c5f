/*
 * Describes a file to download and install: where it comes from, its size, whether the vendor
 * signed it, its local file name and how it is downloaded.
 */
using System;
using MELRERO.Core;
using MELRERO.Deployment.Properties;
using MELRERO.Engines.Catalog;

namespace MELRERO.Deployment.Packaging
{
	[Serializable]
	public sealed class InstallableFile
	{
		private readonly DownloadMethod _downloadMethod;
		private readonly Uri _downloadUri;
		private readonly long _fileSize;
		private readonly bool _isSignedByVendor;
		private readonly string _localFileName;

		public InstallableFile(Uri downloadUri, long fileSize, bool isSignedByVendor, string localFileName, DownloadMethod downloadMethod)
		{
			Argument.Nonnegative(fileSize, "fileSize");
			Argument.NotNullOrEmpty(localFileName, "localFileName");

			// The URI is not validated and may be null.
			_downloadUri = downloadUri;
			_fileSize = fileSize;
			_isSignedByVendor = isSignedByVendor;
			_localFileName = localFileName;
			_downloadMethod = downloadMethod;
		}

		/// <summary>
		/// Sets the download method to HTTPDownload. The boolean argument is stored as
		/// IsSignedByVendor.
		/// </summary>
		public InstallableFile(Uri downloadUri, long fileSize, bool installWithUnsignedCertificate, string localFileName)
			: this(downloadUri, fileSize, installWithUnsignedCertificate, localFileName, DownloadMethod.HTTPDownload)
		{
		}

		public DownloadMethod DownloadMethod
		{
			get { return _downloadMethod; }
		}

		public Uri DownloadUri
		{
			get { return _downloadUri; }
		}

		public long FileSize
		{
			get { return _fileSize; }
		}

		public bool IsSignedByVendor
		{
			get { return _isSignedByVendor; }
		}

		public string LocalFileName
		{
			get { return _localFileName; }
		}
	}
}
