/*
 * Has two roles. An instance wraps ManifestDownloader for one manifest and output folder, acting
 * as its own progress sink so that reports become DownloadProgress events and set HasErrors. The
 * static path in DownloadAndImportOrUpdateAsync runs in order: DownloadAsync fetches the catalog
 * cab, CheckSignature verifies its Authenticode signature, the optional custom package catalog
 * gets the same treatment, and ImportOrUpdateAsync builds the indexed archive. Downloads come from
 * the local source folder when offline, and otherwise over HTTP with one retry and an idle
 * timeout.
 */
namespace SYVIRIO.Controllers.Catalog
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    using MELRERO.Core;
    using MELRERO.Core.Net.Http;
    using SYVIRIO.Controllers.Settings;

    /// <summary>
    /// Implements IProgress so an instance can pass itself to ManifestDownloader as the progress
    /// sink.
    /// </summary>
    public class UpdatesCatalogDownloader : IProgress<CatalogProgress>
    {
        private readonly string _outputFolder;
        private readonly Uri _manifestUri;

        /// <summary>
        /// Syncs one manifest and the files it lists into a folder (the file downloader's use).
        /// </summary>
        public UpdatesCatalogDownloader(string outputFolder, Uri manifestUri)
        {
            _outputFolder = outputFolder;
            _manifestUri = manifestUri;
        }

        public event EventHandler<CatalogEventArgs> DownloadProgress;

        public bool HasErrors { get; private set; }

        public Task SynchronizeCacheToLatestManifestAsync()
        {
            // Reset before each run so HasErrors reflects only the latest synchronization.
            HasErrors = false;
            return ManifestDownloader.SynchronizeCacheToLatestManifestAsync(_manifestUri, _outputFolder, null, null, this, CancellationToken.None);
        }

        /// <summary>ManifestDownloader reports to its caller only a run that had errors.</summary>
        public void Report(CatalogProgress value)
        {
            // Any report marks the run as failed, and the event is raised only if there are
            // subscribers.
            HasErrors = true;
            DownloadProgress?.Invoke(this, new CatalogEventArgs(value.Message, value.WriteLog, value.ShowDialog));
        }

        /// <summary>
        /// Maps each stage to a status: download failure, signature failure, or parse failure,
        /// unless cancellation was requested, which yields Cancelled. Setting bypassSignatureCheck
        /// skips both signature checks.
        /// </summary>
        public static async Task<DownloadAndImportStatus> DownloadAndImportOrUpdateAsync(
            UpdatesCatalog updatesCatalog,
            bool alwaysImport,
            bool bypassSignatureCheck,
            bool enforceCertificateCheck,
            SettingsData settingsData,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(updatesCatalog, nameof(updatesCatalog));
            Argument.NotNull(settingsData, nameof(settingsData));
            if (!await DownloadAsync(updatesCatalog, settingsData, progress, cancellationToken).ConfigureAwait(false))
            {
                // In disconnected mode the message gains a line break and the offline hint.
                // Online, the two extra format arguments are null.
                string errorMsg = settingsData.RunDisconnected
                    ? string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.FailedToDownload_3,
                        updatesCatalog.OriginUri.OriginalString,
                        Environment.NewLine,
                        Properties.Resources.OfflineNotInLocalSource)
                    : string.Format(CultureInfo.CurrentCulture, Properties.Resources.FailedToDownload_3, updatesCatalog.OriginUri.OriginalString, null, null);
                progress?.Report(new DownloadProgress(updatesCatalog.OriginUri) { ProgressPercentage = 100, ErrorDetails = errorMsg });
                Logging.WriteLog(errorMsg);
                return cancellationToken.IsCancellationRequested ? DownloadAndImportStatus.Cancelled : DownloadAndImportStatus.DownloadFailed;
            }

            if (!bypassSignatureCheck && !CheckSignature(updatesCatalog))
            {
                progress?.Report(new DownloadProgress(updatesCatalog.OriginUri) { ProgressPercentage = 100, ErrorDetails = Properties.Resources.SignatureValidationRequired });
                return DownloadAndImportStatus.SignatureVerificationFailed;
            }

            // A failed download of the custom package catalog does not stop the import; only its
            // signature check can fail this method.
            if (updatesCatalog.CustomPackageDataCatalog != null)
            {
                // Download and validate signature for the CustomPackageList if one is present
                if (await DownloadAsync(updatesCatalog.CustomPackageDataCatalog, settingsData, progress, cancellationToken).ConfigureAwait(false))
                {
                    if (!bypassSignatureCheck && !CheckSignature(updatesCatalog.CustomPackageDataCatalog))
                    {
                        progress?.Report(
                            new DownloadProgress(updatesCatalog.CustomPackageDataCatalog.OriginUri) { ProgressPercentage = 100, ErrorDetails = Properties.Resources.SignatureValidationRequired });
                        return DownloadAndImportStatus.SignatureVerificationFailed;
                    }
                }
            }

            // The catalog is updated rather than fully imported only when it was imported before
            // and alwaysImport is false. For example, IsImported true with alwaysImport true
            // forces a full import.
            if (await ImportOrUpdateAsync(
                updatesCatalog,
                updatesCatalog.IsImported && !alwaysImport,
                enforceCertificateCheck,
                settingsData,
                progress,
                cancellationToken).ConfigureAwait(false))
            {
                return DownloadAndImportStatus.Success;
            }

            return cancellationToken.IsCancellationRequested ? DownloadAndImportStatus.Cancelled : DownloadAndImportStatus.ParsingFailed;
        }

        public static async Task<bool> DownloadAsync(UpdatesCatalog updatesCatalog, SettingsData settingsData, IProgress<DownloadProgress> progress, CancellationToken cancellationToken)
        {
            Argument.NotNull(updatesCatalog, nameof(updatesCatalog));
            Argument.NotNull(settingsData, nameof(settingsData));
            // Creates the cab's folder on demand so both the copy and the web download have a
            // target.
            string directory = Path.GetDirectoryName(updatesCatalog.CabFilePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The local-folder branch needs disconnected mode, a local source folder and a
            // non-file origin. Any other case, including disconnected with no folder set, falls
            // through to the web download below.
            if (settingsData.RunDisconnected && !string.IsNullOrWhiteSpace(settingsData.LocalSourceFolder) && !updatesCatalog.OriginUri.IsFile)
            {
                var localCatalogFile = Path.Combine(settingsData.LocalSourceFolder, updatesCatalog.CabFileName);
                if (File.Exists(localCatalogFile))
                {
                    // Overwrites any earlier cab. The file name comes from CabFileName, so the
                    // local folder must hold the file under that exact name.
                    File.Copy(localCatalogFile, updatesCatalog.CabFilePath, true);
                    return true;
                }

                Logging.WriteLog(Properties.Resources.FileNotFound_1, localCatalogFile);
                return false;
            }
            else
            {
                Logging.WriteLog(Properties.Resources.Downloading_1, updatesCatalog.OriginUri.OriginalString);

                // try twice - there have been intermittent outages that we need to be resilient against
                int retryCount = 1;
                bool success = false;
                // Allows at most two attempts. A false result or a WebException on the first
                // attempt (retryCount 1 drops to 0) leads to a second one. A WebException on the
                // second attempt reports and returns false, and a second false result ends the
                // loop with retryCount at -1.
                while (!success && retryCount >= 0)
                {
                    try
                    {
                        success = await TryDownloadAsync(updatesCatalog, progress, cancellationToken).ConfigureAwait(false);
                    }
                    catch (WebException e)
                    {
                        Logging.WriteLog(e);
                        if (retryCount > 0)
                        {
                            // Task.Delay throws if the token is cancelled during the pause, so
                            // cancellation ends the method with an exception rather than false.
                            await Task.Delay(TimeSpan.FromMilliseconds(500), cancellationToken).ConfigureAwait(false);
                            Logging.WriteLog(Properties.Resources.RetryDownload);
                        }
                        else
                        {
                            progress?.Report(new DownloadProgress(updatesCatalog.OriginUri) { ProgressPercentage = 100, ErrorDetails = e.Message });
                            return false;
                        }
                    }

                    retryCount--;
                }

                return success;
            }
        }

        /// <summary>
        /// Backs up the existing archive and builds the index and archive on the thread pool. On
        /// success it stamps LastChecked and deletes temp files. On failure it tries to put the
        /// previous archive back, swallowing IOExceptions. Elapsed time is logged in every case.
        /// </summary>
        public static async Task<bool> ImportOrUpdateAsync(
            UpdatesCatalog updatesCatalog,
            bool isUpdate,
            bool enforceCertificateCheck,
            SettingsData settingsData,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(updatesCatalog, nameof(updatesCatalog));

            var result = false;
            Logging.WriteLog(Properties.Resources.ImportingUpdates_2, updatesCatalog.Name, string.Empty);
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                string backupPath = null;
                if (File.Exists(updatesCatalog.ZipFilePath))
                {
                    // The backup sits next to the archive with a .bak suffix, and any earlier
                    // backup is overwritten.
                    backupPath = updatesCatalog.ZipFilePath + ".bak";
                    File.Copy(updatesCatalog.ZipFilePath, backupPath, overwrite: true);
                }

                var updatesCatalogFile = new UpdatesCatalogFile(updatesCatalog, isUpdate, settingsData, progress);
                // Task.Run moves the synchronous archive work off the caller's thread; the same
                // token is passed to the work itself so it can stop early.
                result = await Task.Run(() =>
                    {
                        return updatesCatalogFile.MakeIndexAndArchive(enforceCertificateCheck, cancellationToken);
                    }, cancellationToken).ConfigureAwait(false);
                if (result)
                {
                    updatesCatalog.LastChecked = DateTime.UtcNow;
                    if (ExtensionsGeneral.IsDebugMode)
                    {
                        // The round-trip "O" format contains colons, which are invalid in Windows
                        // file names, so they are replaced with dashes.
                        var tmp =
                            Path.Combine(
                                PropertiesController.DataFilesLocation,
                                Path.GetFileNameWithoutExtension(updatesCatalog.CabFilePath)
                                + DateTime.Now.ToString("O", CultureInfo.InvariantCulture).Replace(':', '-') + ".cab");
                        // Moving, rather than copying, keeps the downloaded cab with a timestamped
                        // name in DataFilesLocation.
                        File.Move(updatesCatalog.CabFilePath, tmp);
                    }

                    updatesCatalog.DeleteTempFiles();
                }
                else
                {
                    try
                    {
                        if (backupPath != null)
                        {
                            bool success = true;
                            try
                            {
                                File.Copy(backupPath, updatesCatalog.ZipFilePath, overwrite: true);
                            }
                            catch (IOException)
                            {
                                // File may be in use, try with a delete
                                success = false;
                                // If restoring fails because the archive is in use, the archive is
                                // deleted; success stays false, so the .bak file is kept.
                                File.Delete(updatesCatalog.ZipFilePath);
                            }

                            if (success)
                            {
                                // The backup is removed only after a successful restore.
                                File.Delete(backupPath);
                            }
                        }
                        else
                        {
                            // With no previous archive, any file left by the failed attempt is
                            // removed.
                            File.Delete(updatesCatalog.ZipFilePath);
                        }
                    }
                    catch (IOException)
                    {
                        // File may be in use, cannot remove - ok to continue
                    }
                }

                return result;
            }
            finally
            {
                // Runs even when an exception escapes, so the duration is logged for failed
                // imports too.
                stopwatch.Stop();
                Logging.LogElapsedTime(Properties.Resources.Duration, stopwatch.Elapsed);
            }
        }

        private static bool CheckSignature(UpdatesCatalog catalog)
        {
            // A missing cab throws FileNotFoundException instead of returning false, so the
            // callers above do not turn it into a status.
            if (!File.Exists(catalog.CabFilePath))
            {
                throw new FileNotFoundException(Properties.Resources.FileNotFound_1, catalog.CabFilePath);
            }

            // Checks the cab's Authenticode signature; any result other than Success is logged
            // with its readable form and fails the check.
            var trustResult = AuthenticodeTools.WinVerifyTrust(catalog.CabFilePath);
            if (trustResult == WinVerifyTrustResult.Success)
            {
                return true;
            }

            Logging.WriteLog(Properties.Resources.SignatureNotValid_2, catalog.CabFilePath, trustResult.ToFriendlyString());
            return false;
        }

        private static async Task<bool> TryDownloadAsync(
            UpdatesCatalog updatesCatalog,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken)
        {
            // For a user catalog, UpdateUserCatalogFromAsync is called with the current OriginUri
            // before the download starts.
            if (updatesCatalog.CatalogType == CatalogType.User)
            {
                // If it is a user catalog then try to refresh unpublished OrigUri to see if the author has updated the download location.
                await updatesCatalog.UpdateUserCatalogFromAsync(updatesCatalog.OriginUri).ConfigureAwait(false);
            }

            // The linked source cancels on either the caller's token or the inactivity timeout set
            // below, and is disposed with the client.
            using (var linkedTimeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            using (var client = new WebClient())
            {
                client.Headers.Add(HttpRequestHeader.Accept, "*/*");
                client.Headers.Add(HttpRequestHeader.UserAgent, HttpClientExtensions.BuildUserAgentString());
                var linkedToken = linkedTimeoutSource.Token;
                // The 60-second limit is renewed on every progress event, so it limits time
                // without progress rather than total download time.
                linkedTimeoutSource.CancelAfter(TimeSpan.FromSeconds(60));
                // A caller token that is already cancelled makes the linked token cancelled at
                // once, so no request is started.
                if (linkedToken.IsCancellationRequested)
                {
                    return false;
                }

                // Cancelling the linked token, whether by the caller or by the timeout, calls
                // WebClient.CancelAsync; the registration is disposed before the client.
                using (var registration = linkedToken.Register(() =>
                {
                    client.CancelAsync();
                }))
                {
                    // One instance is reused for every progress report and the final error report
                    // of this download.
                    var eventArgs = new DownloadProgress(updatesCatalog.OriginUri);
                    client.DownloadProgressChanged += (sender, args) =>
                    {
                        linkedTimeoutSource.CancelAfter(TimeSpan.FromSeconds(60));
                        eventArgs.ProgressPercentage = args.ProgressPercentage;
                        progress?.Report(eventArgs);
                    };
                    try
                    {
                        if (linkedToken.IsCancellationRequested)
                        {
                            return false;
                        }

                        // A WebException from the download is not caught here; it propagates to
                        // DownloadAsync, which decides whether to retry.
                        await client.DownloadFileTaskAsync(updatesCatalog.OriginUri, updatesCatalog.CabFilePath).ConfigureAwait(false);
                        Logging.WriteLog(Properties.Resources.SuccessfullyDownloaded_1, updatesCatalog.OriginUri.OriginalString);
                        return true;
                    }
                    catch (OperationCanceledException e)
                    {
                        // This path handles cancellation, by the caller or by the inactivity
                        // timeout: it reports 100 percent with the message appended and returns
                        // false.
                        eventArgs.ProgressPercentage = 100;
                        Logging.WriteLog(e.Message);
                        eventArgs.ErrorDetails += e.Message;
                        progress?.Report(eventArgs);
                        return false;
                    }
                    catch (AggregateException e)
                    {
                        // Every inner exception message is logged and appended to ErrorDetails
                        // before a single final report.
                        eventArgs.ProgressPercentage = 100;
                        foreach (var ex in e.InnerExceptions)
                        {
                            Logging.WriteLog(ex.Message);
                            eventArgs.ErrorDetails += ex.Message;
                        }

                        progress?.Report(eventArgs);
                        return false;
                    }
                }
            }
        }
    }
}
