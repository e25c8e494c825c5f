/*
 * Downloads one catalog file through a WebClient into a temporary file, checks it, then moves it
 * to its final path; a file that lives in a package is served either by downloading and extracting
 * the whole package or by waiting for another instance to do so. Every instance subscribed to a
 * package's PackageDone event learns the package outcome through SfdPackageDone, and may fall back
 * to fetching the file alone from its vendor URI. The expected order is to construct, call
 * StartAsync once, and let ClientDownloadFileCompleted feed HandleCompletedFile, which decides
 * whether DownloadFileCompleted is raised. _status, guarded mostly by _lock, is the state machine
 * these methods share, and Dispose unhooks every handler.
 */
namespace MELRERO.Engines.Catalog
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;

    using MELRERO.Core;
    using MELRERO.Core.Diagnostics;
    using MELRERO.Core.Net.Http;
    using MELRERO.Core.Security;
    using MELRERO.Core.Win32;
    using MELRERO.Engines.Crypto;
    using Resources = MELRERO.Engines.Catalog.Properties.Resources;

    ////
    //// Summary:
    ////     Provides access to the means of downloading and saving the DownloadableFile.
    ////
    //// Remarks: This class is not thread-safe.
    public sealed class SingleFileDownload : IDisposable
    {
        /// <summary>
        /// Built once and shared by every instance, so each request carries the same User-Agent
        /// header.
        /// </summary>
        private static readonly string _userAgent = HttpClientExtensions.BuildUserAgentString();

        /// <summary>
        /// Guards _status and _client across the caller's thread and the WebClient callbacks;
        /// Monitor locks are re-entrant, which lets Dispose call Cancel while already holding it.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Null when the two-argument constructor is used, in which case RemoteLocation always
        /// resolves to a vendor URI.
        /// </summary>
        private readonly DownloadSource? _downloadSource;

        /////
        ///// Fields, used to keep state consistent and expeditious.
        /////

        ////
        //// information describing the file to be downloaded
        ////
        private readonly DownloadableFile _fileDownloadInfo;
        /// <summary>
        /// Final destination that the verified temporary file is moved onto.
        /// </summary>
        private readonly string _localFilePath;
        /// <summary>
        /// Set only by the package-aware constructor; it is the directory that packaged files are
        /// extracted into.
        /// </summary>
        private readonly string? _localPackagePath;
        /// <summary>
        /// WebClient always writes here first, so a partial or failed download never replaces the
        /// file at _localFilePath.
        /// </summary>
        private readonly string _localTemporaryFile;

        ////
        //// information managing the download
        ////
        private readonly FileSetDownload? _parent;

        ////
        //// status management
        ////
        private long _bytesReceived;
        /// <summary>
        /// Set to null by Dispose; Cancel and RetryIfNecessary test it first so they do nothing on
        /// a disposed instance.
        /// </summary>
        private WebClient? _client;
        /// <summary>
        /// Default of one second throttles DownloadProgressChanged; a zero interval lets every
        /// WebClient progress event through.
        /// </summary>
        private TimeSpan _downloadProgressChangedEventInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Starts at DateTime.MinValue, so the first progress event is always raised.
        /// </summary>
        private DateTime _lastReportedProgressChanged;
        /// <summary>
        /// True only while this instance is the one downloading the package; it switches
        /// RemoteLocation to the package URI and is cleared when falling back to the discrete file.
        /// </summary>
        private bool _packageOwner;
        private bool _started = false;
        private SingleDownloadStatus _status;

        /// <summary>
        /// Package-aware constructor; parent is needed to find the package directory and, later,
        /// whether the whole set was canceled.
        /// </summary>
        public SingleFileDownload(DownloadableFile fileDownloadInfo, FileSetDownload parent, DownloadSource downloadLocation)
        {
            Argument.NotNull(fileDownloadInfo, nameof(fileDownloadInfo));
            Argument.NotNull(parent, nameof(parent));

            _parent = parent;
            _downloadSource = downloadLocation;
            // Headers and handlers are wired before any download can start, so no progress or
            // completion callback is missed.
            _client = new WebClient();
            _client.Headers.Add(HttpRequestHeader.Accept, "*/*");
            _client.Headers.Add(HttpRequestHeader.UserAgent, _userAgent);
            _client.DownloadProgressChanged += ClientDownloadProgressChanged;
            _client.DownloadFileCompleted += ClientDownloadFileCompleted;

            ////
            //// Create a local temporary file in the chosen directory named for the download
            //// and save it before we start downloading
            ////
            _localTemporaryFile = DownloadableFile.CreateTemporaryCalvavexFileName(fileDownloadInfo.CalvavexFileName);
            // In this constructor the destination comes from the file's own LocalFullPath rather
            // than from a directory argument.
            _localFilePath = fileDownloadInfo.LocalFullPath;
            _fileDownloadInfo = fileDownloadInfo;
            // Stays Unknown until StartAsync picks a path.
            _status = SingleDownloadStatus.Unknown;

            ////File is in a package.
            if (_fileDownloadInfo.ContainedBy != null)
            {
                // Packaged files extract under the parent's FileSetDestination, in a folder named
                // for the package file.
                _localPackagePath = Path.Combine(parent.FileSetDestination, fileDownloadInfo.ContainedBy.CalvavexFileName);
                // Every instance for a packaged file subscribes, including the one that ends up
                // downloading the package, so each one sees the package result.
                _fileDownloadInfo.ContainedBy.PackageDone += this.SfdPackageDone;
            }
        }

        ////
        //// Summary:
        ////     Initializes a new instance of the Download class.
        ////
        //// Remarks: Use this contructor to download a file that is not contained in a package.
        ////
        //// Parameters:
        ////   fileDownloadInfo:
        ////      fileDownloadInfo.ContainedBy must be Nothing/null/nullptr.
        public SingleFileDownload(DownloadableFile fileDownloadInfo, string localDirectoryPath)
        {
            Argument.NotNull(fileDownloadInfo, nameof(fileDownloadInfo));

            // This constructor has no parent and computes no package path, so packaged files are
            // rejected outright.
            if (fileDownloadInfo.ContainedBy != null)
            {
                throw new ArgumentException(Resources.DownloadFromArchivesNotSupportedHere, nameof(fileDownloadInfo));
            }

            _client = new WebClient();
            _client.Headers.Add(HttpRequestHeader.Accept, "*/*");
            _client.Headers.Add(HttpRequestHeader.UserAgent, _userAgent);
            _client.DownloadProgressChanged += ClientDownloadProgressChanged;
            _client.DownloadFileCompleted += ClientDownloadFileCompleted;

            //// Create a local temporary file in the chosen directory named for the download
            //// and save it before we start downloading
            _localTemporaryFile = DownloadableFile.CreateTemporaryCalvavexFileName(fileDownloadInfo.CalvavexFileName);
            // Destination is the given directory plus the file name, e.g. "C:\dl" and "a.cab" give
            // "C:\dl\a.cab".
            _localFilePath = Path.Combine(localDirectoryPath, fileDownloadInfo.CalvavexFileName);
            _fileDownloadInfo = fileDownloadInfo;
        }

        ////
        //// Summary:
        ////     Initializes a new instance of the Download class for a given file.
        ////
        //// Remarks: Use this contructor to download a file that is not contained in a package.
        ////
        //// Parameters:
        ////   fileDownloadInfo:
        ////     fileDownloadInfo.ContainedBy must be Nothing/null/nullptr.
        public SingleFileDownload(DownloadableFile fileDownloadInfo, string localDirectoryPath, DownloadSource downloadLocation)
            : this(fileDownloadInfo, localDirectoryPath)
        {
            // Chains to the constructor above, then records the mirror so RemoteLocation can point
            // at it instead of the vendor.
            _downloadSource = downloadLocation;
        }

        ////
        //// Summary:
        ////     Raised when the file download has been canceled, has failed, or has completed
        ////     successfully.
        public event EventHandler<AsyncCompletedEventArgs>? DownloadFileCompleted;

        ////
        //// Summary:
        ////     Raised for changes in file download progress.
        public event EventHandler<DownloadProgressChangedEventArgs>? DownloadProgressChanged;

        ////
        //// Summary:
        ////     Gets the number of bytes received so far.
        public long BytesReceived
        {
            get { return _bytesReceived; }
        }

        ////
        //// Summary:
        ////     Gets or sets the time interval between progress changed notifications.
        ////
        //// Remarks: A time interval of zero causes all events to be raised.
        public TimeSpan DownloadProgressChangedEventInterval
        {
            get { return _downloadProgressChangedEventInterval; }
            set { _downloadProgressChangedEventInterval = value; }
        }

        public DownloadableFile FileInfo
        {
            get { return _fileDownloadInfo; }
        }

        ////
        //// Summary:
        ////     Gets a value that indicates whether the file download is currently in progress.
        public bool IsBusy
        {
            // Simply the negation of IsDone, so an instance that has not started yet (Unknown)
            // already counts as busy.
            get { return !IsDone; }
        }

        ////
        //// Summary:
        ////     Gets a value that indicates whether the file has been downloaded successfully or
        ////     the download has failed or canceled.
        public bool IsDone
        {
            get
            {
                // Only Error, Committed and Canceled are terminal; CancelRequested and Retry still
                // await a WebClient completion callback, so they count as not done.
                switch (_status)
                {
                    case SingleDownloadStatus.Error:
                    case SingleDownloadStatus.Committed:
                    case SingleDownloadStatus.Canceled:
                        return true;

                    case SingleDownloadStatus.Unknown:
                    case SingleDownloadStatus.WaitingForPackage:
                    case SingleDownloadStatus.DownloadingFile:
                    case SingleDownloadStatus.CancelRequested:
                    case SingleDownloadStatus.Retry:
                    default:
                        return false;
                }
            }
        }

        public DateTime LastReportedProgressChanged
        {
            get { return _lastReportedProgressChanged; }
        }

        public string LocalFilePath
        {
            get { return _localFilePath; }
        }

        public string? LocalPackagePath
        {
            get { return _localPackagePath; }
        }

        public string LocalTemporaryFile
        {
            get { return _localTemporaryFile; }
        }

        public Uri? RemoteLocation
        {
            get
            {
                // With no mirror, or a vendor mirror, the catalog's own URI is used: the package's
                // when this instance owns the package download, otherwise the file's.
                if (_downloadSource is null || _downloadSource.IsVendor)
                {
                    return _packageOwner ? _fileDownloadInfo.ContainedBy!.VendorUri : _fileDownloadInfo.VendorUri;
                }

                var fileName = Path.GetFileName(_packageOwner ? _localPackagePath : _localFilePath);
                return new Uri(Path.Combine(_downloadSource.BaseUri.AbsoluteUri, fileName));
            }
        }

        public bool Started
        {
            get { return _started; }
        }

        public SingleDownloadStatus Status
        {
            get
            {
                // Read under the lock so a caller never sees a value written halfway through a
                // completion callback.
                lock (_lock)
                {
                    return _status;
                }
            }
        }

        public void Cancel()
        {
            // Fast exit after Dispose; the null check is repeated inside the lock because Dispose
            // may run concurrently.
            if (_client is null)
            {
                return;
            }

            lock (_lock)
            {
                // Terminal downloads are left alone; otherwise the status is marked
                // CancelRequested so that HandleCompletedFile, or a later StartAsync, turns it
                // into Canceled.
                if (_client != null && !IsDone)
                {
                    _status = SingleDownloadStatus.CancelRequested;
                    _client.CancelAsync();
                }
            }
        }

        ////
        //// Summary:
        ////     Starts downloading the file asynchronously, or waits for its package.
        ////
        //// Remarks: Not safe for re-invocation on this instance.
        public void StartAsync()
        {
            // The whole start decision happens under the lock, so DownloadFileCompleted
            // subscribers invoked from this method run while _lock is held.
            lock (_lock)
            {
                _started = true;

                // verify we're still valid
                if (_status == SingleDownloadStatus.CancelRequested)
                {
                    _status = SingleDownloadStatus.Canceled;
                    DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(new TaskCanceledException(), true, null));

                    return;
                }

                // Must run before any download path; a true result means the download has to start
                // under impersonation (UNC share with a credential).
                var requiresImpersonation = ConfigureClientCredentials();

                var package = _fileDownloadInfo.ContainedBy;
                if (package is null)
                {
                    // file is not in a package, just download it already
                    _status = SingleDownloadStatus.DownloadingFile;
                    DownloadCurrentFileAsync(requiresImpersonation);
                    return;
                }

                // If AcquireForDownload returns true, this instance downloads the package for all
                // files in it; otherwise it only waits for the package's PackageDone event.
                if (package.AcquireForDownload())
                {
                    _packageOwner = true;
                    // _packageOwner is already true, so RemoteLocation here is the package URI and
                    // its extension decides whether it can be extracted.
                    if (!DownloadablePackage.IsFileExtensionSupported(Path.GetExtension(RemoteLocation!.OriginalString)))
                    {
                        // An unsupported container is reported to the package through Fail and to
                        // this instance's subscribers with the same event args.
                        _status = SingleDownloadStatus.Canceled;

                        var error = new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidContainerType_1, RemoteLocation.OriginalString));
                        var failedArgs = new AsyncCompletedEventArgs(error, true, null);
                        package.Fail(this, failedArgs);
                        DownloadFileCompleted?.Invoke(this, failedArgs);

                        return;
                    }

                    _status = SingleDownloadStatus.DownloadingFile;
                    DownloadCurrentFileAsync(requiresImpersonation);

                    return;
                }

                // wait for the package to finish
                _status = SingleDownloadStatus.WaitingForPackage;
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // Cancel takes _lock again, which is allowed because the lock is re-entrant; it
                // requests cancellation of any download still in flight.
                Cancel();

                if (_client != null)
                {
                    // Handlers are removed before disposing, so a late WebClient callback cannot
                    // reach this instance.
                    _client.DownloadProgressChanged -= ClientDownloadProgressChanged;
                    _client.DownloadFileCompleted -= ClientDownloadFileCompleted;
                    _client.Dispose();
                    _client = null;
                }
            }

            // The PackageDone subscription made by the package-aware constructor is removed
            // outside the lock; the null-conditional guards the member access.
            if (_fileDownloadInfo?.ContainedBy != null)
            {
                _fileDownloadInfo.ContainedBy.PackageDone -= this.SfdPackageDone;
            }
        }

        /// <summary>
        /// Restarts an in-flight download by canceling it with status Retry; HandleCompletedFile
        /// sees Cancelled plus Retry and starts the same URI again into the same temporary file.
        /// </summary>
        internal void RetryIfNecessary()
        {
            if (_client == null)
            {
                return;
            }

            lock (_lock)
            {
                // Skipped for terminal states, for a user cancel in progress and for
                // WaitingForPackage, where this instance has no transfer of its own to restart.
                if (_client != null && !IsDone && _status != SingleDownloadStatus.CancelRequested && _status != SingleDownloadStatus.WaitingForPackage)
                {
                    _status = SingleDownloadStatus.Retry;
                    _client.CancelAsync();
                }
            }
        }

        /// <summary>
        /// A Win32Exception from the check counts as a failed check; on failure the temporary file
        /// is deleted, and an IOException from that delete is only logged, so the result is false
        /// either way.
        /// </summary>
        private bool CheckIntegrity()
        {
            var checkGood = false;
            try
            {
                checkGood = _fileDownloadInfo.CheckIntegrity(_localTemporaryFile);
            }
            catch (Win32Exception error)
            {
                Trace.Error(error);
            }

            if (checkGood)
            {
                return true;
            }

            try
            {
                File.Delete(_localTemporaryFile);
                Trace.Verbose(@"Downloaded, failed integrity check, and deleted '{0} ({1})'.", _fileDownloadInfo.CalvavexFileName, _localTemporaryFile);
            }
            catch (IOException error)
            {
                Trace.Error(error);
            }

            return false;
        }

        /// <summary>
        /// The outcome is decided under the lock, but subscribers are notified after releasing it;
        /// a null result means there is nothing to report yet (retry, package fallback, or already
        /// done).
        /// </summary>
        private void ClientDownloadFileCompleted(object? sender, AsyncCompletedEventArgs? e)
        {
            AsyncCompletedEventArgs? eventArgs;
            lock (_lock)
            {
                eventArgs = HandleCompletedFile(sender, e);
            }

            if (eventArgs != null)
            {
                // notify clients
                DownloadFileCompleted?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Byte counts and file size are recorded on every event, even throttled ones, so
        /// BytesReceived stays current; with a one-second interval and events every 0.2 s, about
        /// one in five is forwarded.
        /// </summary>
        private void ClientDownloadProgressChanged(object? sender, DownloadProgressChangedEventArgs e)
        {
            lock (_lock)
            {
                _bytesReceived = e.BytesReceived;
                _fileDownloadInfo.FileSize = e.TotalBytesToReceive;

                var now = DateTime.UtcNow;
                if (now - _lastReportedProgressChanged < _downloadProgressChangedEventInterval)
                {
                    return;
                }

                _lastReportedProgressChanged = now;
            }

            DownloadProgressChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Returns true only for a credential on a UNC base, where impersonation is used instead of
        /// client credentials; no credential returns false and leaves the client as it is.
        /// </summary>
        private bool ConfigureClientCredentials()
        {
            lock (_lock)
            {
                if (_downloadSource?.Credential is null)
                {
                    return false;
                }

                if (_downloadSource.BaseUri.IsUnc)
                {
                    return true;
                }

                // The credential is converted to a NetworkCredential, and the plain-text password
                // form lives only for the scope of the using block.
                var nativeCredential = new WindowsCredentials(_downloadSource.Credential.UserName, _downloadSource.Credential.Password);
                NetworkCredential credential;
                using (var password = nativeCredential.Password.FromSecureData())
                {
                    credential = new NetworkCredential(nativeCredential.UserName, password, nativeCredential.Domain);
                }

                // The same credential is offered for the Negotiate, Digest and Basic schemes, all
                // keyed to the mirror's base URI.
                var credentials = new CredentialCache
                      {
                          { _downloadSource.BaseUri, "Negotiate", credential },
                          { _downloadSource.BaseUri, "Digest", credential },
                          { _downloadSource.BaseUri, "Basic", credential }
                      };

                _client!.Credentials = credentials;
                return false;
            }
        }

        /// <summary>
        /// Callers set _status before calling; an insufficient-space result sets Error and throws
        /// IOException back to that caller, StartAsync's caller or whoever raised PackageDone.
        /// </summary>
        private void DownloadCurrentFileAsync(bool requiresImpersonation)
        {
            if (!DownloadableFile.SufficientDiskSpace(_localTemporaryFile, _fileDownloadInfo.FileSize))
            {
                _status = SingleDownloadStatus.Error;
                throw new IOException(string.Format(CultureInfo.CurrentCulture, @"Insufficient disk space for '{0} ({1})'.", _fileDownloadInfo.CalvavexFileName, _localTemporaryFile));
            }

            Trace.Verbose(@"Downloading from '{0}' to '{1} ({2})'.", RemoteLocation, _fileDownloadInfo.CalvavexFileName, _localTemporaryFile);

            // Impersonation only wraps the start of the asynchronous transfer, run under the
            // mirror's credential.
            if (requiresImpersonation)
            {
                NetworkCredentials.RunAs(
                    _downloadSource!.Credential,
                    delegate()
                    {
                        _client!.DownloadFileAsync(RemoteLocation, _localTemporaryFile);
                    });
            }
            else
            {
                _client!.DownloadFileAsync(RemoteLocation, _localTemporaryFile);
            }
        }

        /// <summary>
        /// Maps a WebClient completion onto the state machine and returns the args to raise, or
        /// null to stay silent.
        /// </summary>
        private AsyncCompletedEventArgs? HandleCompletedFile(object? sender, AsyncCompletedEventArgs? eventArgs)
        {
            if (IsDone)
            {
                ////
                //// this could mean outside DownloadFileCompleted subscribers have called
                //// DownloadFile more than once, but since it is a non-deterministic fire-and-forget
                //// method, there is no real way to tell in the implementation
                ////
                return null;
            }

            // A cancellation that RetryIfNecessary requested is not a real cancel: the same
            // transfer is restarted and nobody is notified.
            if (eventArgs!.Cancelled && _status == SingleDownloadStatus.Retry)
            {
                _status = SingleDownloadStatus.DownloadingFile;
                _client!.DownloadFileAsync(RemoteLocation, _localTemporaryFile);
                Trace.Verbose(@"Retry '{0}'.", RemoteLocation);
                return null;
            }

            // Also catches a CancelRequested status whose transfer finished anyway; in that case
            // the package receives a copy of the args with Cancelled forced to true, carrying the
            // same error and user state.
            if (eventArgs.Cancelled || _status == SingleDownloadStatus.CancelRequested)
            {
                if (_packageOwner)
                {
                    _fileDownloadInfo.ContainedBy!.Fail(sender, eventArgs.Cancelled ? eventArgs : new AsyncCompletedEventArgs(eventArgs.Error, true, eventArgs.UserState));
                }

                _status = SingleDownloadStatus.Canceled;
                Trace.Verbose(@"Canceled '{0}'.", RemoteLocation);

                File.Delete(_localTemporaryFile);
                return eventArgs;
            }

            // Sender is the WebClient that completed; its response headers supply the
            // Last-Modified fallback.
            var webClient = (WebClient)sender!;
            try
            {
                if (_packageOwner)
                {
                    // A failed package download is handed to the package first; after that, any
                    // status other than Error is treated as a fallback to the discrete file, so
                    // completion is not raised yet.
                    if (eventArgs.Error != null)
                    {
                        _fileDownloadInfo.ContainedBy!.Fail(sender, eventArgs);
                        if (_status != SingleDownloadStatus.Error)
                        {
                            Trace.Verbose("Package fallback to individual file '{0}'.", RemoteLocation);
                            return null;
                        }

                        Trace.Verbose("Package failed fallback to individual file '{0}'.", RemoteLocation);
                        return eventArgs;
                    }

                    // The package must carry the Signers.Microsoft signature before anything is
                    // extracted from it; otherwise the download ends in Error.
                    if (!SignatureVerifier.IsSignedBy(_localTemporaryFile, Signers.Microsoft))
                    {
                        _status = SingleDownloadStatus.Error;
                        return new AsyncCompletedEventArgs(new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.FileFailedSignatureCheck_1, _localFilePath)), eventArgs.Cancelled, eventArgs.UserState);
                    }

                    // Timestamp is applied to the temporary archive before extraction; the catalog
                    // time wins over the response header.
                    SetLastModifiedFileTime(_fileDownloadInfo.ContainedBy!.CatalogDateTime, webClient);
                    _fileDownloadInfo.ContainedBy.ExtractArchiveFile("*", _localTemporaryFile, _localPackagePath!);

                    // Status after extraction decides the result: DownloadingFile means a discrete
                    // download is under way (silent), Error reports the missing vendor URI, and
                    // any other state falls through to return the original args.
                    switch (_status)
                    {
                        case SingleDownloadStatus.DownloadingFile:
                            Trace.Verbose("Package fallback to individual file '{0}'.", RemoteLocation);
                            return null;

                        case SingleDownloadStatus.Error:
                            Trace.Verbose("Package failed fallback to individual file '{0}'.", RemoteLocation);
                            return new AsyncCompletedEventArgs(new InvalidOperationException(Resources.DownloadingPackageFailedNoVendorUri), false, eventArgs.UserState);
                    }
                }
                else
                {
                    if (eventArgs.Error != null)
                    {
                        Trace.Warning(@"Download Error '{0}': {1}.", RemoteLocation, eventArgs.Error);
                        _status = SingleDownloadStatus.Error;

                        return eventArgs;
                    }

                    // CheckIntegrity has already deleted the temporary file when it returns false.
                    if (!CheckIntegrity())
                    {
                        _status = SingleDownloadStatus.Error;
                        return new AsyncCompletedEventArgs(new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.FileIntegrityValidationFailed_1, _localFilePath)), eventArgs.Cancelled, eventArgs.UserState);
                    }

                    // Timestamp is set on the temporary file while it still exists at
                    // _localTemporaryFile, before the move.
                    SetLastModifiedFileTime(_fileDownloadInfo.CatalogDateTime, webClient);
                    Trace.Verbose(@"Downloaded and verified signature of '{0} ({1})'.", _fileDownloadInfo.CalvavexFileName, _localTemporaryFile);

                    DownloadableFile.MoveAndReplace(_localTemporaryFile, _localFilePath);
                    // Committed only after the move succeeds; an exception from the move lands in
                    // the catch below instead.
                    _status = SingleDownloadStatus.Committed;
                }
            }
            catch (Exception error) when (!error.IsCritical())
            {
                _status = SingleDownloadStatus.Error;
                Trace.Error(error);

                return new AsyncCompletedEventArgs(error, eventArgs.Cancelled, eventArgs.UserState);
            }

            return eventArgs;
        }

        /// <summary>
        /// DateTime.MinValue serves as "no date" for every failure path, which
        /// SetLastModifiedFileTime then ignores.
        /// </summary>
        private DateTime SafeGetLastModified(WebClient client)
        {
            // only HTTP(S) responses carry a Last-Modified header
            var scheme = RemoteLocation!.Scheme;
            if (scheme != Uri.UriSchemeHttp && scheme != Uri.UriSchemeHttps)
            {
                return DateTime.MinValue;
            }

            string? lastModified;
            try
            {
                // Reading ResponseHeaders can throw InvalidOperationException; that case is logged
                // and treated as no header.
                lastModified = client.ResponseHeaders[HttpResponseHeader.LastModified];
            }
            catch (InvalidOperationException error)
            {
                Trace.Warning("Cannot get Last-Modified header: {0}.", error);
                return DateTime.MinValue;
            }

            if (!string.IsNullOrEmpty(lastModified))
            {
                try
                {
                    ////
                    //// The "r" format parses RFC 1123 dates such as "Tue, 14 Feb 2006 19:53:00 GMT".
                    ////
                    return DateTime.ParseExact(lastModified, @"r", DateTimeFormatInfo.InvariantInfo);
                }
                catch (FormatException error)
                {
                    Trace.Warning("Bad Last-Modified header: '{0}', error: {1}.", lastModified, error);
                    return DateTime.MinValue;
                }
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Catalog time first; when it is MinValue the Last-Modified header is used, and when both
        /// are MinValue the file keeps the time it was written with.
        /// </summary>
        private void SetLastModifiedFileTime(DateTime fileTime, WebClient client)
        {
            ////
            //// programmatically generated catalog did not have CatalogDateTime set, so we fall back to the
            ////  response header.
            var dateTime = fileTime;
            if (dateTime == DateTime.MinValue)
            {
                dateTime = SafeGetLastModified(client);
            }

            if (dateTime != DateTime.MinValue)
            {
                File.SetLastWriteTimeUtc(_localTemporaryFile, dateTime);
            }
        }

        /// <summary>
        /// Runs for every subscribed instance when its package ends, the downloading owner
        /// included; this handler takes no lock.
        /// </summary>
        private void SfdPackageDone(object? sender, AsyncCompletedEventArgs e)
        {
            // Success or cancel: a waiting instance takes the package result and raises completion
            // with the package's args, while any other instance only mirrors the status because
            // its own completion path reports.
            if (e.Error is null || e.Cancelled)
            {
                Trace.Verbose("Downloaded package '{0}', status: {1}.", _localPackagePath, _status);
                if (_status == SingleDownloadStatus.WaitingForPackage)
                {
                    _status = e.Cancelled ? SingleDownloadStatus.Canceled : SingleDownloadStatus.Committed;
                    DownloadFileCompleted?.Invoke(this, e);
                }
                else
                {
                    _status = e.Cancelled ? SingleDownloadStatus.Canceled : SingleDownloadStatus.Committed;
                }
            }
            else
            {
                // A failure caused by canceling the whole set turns a waiting instance into
                // Canceled instead of attempting a fallback.
                if (_parent!.WasCanceled && _status == SingleDownloadStatus.WaitingForPackage)
                {
                    _status = SingleDownloadStatus.Canceled;
                    DownloadFileCompleted?.Invoke(this, e);
                    return;
                }

                // With a vendor URI, the file is fetched on its own; _packageOwner is cleared so
                // RemoteLocation names the file rather than the package.
                if (_fileDownloadInfo.VendorUri != null)
                {
                    Trace.Warning("Package containing '{0}' failed. Trying discrete file.", _fileDownloadInfo.CalvavexFileName);
                    _status = SingleDownloadStatus.DownloadingFile;
                    _packageOwner = false;
                    // Passes false for impersonation; credentials already placed on the client by
                    // StartAsync stay in effect.
                    DownloadCurrentFileAsync(false);
                }
                else if (_status == SingleDownloadStatus.WaitingForPackage)
                {
                    _status = SingleDownloadStatus.Error;
                    DownloadFileCompleted?.Invoke(this, e);
                }
            }
        }
    }
}
