namespace MELRERO.Engines.Catalog
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using MELRERO.Core;
    using MELRERO.Core.Security;
    using MELRERO.Engines.Catalog.Properties;

    /// <summary>A package downloadable on the network.</summary>
    public sealed class DownloadablePackage
    {
        /// <summary>
        /// Only cabinet packages can be extracted by this class.
        /// </summary>
        private const string SupportedFileExtension = ".cab";

        private readonly DateTime _catalogDateTime;
        private readonly string _calvavexFileName;
        private readonly Uri _vendorUri;
        private long _fileSize;
        private int _needsDownload;

        /// <summary>Initializes a new instance of the <see cref="DownloadablePackage"/> class.</summary>
        /// <param name="corePackage">The package from a catalog.</param>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <exception cref="ArgumentException">
        /// Thrown when the required vendorUri is not present in the
        /// <paramref name="corePackage"/>.
        /// </exception>
        public DownloadablePackage(CorePackage corePackage)
        {
            Argument.NotNull(corePackage, nameof(corePackage));

            if (corePackage.DownloadUri == null)
            {
                throw new ArgumentException(Resources.VendorUriMustBePresent, nameof(corePackage));
            }

            _catalogDateTime = corePackage.DateTime;
            _fileSize = corePackage.Size;
            // 1 means the package still needs downloading; AcquireForDownload flips it to 0
            // exactly once.
            _needsDownload = 1;
            _calvavexFileName = corePackage.Name;
            _vendorUri = corePackage.DownloadUri;
        }

        internal DownloadablePackage(string calvavexFileName, long fileSize, Uri vendorUri)
        {
            Argument.NotNull(vendorUri, nameof(vendorUri), Resources.VendorUriMustBePresent);

            _fileSize = fileSize;
            _needsDownload = 1;
            _calvavexFileName = calvavexFileName;
            _vendorUri = vendorUri;
        }

        /// <summary>Occurs when a package download succeeds or fails.</summary>
        public event EventHandler<AsyncCompletedEventArgs> PackageDone;

        /// <summary>Gets the DateTime when this file was created (uploaded) to the catalog.</summary>
        public DateTime CatalogDateTime => _catalogDateTime;

        /// <summary>Gets or sets the size of the file, in bytes.</summary>
        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        /// <summary>Gets the name of the file computed by the catalog.</summary>
        /// <remarks>This is the *master* name.</remarks>
        public string CalvavexFileName => _calvavexFileName;

        /// <summary>Gets the URI of the file on the vendor's site.</summary>
        public Uri VendorUri => _vendorUri;

        /// <summary>
        /// Gets a value indicating whether this object is a supported file extension (by name).
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>True if this object is supported file extension, false if not.</returns>
        public static bool IsFileExtensionSupported(string fileExtension)
        {
            Argument.NotNullOrEmpty(fileExtension, nameof(fileExtension));
            // The extension must contain exactly one dot, at its start: ".cab" passes, "cab" and
            // "a.cab" throw.
            if (fileExtension.LastIndexOf('.') != 0)
            {
                throw new ArgumentException(Resources.LeadingDotSeparatorRequired, nameof(fileExtension));
            }

            return string.Equals(SupportedFileExtension, fileExtension, StringComparison.OrdinalIgnoreCase);
        }

        internal bool AcquireForDownload()
        {
            // Atomic 1 to 0 exchange so only the first of several concurrent callers downloads the
            // package; later callers get false.
            return Interlocked.CompareExchange(ref _needsDownload, 0, 1) == 1;
        }

        internal void ExtractArchiveFile(string fileToExtract, string temporaryArchivePath, string targetArchivePath)
        {
            // The extraction directory lives under the system temp path and is removed in the
            // finally block whether or not extraction succeeds.
            string ioTemporaryDirectory = DownloadableFile.CreateTemporaryCalvavexFileName();
            uint rc;
            try
            {
                Directory.CreateDirectory(ioTemporaryDirectory);

                string ioCacheDirectory = Path.GetDirectoryName(targetArchivePath) ?? string.Empty;

                // fileToExtract is also used as the EnumerateFiles search pattern, so wildcards in
                // it match several extracted files.
                rc = NativeMethods.STCabExtract(temporaryArchivePath, fileToExtract, ioTemporaryDirectory);
                if (rc == 0u)
                {
                    foreach (string extractedFileFullPath in Directory.EnumerateFiles(ioTemporaryDirectory, fileToExtract))
                    {
                        // Extracted files go beside the target archive, replacing existing copies
                        // with inherited permissions.
                        DownloadableFile.MoveAndReplace(extractedFileFullPath, Path.Combine(ioCacheDirectory, Path.GetFileName(extractedFileFullPath)));
                    }

                    // The archive itself is moved to its target only after its contents are in
                    // place.
                    DownloadableFile.MoveAndReplace(
                        sourcePath: temporaryArchivePath,
                        destinationPath: targetArchivePath);

                    Trace.Out().Verbose("Extracted files from '{0}'.", targetArchivePath);
                    PackageDone?.Invoke(
                        sender: this,
                        e: new AsyncCompletedEventArgs(error: null, cancelled: false, userState: null));

                    // The success event fires before the finally block removes the temporary
                    // directory.
                    return;
                }

                Trace.Out().Error("Failed to extract files from '{0}': {1}.", temporaryArchivePath, rc);
            }
            finally
            {
                // Cleanup the temporary directory used to acquire the package from vendor
                try
                {
                    if (Directory.Exists(ioTemporaryDirectory))
                    {
                        Directory.Delete(ioTemporaryDirectory, recursive: true);
                    }
                }
                catch (IOException exception)
                {
                    // The format names one placeholder but receives only the exception, so the
                    // directory path is not logged.
                    Trace.Out().Warning("Failed to cleanup temporary archive files in '{0}'.", exception);
                }
            }

            // We didn't leave in success, broadcast the failure
            Exception failure = new InvalidOperationException(
                string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ArchiveExtractionError_2,
                        targetArchivePath,
                        rc));
            // Reached only when the native extraction returned nonzero; an exception from the
            // moves propagates instead and no event is raised.
            PackageDone?.Invoke(
                sender: this,
                e: new AsyncCompletedEventArgs(failure, cancelled: false, userState: null));
        }

        internal void Fail(object sender, AsyncCompletedEventArgs e)
        {
            PackageDone?.Invoke(sender, e);
        }
    }
}
