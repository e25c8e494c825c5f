/*
 * Builds the download list for a file set from a core files model. Each package becomes a
 * DownloadablePackage keyed by its Key. Each core file, deduplicated by the file name at the end
 * of its download URI, is wrapped in a DownloadableFile with its package and an integrity check
 * chosen by file type. Only files whose ShouldDownload returns true for the given overwrite
 * behavior are kept in Files.
 */
using MELRERO.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MELRERO.Engines.Catalog
{
	/// <summary>
	/// Include all files from a core files model (requires win-*/update) that are not installed or 
	/// are out of date
	/// </summary>
	public sealed class StandardFileSet : FileSet
	{
		public StandardFileSet(string destinationDirectory, FileOverwriteBehavior overwriteBehavior, CoreFilesModel coreFilesModel)
			: base(destinationDirectory, _mutexId)
		{
			Argument.NotNull(coreFilesModel, nameof(coreFilesModel));

			BuildFileSetInternal(overwriteBehavior, coreFilesModel, coreFilesModel.CoreFiles);
		}

		public StandardFileSet(string destinationDirectory, FileOverwriteBehavior overwriteBehavior, CoreFilesModel coreFilesModel, IEnumerable<CoreFile> coreFiles)
			: base(destinationDirectory, _mutexId)
		{
			Argument.NotNull(coreFilesModel, nameof(coreFilesModel));
			Argument.NotNull(coreFiles, nameof(coreFiles));

			BuildFileSetInternal(overwriteBehavior, coreFilesModel, coreFiles);
		}

		private DownloadableFile BuildDownloadableFile(Dictionary<string, DownloadablePackage> packagesToDownload, CoreFile cf)
		{
			if (cf.PackageRef == null)
			{
				return new DownloadableFile(this, cf, null, GetIntegrityCheck(cf));
			}
			else
			{
				// PackageRef must be a key from CorePackages, or the indexer throws
				// KeyNotFoundException.
				return new DownloadableFile(this, cf, packagesToDownload[cf.PackageRef], GetIntegrityCheck(cf));
			}
		}

		private void BuildFileSetInternal(FileOverwriteBehavior overwriteBehavior, CoreFilesModel coreFilesModel, IEnumerable<CoreFile> coreFiles)
		{
			// ToDictionary throws if two packages share a Key.
			Dictionary<string, DownloadablePackage> packagesToDownload = coreFilesModel.CorePackages.ToDictionary(
				cp => cp.Key,
				cp => new DownloadablePackage(cp));
			// Clearing first leaves Files holding only this build's results.
			Files.Clear();
			foreach (var newFile in coreFiles
				.Distinct(new CoreFileFileNameComparer())
				.Select(cf => BuildDownloadableFile(packagesToDownload, cf))
				.Where(df => df.ShouldDownload(overwriteBehavior)))
			{
				Files.Add(newFile);
			}
		}

		/// <summary>
		/// Returns a check that takes a file path, picked by file type; other types fall back to
		/// digest validation, or to NoSignature when no digests exist.
		/// </summary>
		private static Func<string, bool> GetIntegrityCheck(CoreFile cf)
		{
			switch (cf.FileType)
			{
				case FileType.Binary:
				case FileType.WindowsInstaller:
					return IsSignedByMicrosoftOrST;

				case FileType.VersionedContainer:
					return FileIntegrityCheck.VersionedContainerSignatureByST;

				case FileType.SignedPackage:
					return FileIntegrityCheck.IsPackageSigned;

				default:
					if (cf.Digests.Count == 0)
					{
						return FileIntegrityCheck.NoSignature;
					}
					else
					{
						// The lambda captures cf.Digests and validates against them when invoked.
						return filePath => FileIntegrityCheck.ValidateDigests(filePath, cf.Digests);
					}
			}
		}

		private static bool IsSignedByMicrosoftOrST(string filePath)
		{
			return MELRERO.Engines.Crypto.SignatureVerifier.IsSignedBy(filePath, MELRERO.Engines.Crypto.Signers.MicrosoftOrST);
		}

		private sealed class CoreFileFileNameComparer : IEqualityComparer<CoreFile>
		{
			public bool Equals(CoreFile x, CoreFile y)
			{
				if (object.ReferenceEquals(x, y)) return true;
				if (x == null || y == null) return false;
				return string.Equals(
					Path.GetFileName(x.DownloadUri.ToString()),
					Path.GetFileName(y.DownloadUri.ToString()),
					StringComparison.OrdinalIgnoreCase);
			}
			public int GetHashCode(CoreFile obj)
			{
				Argument.NotNull(obj, nameof(obj));

				// Hashes the same case-insensitive file name Equals compares, so equal files
				// always share a hash.
				return StringComparer.OrdinalIgnoreCase.GetHashCode(Path.GetFileName(obj.DownloadUri.ToString()));
			}
		}

		/// <summary>
		/// Passed to the base class by both constructors; the Global\ prefix is the Windows form
		/// for a machine-wide object name.
		/// </summary>
		private const string _mutexId = @"Global\StandardFileSet{FEDAE04D-2862-414d-A356-DE04A7569885}";
	}
}
