namespace MELRERO.Engines.Catalog
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Xml;
    using MELRERO.Core;
    using MELRERO.Engines.Catalog.Dmg;
    using MELRERO.Engines.Catalog.Properties;
    using MELRERO.Engines.Packaging;

    /// <summary>A specializing class of IDownloadable that holds specific MSU file information.</summary>
    /// <remarks>
    /// The IDownloadable members differ because resources for files within an MSU are found at the
    /// cabinet level.
    /// </remarks>
    public sealed class DownloadableFile
    {
        /// <summary>
        /// The disk check requires free space above the smaller of twice the download or the
        /// download plus 50 MiB.
        /// </summary>
        private const int DiskMarginMultiplier = 2;
        private const long MaxDiskMarginBytes = 50L * (1024 * 1024); // 50MiB

        private readonly DateTime _catalogDateTime;
        private readonly Version _catalogVersion;
        private readonly Func<string, bool> _checkIntegrity;
        private readonly FileType _fileType;
        private readonly DownloadablePackage _package;
        private readonly string _calvavexFileName;
        private readonly Uri _vendorUri;
        /// <summary>
        /// FileSize is mutable, unlike the other catalog values, so it can be corrected after
        /// construction.
        /// </summary>
        private long _fileSize;
        /// <summary>
        /// May be null until SetParent is called; LocalFullPath dereferences it, so any version or
        /// existence check before then throws NullReferenceException.
        /// </summary>
        private FileSet _parentFileSet;

        /// <summary>Initializes a new instance of the <see cref="DownloadableFile"/> class.</summary>
        /// <param name="parent">          The parent must be set later with SetParent.</param>
        /// <param name="calvavexFileName"> Name of the calvavex file.</param>
        /// <param name="fileSize">        Size of the file, in bytes.</param>
        /// <param name="vendorUri">       URI of the vendor.</param>
        /// <param name="checkIntegrity">  The check integrity.</param>
        /// <param name="fileType">        Type of the file.</param>
        public DownloadableFile(
            FileSet parent,
            string calvavexFileName,
            long fileSize,
            Uri vendorUri,
            Func<string, bool> checkIntegrity,
            FileType fileType)
        : this(parent, calvavexFileName, fileSize, vendorUri, checkIntegrity, fileType, catalogVersion: null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DownloadableFile"/> class.</summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown when checkIntegrity is null.
        /// </exception>
        /// <param name="parent">          The parent must be set later with SetParent.</param>
        /// <param name="calvavexFileName"> Name of the calvavex file.</param>
        /// <param name="fileSize">        Size of the file, in bytes.</param>
        /// <param name="vendorUri">       URI of the vendor.</param>
        /// <param name="checkIntegrity">  The check integrity.</param>
        /// <param name="fileType">        Type of the file.</param>
        /// <param name="catalogVersion">  Version of the catalog.</param>
        public DownloadableFile(
            FileSet parent,
            string calvavexFileName,
            long fileSize,
            Uri vendorUri,
            Func<string, bool> checkIntegrity,
            FileType fileType,
            Version catalogVersion)
        {
            Argument.NotNull(checkIntegrity, nameof(checkIntegrity));

            _parentFileSet = parent;
            _calvavexFileName = calvavexFileName;
            _fileType = fileType;
            _fileSize = fileSize;
            _vendorUri = vendorUri;
            _checkIntegrity = checkIntegrity;
            _catalogVersion = catalogVersion;
        }

        /// <summary>Initializes a new instance of the <see cref="DownloadableFile"/> class.</summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more
        /// required arguments are null.</exception>
        /// <param name="parent">         The <see cref="FileSet"/> parent must be set later with
        ///                               SetParent.</param>
        /// <param name="calvavexFileName">Name of the calvavex file.</param>
        /// <param name="fileSize">       Size of the file, in bytes.</param>
        /// <param name="package">        The package this file will be part of.</param>
        /// <param name="vendorUri">      URI of the vendor.</param>
        /// <param name="checkIntegrity"> The check integrity.</param>
        public DownloadableFile(
            FileSet parent,
            string calvavexFileName,
            long fileSize,
            DownloadablePackage package,
            Uri vendorUri,
            Func<string, bool> checkIntegrity)
        {
            Argument.NotNull(checkIntegrity, nameof(checkIntegrity));

            _parentFileSet = parent;
            _calvavexFileName = calvavexFileName;
            _fileSize = fileSize;
            // Files built from a package have an Unknown type, so DestinationVersion throws for
            // them if the file exists locally.
            _fileType = FileType.Unknown;
            _package = package;
            _vendorUri = vendorUri;
            _checkIntegrity = checkIntegrity;
        }

        /// <summary>Initializes a new instance of the <see cref="DownloadableFile"/> class.</summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more
        /// required arguments are null.</exception>
        /// <param name="parent">The <see cref="FileSet"/> parent must be set later with
        ///                      SetParent.</param>
        /// <param name="coreFile">The core file built from an XML element.</param>
        /// <param name="package"> The package this file will be part of.</param>
        /// <param name="checkIntegrity">The delegate to call to check the integrity of this file.</param>
        public DownloadableFile(FileSet parent, CoreFile coreFile, DownloadablePackage package, Func<string, bool> checkIntegrity)
        {
            Argument.NotNull(coreFile, nameof(coreFile));
            Argument.NotNull(checkIntegrity, nameof(checkIntegrity));

            _parentFileSet = parent;
            _package = package;
            _catalogDateTime = coreFile.DateTime;
            _catalogVersion = coreFile.Version;
            _fileType = coreFile.FileType;
            _fileSize = coreFile.Size;
            _calvavexFileName = coreFile.Name;
            _vendorUri = coreFile.DownloadUri;
            _checkIntegrity = checkIntegrity;
        }

        /// <summary>Gets the DateTime when this file was created (uploaded) to the catalog.</summary>
        public DateTime CatalogDateTime => _catalogDateTime;

        /// <summary>Gets the Version associated with this file if given in the Catalog.</summary>
        public Version CatalogVersion => _catalogVersion;

        /// <summary>Gets the delegate used to check this file's integrity.</summary>
        public Func<string, bool> CheckIntegrity => _checkIntegrity;

        /// <summary>
        /// Gets the package, if any, that this file is already contained within.
        /// </summary>
        public DownloadablePackage ContainedBy => _package;

        /// <summary>Gets or sets the size of the file, in bytes.</summary>
        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        /// <summary>Gets the type of the downloadable update file.</summary>
        public FileType FileType => _fileType;

        /// <summary>Gets the full download path including filename of the local file.</summary>
        /// <returns>The full local file path (directory plus Calvavex filename).</returns>
        public string LocalFullPath => Path.Combine(_parentFileSet.DestinationDirectory, CalvavexFileName);

        /// <summary>Gets the name of the file computed by the catalog.</summary>
        /// <remarks>This is the *master* name.</remarks>
        public string CalvavexFileName => _calvavexFileName;

        /// <summary>Gets the URI of the file on the vendor's site.</summary>
        public Uri VendorUri => _vendorUri;

        /// <summary>
        /// Determines whether the update file can be found locally and satisfies the
        /// overwrite behavior requirements.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// FileType is unknown.-or-
        /// File is a vendor patch for a product whose version is not in the catalog.
        /// </exception>
        /// <param name="overwriteBehavior">The overwrite behavior.</param>
        /// <returns>True if the destination version of the file is current, false otherwise.</returns>
        public bool DestinationIsCurrent(FileOverwriteBehavior overwriteBehavior)
        {
            // Vendor patches do not have versions in the catalog.
            if (_fileType == FileType.VendorPatch)
            {
                // A vendor patch counts as current whenever it exists, regardless of overwrite
                // behavior or version.
                return File.Exists(LocalFullPath);
            }
            else
            {
                // Without a catalog version there is nothing to compare, so the file is always
                // considered stale and will be downloaded.
                if (_catalogVersion == null)
                {
                    return false;
                }

                switch (overwriteBehavior)
                {
                    case FileOverwriteBehavior.PreserveNewerVersion:
                        // A missing file reports version 0.0, which is below any catalog version,
                        // so it is never current.
                        return DestinationVersion() >= _catalogVersion;

                    case FileOverwriteBehavior.ExactVersion:
                        return DestinationVersion() == _catalogVersion;

                    default:
                        // Any other overwrite behavior forces a download.
                        return false;
                }
            }
        }

        /// <summary>Gets the version of the file on disk.</summary>
        /// <exception cref="InvalidOperationException">
        /// FileType is unknown.-or-
        /// File is a vendor patch for a product whose version is not in the catalog.
        /// </exception>
        /// <returns>The version of the file on disk as a System.Version instance.</returns>
        public Version DestinationVersion()
        {
            string fileToCheck = LocalFullPath;

            if (!File.Exists(fileToCheck))
            {
                // A missing file reports 0.0 rather than throwing, even for Unknown and
                // VendorPatch types.
                return new Version();
            }

            switch (_fileType)
            {
                case FileType.Unknown:
                    throw new InvalidOperationException(Resources.CannotCompareVersionsOfUnknownFileType);
                case FileType.VendorPatch:
                    throw new InvalidOperationException(Resources.VersionsOfVendorPatchFilesNotCataloged);
                case FileType.CompressedXml:
                    return GetCompressedXmlVersion(fileToCheck);
                case FileType.Dmg:
                    return DmgVersionReader.GetVersion(fileToCheck);
                case FileType.WindowsInstaller:
                    return GetMsiVersion(fileToCheck);
                case FileType.Binary:
                    return GetPEVersion(fileToCheck);
                case FileType.VersionedContainer:
                    return GetContainerVersion(fileToCheck);
                case FileType.SignedPackage:
                    return GetPackageVersion(fileToCheck);
                case FileType.TarDeb:
                    return Deb.DebVersionReader.FromTarFile(fileToCheck);
                case FileType.TarRpm:
                    return Rpm.RpmVersionReader.FromTarFile(fileToCheck);
                default:
                    return new Version();
            }
        }

        /// <summary>Determines if this file needs downloading.</summary>
        /// <param name="overwriteBehavior">The overwrite behavior.</param>
        /// <returns>True if the file is missing or the version on disk is older.</returns>
        public bool ShouldDownload(FileOverwriteBehavior overwriteBehavior)
        {
            try
            {
                // A corrupt or truncated file can make the version readers throw FormatException;
                // other exceptions, such as those for Unknown types, still propagate.
                return !DestinationIsCurrent(overwriteBehavior);
            }
            catch (FormatException)
            {
                // Captures the not uncommon situation where a download is interrupted leaving
                // a partial file in the anticipated download destination so that the setup/other
                // code is unable to get the version during its quick starting enumeration pattern.
                Trace.Out().Warning("{0} is corrupt - downloading new version", CalvavexFileName);
                return true; // caught FormatException, assume a new version and download it.
            }
        }

        internal static string CreateTemporaryCalvavexFileName()
        {
            // Used as a directory name for cabinet extraction; the GUID keeps concurrent
            // extractions apart.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + "st.tmp");
        }

        internal static string CreateTemporaryCalvavexFileName(string fileName)
        {
            // The "n" format gives 32 hex digits without hyphens, for example
            // "name-0123...cdef.tmp".
            return Path.Combine(Path.GetTempPath(), $"{fileName}-{Guid.NewGuid().ToString("n", CultureInfo.InvariantCulture)}.tmp");
        }

        internal static void MoveAndReplace(string sourcePath, string destinationPath)
        {
            string temporaryDestination = null;
            // An existing destination is first moved aside to a GUID-named file in the same
            // directory so the incoming file can take its name.
            if (File.Exists(destinationPath))
            {
                temporaryDestination = Path.Combine(Path.GetDirectoryName(destinationPath) ?? string.Empty, Guid.NewGuid().ToString());
            }

            try
            {
                if (temporaryDestination != null)
                {
                    // If the next move throws, the moved-aside copy is moved back to the
                    // destination instead of being deleted in the finally block.
                    File.Move(destinationPath, temporaryDestination);
                }

                try
                {
                    File.Move(sourcePath, destinationPath);
                }
                catch when (temporaryDestination != null)
                {
                    string movedAside = temporaryDestination;
                    temporaryDestination = null;
                    File.Move(movedAside, destinationPath);
                    throw;
                }

                // The destination path will inherit the ACL of its parent directory (which is
                // the temporary path we downloaded to). We need to update the ACLs of the destination
                // path to inherit the ACLs of their new parent when S&T is being run as the system
                // user and the Administrators group has been granted full control of the parent
                // directory (STT-2755).
                ResetInheritedAcls(
                    destPath: destinationPath);
            }
            finally
            {
                try
                {
                    if (temporaryDestination != null)
                    {
                        File.Delete(temporaryDestination);
                    }
                }
                catch (IOException exception)
                {
                    // Only IOException is tolerated here; an access-denied failure on the delete
                    // propagates and can mask an exception from the moves.
                    Trace.Out().Warning("Failed to cleanup temporary exchange file at '{0}': {1}", temporaryDestination, exception);
                }
            }
        }

        /// <summary>
        /// Must be called before LocalFullPath is used when the constructor received a null parent.
        /// </summary>
        internal void SetParent(FileSet parent)
        {
            _parentFileSet = parent;
        }

        internal static bool SufficientDiskSpace(string path, long downloadBytes)
        {
            // Free space is measured on the root of the path's volume and counts only space
            // available to the caller.
            if (!NativeMethods.GetDiskFreeSpaceEx(
                    Directory.GetDirectoryRoot(path),
                    out long freeBytes,
                    out _,
                    out _))
            {
                throw new Win32Exception(string.Format(CultureInfo.CurrentCulture, Resources.UnableToGetFreeSpace_1, path));
            }

            // For 10 MiB the need is min(20, 60) = 20 MiB; for 200 MiB it is min(400, 250) = 250
            // MiB. Free space must strictly exceed it.
            return freeBytes > Math.Min(downloadBytes * DiskMarginMultiplier, downloadBytes + MaxDiskMarginBytes);
        }

        private static Version GetCompressedXmlVersion(string fileToCheck)
        {
            // Encoded files may carry the version directly; the decoded XML is parsed only when it
            // does not.
            Version version = Engines.Crypto.EncodedFile.GetEncodedFileVersion(fileToCheck);
            if (version != null)
            {
                return version;
            }

            using (Stream stream = Engines.Crypto.EncodedFile.GetDecodeStream(fileToCheck))
            {
                return GetVersionFromXmlStream(stream);
            }
        }

        private static Version GetContainerVersion(string fileToCheck)
        {
            using (VersionedContainerAccessor vc = VersionedContainerAccessor.Create(fileToCheck))
            {
                return vc.Version;
            }
        }

        private static Version GetMsiVersion(string fileToCheck)
        {
            return NativeMethods.GetWindowsInstallerFileVersion(fileToCheck);
        }

        private static Version GetPackageVersion(string fileToCheck)
        {
            using (SignedPackageAccessor package = SignedPackageAccessor.Open(fileToCheck))
            {
                return package.Version;
            }
        }

        private static Version GetPEVersion(string fileToCheck)
        {
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(fileToCheck);
            // Missing version resources give zeros, so such a binary reports 0.0.0.0.
            return new Version(fileVersion.FileMajorPart, fileVersion.FileMinorPart,
                                fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
        }

        private static Version GetVersionFromXmlStream(Stream stream)
        {
            // Resetting the position requires a seekable stream.
            stream.Position = 0;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                // The namespace manager is not used by the attribute lookups below.
                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(reader.NameTable);
                namespaceManager.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");

                // Only the root element is examined; the attribute chosen depends on its local
                // name.
                if (reader.IsStartElement())
                {
                    string versionString;

                    switch (reader.LocalName)
                    {
                        case "BulletinDatastore":
                            versionString = reader.GetAttribute("DataVersion");
                            break;
                        case "PatchInformation":
                            versionString = reader.GetAttribute("CalvavexXMLVersion") ??
                                            reader.GetAttribute("Version");
                            break;
                        default:
                            versionString = reader.GetAttribute("Version");
                            break;
                    }

                    if (!string.IsNullOrEmpty(versionString))
                    {
                        // A malformed version string throws FormatException, which ShouldDownload
                        // treats as a corrupt file.
                        return new Version(versionString);
                    }
                }
            }

            Trace.Out().Warning("No version number parsed from XML/XSL.");
            // Returning 0.0 makes an unversioned XML file look older than any catalog version.
            return new Version();
        }

        private static void ResetInheritedAcls(string destPath)
        {
            // Get the ACL from the file
            FileSecurity destAcl = File.GetAccessControl(destPath);
            // Allow inheritance from the parent directory
            destAcl.SetAccessRuleProtection(isProtected: false, preserveInheritance: false);
            // Remove any explicit permissions for SIDs (these were inherited from the source ACLs)
            foreach (FileSystemAccessRule rule in destAcl.GetAccessRules(includeExplicit: true, includeInherited: false, typeof(SecurityIdentifier)))
            {
                // Explicit rules carried over from the source location are removed so that only
                // inherited rules remain.
                destAcl.RemoveAccessRule(rule);
            }

            // Set the ACL on the destination from the destination's parent hierarchy.
            File.SetAccessControl(destPath, destAcl);
        }
    }
}
