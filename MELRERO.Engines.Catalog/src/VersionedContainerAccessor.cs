using MELRERO.Core;
using MELRERO.Engines.Packaging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.IO.Packaging;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using MELRERO.Engines.Catalog.Properties;

namespace MELRERO.Engines.Catalog
{
	/// <summary>
	/// Manages the opening, closing, and querying versioned containers.
	/// </summary>
	/// <remarks>
	/// All instances of VersionedContainerAccessor give ownership of their underlying container file to the instance during the container's lifetime.
	/// Create an instance of VersionedContainerAccessor when the underlying container file is not open in any process you want to open it in. Modifying
	/// a closed container file is allowed by using the VersionedContainerModifier class instead of VersionedContainerAccessor.
	/// </remarks>
	public sealed class VersionedContainerAccessor : VersionedContainer, IDisposable
	{
		/// <summary>
		/// Opens a file for extraction and querying.
		/// </summary>
		/// <param name="path">A path to a file on the filesystem.</param>
		/// <returns>An instance of VersionedContainerAccessor.</returns>
		public static VersionedContainerAccessor Create(string path)
		{
			Argument.NotNullOrEmpty(path, nameof(path));

			if (!File.Exists(path))
			{
				throw new FileNotFoundException(Resources.FailedToOpenForReading, path);
			}

			VersionedContainerAccessor instance = null;

			try
			{
				// Opening and reading version info run under one process-wide lock, so only one
				// container is created at a time.
				lock (_initializationLock)
				{
					instance = new VersionedContainerAccessor(path);
					instance.RetrieveVersionInfo();
				}
				return instance;
			}
			catch (Exception)
			{
				// Closes the package if version reading fails, so a failed Create does not keep
				// the file open.
				instance?.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Extracts all of the accessible files from a package to a specified folder
		/// </summary>
		/// <param name="packagePath">The path of the package to extract files from</param>
		/// <param name="targetDirectory">A directory where the files will be extracted to</param>
		/// <remarks>
		/// The <paramref name="targetDirectory"/> will be formed by concatenating the original part's uri excluding the first forward slash.
		/// For exampple, part '/products/win-apple/18.1.0.0/ios/Definitions.tar' will be saved on c:\temp as 'c:\temp\products\win-apple\18.1.0.0\ios\Definitions.tar'.
		/// </remarks>
		public static void ExtractAllFiles(string packagePath, string targetDirectory)
		{
			Argument.NotNullOrEmpty(packagePath, nameof(packagePath));
			Argument.NotNullOrEmpty(targetDirectory, nameof(targetDirectory));

			Directory.CreateDirectory(targetDirectory);

			// Uses the constructor directly and skips version reading, so containers without
			// version information can still be extracted.
			using (var accessor = new VersionedContainerAccessor(packagePath))
			{
				// Only parts named by package-level relationships are extracted; parts reachable
				// only from other parts are skipped.
				foreach (var relationship in accessor._package.GetRelationships())
				{
					var part = accessor._package.GetPart(relationship.TargetUri);
					if (IsAccessiblePackagePartContentType(part.ContentType))
					{
						// Use part.Uri instead of relationship.TargetUri to force having slashes that work on the local file system.
						var fullPath = part.Uri.RelativeToLocalPath(targetDirectory);
						var folder = Path.GetDirectoryName(fullPath);
						if (!string.IsNullOrEmpty(folder))
						{
							Directory.CreateDirectory(folder);
						}
						// FileMode.Create overwrites any existing file at the target path.
						using (var outputFileStream = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							accessor.ExtractPartToStream(part.Uri, outputFileStream);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the specified package part's content type.
		/// </summary>
		/// <param name="partName">The name of the part to query</param>
		/// <returns>Returns a string or null if not available.</returns>
		public string GetPartContentType(string partName)
		{
			Argument.NotNullOrEmpty(partName, nameof(partName));
			ThrowIfDisposed();
			var partUri = partName.ToPartUri();
			return (_package.PartExists(partUri)) ? _package.GetPart(partUri).ContentType : (string)null;
		}

		/// <summary>
		/// Gets all parts that express a package-level relationship of the specified type.
		/// </summary>
		/// <param name="packageLevelRelationshipType">The relationship type to query for</param>
		/// <returns>Returns an array of readable PackageParts of which may be empty.</returns>
		public IReadOnlyList<PackagePart> GetPartsByPackageLevelRelationshipType(string packageLevelRelationshipType)
		{
			Argument.NotNullOrEmpty(packageLevelRelationshipType, nameof(packageLevelRelationshipType));
			ThrowIfDisposed();
			return _package.GetRelationshipsByType(packageLevelRelationshipType)
				.Select(pr => _package.GetPart(pr.TargetUri))
				.ToArray();
		}

		/// <summary>
		/// Gets an opaque blob of data from the container by its name.
		/// </summary>
		/// <param name="partName">The name of the piece of data to retreive.</param>
		/// <returns>null if there is no part with the specified name, otherwise a stream for the specified part.</returns>
		public Stream OpenPart(string partName)
		{
			Argument.NotNullOrEmpty(partName, nameof(partName));
			ThrowIfDisposed();
			var partUri = partName.ToPartUri();
			return (_package.PartExists(partUri)) ? _package.GetPart(partUri).GetStream() : null;
		}

		/// <summary>
		/// Gets an opaque blob of data from the container that is related to a particular part.
		/// </summary>
		/// <param name="sourcePartUri">The uri of the source part in this package</param>
		/// <param name="relationshipId">The relationship Id linking the source part to the part holding the desired data</param>
		/// <returns>
		/// null if there is no part with the specified name, otherwise a stream for the specified part that the user is
		/// responsible for disposing.
		/// </returns>
		public Stream OpenRelatedPart(Uri sourcePartUri, string relationshipId)
		{
			Argument.NotNull(sourcePartUri, nameof(sourcePartUri));
			Argument.NotNullOrEmpty(relationshipId, nameof(relationshipId));
			ThrowIfDisposed();
			var partName = GetRelatedPartName(GetPackagePart(sourcePartUri), relationshipId);
			return OpenPart(partName);
		}

		/// <summary>
		/// Verifies whether a particular blob or item exists in the container (ignoring any security considerations)
		/// </summary>
		/// <param name="partName">The name of the piece of data to check for.</param>
		/// <returns>true if the data blob is present in the container.</returns>
		public bool PartExists(string partName)
		{
			// Unlike the other queries this does not check partName first, so a null or empty name
			// fails inside ToPartUri.
			var partUri = partName.ToPartUri();
			ThrowIfDisposed();
			return _package.PartExists(partUri);
		}

		/// <summary>
		/// Verifies the signatures and signer certificates for this package.
		/// </summary>
		public void VerifyCertificatesAndSignatures()
		{
			ThrowIfDisposed();
			var packageDigitalSignatureManager = new PackageDigitalSignatureManager(_package);

			foreach (var sig in packageDigitalSignatureManager.Signatures)
			{
				// Revocation-unknown and offline-revocation results are tolerated so the check can
				// still pass without network access; any other chain error throws.
				var certificateCheck = PackageDigitalSignatureManager.VerifyCertificate(sig.Signer);
				if (certificateCheck != X509ChainStatusFlags.NoError &&
					((certificateCheck & ~(X509ChainStatusFlags.RevocationStatusUnknown | X509ChainStatusFlags.OfflineRevocation)) != 0))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidCertificate_2, sig.Signer, certificateCheck));
				}
			}
			// A package with no signatures fails too, because an empty signature set would
			// otherwise pass verification.
			if (packageDigitalSignatureManager.VerifySignatures(false) != VerifyResult.Success || packageDigitalSignatureManager.Signatures.Count == 0)
			{
				throw new InvalidOperationException(Resources.PackageIntegrityValidationFailed);
			}
		}

		/// <summary>
		/// Releases all resources used by this container instance.
		/// </summary>
		public void Dispose()
		{
			// Safe to call more than once; later calls do nothing.
			if (_package != null)
			{
				_package.Close();
				_package = null;
			}
		}

		private void ExtractPartToStream(Uri packagePartUri, Stream outputStream)
		{
			ThrowIfDisposed();

			// Done by the Zip utils, so we can't use the PackageExtensions version here.  We need a root uri to resolve any relative 
			// uri references.  There normally aren't any, but who knows what a tool may do in the future.  Zip uses an absolute uri
			// pointing to its base folder.
			var resolvedPackagePartUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), packagePartUri);

			using (var partStream = _package.GetPart(resolvedPackagePartUri).GetStream())
			{
				partStream.CopyTo(outputStream);
			}
		}

		private PackagePart GetPackagePart(Uri partUri)
		{
			if (!_package.PartExists(partUri))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.NoNamedPackagePart_2, partUri.OriginalString, partUri.AbsolutePath), nameof(partUri));
			}
			return _package.GetPart(partUri);
		}

		private static string GetRelatedPartName(PackagePart sourcePart, string relationshipId)
		{
			// Returns an empty name when the relationship is missing. OpenPart then rejects it in
			// its argument check instead of returning null.
			return (sourcePart.RelationshipExists(relationshipId)) ? PackUriHelper.ResolvePartUri(sourcePart.Uri, sourcePart.GetRelationship(relationshipId).TargetUri).OriginalString.TrimStart('/') : string.Empty;
		}

		private PackagePart GetVersionInfoPart()
		{
			var versionRelationship = _package.GetRelationshipsByType(PackageVersionRelationshipType).ToArray();
			// Exactly one version relationship is required; none or several is treated as corrupt.
			if (versionRelationship.Length != 1)
			{
				throw new InvalidOperationException(Resources.PackageDoesNotHaveVersion);
			}
			return _package.GetPart(versionRelationship[0].TargetUri);
		}

		private VersionedContainerAccessor(string path)
		{
			// Opened read-only with FileShare.Read, so other readers may open the file but writers
			// may not.
			_package = Package.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		/// <summary>
		/// Package properties take precedence; versionInformation.xml is read only when neither
		/// version nor modified date is set.
		/// </summary>
		private void RetrieveVersionInfo()
		{
			ThrowIfDisposed();
			if (TrySetInfoFromPackageProperties())
			{
				return;
			}
			string version = null, published = null;
			using (var versionInfoStream = GetVersionInfoPart().GetStream())
			{
				using (XmlReader versionInfo = XmlReader.Create(versionInfoStream))
				{
					// Scans only inside the current element, starting from its depth, and stops at
					// the first versionInfo element found.
					for (int depth = versionInfo.Depth - ((versionInfo.NodeType == XmlNodeType.Element) ? 0 : 1);
						versionInfo.Read() && (versionInfo.Depth > depth);)
					{
						if (versionInfo.NodeType == XmlNodeType.Element && versionInfo.LocalName == VersionInfoTag)
						{
							version = versionInfo.GetAttribute(VersionNumberTag);
							published = versionInfo.GetAttribute(PublishedOnTag);
							break;
						}
					}
				}
			}
			SetInfo(version, published);
		}

		private void SetInfo(string versionText, string publishedOnText)
		{
			if (string.IsNullOrEmpty(versionText) || string.IsNullOrEmpty(publishedOnText))
			{
				throw new InvalidOperationException(Resources.PackageDoesNotHaveVersion);
			}

			_containerVersion = new Version(versionText);
			// RoundtripKind keeps the offset or UTC kind given in the text.
			_publishedOn = XmlConvert.ToDateTime(publishedOnText, XmlDateTimeSerializationMode.RoundtripKind);
		}

		private void ThrowIfDisposed()
		{
			if (_package == null)
			{
				throw new ObjectDisposedException(GetType().ToString());
			}
		}

		private bool TrySetInfoFromPackageProperties()
		{
			// Both values must be present to be used. The modified date is stored as UTC.
			if (!string.IsNullOrEmpty(_package.PackageProperties.Version) && (_package.PackageProperties.Modified.HasValue))
			{
				_containerVersion = Version.Parse(_package.PackageProperties.Version);
				_publishedOn = _package.PackageProperties.Modified.Value.ToUniversalTime();
				return true;
			}

			// True when exactly one of version and modified date is present; a half-filled
			// property set is rejected as corrupt.
			if (string.IsNullOrEmpty(_package.PackageProperties.Version) ^ !_package.PackageProperties.Modified.HasValue)
			{
				throw new InvalidOperationException(Resources.PackageDoesNotHaveVersion);
			}
			return false;
		}

		private static readonly object _initializationLock = new object();
		private Version _containerVersion;
		private Package _package;
		private DateTime _publishedOn;
		/// <summary>
		/// Gets the published on date.
		/// </summary>
		public DateTime PublishedOn { get { return _publishedOn; } }

		/// <summary>
		/// Gets the container's version number.
		/// </summary>
		public Version Version { get { return _containerVersion; } }
	}
}
