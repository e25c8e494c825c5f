using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using Microsoft.Win32;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Settings;
using MELRERO.Core;
using MELRERO.Core.Net;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;
using MELRERO.Wsus.Publisher;
using Category = SYVIRIO.Controllers.Categories.Category;
using CategoryType = SYVIRIO.Controllers.Categories.CategoryType;
namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Manages communication with WSUS
    /// </summary>
    public static class WsusManager
    {
        private static readonly Dictionary<Guid, Tuple<PackageUpdateClassification, string>> _classificationMap = new Dictionary<Guid, Tuple<PackageUpdateClassification, string>>();
        private static List<IUpdateCategory> _availableCategories;
        private static UpdateClassificationCollection _availableClassifications;
        private static StringCollection _availableLanguages;
        private static string _certificateMessage;
        private static string _connectionError;
        private static IUpdateServer _currentServer;
        private static X509Certificate2 _currentServerCertificate;
        private static IUpdateServerConfiguration _currentServerConfiguration;
        private static UpdateCategoryCollection _subscribedCategories;
        private static UpdateClassificationCollection _subscribedClassifications;
        private static StringCollection _wsusLanguages;
        private const int DefaultSyncCategoryTimeoutSeconds = 60;
        private static bool _onStartup = true;

        /// <summary>
        /// Gets a value indicating whether a certificate has been created
        /// </summary>
        public static bool CertExists => _currentServerCertificate != null;

        /// <summary> Gets the current certificate error (cleared on successful connection reset). </summary>
        public static string CertificateError => !string.IsNullOrEmpty(_certificateMessage) ? _certificateMessage : string.Empty;

        /// <summary>
        /// Gets a value indicating whether connected to WSUS
        /// </summary>
        public static bool Connected => _currentServer != null && _currentServerConfiguration != null;

        /// <summary> Gets the connection error. </summary>
        public static string ConnectionError => _connectionError ?? string.Empty;

        /// <summary>
        /// Gets the current server which is active after successful connection
        /// </summary>
        public static IUpdateServer CurrentServer => _currentServer;

        /// <summary>
        /// Gets the current server certificate
        /// </summary>
        public static X509Certificate2 CurrentServerCertificate
        {
            get { return _currentServerCertificate; }
            set { _currentServerCertificate = value; }
        }

        /// <summary>
        /// Gets the current server configuration which is active after successful connection
        /// </summary>
        public static IUpdateServerConfiguration CurrentServerConfiguration => _currentServerConfiguration;

        /// <summary>
        /// Updates subscribed categories to add any new WSUS categories such as partners. These get flagged as selected.
        /// Also any deleted WSUS categories will be flagged as deleted.
        /// </summary>
        public static void AdjustForNewAndDeletedCategories(IList<Category> categories)
        {
            Argument.NotNull(categories, nameof(categories));
            // The caches are cleared so that ExistingCategories reads the current category list
            // from the server and not a stale list from an earlier call.
            ClearCaches();
            IEnumerable<Category> wsusCategories = ExistingCategories();

            // new WSUS companies
            foreach (Category wsusCategory in wsusCategories.Where(category => category.CategoryType == CategoryType.Company))
            {
                // This check only looks at type and Name. Matching rows are left as they are, and
                // new ones are inserted with an empty Guid and flagged as selected.
                if (categories.FirstOrDefault(sccmCategory => sccmCategory.CategoryType == wsusCategory.CategoryType && sccmCategory.Name == wsusCategory.Name) == null)
                    InsertNewCategory(categories, new Category(wsusCategory.Company, wsusCategory.ProductFamily, wsusCategory.Product, Guid.Empty, wsusCategory.CategoryType, true));
            }

            // new WSUS products
            foreach (Category wsusCategory in wsusCategories.Where(category => category.CategoryType == CategoryType.Product))
            {
                if (categories.FirstOrDefault(sccmCategory => sccmCategory.CategoryType == wsusCategory.CategoryType && sccmCategory.Name == wsusCategory.Name) == null)
                    InsertNewCategory(categories, new Category(wsusCategory.Company, wsusCategory.ProductFamily, wsusCategory.Product, Guid.Empty, wsusCategory.CategoryType, true));
            }

            // deleted WSUS categories
            foreach (Category sccmCategory in categories)
            {
                // This runs after the insertions, so newly added rows are checked too. Those rows
                // come from WSUS, so they always match and are never flagged as deleted.
                if (wsusCategories.FirstOrDefault(catalogCategory => catalogCategory.CategoryType == sccmCategory.CategoryType && catalogCategory.Name == sccmCategory.Name) == null)
                    sccmCategory.IsDeleted = true;
            }
        }

        /// <summary>
        /// Get the update classifications from the server
        /// </summary>
        /// <returns>Collection of update classifications</returns>
        public static UpdateClassificationCollection AvailableClassifications()
        {
            if (_availableClassifications == null && TryConnect()) _availableClassifications = _currentServer.GetUpdateClassifications();
            return _availableClassifications;
        }

        /// <summary> Get the list of languages that are available on the WSUS Server</summary>
        /// <returns> List of languages </returns>
        public static StringCollection AvailableLanguages()
        {
            if (_availableLanguages == null && TryConnect()) _availableLanguages = _currentServer.GetConfiguration().SupportedUpdateLanguages;
            return _availableLanguages;
        }

        /// <summary>
        /// If WSUS has lost the file for an update (for example because it has been restored from backup) instruct WSUS to reload it
        /// </summary>
        /// <param name="wsusInfo">The catalog info for the update</param>
        /// <param name="wsusServerName">Name of WSUS Server</param>
        /// <remarks>
        /// The ContentFile is the proper wsus content file expected, but theres a chance this may be the custom content file we used for placeholder content.
        /// </remarks>
        public static void CheckAndRecoverPackageFolder(WsusUpdate wsusInfo, string wsusServerName)
        {
            if (wsusInfo == null)
                return;
            if (wsusInfo.FetchContentLocations(wsusServerName) == false)
            {
                Logging.WriteLog(Resources.ErrorGettingContentLocation, wsusInfo.Title);
                return;
            }
            if (string.IsNullOrEmpty(wsusInfo.ContentLocation))
            {
                return;
            }
            // The copy is made only when the catalog copy exists and the WSUS package file is
            // missing. An existing package file is never overwritten.
            bool catalogFileExists = File.Exists(wsusInfo.ContentFilePath);
            bool wsusFileExists = File.Exists(wsusInfo.PackageFilePath);
            if (catalogFileExists == true && wsusFileExists == false)
            {
                string folderPackage = Path.GetDirectoryName(wsusInfo.PackageFilePath);
                if (folderPackage == null)
                    return;
                try
                {
                    if (!Directory.Exists(folderPackage))
                    {
                        Directory.CreateDirectory(folderPackage);
                    }
                    // Only IOException is caught. Other failures, such as
                    // UnauthorizedAccessException, reach the caller.
                    File.Copy(wsusInfo.ContentFilePath, wsusInfo.PackageFilePath);
                    Logging.WriteLog(Resources.PackageFolderRecovered, folderPackage);
                }
                catch (IOException exception)
                {
                    // user does not have write rights, or file is locked. Logging failure is fine.
                    Logging.WriteLog(Resources.PackageFolderRecoveryError, folderPackage, exception.Message);
                }
            }
        }

        /// <summary>
        /// Gets the name of the classification.
        /// </summary>
        public static string ClassificationName(PackageUpdateClassification classification)
        {
            // Looks up the entry by enum value. After a localized connect this is the display
            // title in the user's language. Returns null if that classification isn't mapped.
            Tuple<PackageUpdateClassification, string> classificationTuple = _classificationMap.Values.FirstOrDefault(tuple => tuple.Item1 == classification);
            return classificationTuple?.Item2;
        }

        /// <summary>
        ///     Gets a file from a published update
        /// </summary>
        /// <param name="wsusUpdate">The wsus update.</param>
        /// <param name="wsusServerName">Name of the wsus server.</param>
        /// <param name="fileToRetrieve">The file to retrieve</param>
        /// <returns>The full path of the extracted file</returns>
        public static string GetPublishedFile(WsusUpdate wsusUpdate, string wsusServerName, string fileToRetrieve)
        {
            IDictionary<string, string> publishedFiles = GetPublishedFiles(wsusUpdate, wsusServerName, new[] { fileToRetrieve });
            // Returns null when the file could not be fetched or extracted.
            if (publishedFiles.Count > 0)
                return publishedFiles.First().Value;
            else
                return null;
        }

        /// <summary>
        ///     Gets the MSP files from a published update
        /// </summary>
        /// <param name="wsusUpdate">The wsus update.</param>
        /// <param name="wsusServerName">Name of the wsus server.</param>
        /// <param name="filesToRetrieve">
        ///     List of files to retrieve - entire name with extension but no path (ie no subfolder) must
        ///     be given
        /// </param>
        /// <returns>List of the full paths of the extracted files - these are not guaranteed to be in the same order</returns>
        public static IDictionary<string, string> GetPublishedFiles(WsusUpdate wsusUpdate, string wsusServerName, IEnumerable<string> filesToRetrieve)
        {
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));
            Argument.NotNull(filesToRetrieve, nameof(filesToRetrieve));
            IDictionary<string, string> result = new Dictionary<string, string>();
            if (!wsusUpdate.FetchContentLocations(wsusServerName)) return result;
            if (string.IsNullOrEmpty(wsusUpdate.ContentLocation)) return result;
            if (File.Exists(wsusUpdate.ContentFilePath) == false) return result;
            string tempContentFile = string.Empty;
            try
            {
                // copy the content file locally for extraction (no rights to extract when it runs on the WSUS server)
                string tempDir = Path.GetTempPath();
                // The content file is copied to a uniquely named temp .cab, so extraction works on
                // a local copy that can be deleted in the finally block. The extracted files go
                // into a separate random folder, which is not deleted here because the returned
                // paths point into it.
                tempContentFile = Path.Combine(tempDir, Guid.NewGuid().ToString("D")) + ".cab";
                File.Copy(wsusUpdate.ContentFilePath, tempContentFile, true);
                string tempFolder = Path.Combine(tempDir, Path.GetRandomFileName());
                Directory.CreateDirectory(tempFolder);

                foreach (string fileToRetrieve in filesToRetrieve)
                {
                    ulong fileSize;
                    int extractSuccess = NativeMethods.ExtractFilesWithType(tempContentFile, fileToRetrieve, tempFolder, "cab", out fileSize);
                    // A non-zero code or an empty file stops the loop. The files already extracted
                    // are returned, so callers get a partial dictionary and not an error.
                    if (extractSuccess != 0 || fileSize == 0)
                    {
                        Logging.WriteLog("GetPublishedFile: {0} does not exist.", fileToRetrieve);
                        return result;
                    }
                    // The key is the requested name. Asking for the same name twice throws from
                    // Dictionary.Add.
                    result.Add(fileToRetrieve, Path.Combine(tempFolder, fileToRetrieve));
                }
                return result;
            }
            catch (IOException)
            {
                return result;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempContentFile) && File.Exists(tempContentFile))
                {
                    File.Delete(tempContentFile);
                }
            }
        }

        /// <summary> Gets the update creation date. </summary>
        /// <param name="updateId"> The update identifier. </param>
        /// <returns> The CreationDate of the SoftwareDistributionPackage extracted from the update. </returns>
        public static DateTime GetCreatedOn(Guid updateId)
        {
            // If the update isn't found, the current UTC time is returned in place of a creation
            // date.
            string tempMetadataFile = Path.GetTempFileName();
            try
            {
                _currentServer.ExportPackageMetadata(new UpdateRevisionId(updateId), tempMetadataFile);
                SoftwareDistributionPackage sdp = new SoftwareDistributionPackage(tempMetadataFile);
                return sdp.CreationDate;
            }
            catch (WsusObjectNotFoundException)
            {
                return DateTime.UtcNow;
            }
            finally
            {
                File.Delete(tempMetadataFile);
            }
        }

        /// <summary>
        /// Clear various caches and detail from a prior connection, particularly on a reconnect
        /// </summary>
        public static void ClearCaches()
        {
            _wsusLanguages = null;
            _subscribedCategories = null;
            _subscribedClassifications = null;
            _availableLanguages = null;
            _availableCategories = null;
            _availableClassifications = null;
        }

        /// <summary>
        /// Connects to WSUS using the tool's options.
        /// </summary>
        /// <returns>True for successful connection</returns>
        public static bool Connect()
        {
            return Connect(PropertiesController.Options.WsusServerName, PropertiesController.Options.WsusServerPort, PropertiesController.Options.IsSecureConnection);
        }

        /// <summary>
        /// Connects to WSUS
        /// </summary>
        /// <param name="name">The server name</param>
        /// <param name="port">The port</param>
        /// <param name="useSsl">if set to <c>true</c> use ssl</param>
        /// <returns>True for successful connection</returns>
        public static bool Connect(string name, int port, bool useSsl)
        {
            // All state from an earlier connection, including cached lists and the loaded
            // certificate, is reset before the new attempt. A failed attempt leaves the manager
            // disconnected.
            _currentServer = null;
            _currentServerConfiguration = null;
            _connectionError = null;
            ClearCaches();
            ClearCert();
            try
            {
                // An empty name, or "localhost" in any case, is treated as the local server.
                bool isLocalPortDefault = string.IsNullOrEmpty(name) || name.ToUpperInvariant() == "LOCALHOST";
                string newServerName = isLocalPortDefault ? "localhost" : name;
                // don't use default for local secure because default only works over WSUS run by sys acct.
                if ((isLocalPortDefault || DnsExtensions.IsLocalMachine(name)) && !useSsl)
                {
                    try
                    {
                        _currentServer = AdminProxy.GetUpdateServer(); // uses default port and protocol
                        Logging.WriteLog(Resources.ConnectedUsingDefaults, newServerName);
                    }
                    catch (Exception)
                    {
                        // Ignored, if it fails try again using specified settings
                    }
                }
                if (_currentServer == null)
                {
                    _currentServer = AdminProxy.GetUpdateServer(newServerName, useSsl, port);
                }
                try
                {
                    // The map must be built before PreferredCulture is set to the UI culture.
                    // CreateClassificationMap restores the culture that was in effect on entry. An
                    // ArgumentOutOfRangeException, such as an unsupported culture, is swallowed so
                    // the connection can still succeed.
                    CreateClassificationMap();
                    _currentServer.PreferredCulture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                // A server counts as Connected only after this configuration is set. Any failure
                // before this point leaves Connected false.
                _currentServerConfiguration = _currentServer.GetConfiguration();
                if (_onStartup)
                {
                    Logging.WriteLog(Resources.StartUp, Branded.FullProductDisplayName, PluginInfo.Version());
                    _onStartup = false;
                }
                Logging.WriteLog(Resources.ConnectedToWsus, _currentServer.Version, WsusClientVersion, VersionMismatch ? Resources.ClientServerVersionMismatch : null);
                LoadCert();
                return true;
            }
            catch (Exception exception)
            {
                _connectionError = exception.Message;
                // A failed connection also sets the certificate message, so CertificateError
                // reports the failure until LoadCert succeeds.
                _certificateMessage = Resources.CouldNotConnectToWsus;
                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(Resources.ExceptionMessage, "       ", exception.GetType(), exception.Message);
                // Every nested InnerException is logged with an arrow prefix, so the root cause
                // appears in the log.
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Logging.WriteLog(Resources.ExceptionMessage, "  ---> ", exception.GetType(), exception.Message);
                }
                return false;
            }
        }

        /// <summary>  Creates the signing certificate from the specified Pfx file. </summary>
        /// <param name="pfxFile">  The pfx file name and path, if a file is not provided, a new self signed certificate will be created. </param>
        /// <param name="password"> The certificate password. </param>
        /// <returns> true if it succeeds, false if it fails. </returns>
        public static bool CreateCert(string pfxFile, SecureString password)
        {
            if (Connected == false)
            {
                return false;
            }
            // This flag chooses between the import error text and the create error text. It is set
            // only once the pfx path has been accepted, so failures on the self-signed path report
            // creation errors.
            bool installedCertsLocally = false;
            try
            {
                // create new self signed cert
                if (pfxFile == null && password == null)
                {
                    // If the user cancels, the method falls through and returns false without
                    // showing an error.
                    if (WarnUser() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The registry flag is written before the signing certificate is
                        // generated.
                        EnableSelfSignedCertificates();
                        _currentServerConfiguration.SetSigningCertificate();
                        _currentServerConfiguration.Save();
                        // Passes on whether adding the certificate to the local Root and
                        // TrustedPublisher stores worked, so the message can say if manual
                        // installation is still needed.
                        NotifyUserToMakeCertificateTrustedByWsus(AddCertificateToStores());
                        return true;
                    }
                }
                else if (string.IsNullOrWhiteSpace(pfxFile) == false)
                {
                    if (WarnUser() == System.Windows.Forms.DialogResult.OK)
                    {
                        installedCertsLocally = true;
                        _currentServerConfiguration.SetSigningCertificate(pfxFile, password);
                        _currentServerConfiguration.Save();
                        NotifyUserToMakeCertificateTrustedByWsus(AddCertificateToStores());
                        return true;
                    }
                }
                else
                {
                    ShowErrorDialog(true, Resources.FileAndPasswordRequired);
                }
            }
            catch (FileNotFoundException exception)
            {
                string details = string.Format(CultureInfo.CurrentCulture, Resources.FileNotFound, exception.FileName);
                ShowErrorDialog(installedCertsLocally, details);
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
            }
            catch (InvalidOperationException exception)
            {
                ShowErrorDialog(installedCertsLocally, exception.Message);
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
            }
            catch (WsusInvalidDataException exception)
            {
                ShowErrorDialog(installedCertsLocally, string.Empty);
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
            }
            catch (SecurityException exception)
            {
                ShowErrorDialog(installedCertsLocally, Resources.SecurityErrorCreatingSelfSignedCertificate);
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
            }
            catch (Win32Exception exception)
            {
                if (installedCertsLocally)
                {
                    ShowErrorDialog(true, Resources.InvalidCertificateFile);
                    Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                }
                else
                {
                    ShowErrorDialog(false, Resources.PossibleCertCreationErrors);
                    Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes an update using the given identifier
        /// </summary>
        /// <param name="updateId">The update identifier.</param>
        /// <returns>
        ///   <c>true</c> if deleted successfully, <c>false</c> otherwise
        /// </returns>
        public static bool DeleteUpdateById(Guid updateId)
        {
            if (TryConnect() == false)
            {
                return false;
            }
            bool deleteSuccess;
            try
            {
                _currentServer.DeleteUpdate(updateId);
                deleteSuccess = true;
            }
            catch (WsusObjectNotFoundException)
            {
                deleteSuccess = false;
            }
            catch (InvalidOperationException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                if (exception.InnerException != null)
                {
                    Logging.WriteLog(exception.InnerException.Message);
                }
                deleteSuccess = false;
            }
            catch (SqlException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                deleteSuccess = false;
            }
            if (deleteSuccess)
            {
                Logging.WriteLog(Resources.DeleteSuccess, updateId.ToString("D"));
            }
            else
            {
                Logging.WriteLog(Resources.DeleteFailed, updateId.ToString("D"));
            }
            return deleteSuccess;
        }

        /// <summary>
        /// Deletes an update using the update information
        /// </summary>
        /// <param name="update">The update.</param>
        /// <returns>
        ///   <c>true</c> if deleted successfully, <c>false</c> otherwise
        /// </returns>
        public static bool DeleteUpdate(WsusUpdate update)
        {
            Argument.NotNull(update, nameof(update));
            if (TryConnect() == false)
                return false;
            bool deleteSuccess;
            try
            {
                // Content paths are fetched only when they are missing, so the local files can be
                // removed after the server delete.
                if (update.ContentLocation == null)
                    update.FetchContentLocations(PropertiesController.Options.WsusServerName);
                _currentServer.DeleteUpdate(update.UniqueId);
                deleteSuccess = true;
                // The local content file and package folder are removed only after the server
                // delete succeeds. A failure there does not change the result.
                TryDeleteFile(update.ContentFilePath);
                TryDeleteFolder(Directory.GetParent(update.PackageFilePath).FullName);
            }
            catch (WsusObjectNotFoundException)
            {
                deleteSuccess = false;
            }
            catch (InvalidOperationException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                if (exception.InnerException != null)
                {
                    Logging.WriteLog(exception.InnerException.Message);
                }
                deleteSuccess = false;
            }
            catch (SqlException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                deleteSuccess = false;
            }
            if (deleteSuccess)
            {
                Logging.WriteLog(Resources.DeleteSuccess, update.Title);
            }
            else
            {
                Logging.WriteLog(Resources.DeleteFailed, update.Title);
            }
            return deleteSuccess;
        }

        /// <summary>
        /// Gets the list of the categories given that NOTHING has been subscribed, using the WSUS server as the list source
        /// </summary>
        /// <returns>The complete update category list</returns>
        public static IEnumerable<Category> ExistingCategories()
        {
            return PotentialCategories(null);
        }

        /// <summary>
        /// Expires the updates.
        /// </summary>
        /// <param name="wsusUpdates">The wsus updates.</param>
        /// <param name="updatesToExpire">The updates to expire.</param>
        /// <param name="publisher">The publisher.</param>
        /// <returns>The number of packages expired</returns>
        public static int ExpireUpdates(IList<WsusUpdate> wsusUpdates, IReadOnlyList<UpdateRevisionId> updatesToExpire, PackagePublisher publisher)
        {
            Argument.NotNull(updatesToExpire, nameof(updatesToExpire));
            Argument.NotNull(publisher, nameof(publisher));

            Logging.WriteLog(Resources.ExpiringUpdates);
            int numberOfExpirations = 0;

            foreach (UpdateRevisionId updateToExpire in updatesToExpire)
            {
                // Only updates found in wsusUpdates can be expired, and Ids with no match are
                // skipped. wsusUpdates is not checked for null and is used in the lambda.
                WsusUpdate wsusUpdate = wsusUpdates.FirstOrDefault(update => update.UniqueId == updateToExpire.UpdateId);
                if (wsusUpdate == null)
                    continue;
                if (ExpireUpdate(wsusUpdate))
                {
                    numberOfExpirations++;
                }
            }
            return numberOfExpirations;
        }

        /// <summary>
        /// Export Cert to file
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public static void ExportCert(string fileName)
        {
            if (Connected == false)
            {
                return;
            }
            _currentServerConfiguration.GetSigningCertificate(fileName);
        }

        /// <summary>
        /// Get the list of valid target groups on the server
        /// </summary>
        /// <returns>Dictionary of names and ids</returns>
        public static IDictionary<string, Guid> FindComputerTargetGroups()
        {
            if (TryConnect() == false)
            {
                return null;
            }
            Dictionary<string, Guid> groups = new Dictionary<string, Guid>();
            foreach (IComputerTargetGroup computerTargetGroup in _currentServer.GetComputerTargetGroups())
            {
                // Group names are used as keys. With duplicate names the last group wins.
                groups[computerTargetGroup.Name] = computerTargetGroup.Id;
            }
            return groups;
        }

        /// <summary>
        /// Gets the updates that have been published to the WSUS
        /// </summary>
        /// <param name="publisher">The publisher.</param>
        /// <returns>List of already published packages</returns>
        public static IList<WsusUpdate> GetPublished(PackagePublisher publisher)
        {
            List<WsusUpdate> wsusUpdates = new List<WsusUpdate>();
            return GetPublished(publisher, wsusUpdates);
        }

        /// <summary>
        /// Gets the updates that have been published to the WSUS
        /// </summary>
        /// <param name="publisher">The publisher.</param>
        /// <param name="wsusUpdates">The wsus updates.</param>
        /// <returns>List of already published packages</returns>
        public static IList<WsusUpdate> GetPublished(PackagePublisher publisher, List<WsusUpdate> wsusUpdates)
        {
            Argument.NotNull(publisher, nameof(publisher));
            Argument.NotNull(wsusUpdates, nameof(wsusUpdates));
            // The caller's list is cleared and refilled in place, so any reference to it sees the
            // new contents.
            wsusUpdates.Clear();
            wsusUpdates.AddRange(publisher.KnownUpdates.Select(update => new WsusUpdate(update, false)));
            CatalogManager.SetPublishedProducts(wsusUpdates);
            return wsusUpdates;
        }

        /// <summary>
        /// Initializes the WsusManager
        /// </summary>
        public static void Initialize()
        {
            TryConnect();
        }

        /// <summary>
        /// Checks if the classification of the package is selected in WSUS subscription.
        /// </summary>
        /// <param name="classification">The classification.</param>
        /// <returns>
        ///     <c>true</c> if the classification is supported; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsClassificationSupported(PackageUpdateClassification classification)
        {
            UpdateClassificationCollection wsusClassifications = SubscribedClassifications();

            // While the map is empty (for example before a successful connect), every
            // classification is treated as supported. SubscribedClassifications is called first
            // because it may connect, and connecting fills the map.
            if (_classificationMap.IsEmpty())
                return true;

            // A null subscription also counts as supported. Otherwise, at least one subscribed
            // classification must map to the requested enum. Subscribed classifications that are
            // not in the map are ignored.
            return wsusClassifications == null || wsusClassifications.Cast<IUpdateClassification>().Any(c => _classificationMap.ContainsKey(c.Id) && _classificationMap[c.Id].Item1 == classification);
        }

        /// <summary>
        /// Checks whether the package prerequisite is present.
        /// </summary>
        public static bool IsPrerequisitePresent(Guid packageId)
        {
            if (!TryConnect())
                return false;
            return _currentServer.IsPrerequisitePresent(packageId);
        }

        /// <summary>
        /// Checks if the vendor/product of the package is selected in WSUS subscription.
        /// </summary>
        /// <param name="vendorName">Name of the vendor.</param>
        /// <param name="productName">Name of the product.</param>
        /// <returns>
        ///   <c>true</c> if the product is supported; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsProductSupported(string vendorName, string productName)
        {
            UpdateCategoryCollection wsusCategories = SubscribedCategories();
            // When the subscription can't be read, the product is assumed to be supported, so
            // publishing is not blocked.
            if (wsusCategories == null)
            {
                // Subscription couldn't be obtained. Assume that product is supported.
                return true;
            }
            foreach (IUpdateCategory category in wsusCategories)
            {
                // Vendor and product names are compared without regard to case. A matching
                // subscribed company covers all of its products.
                if (category.Type == UpdateCategoryType.Company && string.Compare(vendorName, category.Title, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
                if (category.Type == UpdateCategoryType.Product && string.Compare(productName, category.Title, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the classification and product category of the package is selected in WSUS subscription.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns> Message indicating if there is a problem with the specified package synchronizing. Empty string if no issues. </returns>
        public static string IsSyncSupported(PackageInfo package)
        {
            Argument.NotNull(package, nameof(package));
            return IsSyncSupported(package.Classification, package.VendorName, package.ProductName);
        }

        /// <summary>
        /// Checks if the classification and product category of the update is selected in WSUS subscription.
        /// </summary>
        /// <param name="wsusUpdate">The wsus update.</param>
        /// <returns> Message indicating if there is a problem with the specified update synchronizing. Empty string if no issues. </returns>
        public static string IsSyncSupported(WsusUpdate wsusUpdate)
        {
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));
            try
            {
                Initialize();

                // An update whose classification Id is not one of the mapped classifications is
                // reported right away, without checking the product.
                if (!_classificationMap.ContainsKey(wsusUpdate.ClassificationId))
                {
                    return string.Format(CultureInfo.CurrentCulture, Resources.SyncClassificationWarning, wsusUpdate.ClassificationName);
                }
                return IsSyncSupported(_classificationMap[wsusUpdate.ClassificationId].Item1, wsusUpdate.Vendor, wsusUpdate.Product);
            }
            catch (WebException exception)
            {
                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(exception.Message);
                throw new ConnectionException(Resources.CouldNotConnectToWsus);
            }
        }

        /// <summary>
        /// Makes the publisher and connect.
        /// </summary>
        /// <param name="settingsData">The settings data.</param>
        /// <returns>A publisher if it connects, otherwise null</returns>
        public static PackagePublisher MakePublisherAndConnect(SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            return MakePublisherAndConnect(settingsData, settingsData.CopyAllDownloadsToLocalSource);
        }

        /// <summary>
        /// Makes the publisher and connect.
        /// </summary>
        /// <param name="settingsData">The settings data.</param>
        /// <param name="copyAllDownloadsToLocalSource">if set to <c>true</c> [copy all downloads to local source].</param>
        /// <returns>
        /// A publisher if it connects, otherwise null
        /// </returns>
        public static PackagePublisher MakePublisherAndConnect(SettingsData settingsData, bool copyAllDownloadsToLocalSource)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            // validate settings
            if (string.IsNullOrEmpty(settingsData.WsusServerName)) return null;
            if (settingsData.WsusServerPort == 0) return null;
            if (string.IsNullOrEmpty(settingsData.DataFilesLocation)) return null;
            // The data folder must exist, or no publisher is made. A missing local source folder
            // is only logged, and the downloader then falls back to the data folder.
            if (Directory.Exists(settingsData.DataFilesLocation) == false) return null;
            if (settingsData.UseLocalSourceFolder && !Directory.Exists(settingsData.LocalSourceFolder))
                Logging.WriteLog(Resources.LocalSourceFolderDoesNotExist_1, settingsData.LocalSourceFolder);

            PackageDownloader packageDownloader = settingsData.UseLocalSourceFolder && Directory.Exists(settingsData.LocalSourceFolder)
                ? new PackageDownloader(settingsData.DataFilesLocation, settingsData.LocalSourceFolder, copyAllDownloadsToLocalSource ? DownloaderMode.DownloadToLocalSource : DownloaderMode.DownloadToDataFolder)
                : new PackageDownloader(settingsData.DataFilesLocation, null, DownloaderMode.DownloadToDataFolder);
            PackagePublisher publisher = new PackagePublisher(settingsData.WsusServerName, settingsData.WsusServerPort, settingsData.IsSecureConnection, packageDownloader);
            try
            {
                publisher.Connect();
            }
            catch (ConnectionException exception)
            {
                Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, Resources.LoggingDetail, Resources.FailedToConnectToSpecifiedWsusServer, exception.Message, Environment.NewLine, exception.GetType().Name, exception.StackTrace));
                return null;
            }
            Logging.WriteLog(publisher.ConnectionInfo);
            return publisher;
        }

        /// <summary>
        /// Potential categories given the recently published files, adding the published categories (if any) to the available categories
        /// </summary>
        /// <param name="packages">The packages.</param>
        /// <returns>The complete update category list</returns>
        public static IEnumerable<Category> PotentialCategories(IEnumerable<PackageInfo> packages)
        {
            IList<Category> existingCategories;
            try
            {
                Initialize();

                // Initialize only tries to connect. The check here turns a failed connection into
                // a ConnectionException.
                if (!Connected)
                {
                    throw new ConnectionException(Resources.CouldNotConnectToWsus);
                }
                existingCategories = Category.BuildWsusCategories(AvailableCategories());

                if (packages == null)
                {
                    return existingCategories;
                }

                // add the companies and products of the packages that are not yet known
                foreach (PackageInfo info in packages)
                {
                    // Package vendors and products that the server doesn't know about are added
                    // with an empty Guid. Product rows are matched on company and product.
                    if (existingCategories.FirstOrDefault(category => category.Company == info.VendorName && category.CategoryType == CategoryType.Company) == null)
                        existingCategories.Add(new Category(info.VendorName, null, null, Guid.Empty, CategoryType.Company, true));
                    if (existingCategories.FirstOrDefault(category => category.Company == info.VendorName && category.Product == info.ProductName && category.CategoryType == CategoryType.Product) == null)
                        existingCategories.Add(new Category(info.VendorName, null, info.ProductName, Guid.Empty, CategoryType.Product, true));
                }
            }
            catch (WebException exception)
            {
                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(exception.Message);
                throw new ConnectionException(Resources.CouldNotConnectToWsus);
            }
            return existingCategories;
        }

        /// <summary>  Sets the category subscriptions.</summary>
        /// <param name="categories"> The new categories. </param>
        /// <returns> True for successfully set. </returns>
        public static bool SetSubscribedCategories(IList<Category> categories)
        {
            if (TryConnect() == false)
            {
                return false;
            }
            ISubscription subscription = GetSubscription();
            if (subscription == null)
            {
                return false;
            }

            List<Category> categoriesToSync = CulledCategoriesToSync(categories);

            // The subscription is built from the server's category objects whose Id matches a kept
            // category. Categories with an empty Guid, which are newly inserted ones, match
            // nothing and are left out.
            IUpdateCategory[] wsusCategories = _currentServer.GetUpdateCategories().Cast<IUpdateCategory>().Where(category => categoriesToSync.FirstOrDefault(cat => cat.Id == category.Id) != null).ToArray();
            UpdateCategoryCollection wsusCategoryCollection = new UpdateCategoryCollection();
            wsusCategoryCollection.AddRange(wsusCategories);
            try
            {
                subscription.SetUpdateCategories(wsusCategoryCollection);
                subscription.Save();
                // The cache is reset only after Save succeeds, so the next SubscribedCategories
                // call reads the new subscription from the server.
                _subscribedCategories = null;
            }
            catch (Exception exception)
            {
                Logging.WriteLog(Resources.SetUpdateCategoriesFailed_1, exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>  Set the enabled update languages for WSUS </summary>
        /// <param name="languageCollection"> The language collection </param>
        public static void SetWsusLanguages(StringCollection languageCollection)
        {
            if (TryConnect() == false)
            {
                return;
            }

            IUpdateServerConfiguration configuration = _currentServer.GetConfiguration();
            configuration.SetEnabledUpdateLanguages(languageCollection);
            configuration.Save();
        }

        /// <summary>  Synchronize the categories only.</summary>
        /// <returns>The outcome of the synchronization. This can block for 60 seconds expiration. </returns>
        public static async Task<SyncStatus> SynchronizeCategoriesOnlyAsync()
        {
            SyncStatus result = await SynchronizeCategoriesOnlyAsync(DefaultSyncCategoryTimeoutSeconds).ConfigureAwait(false);
            return result;
        }

        /// <summary>  Stop the synchronization in progress (blocking until it is stopped). </summary>
        public static async Task StopSynchronization()
        {
            if (TryConnect() == false)
            {
                return;
            }
            ISubscription subscription = _currentServer.GetSubscription();
            if (subscription != null)
            {
                SynchronizationStatus status = subscription.GetSynchronizationStatus();
                if (status == SynchronizationStatus.Running)
                {
                    // Unlike the category sync, this countdown is not doubled. Each tick waits 500
                    // ms, so 60 ticks give up after about 30 seconds, not 60. After that the
                    // method returns while the sync may still be Running, and the caller is not
                    // told.
                    int countdown = DefaultSyncCategoryTimeoutSeconds;
                    subscription.StopSynchronization();
                    do
                    {
                        await Task.Delay(500).ConfigureAwait(false);
                        countdown--;
                        status = subscription.GetSynchronizationStatus();
                    }
                    while (status == SynchronizationStatus.Running && countdown > 0);
                }
            }
        }

        /// <summary>
        /// Get the update categories subscribed to (in WSUS this is confusingly a list of provider (company) and product not their families)
        /// </summary>
        /// <returns>Database collection of categories</returns>
        public static UpdateCategoryCollection SubscribedCategories()
        {
            if (_subscribedCategories == null && TryConnect())
            {
                ISubscription subscription = GetSubscription();
                if (subscription == null)
                    return null;
                _subscribedCategories = subscription.GetUpdateCategories();
            }
            return _subscribedCategories;
        }

        /// <summary>
        /// Get the update classifications subscribed to
        /// </summary>
        /// <returns>Database collection of classifications</returns>
        public static UpdateClassificationCollection SubscribedClassifications()
        {
            if (_subscribedClassifications == null && TryConnect())
            {
                ISubscription subscription = GetSubscription();
                if (subscription == null)
                    return null;

                // The culture is switched to English only while the subscribed classifications are
                // fetched, and then put back. If GetUpdateClassifications throws, the culture is
                // not restored here, and the server stays set to English for later calls.
                string preferredCulture = _currentServer.PreferredCulture;
                _currentServer.PreferredCulture = "en";
                _subscribedClassifications = subscription.GetUpdateClassifications();
                _currentServer.PreferredCulture = preferredCulture;
            }
            return _subscribedClassifications;
        }

        /// <summary>
        /// Determines if there is a version mismatch between the server and the client
        /// </summary>
        public static bool VersionMismatch => _currentServer.Version < WsusClientVersion;

        /// <summary>
        /// Gets the client version of WSUS
        /// </summary>
        public static Version WsusClientVersion => Assembly.GetAssembly(typeof(IUpdateServer)).GetName().Version;

        /// <summary>
        /// Gets the currently enabled WSUS languages
        /// </summary>
        /// <returns>A string collection of currently enabled languages or a NULL if all languages are enabled</returns>
        public static StringCollection WsusLanguages()
        {
            if (_wsusLanguages == null && TryConnect())
            {
                IUpdateServerConfiguration configuration = _currentServer.GetConfiguration();
                // check if all languages are enabled
                if (configuration.AllUpdateLanguagesEnabled)
                {
                    // When all languages are enabled, the method returns null and nothing is
                    // cached. Every call in that state queries the server again.
                    return null;
                }
                _wsusLanguages = configuration.GetEnabledUpdateLanguages();
            }
            return _wsusLanguages;
        }

        /// <summary>
        /// Add certificate to store.
        /// </summary>
        /// <param name="storeName">Store to add cert to </param>
        /// <param name="certificate">The certificate.</param>
        private static void AddCertificateToStore(StoreName storeName, X509Certificate2 certificate)
        {
            using (X509Store store = new X509Store(storeName, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
        }

        /// <summary> Adds the certificate to trusted root and trusted publisher stores. </summary>
        /// <returns> False if exception encountered while exporting or adding cert. </returns>
        /// <seealso cref="EnableSelfSignedCertificates()"/>
        private static bool AddCertificateToStores()
        {
            string tempFile = Path.GetTempFileName();
            try
            {
                // get the cert
                _currentServerConfiguration.GetSigningCertificate(tempFile);
                using (X509Certificate2 certificate = new X509Certificate2())
                {
                    certificate.Import(tempFile);
                    // The exported certificate is added to both the LocalMachine Root and
                    // TrustedPublisher stores. Any failure, including lacking rights to the
                    // LocalMachine stores, makes the method return false.
                    AddCertificateToStore(StoreName.Root, certificate);
                    AddCertificateToStore(StoreName.TrustedPublisher, certificate);
                }
                return true;
            }
            catch (Exception)
            {
                Logging.WriteLog(Resources.CouldNotAddCertificateToStores);
                return false;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Get a list of all available categories for subscription delivered by Microsoft Update
        /// </summary>
        /// <returns>The available subscription categories</returns>
        private static IReadOnlyList<IUpdateCategory> AvailableCategories()
        {
            if (_availableCategories == null && TryConnect())
            {
                _availableCategories = new List<IUpdateCategory>();
                UpdateCategoryCollection categories = _currentServer.GetUpdateCategories();
                for (int index = 0; index < categories.Count; index++)
                {
                    IUpdateCategory category = categories[index];
                    // Only categories that come from Microsoft Update are kept. Locally published
                    // categories are left out.
                    if (category.UpdateSource == UpdateSource.MicrosoftUpdate)
                    {
                        _availableCategories.Add(category);
                    }
                }
            }
            return _availableCategories;
        }

        /// <summary>
        /// Clear certificate state.
        /// </summary>
        private static void ClearCert()
        {
            _currentServerCertificate = null;
        }

        /// <summary>
        /// Create a mapping between update classification GUIDs and our publisher types
        /// </summary>
        private static void CreateClassificationMap()
        {
            _classificationMap.Clear();

            // read update classifications using English for language-agnostic behavior
            string currentCulture = _currentServer.PreferredCulture;
            // The switch below compares raw titles, so the classifications must be read in English
            // whatever the UI culture is. Every code path that leaves this method must restore the
            // preferred culture. Keep the order: set English, read, then restore. Every later call
            // to the server depends on PreferredCulture being restored.
            _currentServer.PreferredCulture = "en"; // no sense putting this in resources file as we are specifically requesting English values

            foreach (IUpdateClassification updateClassification in _currentServer.GetUpdateClassifications())
            {
                // IMPORTANT: this update classification list must be in sync with WSUS
                switch (updateClassification.Title)
                {
                    case "Critical Updates":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.CriticalUpdates, updateClassification.Title);
                        break;
                    case "Drivers":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.Drivers, updateClassification.Title);
                        break;
                    case "Feature Packs":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.FeaturePacks, updateClassification.Title);
                        break;
                    case "Hotfixes":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.Hotfix, updateClassification.Title);
                        break;
                    case "Security Updates":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.SecurityUpdates, updateClassification.Title);
                        break;
                    case "Service Packs":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.ServicePacks, updateClassification.Title);
                        break;
                    case "Tools":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.Tools, updateClassification.Title);
                        break;
                    case "Update Rollups":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.UpdateRollups, updateClassification.Title);
                        break;
                    case "Updates":
                        _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(PackageUpdateClassification.Updates, updateClassification.Title);
                        break;
                }
            }

            // The classification map is read first with the culture forced to English, so the
            // title switch above matches fixed English names. If the user's culture was already
            // English, the map already holds the display titles and this second pass is skipped.
            // Otherwise the culture is restored and only the string half of each tuple is replaced
            // with the localized title. The Id and the PackageUpdateClassification stay the same,
            // so a lookup by Id returns the same enum but a title in the user's language.
            if (_currentServer.PreferredCulture == currentCulture) return;
            _currentServer.PreferredCulture = currentCulture;
            foreach (IUpdateClassification updateClassification in _currentServer.GetUpdateClassifications())
            {
                if (!_classificationMap.ContainsKey(updateClassification.Id)) continue;
                PackageUpdateClassification cls = _classificationMap[updateClassification.Id].Item1;
                _classificationMap[updateClassification.Id] = new Tuple<PackageUpdateClassification, string>(cls, updateClassification.Title);
            }
        }

        /// <summary> Culls products and families whose family or company is already enabled. </summary>
        /// <param name="categories">Categories.</param>
        /// <returns> culled collection. </returns>
        private static List<Category> CulledCategoriesToSync(IList<Category> categories)
        {
            List<Category> culled = new List<Category>();
            culled.AddRange(categories);
            // remove the products from the categories that are being synced
            foreach (Category product in categories.Where(category => category.CategoryType == CategoryType.Product))
            {
                // A product is dropped when its family or its company is also being subscribed,
                // since subscribing the parent already covers it. The removals are made on a copy
                // while iterating the original list, so the enumeration is never modified while it
                // runs.
                if (categories.FirstOrDefault(family => family.CategoryType == CategoryType.ProductFamily && family.ProductFamily == product.ProductFamily) != null ||
                    categories.FirstOrDefault(vendor => vendor.CategoryType == CategoryType.Company && vendor.Company == product.Company) != null)
                    culled.Remove(product);
            }
            // remove the families from the categories that are being synced
            foreach (Category family in categories.Where(category => category.CategoryType == CategoryType.ProductFamily))
            {
                // Families are dropped only when their company is selected. Products were already
                // culled against both the family and the company above.
                if (categories.FirstOrDefault(vendor => vendor.CategoryType == CategoryType.Company && vendor.Company == family.Company) != null)
                    culled.Remove(family);
            }
            return culled;
        }

        /// <summary> Sets certificate flags for self sign new certificate. </summary>
        /// <seealso cref="AddCertificateToStores()"/>
        private static void EnableSelfSignedCertificates()
        {
            try
            {
                using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Update Services\\Server\\Setup"))
                {
                    if (subKey == null)
                    {
                        Logging.WriteLog(Resources.CouldNotCreateSubKey);
                        return;
                    }
                    try
                    {
                        // If the value is stored with a type that isn't an int, the cast throws.
                        // The value is then deleted and rewritten as the int 1.
                        if ((int)subKey.GetValue("EnableSelfSignedCertificates", 0) == 1)
                        {
                            return;
                        }
                    }
                    catch (InvalidCastException)
                    {
                        subKey.DeleteValue("EnableSelfSignedCertificates", false);
                    }
                    subKey.SetValue("EnableSelfSignedCertificates", 1);
                }
            }
            catch (UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.CouldNotCreateSubKey);
            }
        }

        /// <summary>
        /// Expires an individual update, returning whether it expired successfully
        /// </summary>
        /// <param name="wsusUpdate">Update to expire</param>
        /// <returns> True if expired successfully </returns>
        private static bool ExpireUpdate(WsusUpdate wsusUpdate)
        {
            Argument.NotNull(wsusUpdate, nameof(wsusUpdate));
            bool result = false;
            string title = wsusUpdate.Title;
            // The package folder is recovered before expiring, so the server has the file it
            // needs.
            CheckAndRecoverPackageFolder(wsusUpdate, PropertiesController.Options.WsusServerName);
            try
            {
                // The approval state is read before expiry, so the extra log entry reflects the
                // update as it was.
                bool isApproved = wsusUpdate.Approved;
                _currentServer.ExpirePackage(wsusUpdate.RevisionId);
                result = true;
                Logging.WriteLog(Resources.ExpirationSuccess, title);
                if (isApproved)
                    Logging.WriteLog(Resources.ExpiredApprovedUpdate, title);
            }
            catch (InvalidOperationException exception)
            {
                // This number in the message is matched as text to pick the file-not-found log
                // message. Other InvalidOperationExceptions are logged as not locally published.
                if (exception.Message.Contains("2147942403"))
                {
                    Logging.WriteLog(Resources.FileNotFoundOnServer, title);
                }
                else
                {
                    Logging.WriteLog(Resources.ExpirationErrorNotLocallyPublished, title);
                    Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                }
            }
            catch (WsusObjectNotFoundException)
            {
                Logging.WriteLog(Resources.ExpirationErrorNotFound, title);
            }
            catch (Exception exception)
            {
                Logging.WriteLog(Resources.ErrorExpiringPackage, title, exception.Message);
            }
            return result;
        }

        /// <summary>  Get a subscription if we have a connection.</summary>
        /// <exception cref="WebException"><c>WebException</c>.</exception>
        /// <returns> null if we can't connect, otherwise the current subscription. </returns>
        internal static ISubscription GetSubscription()
        {
            if (TryConnect() == false)
            {
                return null;
            }
            try
            {
                // A WebException is logged and rethrown, so callers of this method must handle it.
                // The catch in PotentialCategories turns it into a ConnectionException.
                return _currentServer.GetSubscription();
            }
            catch (WebException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, exception.GetType(), Resources.Dash, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Inserts the new category in the correct sorted position
        /// </summary>
        /// <param name="categories">The categories.</param>
        /// <param name="newCategory">The new category.</param>
        private static void InsertNewCategory(IList<Category> categories, Category newCategory)
        {
            if (newCategory.CategoryType == CategoryType.Company)
            {
                // Companies are kept in ordinal order. The new company goes before the first
                // company that sorts after it, or at the end if none does. Product rows are not
                // skipped, so the insert lands just before the next company's row.
                Category comp = categories.FirstOrDefault(category => category.CategoryType == CategoryType.Company && string.CompareOrdinal(category.Company, newCategory.Company) > 0);
                if (comp != null)
                {
                    int i = categories.IndexOf(comp);
                    categories.Insert(i, newCategory);
                }
                else
                {
                    categories.Add(newCategory);
                }
            }
            else
            {
                Category comp = categories.FirstOrDefault(category => category.CategoryType == CategoryType.Company && string.CompareOrdinal(category.Company, newCategory.Company) == 0);
                if (comp == null)
                {
                    // A product can only be placed under a company row that already exists.
                    // AdjustForNewAndDeletedCategories inserts all new companies before any new
                    // products so that this holds for WSUS data.
                    throw new InvalidOperationException("New product without company");
                }
                int i = categories.IndexOf(comp);
                Category existing = categories.FirstOrDefault(category => category.CategoryType == CategoryType.Product && category.Company == newCategory.Company && string.CompareOrdinal(category.Product, newCategory.Product) > 0);
                if (existing != null)
                {
                    int j = categories.IndexOf(existing);
                    categories.Insert(j, newCategory);
                    return;
                }
                int count = categories.Count(category => category.CategoryType == CategoryType.Product && category.Company == newCategory.Company);
                // No later product of the same company sorts after the new one, so it is placed
                // after the company row and all of that company's existing products. For example,
                // with the company at index 4 and 2 products, the insert goes at index 7. This
                // assumes a company's products directly follow its company row.
                categories.Insert(i + count + 1, newCategory);
            }
        }

        /// <summary>
        /// Checks if the package type is currently selected in WSUS subscription: for the "type" (classification) and
        /// "product" (vendor name / product name)
        /// </summary>
        /// <param name="classification">The classification.</param>
        /// <param name="vendorName">Name of the vendor.</param>
        /// <param name="productName">Name of the product.</param>
        /// <returns> Message indicating if there is a problem with the specified package type synchronizing. Empty string if no issues. </returns>
        private static string IsSyncSupported(PackageUpdateClassification classification, string vendorName, string productName)
        {
            string message = string.Empty;
            bool isClassificationSupported = IsClassificationSupported(classification);
            bool isProductSupported = IsProductSupported(vendorName, productName);
            if (isClassificationSupported && isProductSupported)
            {
                return message;
            }
            StringBuilder sb = new StringBuilder();

            if (isClassificationSupported == false)
            {
                // This is reached only when the classification is not supported, which needs a
                // non-empty map. A classification that the map lacks is named by its enum value.
                string classificationName = _classificationMap.Values.FirstOrDefault(tuple => tuple.Item1 == classification)?.Item2 ?? classification.ToString();
                sb.Append(string.Format(CultureInfo.CurrentCulture, Resources.SyncClassificationWarning, classificationName));
                sb.Append(" ");
            }
            if (isProductSupported == false)
            {
                sb.Append(Resources.SyncProductWarning);
                sb.Append(" ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Load the signing certificate if it exists
        /// </summary>
        private static bool LoadCert()
        {
            if (Connected == false)
            {
                return false;
            }
            try
            {
                // The temp file is deleted only on success. If export or load throws, the file is
                // left in the temp folder.
                string tempFile = Path.GetTempFileName();
                _currentServerConfiguration.GetSigningCertificate(tempFile);
                _currentServerCertificate = new X509Certificate2(tempFile);
                File.Delete(tempFile);
                // Clearing the message on success also clears a connection error message set by an
                // earlier failed Connect.
                _certificateMessage = null;
                return true;
            }
            catch (Exception exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage, "       ", exception.GetType(), exception.Message);
                Logging.WriteLog(Resources.CertificateErrorDetails, Environment.NewLine);
                _certificateMessage = Resources.CertificateLoadError;
                _currentServerCertificate = null;
                return false;
            }
        }

        /// <summary>
        ///     Displays the certificate notification message
        /// </summary>
        /// <param name="installedCertsLocally">if set to <c>true</c> [installed certs locally].</param>
        private static void NotifyUserToMakeCertificateTrustedByWsus(bool installedCertsLocally)
        {
            System.Windows.Forms.MessageBox.Show(
                string.Format(CultureInfo.CurrentCulture, Resources.VerifyCertAndEnsureTrustedByWsus, Environment.NewLine,
                    installedCertsLocally ? Resources.InstallCertOnLocalComputerComplete : Resources.InstallCertOnLocalComputer),
                Resources.Warning,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        private static void ShowErrorDialog(bool isCreateViaImport, string details)
        {
            string errMsg = string.Format(CultureInfo.CurrentCulture, isCreateViaImport ? Resources.CertificateImportError : Resources.CertificateCreateError, details);
            Logging.WriteLog(errMsg);
            System.Windows.Forms.MessageBox.Show(errMsg, Resources.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        /// <summary>  Synchronize the categories only, logging the outcome.</summary>
        /// <param name="maxSeconds"> The maximum seconds to wait from starting to stopping sync. </param>
        /// <returns>The outcome of the synchronization</returns>
        private static async Task<SyncStatus> SynchronizeCategoriesOnlyAsync(int maxSeconds)
        {
            Logging.WriteLog(Resources.SynchronizeCategoriesStart);
            SyncStatus result = await SynchronizeCategoriesOnlyInternalAsync(maxSeconds).ConfigureAwait(false);
            Logging.WriteLog(Resources.SynchronizeCategoriesOutcome, result.ToString());
            return result;
        }

        /// <summary>  Synchronizes the categories only internal. </summary>
        /// <param name="maxSeconds"> The maximum seconds to wait from starting to stopping sync. </param>
        /// <returns> Synchronize categories. </returns>
        private static async Task<SyncStatus> SynchronizeCategoriesOnlyInternalAsync(int maxSeconds)
        {
            if (TryConnect() == false)
            {
                return SyncStatus.CannotConnect;
            }
            // Each poll waits 500 ms, so the countdown is doubled to cover maxSeconds. For
            // example, with maxSeconds = 60 the countdown is 120 polls, which is about 60 seconds.
            // If the loop ends with the countdown at 0, the result is reported as a timeout, even
            // when the status reached NotProcessing on that last poll.
            int countdown = maxSeconds * 2;
            ISubscription subscription = _currentServer.GetSubscription();
            if (subscription == null)
            {
                return SyncStatus.CouldNotGetSubscription;
            }
            // No sync is started while a configuration save is in progress.
            if (_currentServerConfiguration.GetUpdateServerConfigurationState() == UpdateServerConfigurationState.SaveInProgress)
            {
                return SyncStatus.SaveInProgress;
            }
            SynchronizationStatus status = subscription.GetSynchronizationStatus();
            // Only an idle server starts a category sync. A sync that is already running is
            // reported and is not stopped.
            if (status != SynchronizationStatus.NotProcessing)
            {
                return SyncStatus.SyncInProgress;
            }
            subscription.StartSynchronizationForCategoryOnly();
            do
            {
                await Task.Delay(500).ConfigureAwait(false);
                countdown--;
                status = subscription.GetSynchronizationStatus();
            }
            while (status != SynchronizationStatus.NotProcessing && countdown > 0);
            // A countdown of 0 counts as a timeout, even if the status reached NotProcessing on
            // the final poll.
            return countdown <= 0 ? SyncStatus.ExpectationTimedOut : SyncStatus.ExpectationFinished;
        }

        /// <summary>
        /// Tries the connect.
        /// </summary>
        /// <returns>True if connected, otherwise false</returns>
        private static bool TryConnect()
        {
            // This connects only when not already connected. A call that fails runs the full
            // Connect again, which clears caches and state, so each failed call retries.
            if (!Connected && !Connect())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Delete the file if it exists
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private static void TryDeleteFile(string filePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    // The file path is empty, destination does not exist.
                    return;
                }
                if (!File.Exists(filePath))
                {
                    // The file does not exist, destination does not exist.
                    return;
                }
                File.Delete(filePath);
                Logging.WriteLog(Resources.DeleteSuccess, filePath);
            }
            catch (Exception)
            {
                // Ignored, because if delete update succeeded, we don't really care if this file deletion fails for some reason.
            }
        }

        /// <summary>
        /// Delete the folder if it exists
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        private static void TryDeleteFolder(string folderPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(folderPath))
                {
                    // The folder path is empty, destination does not exist.
                    return;
                }
                if (!Directory.Exists(folderPath))
                {
                    // The folder does not exist, destination does not exist.
                    return;
                }
                Directory.Delete(folderPath, true);
                Logging.WriteLog(Resources.DeleteSuccess, folderPath);
            }
            catch (Exception)
            {
                // Ignored, because if delete update succeeded, we don't really care if this folder deletion fails for some reason.
            }
        }

        /// <summary>  Warn user about creating new pfx publishing certificate if one already exists.</summary>
        /// <returns>Returns whether to continue with creation. </returns>
        private static System.Windows.Forms.DialogResult WarnUser()
        {
            // The user is asked only when a certificate is loaded. Cancel is the default button,
            // so pressing Enter does not replace the certificate.
            if (CertExists)
            {
                // there is an existing certificate, warn to remind to copy any prior certs used by apps
                return System.Windows.Forms.MessageBox.Show(Resources.WarnReplaceCertificate, Resources.Warning, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            return System.Windows.Forms.DialogResult.OK;
        }
    }
}
