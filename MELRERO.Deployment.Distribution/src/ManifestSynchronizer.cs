using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Deployment.Distribution.Properties;
using MELRERO.Deployment.Packaging;
using MELRERO.Engines.Catalog;
using MELRERO.Engines.Crypto;
using FileType = MELRERO.Engines.Catalog.FileType;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Provides for syncing the snapshot of files on a machine vs the server copy of that machine listed in a Manifest.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Seems this may be a bug in StyleCop - see https://stylecop.codeplex.com/workitem/10628. Fixed in version 4.7.24")]
    public sealed class ManifestSynchronizer : IDisposable
    {
        private readonly string _dataFilesDirectory;
        private readonly Uri _manifestUri;
        private readonly HashSet<MachineManifest> _patchFilesManifest = new HashSet<MachineManifest>();
        private readonly string _patchFilesDirectory;
        private TaskCompletionSource<bool> _allOpsComplete;
        private CancellationToken _cancellationToken;
        private CoreFilesModel _coreFilesModel;
        private FileSetDownload _manifestSpecifiedFilesToDownload;
        private IProgress<DownloadProgress> _progress;
        private VersionsFileSet _theManifestCabAndXmlFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestSynchronizer"/> class.
        /// </summary>
        /// <param name="patchFilesDirectory"> The timestamped folder (yyyy-MM-dd_HH-mm-ss) to which to patches are to be downloaded.
        /// This value can be null, which causes a call to SyncBinFilesWithManifestAsync to fail.</param>
        /// <param name="dataFilesDirectory">The machine root path of the folder hierarchy for downloading files as specified by the xml in the file manifest cab. 
        /// This may be a path relative to the current working directory (Environment.CurrentDirectory property).</param>
        /// <param name="manifestUri">The uri of a manifest cab to retrieve.</param>   
        public ManifestSynchronizer(string patchFilesDirectory, string dataFilesDirectory, Uri manifestUri)
        {
            // The data directory is validated here, but the patch directory is not, because null
            // is allowed for runs without patches.
            Argument.NotNullOrEmpty(dataFilesDirectory, "dataFilesDirectory");
            Argument.NotNull(manifestUri, "manifestUri");

            _dataFilesDirectory = dataFilesDirectory;
            _manifestUri = manifestUri;
            _patchFilesDirectory = patchFilesDirectory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestSynchronizer"/> class.
        /// </summary>
        /// <param name="manifestUri">The uri of a manifest cab to retrieve.</param>
        /// <param name="dataFilesDirectory">The machine root path of the folder hierarchy for downloading files as specified by the xml in the file manifest cab. 
        /// This may be a path relative to the current working directory (Environment.CurrentDirectory property).</param>
        public ManifestSynchronizer(Uri manifestUri, string dataFilesDirectory) : this(null, dataFilesDirectory, manifestUri)
        {
        }

        /// <summary>
        /// Gets the data files directory.
        /// </summary>
        public string DataFilesDirectory { get { return _dataFilesDirectory; } }

        /// <summary>
        /// Gets the manifest URI.
        /// </summary>
        public Uri ManifestUri { get { return _manifestUri; } }

        /// <summary>
        /// Gets the patch files directory.
        /// </summary>
        public string PatchFilesDirectory { get { return _patchFilesDirectory; } }

        /// <summary>
        /// Gets the read only collection of Machine Manifests.
        /// </summary>
        public IReadOnlyCollection<MachineManifest> PatchFilesManifest
        {
            // The set is returned directly, typed only as read-only.
            get { return _patchFilesManifest; }
        }

        /// <summary>
        /// Gets the referenced manifests from the specified manifest file.
        /// </summary>
        /// <param name="manifestPath">The specified manifest file path.</param>
        /// <param name="dataFilesDirectory">The data files directory.</param>
        /// <returns>A <see cref="IReadOnlyCollection{CoreReferencedManifest}"/>.</returns>
        public static IReadOnlyCollection<CoreReferencedManifest> GetReferencedManifests(string manifestPath, string dataFilesDirectory = null)
        {
            Argument.NotNullOrEmpty(manifestPath, nameof(manifestPath));

            // The file is opened for reading and closed once the model is built. The returned
            // collection comes from the model and does not depend on the stream.
            using (var fileStream = File.OpenRead(manifestPath))
            {
                var coreFilesModel = CoreFilesModel.Create(fileStream, dataFilesDirectory);
                return coreFilesModel.CoreReferencedManifests;
            }
        }

        /// <summary>
        /// Gets the referenced manifests.
        /// </summary>
        /// <returns>A <see cref="IReadOnlyCollection{CoreReferencedManifest}"/>.</returns>
        public IReadOnlyCollection<CoreReferencedManifest> GetReferencedManifests()
        {
            // The manifest path exists only after a Sync method that downloads the manifest has
            // been called.
            if (_theManifestCabAndXmlFile == null)
            {
                throw new InvalidOperationException(Resources.MissingManifestFiles);
            }

            return GetReferencedManifests(_theManifestCabAndXmlFile.ManifestFullPath, _dataFilesDirectory);
        }

        /// <summary>
        /// Given a manifest downloads the specified manifest file, core files including all referenced files and Bin and Patch files.
        /// </summary>
        /// <param name="cancellationToken">The mechanism to cancel download operations. Can be null.</param>
        /// <param name="progress">
        /// An object to report on several types of download progress. Can be null.
        /// </param>
        /// <returns>
        /// Returns a <see cref="Task"/> for monitoring for when sync is complete.
        /// </returns>
        public Task SyncAllFilesWithManifestAsync(CancellationToken cancellationToken, IProgress<DownloadProgress> progress)
        {
            // Each Sync call overwrites the token, the progress sink and the completion source.
            // Starting a second run before the first finishes makes the first run's handlers
            // complete the second run's task.
            _cancellationToken = cancellationToken;
            _progress = progress;

            _allOpsComplete = new TaskCompletionSource<bool>();
            // Chain for this call: manifest, then all files, then FsdAllOperationsComplete.
            StartManifestDownload(FsdManifestDownStartingAllFiles);
            return _allOpsComplete.Task;
        }

        /// <summary>
        /// Downloads and keeps in sync the specified manifest file and all Bin and Patch files specified by that manifest.
        /// </summary>
        /// <param name="cancellationToken">The mechanism to cancel download operations. Can be null.</param>
        /// <param name="progress">
        /// An object to report on several types of download progress. Can be null.
        /// </param>
        /// <returns>
        /// Returns a <see cref="Task"/> for monitoring for when sync is complete.
        /// </returns>
        public Task SyncBinAndPatchFilesWithManifestsAsync(CancellationToken cancellationToken, IProgress<DownloadProgress> progress)
        {
            // The patch directory is checked up front so the caller fails synchronously, before
            // any manifest traffic.
            if (string.IsNullOrEmpty(_patchFilesDirectory)) { throw new InvalidOperationException(Resources.PatchStoreNotSet); }

            _cancellationToken = cancellationToken;
            _progress = progress;

            _allOpsComplete = new TaskCompletionSource<bool>();
            // Chain for this call: manifest, then bin files, then patches, then
            // FsdAllOperationsComplete.
            StartManifestDownload(FsdManifestDownStartingBinFiles);
            return _allOpsComplete.Task;
        }

        /// <summary>
        /// Downloads and keeps in sync the specified manifest file and Bin files specified by that manifest.
        /// </summary>
        /// <param name="cancellationToken">The mechanism to cancel download operations. Can be null.</param>
        /// <param name="progress">
        /// An object to report on several types of download progress. Can be null.
        /// </param>
        /// <returns>
        /// Returns a <see cref="Task"/> for monitoring for when sync is complete.
        /// </returns>                
        public Task SyncBinFilesWithManifestAsync(CancellationToken cancellationToken, IProgress<DownloadProgress> progress)
        {
            _cancellationToken = cancellationToken;
            _progress = progress;

            _allOpsComplete = new TaskCompletionSource<bool>();
            // Chain for this call: manifest, then bin files, then FsdAllOperationsComplete.
            StartManifestDownload(FsdManifestDownStartingBinFilesOnly);
            return _allOpsComplete.Task;
        }

        /// <summary>
        /// Downloads and keeps in sync Patch files specified by the snapshot.
        /// </summary>
        /// <param name="cancellationToken">The mechanism to cancel download operations. Can be null.</param>
        /// <param name="progress">
        /// An object to report on several types of download progress. Can be null.
        /// </param>
        /// <returns>
        /// Returns a <see cref="Task"/> for monitoring for when sync is complete.
        /// </returns>
        public Task SyncPatchFilesWithManifestAsync(CancellationToken cancellationToken, IProgress<DownloadProgress> progress)
        {
            _cancellationToken = cancellationToken;
            _progress = progress;

            _allOpsComplete = new TaskCompletionSource<bool>();
            // This run skips the manifest download and works only from the machine manifests
            // already held in _patchFilesManifest. If the patch directory is unset, it throws
            // synchronously.
            StartPatchesDownload();
            return _allOpsComplete.Task;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // The field is set to null afterwards, so calling Dispose again does nothing.
            if (_manifestSpecifiedFilesToDownload != null)
            {
                _manifestSpecifiedFilesToDownload.Dispose();
                _manifestSpecifiedFilesToDownload = null;
            }
        }

        /// <summary>
        /// Detaches the event handlers from the current file set downloader and disposes of it.
        /// </summary>
        /// <param name="processCompleteDelegate">
        /// The process complete delegate to detach.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void CleanupFileSetDownloader(EventHandler<FileSetProgressEventArgs> processCompleteDelegate)
        {
            _manifestSpecifiedFilesToDownload.ProcessComplete -= processCompleteDelegate;
            _manifestSpecifiedFilesToDownload.FileComplete -= FileDownloadComplete;
            _manifestSpecifiedFilesToDownload.FileProgress -= FileDownloadProgress;
            _manifestSpecifiedFilesToDownload.FileStart -= FileDownloadStart;
            _manifestSpecifiedFilesToDownload.ProcessStart -= FsdOperationStarted;
            _manifestSpecifiedFilesToDownload.Dispose();
            _manifestSpecifiedFilesToDownload = null;
        }

        /// <summary>
        /// Occurs when any of the objects in the download set have completed.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FileDownloadComplete(object sender, FileProgressEventArgs e)
        {
            // For an Error status, the message reads the exception message and remote path from
            // the event arguments. Other statuses carry a null message.
            _progress?.Report(new DownloadProgress(DownloadProgressType.FileCompleted, e.Subject.CalvavexFileName,
                e.BytesReceived, e.Status, ToStatusMessage(e)));
        }

        /// <summary>
        /// Occurs when a file has progressed from the last update
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FileDownloadProgress(object sender, FileProgressEventArgs e)
        {
            _progress?.Report(new DownloadProgress(DownloadProgressType.FileProgress, e.Subject.CalvavexFileName,
                e.BytesReceived, e.Status, ToStatusMessage(e)));
        }

        /// <summary>
        /// Occurs when any of the objects in the download set has started or restarted.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FileDownloadStart(object sender, FileProgressEventArgs e)
        {
            _progress?.Report(new DownloadProgress(DownloadProgressType.FileStart, e.Subject.CalvavexFileName,
                e.BytesReceived, e.Status, ToStatusMessage(e)));
        }

        /// <summary>
        /// Occurs when all objects in the download set have completed.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdAllOperationsComplete(object sender, FileSetProgressEventArgs e)
        {
            Trace.Verbose("Entire process complete.");
            // Cleanup must come before SetResult. Otherwise a continuation on the task could run
            // while this downloader is still subscribed.
            CleanupFileSetDownloader(FsdAllOperationsComplete);
            // The status here is the file set's final status, which may be Error, Canceled or
            // InsufficientDiskSpace even though the task result is true.
            _progress?.Report(new DownloadProgress(DownloadProgressType.FsdProcessComplete, string.Empty, 0, e.Status,
                ToStatusMessage(e)));
            // Every run finishes here or in InterimFsdOperationComplete. SetResult throws if the
            // same TaskCompletionSource was already completed.
            _allOpsComplete.SetResult(true);
        }

        /// <summary>
        /// Occurs when all queued operations for the file set downloader have completed.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdBinFilesDownloadComplete(object sender, FileSetProgressEventArgs e)
        {
            InterimFsdOperationComplete(e, FsdBinFilesDownloadComplete, StartPatchesDownload);
        }

        /// <summary>
        /// Occurs when all queued operations for the file set downloader have completed.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdManifestDownStartingAllFiles(object sender, FileSetProgressEventArgs e)
        {
            InterimFsdOperationComplete(e, FsdManifestDownStartingAllFiles, StartAllFilesDownload);
        }

        /// <summary>
        /// Occurs when all queued operations for the file set downloader have completed.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdManifestDownStartingBinFiles(object sender, FileSetProgressEventArgs e)
        {
            InterimFsdOperationComplete(e, FsdManifestDownStartingBinFiles, StartBinFilesDownload);
        }

        /// <summary>
        /// Occurs when the manifest download completes for a run that downloads only bin files.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdManifestDownStartingBinFilesOnly(object sender, FileSetProgressEventArgs e)
        {
            InterimFsdOperationComplete(e, FsdManifestDownStartingBinFilesOnly,
                () => StartDownloadOfSelectedManifestFiles(FsdAllOperationsComplete, MakeBinFilesFileSet));
        }

        /// <summary>
        /// Occurs when the file set downloader has started.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// FileSetProgressEventArgs containing data related to this event.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void FsdOperationStarted(object sender, FileSetProgressEventArgs e)
        {
            _progress?.Report(new DownloadProgress(DownloadProgressType.FsdProcessStart, string.Empty, 0,
                e.Status, ToStatusMessage(e)));
        }

        /// <summary>
        /// Common code for handling the complete of an interim download operation.
        /// </summary>
        /// <param name="e">
        /// The file set download event arguments.
        /// </param>
        /// <param name="processCompleteDelegate">
        /// The process complete delegate.
        /// </param>
        /// <param name="nextDownloadAction">
        /// The next method to call, presumably a downloader to implement the next files to be downloaded.
        /// </param>
        [ExcludeFromCodeCoverage]
        private void InterimFsdOperationComplete(FileSetProgressEventArgs e,
            EventHandler<FileSetProgressEventArgs> processCompleteDelegate, Action nextDownloadAction)
        {
            // Detach and dispose first. The next download action assigns a new downloader to the
            // same field, and the old handlers must not fire into the next stage.
            CleanupFileSetDownloader(processCompleteDelegate);

            // Any status other than Completed ends the whole run here, and later stages never
            // start. The task still completes with true, so the caller learns of the failure only
            // through the reported progress status.
            if (e.Status != FileDownloadStatusType.Completed)
            {
                var statusMessage = ToStatusMessage(e);
                Trace.Error("Error retrieving standard manifest - error: [{0}] reason: [{1}].",
                    e.Status, ToStatusMessage(e));
                // The message is reported as FsdProcessComplete with the failing status, so
                // consumers see the same completion type whether the run succeeded or not.
                _progress?.Report(new DownloadProgress(DownloadProgressType.FsdProcessComplete, string.Empty, 0, e.Status, statusMessage));

                _allOpsComplete.SetResult(true);
                return;
            }

            Trace.Verbose("FileSet download complete.");
            try
            {
                // A cancellation between stages throws OperationCanceledException. The catch below
                // reports it as an Error rather than as Canceled.
                _cancellationToken.ThrowIfCancellationRequested();
                nextDownloadAction.Invoke();
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown from inside an event handler. The task is then
                // never completed.
                if (ExceptionExtensions.IsCritical(ex))
                    throw;

                _progress?.Report(new DownloadProgress(DownloadProgressType.Error, string.Empty, 0,
                    FileDownloadStatusType.Error, ex.ToString()));
                // TrySetResult is used because the run only needs to end once here, and completing
                // a task that is already set must not throw.
                _allOpsComplete.TrySetResult(true);
            }
        }

        /// <summary>
        /// Helper method for making the FileSet in which to pass to the download agent.
        /// </summary>
        /// <returns>returns a FileSet.</returns>
        private FileSet MakeAllFilesFileSet()
        {
            // FileOverwriteBehavior.Always means existing local files are replaced rather than
            // skipped.
            return new StandardFileSet(_dataFilesDirectory, FileOverwriteBehavior.Always, _coreFilesModel);
        }

        /// <summary>
        /// Helper method for making the Bin FileSet in which to pass to the download agent.
        /// </summary>
        /// <returns>returns a FileSet.</returns>
        private FileSet MakeBinFilesFileSet()
        {
            // Only BinData entries are kept. Every other core file listed in the manifest is left
            // untouched by a bin-only run.
            var selectedFileTypes = _coreFilesModel.CoreFiles.Where(cf => (cf.FileType == FileType.BinData));
            return new StandardFileSet(_dataFilesDirectory, FileOverwriteBehavior.Always, _coreFilesModel, selectedFileTypes); // LocalFileName for non-core xml is full path .
        }

        /// <summary>
        /// Helper method to download all files.
        /// </summary>
        private void StartAllFilesDownload()
        {
            StartDownloadOfSelectedManifestFiles(FsdAllOperationsComplete, MakeAllFilesFileSet);
        }

        /// <summary>
        /// Helper method to download the bin files.
        /// </summary>
        private void StartBinFilesDownload()
        {
            StartDownloadOfSelectedManifestFiles(FsdBinFilesDownloadComplete, MakeBinFilesFileSet);
        }

        /// <summary>
        /// Helper method for downloading the collection of selected files designated by the file set.
        /// </summary>
        /// <param name="processCompleteDelegate">The process Complete Delegate.</param>
        /// <param name="makeFileSetFunction">A function that returns the FileSet in which to pass to the download agent.</param>
        private void StartDownloadOfSelectedManifestFiles(EventHandler<FileSetProgressEventArgs> processCompleteDelegate,
            Func<FileSet> makeFileSetFunction)
        {
            // The manifest is read back from disk only after its download has completed.
            // _coreFilesModel must be set before makeFileSetFunction runs, because both Make
            // methods read it.
            using (var coreFilesCabStream = File.OpenRead(_theManifestCabAndXmlFile.ManifestFullPath))
                _coreFilesModel = CoreFilesModel.Create(coreFilesCabStream, _dataFilesDirectory);

            var fileSet = makeFileSetFunction();
            // The trace text is the same for the all-files stage and the bin-files stage.
            StartFileSet(fileSet, processCompleteDelegate, "Downloading selected files referenced in the manifest");
        }

        /// <summary>
        /// Helper method for starting the downloader on a FileSet.
        /// </summary>
        /// <param name="fileSet">
        /// The file set to be downloaded.
        /// </param>
        /// <param name="processStartDelegate">
        /// The process start delegate.
        /// </param>
        /// <param name="processCompleteDelegate">
        /// The process complete delegate.
        /// </param>
        /// <param name="traceText">
        /// The trace text.
        /// </param>
        private void StartFileSet(FileSet fileSet, EventHandler<FileSetProgressEventArgs> processStartDelegate,
            EventHandler<FileSetProgressEventArgs> processCompleteDelegate, string traceText)
        {
            // Creates the downloader and attaches only ProcessStart. It then passes null so the
            // overload below reuses this instance rather than building a second one.
            _manifestSpecifiedFilesToDownload = new FileSetDownload(fileSet);
            _manifestSpecifiedFilesToDownload.ProcessStart += processStartDelegate;
            StartFileSet(null, processCompleteDelegate, traceText);
        }

        /// <summary>
        /// Helper method for starting the downloader on a FileSet.
        /// </summary>
        /// <param name="fileSet">
        /// The file set to be downloaded. If null indicates to create the download set outside scope of this method.
        /// </param>
        /// <param name="processCompleteDelegate">
        /// The process complete delegate.
        /// </param>
        /// <param name="traceText">
        /// The trace text.
        /// </param>
        private void StartFileSet(FileSet fileSet, EventHandler<FileSetProgressEventArgs> processCompleteDelegate, string traceText)
        {
            // A null fileSet means the caller has already stored a downloader in
            // _manifestSpecifiedFilesToDownload. Here that is only the overload above.
            if (fileSet != null)
            {
                _manifestSpecifiedFilesToDownload = new FileSetDownload(fileSet);
            }

            // Handlers are attached before the cancellation check. If cancellation is already
            // requested, the throw leaves this downloader subscribed and in the field, where
            // CleanupFileSetDownloader cannot reach it; Dispose still releases it.
            _manifestSpecifiedFilesToDownload.FileStart += FileDownloadStart;
            _manifestSpecifiedFilesToDownload.FileProgress += FileDownloadProgress;
            _manifestSpecifiedFilesToDownload.FileComplete += FileDownloadComplete;
            _manifestSpecifiedFilesToDownload.ProcessComplete += processCompleteDelegate;
            // When reached from a public Sync method, this exception surfaces synchronously to
            // that caller. When reached from a completion handler, InterimFsdOperationComplete
            // catches it and reports it as an error.
            _cancellationToken.ThrowIfCancellationRequested();
            Trace.Verbose(traceText);

            _manifestSpecifiedFilesToDownload.StartFileSet();
        }

        /// <summary>
        /// Helper method to download the manifest.
        /// </summary>
        /// <param name="processCompleteDelegate">The process Complete Delegate.</param>
        private void StartManifestDownload(EventHandler<FileSetProgressEventArgs> processCompleteDelegate)
        {
            // The constructor already rejects a null or empty directory. This guard repeats that
            // rule at the point of use.
            if (string.IsNullOrEmpty(_dataFilesDirectory)) { throw new InvalidOperationException(Resources.DataFilesStoreMotSet); }
            // Creating a new VersionsFileSet on every run means GetReferencedManifests afterwards
            // reads the manifest path from the most recent run.
            _theManifestCabAndXmlFile = new VersionsFileSet(_manifestUri, _dataFilesDirectory); // data files path is the machine root path of the download folder ( no data folder).

            // This is the only path that attaches FsdOperationStarted, so FsdProcessStart is
            // reported only for the manifest stage.
            StartFileSet(_theManifestCabAndXmlFile, FsdOperationStarted, processCompleteDelegate, "Downloading manifest");
        }

        /// <summary>
        /// Helper method for starting a download of Patches.
        /// </summary>
        private void StartPatchesDownload()
        {
            // Checked again here because this method is also reached as the last stage of a
            // bin-file run, not only from the public patch entry point.
            if (string.IsNullOrEmpty(_patchFilesDirectory)) { throw new InvalidOperationException(Resources.PatchStoreNotSet); }

            // The InstallableSameDownload comparer collapses entries that several machine
            // manifests share, so each installer is downloaded once. If no manifests are held, the
            // file set is simply empty.
            var allInstallableFiles = new HashSet<InstallableFile>(new InstallableSameDownload());
            foreach (var ff in _patchFilesManifest)
                allInstallableFiles.UnionWith(ff.ThingsToInstall);

            var downloadSet = new PatchFileSet(_patchFilesDirectory);
            // Every installer is built with FileType.PatchBinary and SignatureVerifier.IsSigned as
            // its verification callback. This differs from the manifest-driven file sets.
            var selectedFileTypes = allInstallableFiles.Select(i => new DownloadableFile(downloadSet, i.LocalFileName,
                i.FileSize, i.DownloadUri, SignatureVerifier.IsSigned, FileType.PatchBinary));
            downloadSet.Build(selectedFileTypes);

            StartFileSet(downloadSet, FsdAllOperationsComplete, "Downloading patches");
        }

        /// <summary>
        /// Helper method for translating the file set status into a set of comprehensive status messages.
        /// </summary>
        /// <param name="progressEvent">
        /// The progress event.
        /// </param>
        /// <returns>
        /// a readable string.
        /// </returns>
        private static string ToStatusMessage(FileSetProgressEventArgs progressEvent)
        {
            switch (progressEvent.Status)
            {
                case FileDownloadStatusType.Canceled:
                    return Resources.Canceled;
                case FileDownloadStatusType.Error:
                    // AffectedFiles is the count of failed files. For example, 3 gives "Failed to
                    // download 3 file(s).".
                    return string.Format(CultureInfo.CurrentCulture, "Failed to download {0} file(s).", progressEvent.AffectedFiles);
                case FileDownloadStatusType.InsufficientDiskSpace:
                    return string.Format(CultureInfo.CurrentCulture, "Insufficient disk space at '{0}'.",
                        progressEvent.Subject);
                // Any other status yields null, so consumers of DownloadProgress must accept a
                // null message.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Helper method for translating the status message into a set of comprehensive status messages.
        /// </summary>
        /// <param name="progressEvent">
        /// The progress event.
        /// </param>
        /// <returns>
        /// a readable string.
        /// </returns>
        private static string ToStatusMessage(FileProgressEventArgs progressEvent)
        {
            switch (progressEvent.Status)
            {
                case FileDownloadStatusType.Canceled:
                    return Resources.Canceled;
                case FileDownloadStatusType.Error:
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}", progressEvent.Error.Message, progressEvent.RemotePath);
                // Statuses other than Canceled and Error, including success, yield a null message.
                default:
                    return null;
            }
        }
    }
}
