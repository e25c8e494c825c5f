using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using Microsoft.Win32;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Wsus
{
    /// <summary>
    /// Manages Wsus methods.
    /// </summary>
    public static partial class WsusManager
    {
        /// <summary>
        /// Checks and recovers package folders.
        /// </summary>
        /// <param name="wsusInfo">The wsus upate being tested.</param>
        /// <param name="wsusServerName">Name of the wsus server to use.</param>
        public static void CheckAndRecoverPackageFolder(WsusUpdate wsusInfo, string wsusServerName)
        {
            // A null update, a failed content lookup or an empty content location all leave the
            // folders untouched, and only the lookup failure is logged.
            if (wsusInfo == null)
            {
                return;
            }

            if (!wsusInfo.FetchContentLocations(wsusServerName))
            {
                Logging.WriteLog(Resources.ErrorGettingContentLocation_3, wsusInfo.Title);
                return;
            }

            if (String.IsNullOrEmpty(wsusInfo.ContentLocation))
            {
                return;
            }

            var isItInWsusFolder = File.Exists(wsusInfo.ContentFilePath);

            var isItInPackageFolder = File.Exists(wsusInfo.PackageFilePath);

            // A copy is made only when the file exists in the WSUS content folder and is missing
            // from the package folder; in every other case there is nothing to recover.
            if (!isItInWsusFolder || isItInPackageFolder)
            {
                return;
            }

            // GetDirectoryName returns null for a root path, and then no target folder can be
            // created.
            var oldFolQual = Path.GetDirectoryName(wsusInfo.PackageFilePath);

            if (oldFolQual == null)
            {
                return;
            }

            try
            {
                if (!Directory.Exists(oldFolQual))
                {
                    Directory.CreateDirectory(oldFolQual);
                }

                // File.Copy without overwrite throws IOException if the target appeared after the
                // existence check; the catch logs that case instead of failing.
                File.Copy(wsusInfo.ContentFilePath, wsusInfo.PackageFilePath);
                Logging.WriteLog(Resources.PackageFolderRecovered_1, oldFolQual);
            }
            catch (IOException ex)
            {
                Logging.WriteLog(Resources.PackageFolderRecoveryError_2, oldFolQual, ex.Message);
            }
        }

        /// <summary>
        /// Point WSUS at the location of our certificate to trust it.
        /// </summary>
        public static void EnableSelfSignedCertificates()
        {
            try
            {
                // CreateSubKey opens the key if it exists and creates it otherwise, so this works
                // on first setup too; writing under LocalMachine needs elevation, and without it
                // the outer catch logs and returns.
                using (var key = Registry.LocalMachine.CreateSubKey(
                    @"Software\Microsoft\Update Services\Server\Setup"))
                {
                    if (key == null)
                    {
                        Logging.WriteLog(Resources.CouldNotCreateSubKey);
                        return;
                    }

                    try
                    {
                        // A stored value of a non-int registry type makes this cast throw; that
                        // case falls to the catch, which deletes the value so it can be rewritten
                        // as an int.
                        var value = (int)key.GetValue("EnableSelfSignedCertificates", 0);

                        if (value == 1)
                        {
                            return;
                        }
                    }
                    catch (InvalidCastException)
                    {
                        key.DeleteValue("EnableSelfSignedCertificates", false);
                    }

                    // Reached when the value is missing, not 1, or was of the wrong type; an
                    // existing value of 1 returns early and is left untouched.
                    key.SetValue("EnableSelfSignedCertificates", 1);
                }
            }
            catch (UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.CouldNotCreateSubKey);
            }
        }

        /// <summary>
        /// Expires the provided updates using the provided file downloader.
        /// </summary>
        /// <param name="updatesToExpire">The updates to expire.  Cannot be null.</param>
        /// <param name="publisher">The publisher from which to expire the updates.</param>
        /// <returns>The number of updates expired.</returns>
        public static int ExpireUpdates(
            IReadOnlyList<WsusUpdate> updatesToExpire,
            PackagePublisher publisher)
        {
            Argument.NotNull(updatesToExpire, nameof(updatesToExpire));
            Argument.NotNull(publisher, nameof(publisher));

            Logging.WriteLog(Resources.ExpiringUpdates);

            var numExpired = 0;

            // Each update is handled on its own; ExpireUpdate logs non-critical failures and
            // returns false, so one bad update does not stop the rest and only successes are
            // counted.
            foreach (var wsusUpdate in updatesToExpire)
            {
                var updateExpired = ExpireUpdate(wsusUpdate, publisher);

                if (updateExpired)
                {
                    numExpired++;
                }
            }

            return numExpired;
        }

        /// <summary>
        /// Gets all the published updates from the publisher.
        /// </summary>
        /// <param name="publisher">The publisher from which to get the updates.</param>
        /// <returns>The published updates.</returns>
        public static IReadOnlyList<WsusUpdate> GetPublished(PackagePublisher publisher)
        {
            Argument.NotNull(publisher, nameof(publisher));

            // The array is materialized before it is handed on, so the catalog and the caller
            // share the same WsusUpdate instances.
            var knownWsusUpdates = publisher
                .KnownUpdates
                .Select(
                    update => new WsusUpdate(update, false))
                .ToArray();

            CatalogManager.SetPublishedProducts(knownWsusUpdates);

            return knownWsusUpdates;
        }

        /// <summary>
        /// Gets a list of specified files (such as metafiles) found within the cab file of the specified
        /// wsus update.
        /// </summary>
        /// <param name="wsusUpdate">The wsus update from which to get the files.</param>
        /// <param name="wsusServerName">Name of the wsus server to use.</param>
        /// <param name="filesToRetrieve">The file or files to retrieve.</param>
        /// <returns>A dictionary of the file name and its local file path.  If no files
        /// were retrieved, the dictionary is empty.</returns>
        public static IDictionary<string, string> GetPublishedFiles(WsusUpdate wsusUpdate, string wsusServerName, IReadOnlyList<string> filesToRetrieve)
        {
            return GetPublishedFiles(wsusUpdate, wsusServerName, filesToRetrieve, null);
        }

        /// <summary>
        /// Gets a list of specified files (such as metafiles) found within the cab file of the specified
        /// wsus update.
        /// </summary>
        /// <param name="wsusUpdate">The wsus update from which to get the files.</param>
        /// <param name="wsusServerName">Name of the wsus server to use.</param>
        /// <param name="filesToRetrieve">The file or files to retrieve.</param>
        /// <param name="cabFilePath">If non-null, location of a cab file from which to get the files.  Typically
        /// used when we downloaded the cab file directly from a vendor's site.</param>
        /// <returns>
        /// A dictionary of the file name and its local file path.  If no files
        /// were retrieved, the dictionary is empty.
        /// </returns>
        public static IDictionary<string, string> GetPublishedFiles(WsusUpdate wsusUpdate, string wsusServerName, IReadOnlyList<string> filesToRetrieve, string cabFilePath)
        {
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));
            Argument.NotNull(filesToRetrieve, nameof(filesToRetrieve));

            var extractedFilePath = String.Empty;
            var extractedFiles = new Dictionary<string, string>();

            if (!wsusUpdate.FetchContentLocations(wsusServerName))
            {
                return extractedFiles;
            }

            if (String.IsNullOrEmpty(wsusUpdate.ContentLocation))
            {
                return extractedFiles;
            }

            if (!File.Exists(wsusUpdate.ContentFilePath))
            {
                return extractedFiles;
            }

            var userTempPath = Path.GetTempPath();
            var hasArchiveLocation = !String.IsNullOrEmpty(cabFilePath);

            // Because the PackageExtractor cannot handle long paths, it's safer to
            // make a copy of the file in a temp folder, extract it, and then destroy it
            var workingTempCabCopy = hasArchiveLocation
                ? cabFilePath
                : Path.Combine(userTempPath, Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture)) + ".cab";

            try
            {
                File.Copy(wsusUpdate.ContentFilePath, workingTempCabCopy, true);
                // GetRandomFileName gives a fresh folder name, so separate calls never extract
                // into the same folder.
                extractedFilePath = Path.Combine(userTempPath, Path.GetRandomFileName());
                Directory.CreateDirectory(extractedFilePath);

                foreach (var file in filesToRetrieve)
                {
                    // Each requested file is extracted on its own, and a nonzero result or a zero
                    // size counts as not found, so a partial set can be returned.
                    var result = NativeMethods.ExtractFilesWithType(
                        workingTempCabCopy,
                        file,
                        extractedFilePath,
                        "cab",
                        out var fileSize);

                    // We didn't find the file
                    if (result != 0 || fileSize == 0)
                    {
                        Logging.WriteLog(Resources.FailedToExtractFileFromArchive_1, file);
                        continue;
                    }

                    // Dictionary.Add throws ArgumentException on a duplicate name in
                    // filesToRetrieve, and only IOException is caught here.
                    extractedFiles.Add(file, Path.Combine(extractedFilePath, file));
                }

                return extractedFiles;
            }
            catch (IOException)
            {
                // The file is inaccessible OR a directory couldn't be created OR
                // a directory with the same name already exists (probability approximates 0); no need
                // to do anything
                return extractedFiles;
            }
            finally
            {
                if (!hasArchiveLocation && File.Exists(workingTempCabCopy))
                {
                    File.Delete(workingTempCabCopy);
                }

                // The extraction folder is removed only when nothing was extracted; otherwise it
                // must stay because the returned paths point into it, and the caller owns it.
                if (extractedFiles.Count == 0 && !string.IsNullOrEmpty(extractedFilePath) && Directory.Exists(extractedFilePath))
                {
                    Directory.Delete(extractedFilePath, true);
                }
            }
        }

        /// <summary>
        /// Asynchronously makes the publisher and connects it.
        /// </summary>
        /// <param name="settingsData">The settings data.  Cannot be null.</param>
        /// <returns>
        /// The new <see cref="PackagePublisher"/> if connection was successful; otherwise
        /// <c>null</c>.
        /// </returns>
        public static async Task<PackagePublisher> MakePublisherAndConnectAsync(
            SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            if (string.IsNullOrEmpty(settingsData.WsusServerName))
            {
                Logging.WriteLog(Resources.NoConfiguredWsusServer);
                return null;
            }

            if (settingsData.WsusServerPort == 0)
            {
                Logging.WriteLog(Resources.NoConfiguredWsusPort);
                return null;
            }

            if (string.IsNullOrEmpty(settingsData.DataFilesLocation))
            {
                Logging.WriteLog(Resources.NoDataFilesLocationDefined);
                return null;
            }

            if (!Directory.Exists(settingsData.DataFilesLocation))
            {
                return null;
            }

            // A missing local source folder is fatal only in disconnected mode; otherwise the
            // setting is switched off on the passed settings object, which changes it for later
            // users of that object.
            if (settingsData.UseLocalSourceFolder && !Directory.Exists(settingsData.LocalSourceFolder))
            {
                // Only log an issue if the folder is populated. Otherwise the user intentionally left it blank
                if (!string.IsNullOrWhiteSpace(settingsData.LocalSourceFolder))
                {
                    Logging.WriteLog(Resources.LocalSourceFolderDoesNotExist_1, settingsData.LocalSourceFolder);
                }

                if (settingsData.RunDisconnected)
                {
                    return null;
                }

                settingsData.UseLocalSourceFolder = false;
            }

            var downloaderMode = settingsData.CopyAllDownloadsToLocalSource
                ? DownloaderMode.CopyAllToLocalSource
                : DownloaderMode.CopyAllFiles;

            // The folder is checked again because the earlier block runs only when
            // UseLocalSourceFolder was set; without a usable folder the downloader always falls
            // back to CopyAllFiles with no local source.
            var fileDownloader = settingsData.UseLocalSourceFolder &&
                    Directory.Exists(settingsData.LocalSourceFolder)
                ? new PackageDownloader(
                    settingsData.DataFilesLocation,
                    settingsData.LocalSourceFolder,
                    downloaderMode)
                : new PackageDownloader(settingsData.DataFilesLocation, null, DownloaderMode.CopyAllFiles);

            var publisher = new PackagePublisher(
                settingsData.WsusServerName,
                settingsData.WsusServerPort,
                settingsData.IsSecureConnection,
                fileDownloader,
                settingsData.TimestampServer);

            try
            {
                // Connect must succeed before known updates are processed; either step failing
                // yields null rather than a half-ready publisher.
                if (!await publisher.ConnectAsync().ConfigureAwait(false))
                {
                    Logging.WriteLog(Resources.PackagePublisherConnectionError);
                    return null;
                }

                if (!publisher.ProcessKnownUpdates())
                {
                    Logging.WriteLog(Resources.PackagePubisherNoUpdatesProcessed);
                    return null;
                }
            }
            catch (ConnectionException ex)
            {
                Logging.WriteLog(
                    String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.LoggingDetail_5,
                        Resources.FailedToConnectToSpecifiedWsusServer,
                        ex.Message,
                        Environment.NewLine,
                        ex.GetType().Name,
                        ex.StackTrace));

                return null;
            }

            Logging.WriteLog(publisher.ConnectionInfo);

            return publisher;
        }

        /// <summary>
        /// To support sorting by inserting new categories into the provided list,
        /// insert the new one in the appropriate location according to the sorting
        /// requirements, as per component/design CaaLPublishing.cs140.pptx.
        /// </summary>
        /// <param name="categories">The categories to which to add the new category.  Cannot be null.</param>
        /// <param name="newCategory">The category to insert into the list.  Cannot be null.</param>
        internal static void InsertNewCategory(IList<Categories.Category> categories, Categories.Category newCategory)
        {
            if (newCategory.CategoryType == Categories.CategoryType.Company)
            {
                // Companies stay sorted by ordinal comparison: the new one goes before the first
                // larger company, or at the end. Example: with Adobe and Oracle, Mozilla is
                // inserted before Oracle.
                var companyToInsertBefore = categories.FirstOrDefault(
                    category => category.CategoryType == Categories.CategoryType.Company &&
                        string.CompareOrdinal(category.Company, newCategory.Company) > 0);

                if (companyToInsertBefore != null)
                {
                    var index = categories.IndexOf(companyToInsertBefore);
                    categories.Insert(index, newCategory);
                }
                else
                {
                    categories.Add(newCategory);
                }

                return;
            }

            // If the new product has no company (for example, was obtained from custom updates),
            // we won't be able to find the related company in the list, which would cause problems
            // when we try to use the company later (for example, when performing a search),
            // so we can't support this. Fortunately, this should not happen in our use case, 
            // because we don't allow the user to define his own products.
            var companyCategory = categories.FirstOrDefault(
                category => category.CategoryType == Categories.CategoryType.Company
                    && string.Equals(category.Company, newCategory.Company, StringComparison.OrdinalIgnoreCase));

            if (companyCategory == null)
            {
                throw new InvalidOperationException(Resources.NewProductWithoutCompany);
            }

            var indexOfCompany = categories.IndexOf(companyCategory);
            // This lookup matches the company with case-sensitive ==, while the lookups above and
            // below ignore case, so products whose company differs only in case are not used as
            // insertion points here.
            var productToInsertBefore = categories.FirstOrDefault(
                category =>
                    category.CategoryType == Categories.CategoryType.Product &&
                    category.Company == newCategory.Company &&
                    string.CompareOrdinal(category.Product, newCategory.Product) > 0);

            if (productToInsertBefore != null)
            {
                var index = categories.IndexOf(productToInsertBefore);
                categories.Insert(index, newCategory);
                return;
            }

            var numberOfProducts = categories.Count(
                category =>
                    category.CategoryType == Categories.CategoryType.Product &&
                    String.Equals(category.Company, newCategory.Company, StringComparison.OrdinalIgnoreCase));

            // With no larger product, the new product goes right after the company's existing
            // products. Example: company at index 4 with 2 products gives index 7. This assumes a
            // company's products directly follow its entry.
            categories.Insert(indexOfCompany + numberOfProducts + 1, newCategory);
        }

        /// <summary>
        /// Expires the selected updates.
        /// </summary>
        /// <param name="wsusUpdate">The update to expire.  Cannot be null.</param>
        /// <param name="packagePublisher">The package publisher to use.</param>
        /// <returns><c>true</c> if the updates were expired; otherwise <c>false</c>.</returns>
        private static bool ExpireUpdate(WsusUpdate wsusUpdate, PackagePublisher packagePublisher)
        {
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));

            var updateExpired = false;
            var updateTitle = wsusUpdate.Title;
            CheckAndRecoverPackageFolder(wsusUpdate, packagePublisher.WsusServerName);

            try
            {
                // This doesn't expire the update on the WSUS server, just the update's content locally
                // Therefore we don't need to check whether the update has been approved
                var updateIsApproved = wsusUpdate.Approved;
                // The approval flag is read before expiring so the extra warning can still be
                // logged after a successful expiry.
                var packageOperationStatus = packagePublisher.ExpirePackage(wsusUpdate.RevisionId);

                switch (packageOperationStatus)
                {
                    case PackageOperationStatus.Successful:
                        Logging.WriteLog(Resources.ExpirationSuccess_1, updateTitle);
                        if (updateIsApproved)
                        {
                            Logging.WriteLog(Resources.ExpiredApprovedUpdate_1, updateTitle);
                        }

                        updateExpired = true;
                        break;
                    case PackageOperationStatus.NotFoundOnServer:
                        Logging.WriteLog(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.FileNotFoundOnServer_1,
                                updateTitle));
                        break;
                    case PackageOperationStatus.NotPublished:
                        Logging.WriteLog(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ExpirationErrorNotLocallyPublished_1,
                                updateTitle));
                        break;
                    case PackageOperationStatus.NotFound:
                        Logging.WriteLog(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ExpirationErrorNotFound_1,
                                updateTitle));
                        break;
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ErrorExpiringPackage_2,
                        updateTitle,
                        ex.Message));
            }

            // Update the status based on the state of the update and any errors
            wsusUpdate.OperationStatus = updateExpired
                ? OperationStatus.ReadyForPush
                : OperationStatus.PendingRetry;

            return updateExpired;
        }
    }
}
