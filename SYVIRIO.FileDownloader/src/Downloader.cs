/*
 * Runs one of two download jobs, chosen at construction, and reports every status line through the
 * ProgressReporter event. StartDownload hands off to DownloadCatalogs or to DownloadUpdates.
 * DownloadCatalogs synchronizes a cache against a manifest URI, then against the cab source of the
 * first manifest referenced by the downloaded XML. DownloadUpdates deserializes a
 * DownloadCollection file and downloads and verifies each item with one PackageDownloader. Both
 * jobs start with ValidateArguments, which normalizes the input and output fields in place and may
 * create the folder. The fields _currentTitle, _finalStatus and _lastProgressPercentage are reset
 * per item and written by DownloadUpdatesProgress, so items are handled one at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MELRERO.Core;
using MELRERO.Deployment.Distribution;
using MELRERO.Engines.Catalog;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.FileDownloader
{
    /// <summary>
    /// Each instance holds mutable fields for one job, so a second concurrent StartDownload on the
    /// same instance would share them.
    /// </summary>
    public class Downloader
    {
        private readonly DownloadType _downloadType;

        /// <summary>
        /// Title of the item being downloaded, set before each DownloadAndVerifySource call and
        /// used in percentage messages.
        /// </summary>
        private string _currentTitle;
        /// <summary>
        /// Status line for the current item, written by DownloadUpdatesProgress and reported once
        /// the item is finished.
        /// </summary>
        private string _finalStatus;
        /// <summary>
        /// A manifest URI or a file path, depending on the download type; ValidateArguments
        /// overwrites it with the trimmed, unquoted form.
        /// </summary>
        private string _inputSpec;

        /// <summary>
        /// Percentage of the last reported progress line, used to throttle messages to steps of at
        /// least five points.
        /// </summary>
        private int _lastProgressPercentage;

        private string _outputFolder;

        public Downloader(DownloadType downloadType, string inputSpec, string outputFolder)
        {
            _downloadType = downloadType;
            _inputSpec = inputSpec;
            _outputFolder = outputFolder;
        }

        public event EventHandler<CatalogEventArgs> ProgressReporter;

        /// <summary>
        /// Any other DownloadType value does nothing, and the returned task completes at once.
        /// </summary>
        public async Task StartDownload()
        {
            if (_downloadType == DownloadType.ManifestFiles)
            {
                await DownloadCatalogs().ConfigureAwait(false);
            }
            else if (_downloadType == DownloadType.VendorUpdates)
            {
                await DownloadUpdates().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs two stages, each in its own try block. A listed exception ends the job with a
        /// message instead of propagating, and any other exception type propagates to the caller.
        /// </summary>
        private async Task DownloadCatalogs()
        {
            Uri manifestUri;
            try
            {
                // Passing false skips the file-existence check, because the input here is a URI,
                // not a file.
                if (!ValidateArguments(Properties.Resources.ManifestUrlEmpty, false))
                {
                    return;
                }

                manifestUri = new Uri(_inputSpec);
                OnProgress(Properties.Resources.CheckingForNewerFiles);

                // First we download the main catalog

                var catalogDownloader = new UpdatesCatalogDownloader(_outputFolder, manifestUri);
                catalogDownloader.DownloadProgress += DownloadProgressHandler;
                await catalogDownloader.SynchronizeCacheToLatestManifestAsync().ConfigureAwait(false);
                // HasErrors is read after the await, and a failure here skips the second stage.
                if (catalogDownloader.HasErrors)
                {
                    OnProgress(Properties.Resources.ErrorDownloadingFiles);
                    return;
                }
            }
            catch (InvalidOperationException exc)
            {
                // Only logged and not raised through ProgressReporter, so console users see no
                // message for this case.
                Logging.WriteLog(exc.Message);
                return;
            }
            catch (UpdatesCatalogException exc)
            {
                OnProgress(Properties.Resources.ErrorDownloadingFiles);
                OnProgress(exc.Message);
                return;
            }
            catch (UriFormatException exc)
            {
                OnProgress(exc.Message);
                return;
            }
            catch (Exception exc) when (exc is DirectoryNotFoundException || exc is ArgumentException)
            {
                OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.DirectoryNotFound_1, exc.Message));
                return;
            }

            // Now we download the catalog from the CAB, if the catalog has been found

            try
            {
                // Reads the XML that the first stage saved at a path derived from the manifest URI
                // and the output folder.
                CoreReferencedManifest[] syncableChildren = ManifestSynchronizer.GetReferencedManifests(PropertiesController.DownloadedXmlFilePath(manifestUri, _outputFolder), null).ToArray();
                // No referenced manifests ends the job without any message.
                if (!syncableChildren.Any())
                {
                    return;
                }

                // Only the first child's CabSource is synchronized; with three children, the other
                // two are not downloaded here.
                Uri cabSource = syncableChildren.First().CabSource;
                var catalogDownloader = new UpdatesCatalogDownloader(_outputFolder, cabSource);
                catalogDownloader.DownloadProgress += DownloadProgressHandler;
                await catalogDownloader.SynchronizeCacheToLatestManifestAsync().ConfigureAwait(false);
                if (catalogDownloader.HasErrors)
                {
                    OnProgress(Properties.Resources.ErrorDownloadingFiles);
                    return;
                }
            }
            catch (InvalidOperationException exc)
            {
                Logging.WriteLog(exc.Message);
            }
            catch (UpdatesCatalogException exc)
            {
                OnProgress(Properties.Resources.ErrorDownloadingFiles);
                OnProgress(exc.Message);
            }
            catch (Exception exc) when (exc is DirectoryNotFoundException || exc is ArgumentException)
            {
                OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.DirectoryNotFound_1, exc.Message));
            }
        }

        /// <summary>
        /// Forwards only nonblank messages, always without the repaint flag.
        /// </summary>
        private void DownloadProgressHandler(object sender, CatalogEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                OnProgress(e.Message);
            }
        }

        /// <summary>
        /// The whole job, including the blocking DownloadAndVerifySource calls, runs on a
        /// thread-pool thread. Exceptions thrown after the validation block, such as a missing or
        /// malformed XML file, are not caught here and fault the returned task.
        /// </summary>
        private Task DownloadUpdates()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Passing true requires the input to be an existing file.
                    if (!ValidateArguments(Properties.Resources.UpdatesXmlEmpty, true))
                    {
                        return;
                    }
                }
                catch (Exception exc) when (exc is DirectoryNotFoundException || exc is ArgumentException)
                {
                    OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.DirectoryNotFound_1, exc.Message));
                    return;
                }

                var ds = new XmlSerializer(typeof(DownloadCollection));
                DownloadCollection dc;
                using (var fs = new FileStream(_inputSpec, FileMode.Open))
                {
                    dc = (DownloadCollection)ds.Deserialize(fs);
                }

                int count = 0;
                // The output folder is passed for both folder arguments.
                var packageDownloader = new PackageDownloader(_outputFolder, _outputFolder, DownloaderMode.Recover);
                packageDownloader.DownloadAndVerifyPackageProgress += DownloadUpdatesProgress;
                foreach (DownloadItem item in dc.Downloads)
                {
                    OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Downloading_1, item.Title));

                    // Reset before each item so that a status or percentage from the previous item
                    // does not leak into this one.
                    _finalStatus = string.Empty;
                    _currentTitle = item.Title;
                    _lastProgressPercentage = 0;
                    // Progress events raised during this call update _finalStatus and may print
                    // percentage lines.
                    bool success = packageDownloader.DownloadAndVerifySource(item, false);
                    if (success)
                    {
                        count++;
                    }
                    else
                    {
                        // Remove empty directory if something went wrong

                        string fileFolder = Path.Combine(_outputFolder, item.PackageId.ToString("D"));
                        if (Directory.Exists(fileFolder) && !Directory.EnumerateFileSystemEntries(fileFolder).Any())
                        {
                            Directory.Delete(fileFolder);
                        }
                    }

                    // Whatever the handler last stored is reported here, which may be an empty
                    // string or null.
                    OnProgress(_finalStatus);
                }

                packageDownloader.DownloadAndVerifyPackageProgress -= DownloadUpdatesProgress;

                // Compares successful items with dc.Count, for example "3 of 5" when two items
                // failed.
                OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SuccessfullyDownloadedXofY_2, count, dc.Count));
            });
        }

        /// <summary>
        /// The branches are checked in order: the two cache results first, then throttled
        /// percentages below 100, then completion at 100.
        /// </summary>
        private void DownloadUpdatesProgress(object sender, DownloadAndVerifyPackageProgressEventArgs e)
        {
            if (e.FoundInCache && !e.VerifiedHash)
            {
                _finalStatus = Properties.Resources.FileDigestMismatch;
            }
            else if (e.FoundInCache && e.VerifiedHash)
            {
                _finalStatus = Properties.Resources.DownloadedAndVerified;
            }
            else if (!e.FoundInCache && e.ProgressPercentage != 100 && e.ProgressPercentage - _lastProgressPercentage >= 5)
            {
                _lastProgressPercentage = e.ProgressPercentage;

                string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ProgressPercent_2, _currentTitle, e.ProgressPercentage);
                OnProgress(message, true);
            }
            else if (e.ProgressPercentage == 100)
            {
                // The 100% line is shown only without an error. _finalStatus then becomes
                // ErrorDetails, which is null on success, so the closing message carries either
                // the error or no text.
                if (e.ErrorDetails == null)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ProgressPercent_2, _currentTitle, e.ProgressPercentage);
                    OnProgress(message, true);
                }

                _finalStatus = e.ErrorDetails;
            }
        }

        /// <summary>
        /// The repaint flag is true only for percentage lines, so a subscriber can redraw the same
        /// line instead of adding a new one.
        /// </summary>
        private void OnProgress(string message, bool repaint = false)
        {
            ProgressReporter?.Invoke(this, new CatalogEventArgs(message, false, repaint));
        }

        /// <summary>
        /// Returns false after reporting the reason. Directory.CreateDirectory can throw
        /// DirectoryNotFoundException or ArgumentException, and both callers catch these.
        /// </summary>
        private bool ValidateArguments(string inputFileErrorMessage, bool checkExistence)
        {
            if (string.IsNullOrWhiteSpace(_inputSpec))
            {
                OnProgress(inputFileErrorMessage);
                return false;
            }

            // Whitespace is trimmed first, then quotes at either end, so an input of   "C:\a
            // b\list.xml"  becomes C:\a b\list.xml.
            _inputSpec = _inputSpec.Trim().Trim('"');
            if (checkExistence && !File.Exists(_inputSpec))
            {
                OnProgress(string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotFound_1, _inputSpec));
                return false;
            }

            if (string.IsNullOrWhiteSpace(_outputFolder))
            {
                OnProgress(Properties.Resources.FolderNameEmpty);
                return false;
            }

            // Only whitespace is trimmed here; quotes are left in the folder name.
            _outputFolder = _outputFolder.Trim();
            if (!Directory.Exists(_outputFolder))
            {
                Directory.CreateDirectory(_outputFolder);
            }

            return true;
        }
    }
}
