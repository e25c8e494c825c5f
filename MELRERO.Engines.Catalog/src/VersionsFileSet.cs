using MELRERO.Core;
using System;
using System.IO;

namespace MELRERO.Engines.Catalog
{
	/// <summary>
	/// Container for the file name and uri for freshly downloaded manifest data.
	/// </summary>
	public sealed class VersionsFileSet : FileSet
	{
		public VersionsFileSet(Uri manifestPackageUri, string destinationDirectory) : base(destinationDirectory, _mutexId)
		{
			Argument.NotNull(manifestPackageUri, nameof(manifestPackageUri));

			// The set always holds exactly one file, the manifest itself.
			Files.Clear();
			var ub = new UriBuilder(manifestPackageUri);
			// Uses only the last path segment, so any query string in the URI is not part of the
			// file name.
			_manifestFileName = Path.GetFileName(ub.Path);
			//the size returned here is extracted from the CORE manifest itself to avoid extra roundrips to the server
			var newFile = new DownloadableFile(this, _manifestFileName, ManifestSize, null, ub.Uri, FileIntegrityCheck.IsPackageSigned);
			Files.Add(newFile);
		}

		/// <summary>
		/// Gets the file name of the manifest within the destination directory
		/// </summary>
		public string ManifestFileName => _manifestFileName;

		/// <summary>
		/// Gets the full path to the manifest within the destination directory.
		/// </summary>
		public string ManifestFullPath => Path.Combine(DestinationDirectory, _manifestFileName);

		private readonly string _manifestFileName;
		private const long ManifestSize = 14377;
		private const string _mutexId = @"Global\VersionsFileSet{FA4000E8-E831-4752-9F9B-7F49B46CBE09}";
	}
}
