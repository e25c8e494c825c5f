/*
 * Keeps local update data in step with a remote manifest and turns per-product scan results into
 * download and install entries. UpdateConfiguration drives the sync: after a per-day call throttle
 * and a network check it downloads the manifest and reads its components. For each component that
 * is out of date it starts a background task, which either downloads the full file to a "-tmp"
 * path and moves it into place, or downloads deltas and lets the manifest handler rebuild the
 * component. Those tasks report failure only through the shared volatile _workersFailed flag,
 * which is read once Task.WaitAll has returned. The FillInstallInfo overloads deserialize each
 * product's JSON scan result and add install entries for missing patches, and the Validate methods
 * later check the downloaded files of those entries against their signatures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.Patch.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging;
using JetBrains.Annotations;
using NLog;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.BackendCommunication
{
    /// <summary>
    /// Each instance fixes its manifest URL, settings object and day string at construction, so an
    /// instance kept past midnight still counts calls against the day it was created on.
    /// </summary>
    public class BackendDataManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Per-day cap for manifest syncs that are not enforced; CheckQuameniaPingsPerDayLimit
        /// compares the stored counter against it and saves the counter only while it stays within
        /// this value.
        /// </summary>
        private const int MaxQuameniaCallPerDay = 2;

        /// <summary>
        /// Manifest URL from the ManifestUrl app setting, falling back to the built-in address when
        /// the setting is absent; the constructor replaces it with any non-blank argument.
        /// </summary>
        private readonly string _calvavexurl = System.Configuration.ConfigurationManager.AppSettings["ManifestUrl"] ?? "https://content.quamenia.com/data/oem/Dalrotia/data/93/manifest/partner.manifest.xml";
        /// <summary>
        /// Day key in dd.MM.yyyy invariant format, compared by plain string equality with the
        /// stored QuameniaToday value.
        /// </summary>
        private readonly string _today;
        /// <summary>
        /// Settings object whose QuameniaPingsPerDay field the throttle check increments in memory;
        /// a new default entity is used when no settings are loaded.
        /// </summary>
        private readonly ProductSettingsEntity _settings;
        /// <summary>
        /// Cleared before each sync run and set by any download or sync task that fails; volatile
        /// because worker threads write it while UpdateConfiguration reads it after the wait.
        /// </summary>
        private volatile bool _workersFailed;

        /// <summary>
        /// A null, empty or whitespace argument keeps the manifest URL chosen by the field
        /// initializer.
        /// </summary>
        public BackendDataManager(string newCalvavexurl = null)
        {
            if (!string.IsNullOrWhiteSpace(newCalvavexurl))
            {
                _calvavexurl = newCalvavexurl;
            }

            _settings = ProductSettingsInstance.Setting ?? new ProductSettingsEntity();
            _today = DateTime.Today.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }



        #region Config File
        
        /// <summary>
        /// Returns true only when the catalog file exists and its signature check gives a result
        /// with no error, a component and a true status. Every failed check throws into the single
        /// catch, which logs the message; the method then falls through, deletes the catalog and
        /// returns false. A failed delete is only logged, and false is still returned.
        /// </summary>
        public bool CheckConfigFile()
        {
            try
            {
                if (!File.Exists(BusinessLayerFactory.GetCatalogPath()))
                {
                    throw new InvalidDataException($"File not found: {BusinessLayerFactory.GetCatalogPath()}");
                }

                // check signature
                var retVal = BusinessLayerFactory.GetManifest().CheckComponentSignature("WINDOWSPATCHDATA", BusinessLayerFactory.GetCatalogPath());
                if (retVal == null)
                {
                    throw new InvalidDataException($"Failed to validate file: {BusinessLayerFactory.GetCatalogPath()}");
                }

                if (!string.IsNullOrWhiteSpace(retVal.Error))
                {
                    throw new InvalidDataException($"Failed to validate file {BusinessLayerFactory.GetCatalogPath()}. Error: {retVal.Error}");
                }

                if (retVal.Component == null)
                {
                    throw new InvalidDataException($"Failed to validate file {BusinessLayerFactory.GetCatalogPath()}. Error: component not found");
                }

                if (!retVal.Component.Status)
                {
                    throw new InvalidDataException($"Invalid file {BusinessLayerFactory.GetCatalogPath()}.");
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            try
            {
                File.Delete(BusinessLayerFactory.GetCatalogPath());
            }
            catch (Exception)
            {
                Logger.Error("Failed to delete corrupt catalog: {0}", BusinessLayerFactory.GetCatalogPath());
            }

            return false;
        }

        /// <summary>
        /// Builds a separate instance only to reach the private ReadCatalogDetails; a missing or
        /// unreadable catalog is logged inside that call, and nothing more is logged here.
        /// </summary>
        public static void LogCatalogDetails()
        {
            var instane = new BackendDataManager();
            var catalogDetails = instane.ReadCatalogDetails(BusinessLayerFactory.GetCatalogPath());
            if (catalogDetails != null)
            {
                Logger.Info("Catalog release details: [version : {0}] [built date : {1}]", catalogDetails.CatalogVersion, catalogDetails.BuiltDateString);
            }
        }

        /// <summary>
        /// Returns at once. The catch covers only starting the task; errors while reading the
        /// catalog are handled inside ReadCatalogDetails on the pool thread.
        /// </summary>
        public static void LogCatalogDetailsAsync()
        {
            try
            {
                Task.Run(() =>
                {
                    LogCatalogDetails();
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        #endregion Config File

        #region Products
        /// <summary>
        /// Null products are ignored. Each missing patch is looked up separately together with its
        /// region, and any error is logged while the product keeps the entries added so far.
        /// </summary>
        public void FillInstallInfo(Product product)
        {
            if (product != null)
            {
                try
                {
                    var packaging = BusinessLayerFactory.GetPackaging();

                    FillInstallInfo(packaging, product);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Fills install infos for many products through one shared download-information cache. The
        /// first pass collects the IDs and regions of every product's missing patches, in order.
        /// The cache handle is then used by each per-product fill and released only after the last
        /// one.
        /// </summary>
        public void FillInstallInfoAll(List<Product> productsList)
        {
            var packageIds = new List<string>();
            var regions = new List<int>();

            var jsonSerializer = new JavaScriptSerializer();

            foreach (var prod in productsList)
            {
                // Products with no scan JSON add nothing to the cache and are skipped again in the
                // per-product fill.
                if (string.IsNullOrWhiteSpace(prod.CalvavexInformationJsonSerialized)) continue;
                var scanResult = jsonSerializer.Deserialize<ProductScanResult>(prod.CalvavexInformationJsonSerialized);
                if (scanResult?.MissingPatches != null)
                {
                    foreach (var mp in scanResult.MissingPatches)
                    {
                        packageIds.Add(mp?.PatchId.ToString());
                        if (mp != null) regions.Add(mp.Region);
                    }

                }
            }
            var packaging = BusinessLayerFactory.GetPackaging();
            // The count passed is the number of collected patch IDs across all products.
            var ptr = packaging.InitCachedDownloadInformation(packageIds.Count, packageIds.ToArray(), regions.ToArray());

            // Each fill catches its own errors, so one bad product neither stops the others nor
            // skips the release below.
            foreach (var product in productsList)
            {
                FillInstallInfo(packaging, product, ptr);
            }

            // Must stay after the loop: every fill above reads through ptr.
            packaging.ReleasePackager(ptr);
        }

        /// <summary>
        /// Returns the same instance it was given, now with install entries appended, or null for a
        /// null product.
        /// </summary>
        public Product GetCurrentProductVersions(Product product)
        {
            if (product == null)
            {
                return null;
            }

            try
            {
                var packaging = BusinessLayerFactory.GetPackaging();

                FillInstallInfo(packaging, product);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return product;
        }

        /// <summary>
        /// Returns null for a null or empty list, otherwise the same list with its products filled
        /// in place through one packaging handler; an error getting that handler leaves every
        /// product unchanged.
        /// </summary>
        public List<Product> GetCurrentProductVersions(List<Product> productsList)
        {
            if (productsList == null || productsList.Count == 0)
            {
                return null;
            }

            try
            {
                var packaging = BusinessLayerFactory.GetPackaging();
                foreach (var product in productsList)
                {
                    FillInstallInfo(packaging, product);
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return productsList;
        }

        #endregion Products
        #region Manifest

        /// <summary>
        /// Returns true when throttled, when the sync ran, and also when the manifest or a
        /// component failed, since those failures are only logged and tracked. Returns false only
        /// when no network is available or an exception reaches the catch here. Passing
        /// enforceDownload as true skips the throttle and leaves the counter untouched.
        /// </summary>
        public bool UpdateConfiguration(bool enforceDownload)
        {

            // A throttled call reports success without contacting the server.
            if (CheckQuameniaPingsPerDayLimit(enforceDownload))
            {
                return true; // max 2 calls per day
            }

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            try
            {
                if (!CheckNetworkAvailable())
                {
                    return false;
                }

                // result starts as the outcome of the manifest download. The manifest is read even
                // when that download failed, and in that case the run ends by logging a failed
                // synchronization.
                CreateManifestResult(out var result, out var manifesHandler, out var manifestReadResult);

                // A null read result, or one carrying an error, skips every component and goes to
                // ManifestAvailable for logging and tracking.
                if (manifestReadResult != null && string.IsNullOrWhiteSpace(manifestReadResult.Error))
                {
                    // Cleared before any worker starts, so a failure from an earlier run is not
                    // counted again.
                    _workersFailed = false;
                    var workers = new List<Task>();
                    foreach (var component in manifestReadResult.Components)
                    {
                        // Each component is stored in the Calvavex folder under its manifest name,
                        // and its full download goes to the same path with -tmp appended.
                        var pathTolocalFile = Path.Combine(ProductInfo.CalvavexFolderPath, component.ComponentName);
                        var tmpLocalPath = pathTolocalFile + "-tmp";

                        // Removes a -tmp file left by an earlier run, for example one kept because
                        // ReplaceFile could not read a downloaded catalog.
                        CheckFileExist(tmpLocalPath);

                        if (!CheckComponentOemCatalogWpd(component))
                        {
                            // handle files
                            var syncResult = manifesHandler.GetComponentSyncInfo(component.ComponentId, pathTolocalFile);
                            // CheckSyncResults returns true when the sync info cannot be used;
                            // such a component is logged and skipped without marking the run
                            // failed.
                            if (!CheckSyncResults(component, syncResult))
                            {
                                // May add a worker task to the list; both worker paths return
                                // result unchanged.
                                result = SyncLocalPatchData(result, manifesHandler, workers, component, pathTolocalFile, tmpLocalPath, syncResult);
                            }
                        }
                    }

                    // Workers report only through _workersFailed, so the combined result is
                    // meaningful only after all of them have ended.
                    Task.WaitAll(workers.ToArray());
                    result = result && !_workersFailed;

                    if (!result)
                    {
                        Logger.Error("Patch file Synchronization failed!");
                    }
                    else
                    {
                        var settings = ProductSettingsInstance.Setting ?? new ProductSettingsEntity();

                        var attr = new Dictionary<string, object>
                        {
                            { "ProductVersion", ProductInfo.CurrentVersion },
                            { "Quamenia Last Ping", DateTime.Today.ToString(CultureInfo.CurrentCulture) },
                            { "Quamenia Pings Per Day", settings.QuameniaPingsPerDay },
                            { "Quamenia Patch Sync", "Quamenia Patch" }
                        };

                        // Sent only when the manifest download and every worker succeeded.
                        Tracker.Instance.SendEventAsync(EventType.QuameniaSync, attr);
                    }
                }
                else
                {
                    // Reached only when the manifest read gave nothing or an error.
                    ManifestAvailable(manifestReadResult);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }

            // The elapsed time is logged only on this path; the early returns and the exception
            // path skip it.
            stopWatch.Stop();
            Logger.Info("Update configuration done: Time elapsed: {0}", stopWatch.Elapsed);

            return true;
        }

        /// <summary>
        /// Exact, case-sensitive name match. A true result makes UpdateConfiguration skip the
        /// component entirely.
        /// </summary>
        private static bool CheckComponentOemCatalogWpd(ManifestComponent component)
        {
            if (string.Equals(component.ComponentName, "OemCatalogWpd.zip"))
            {
                Logger.Debug("Ignore OemCatalogWpd file");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any error from File.Delete is not caught here and reaches the catch in
        /// UpdateConfiguration, which then returns false.
        /// </summary>
        private static void CheckFileExist(string tmpLocalPath)
        {
            if (File.Exists(tmpLocalPath))
            {
                File.Delete(tmpLocalPath);
            }
        }

        private static bool CheckNetworkAvailable()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                Logger.Info("Not network connection available");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true for any problem: no sync info, a non-blank error, or a missing component or
        /// local file info. Every check runs, so one component can log more than once; a null
        /// result, for example, is logged by the first and the third check.
        /// </summary>
        private static bool CheckSyncResults(ManifestComponent component, ManifestSyncResults syncResult)
        {
            var hasError = false;
            if (syncResult == null)
            {
                Logger.Error("Failed to get information for component {0}.", component.ComponentId);
                hasError = true;
            }

            if (!string.IsNullOrWhiteSpace(syncResult?.Error))
            {
                Logger.Error("Failed to get information for component {0} : {1} ", component.ComponentId, syncResult.Error);
                hasError = true;
            }

            if (syncResult?.Component == null || syncResult.LocalFileInfo == null)
            {
                Logger.Error("Failed to get information for component {0}: empty data", component.ComponentId);
                hasError = true;
            }

            return hasError;
        }

        /// <summary>
        /// Logs and tracks why the manifest could not be used; a read result without an error does
        /// nothing.
        /// </summary>
        private static void ManifestAvailable(ManifestReadResults manifestReadResult)
        {
            if (manifestReadResult == null)
            {
                Logger.Error("Failed to read manifest");

                var attributes = new Dictionary<string, object>
                {
                    {"Error", "Failed to read manifest"}
                };
                Tracker.Instance.SendEventAsync(EventType.QuameniaError, attributes);
            }
            else if (!string.IsNullOrWhiteSpace(manifestReadResult.Error))
            {
                Logger.Error("Failed to read manifest: {0}", manifestReadResult.Error);

                var attributes = new Dictionary<string, object>
                    {
                        {"Error", manifestReadResult.Error}
                    };
                Tracker.Instance.SendEventAsync(EventType.QuameniaError, attributes);
            }
        }

        /// <summary>
        /// Returns false without logging when the file is missing. Otherwise it returns true only
        /// when the packaging handler gives a result with no error and a valid signature;
        /// exceptions are logged and give false.
        /// </summary>
        public bool ValidatePatch(string patchId, int langId, string patchpath)
        {
            try
            {
                if (!File.Exists(patchpath))
                {
                    return false;
                }

                var validatePatchResult = BusinessLayerFactory.GetPackaging().IsPatchSignatureValid(patchId, langId, patchpath);
                if (validatePatchResult == null)
                {
                    Logger.Error("Failed to validate file {0}.", patchpath);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(validatePatchResult.Error))
                {
                    Logger.Error("Failed to validate file {0}. Error: {1}", patchpath, validatePatchResult.Error);
                    return false;
                }

                if (!validatePatchResult.IsSignatureValid)
                {
                    Logger.Error("Invalid file {0}.", patchpath);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Validates each install entry in order and stops at the first one whose file fails;
        /// entries after it keep whatever DownloadExists they had. The product counts as valid when
        /// the number of entries with a download equals the number that use
        /// DownloadMethod.VendorUri. Example: three VendorUri entries that are all valid give 3 ==
        /// 3, true; if the second fails and the third's flag is still false, the result is 1 != 3,
        /// false.
        /// </summary>
        public bool ValidateProductDownloads(Product product)
        {
            var validProductState = false;

            try
            {
                foreach (var info in product.InstallInfos)
                {
                    info.DownloadExists = ValidateProductinstallInfo(info);
                    if (!info.DownloadExists)
                    {
                        break;
                    }

                    Logger.Debug("Download available {0}", info.LocalPath);
                }

                // A null InstallInfos throws in the loop above, so this line is skipped and the
                // method returns false after logging.
                validProductState = (product.InstallInfos.Count(info => info.DownloadExists) == product.InstallInfos.Count(info => info.DownloadMethod == DownloadMethod.VendorUri));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return validProductState;
        }

        /// <summary>
        /// Builds the patch path from the patches folder and the entry's InstallParameter, and
        /// parses Language back into the integer region that FillInstallInfo wrote as text. A
        /// non-numeric Language throws, is logged and gives false. LocalPath is set only on
        /// success.
        /// </summary>
        public bool ValidateProductinstallInfo(ProductInstallInfo pii)
        {
            try
            {
                var installParameter = pii.InstallParameter;
                var filepath = Path.Combine(ProductInfo.CalvavexPatchesPath, installParameter);
                var validatePatch = ValidatePatch(pii.PackageId, int.Parse(pii.Language), filepath);
                if (validatePatch)
                {
                    pii.LocalPath = filepath;
                }

                return validatePatch;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Settings store used to persist the throttle counter and its date.
        /// </summary>
        [NotNull]
        private ProductSettings ProductSettingsInstance => ProductSettings.Instance;


        #endregion Security

        #region Helpers

        /// <summary>
        /// Downloads the manifest to its fixed local path, then reads it through a new manifest
        /// handler; that handler is also returned for the per-component sync calls.
        /// </summary>
        private void CreateManifestResult(out bool result, out IManifest manifesHandler,
            out ManifestReadResults manifestReadResult)
        {
            result = DownloadFileToCalvavexFolder(_calvavexurl, ProductInfo.CalvavexManifestPath);
            Logger.Info("Manifest download: {0} {1}", _calvavexurl, result);
            manifesHandler = BusinessLayerFactory.GetManifest();
            manifestReadResult = manifesHandler.ReadManifests();
        }

        /// <summary>
        /// Deletes the file that a download of the same URL produced when it was given no target
        /// path, using the same rule of naming it after the last URL segment. Does nothing when the
        /// folder is missing or the URL or file name is blank; errors are logged, not thrown.
        /// </summary>
        private void DeleteDownloadedFileInCalvavexFolder(string url)
        {
            try
            {
                if (!Directory.Exists(ProductInfo.CalvavexFolderPath))
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(url))
                {
                    return;
                }

                var uri = new Uri(url);
                var filename = uri.Segments.LastOrDefault();
                if (string.IsNullOrWhiteSpace(filename))
                {
                    return;
                }

                File.Delete(Path.Combine(ProductInfo.CalvavexFolderPath, filename));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Downloads the latest full version into the -tmp path and moves it over the component
        /// file only on success. result carries the download outcome back to the worker; an
        /// exception is logged here and leaves result as it was at that point.
        /// </summary>
        private void DownloadFile(ref bool result, ManifestComponent component, string pathTolocalFile, string tmpLocalPath, ManifestSyncResults syncResult)
        {
            try
            {
                result = DownloadFileToCalvavexFolder(syncResult.LocalFileInfo.LatestVersionDownloadInfo.Uri, tmpLocalPath);
                Logger.Info("File download: {0} {1}", syncResult.LocalFileInfo.LatestVersionDownloadInfo.Uri, result);
                if (result)
                {
                    ReplaceFile(tmpLocalPath, pathTolocalFile, component);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Returns true once WebClient has finished the download and false on any exception. The
        /// Calvavex folder is created first if needed, even when the target path lies elsewhere.
        /// </summary>
        private bool DownloadFileToCalvavexFolder(string url, string filepath)
        {
            try
            {
                var completeFilepath = filepath;
                using (var webClient = new WebClient())
                {
                    if (!Directory.Exists(ProductInfo.CalvavexFolderPath))
                    {
                        Directory.CreateDirectory(ProductInfo.CalvavexFolderPath);

                        // The new folder receives the ACL of the common application data folder,
                        // with inheritance turned off and the inherited rules copied in as
                        // explicit ones. Mono has no Windows ACLs: there the copy is passed over.
                        if (Directory.Exists(ProductInfo.CalvavexFolderPath) && Type.GetType("Mono.Runtime") == null
                            && Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                        {
                            var dInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                            var dSecurity = dInfo.GetAccessControl();
                            dSecurity.SetAccessRuleProtection(true, true);
                            Directory.SetAccessControl(ProductInfo.CalvavexFolderPath, dSecurity);
                        }
                    }

                    // With no target path the file goes into the Calvavex folder under the last
                    // URL path segment; a URL ending in /deltas/part1.bin is saved as part1.bin. A
                    // URL that does not parse throws and gives false.
                    if (string.IsNullOrWhiteSpace(completeFilepath))
                    {
                        var uri = new Uri(url);
                        var filename = uri.Segments.LastOrDefault();
                        if (string.IsNullOrWhiteSpace(filename))
                        {
                            return false;
                        }

                        completeFilepath = Path.Combine(ProductInfo.CalvavexFolderPath, filename);
                    }

                    // Replaces any file already at the target path.
                    webClient.DownloadFile(url, completeFilepath);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// The returned value is the result passed in, read before the task runs. The task's later
        /// writes go to a captured copy of the parameter, so a failed download is reported through
        /// _workersFailed, which UpdateConfiguration reads after all workers end.
        /// </summary>
        private bool DownloadWorker(bool result, List<Task> workers, ManifestComponent component, string pathTolocalFile, string tmpLocalPath, ManifestSyncResults syncResult)
        {
            // Started at once; UpdateConfiguration waits for it through the workers list.
            var worker = Task.Factory.StartNew(() =>
            {
                DownloadFile(ref result, component, pathTolocalFile, tmpLocalPath, syncResult);
                if (!result) _workersFailed = true;
            });

            workers.Add(worker);
            return result;
        }

        /// <summary>
        /// Cached variant used by FillInstallInfoAll: each patch is looked up by ID alone through
        /// ptr, which must not yet be released. It appends one install entry for each missing patch
        /// whose lookup gives usable download information, so calling it twice for a product adds
        /// every entry twice. A failed lookup is logged and skipped; an exception ends the loop, is
        /// logged by both catches and keeps the entries already added.
        /// </summary>
        private void FillInstallInfo(IPackaging packagingHandler, Product product, IntPtr ptr)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(product.CalvavexInformationJsonSerialized))
                {
                    Logger.Error("No scan results available");
                    return;
                }

                var jsonSerializer = new JavaScriptSerializer();
                var scanResult = jsonSerializer.Deserialize<ProductScanResult>(product.CalvavexInformationJsonSerialized);

                // i is compared before it is incremented, so indexes 0 to 200 pass and at most 201
                // missing patches are processed: the 202nd sees 201 > 200 and breaks.
                var i = 0;
                // A null patch list throws here and is caught by the outer handler, leaving
                // InstallInfos untouched.
                foreach (var mp in scanResult.MissingPatches)
                {
                    try
                    {
                        if (i++ > 200)
                            break;
                        var patchId = mp.PatchId.ToString();
                        var packagingResult = packagingHandler.GetCachedDownloadInformation(ptr, patchId);
                        if (packagingResult == null)
                        {
                            Logger.Error("Failed to get download infos for patch {0}.", patchId);
                            continue;
                        }

                        if (!string.IsNullOrWhiteSpace(packagingResult.Error))
                        {
                            Logger.Error("Failed to get download infos for patch {0}. Error: {1}", patchId, packagingResult.Error);
                            continue;
                        }

                        if (packagingResult.DownloadInformation == null)
                        {
                            Logger.Error("Invalid download information for patch {0}.", patchId);
                            continue;
                        }

                        // Created only when the first usable patch arrives, so a product without
                        // one keeps whatever it had, possibly null.
                        if (product.InstallInfos == null)
                        {
                            product.InstallInfos = new List<ProductInstallInfo>();
                        }

                        // Language holds the region as text, which ValidateProductinstallInfo
                        // parses back into an int; DownloadMethod is cast directly from the
                        // packaging value.
                        product.InstallInfos.Add(
                            new ProductInstallInfo
                            {
                                UniqueId = product.UniqueId,
                                PackageId = patchId,
                                InstallParameter = packagingResult.DownloadInformation.LanguageCalvavexFilename,
                                Language = mp.Region.ToString(),
                                Url = packagingResult.DownloadInformation.VendorUri,
                                DownloadSize = packagingResult.DownloadInformation.FileSize,
                                DownloadMethod = (DownloadMethod)packagingResult.DownloadInformation.DownloadMethod
                            });
                    }
                    catch (Exception ex)
                    {
                        // Rethrown so the outer catch ends the loop for this product.
                        Logger.Error(ex);
                        throw;
                    }
                }


            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Uncached variant with the same rules and the same 201-patch limit, except that each
        /// patch is looked up by its ID and its own region in a separate GetDownloadInformation
        /// call.
        /// </summary>
        private void FillInstallInfo(IPackaging packagingHandler, Product product)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(product.CalvavexInformationJsonSerialized))
                {
                    Logger.Error("No scan results available");
                    return;
                }

                var jsonSerializer = new JavaScriptSerializer();
                var scanResult = jsonSerializer.Deserialize<ProductScanResult>(product.CalvavexInformationJsonSerialized);

                var i = 0;
                foreach (var mp in scanResult.MissingPatches)
                {
                    try
                    {
                        if (i++ > 200)
                            break;
                        var patchId = mp.PatchId.ToString();
                        var packagingResult = packagingHandler.GetDownloadInformation(patchId, mp.Region);
                        if (packagingResult == null)
                        {
                            Logger.Error("Failed to get download infos for patch {0}.", patchId);
                            continue;
                        }

                        if (!string.IsNullOrWhiteSpace(packagingResult.Error))
                        {
                            Logger.Error("Failed to get download infos for patch {0}. Error: {1}", patchId, packagingResult.Error);
                            continue;
                        }

                        if (packagingResult.DownloadInformation == null)
                        {
                            Logger.Error("Invalid download information for patch {0}.", patchId);
                            continue;
                        }

                        if (product.InstallInfos == null)
                        {
                            product.InstallInfos = new List<ProductInstallInfo>();
                        }

                        product.InstallInfos.Add(
                            new ProductInstallInfo
                            {
                                UniqueId = product.UniqueId,
                                PackageId = patchId,
                                InstallParameter = packagingResult.DownloadInformation.LanguageCalvavexFilename,
                                Language = mp.Region.ToString(),
                                Url = packagingResult.DownloadInformation.VendorUri,
                                DownloadSize = packagingResult.DownloadInformation.FileSize,
                                DownloadMethod = (DownloadMethod)packagingResult.DownloadInformation.DownloadMethod
                            });
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                        throw;
                    }
                }


            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Does work only when the local file is out of date; a component already in sync returns
        /// result unchanged and starts no task.
        /// </summary>
        private bool SyncLocalPatchData(bool result, IManifest manifesHandler, List<Task> workers, ManifestComponent component, string pathTolocalFile, string tmpLocalPath, ManifestSyncResults syncResult)
        {
            if (!syncResult.LocalFileInfo.IsLocalFileInSync)
            {
                // An empty delta array means a full download of the latest version; otherwise the
                // component is rebuilt from deltas. A null delta array is treated as empty.
                result = ((syncResult.LocalFileInfo.VersionDifferencesDownloadInfo?.Length ?? 0) == 0) ? DownloadWorker(result, workers, component, pathTolocalFile, tmpLocalPath, syncResult) : SyncComponent(result, manifesHandler, workers, component, pathTolocalFile, tmpLocalPath, syncResult);
            }

            return result;
        }

        /// <summary>
        /// Moves the downloaded -tmp file over the component file and tracks the update. For the
        /// catalog component the -tmp file is read for its release details first; when that read
        /// fails, the method returns without replacing, so the live catalog stays and the -tmp file
        /// is removed by the cleanup at the start of the next run.
        /// </summary>
        private void ReplaceFile(string tmpLocalPath, string pathTolocalFile, ManifestComponent component)
        {
            if (string.Equals(component.ComponentName, "WindowsPatchData.zip"))
            {
                Logger.Info("Check if possible to read data before replacing the file");

                var catalogDetails = ReadCatalogDetails(tmpLocalPath);
                if (catalogDetails == null)
                {
                    return;
                }

                Logger.Info("Catalog release details: [version : {0}] [built date : {1}]", catalogDetails.CatalogVersion, catalogDetails.BuiltDateString);
            }

            Logger.Info("Replacing file: " + pathTolocalFile);
            // File.Move fails when the destination exists, so the delete has to come first;
            // File.Delete does not fail when the destination is missing.
            File.Delete(pathTolocalFile);
            File.Move(tmpLocalPath, pathTolocalFile);

            var attributes = new Dictionary<string, object>
            {
                {"Configuration Updated", DateTime.UtcNow.ToString(CultureInfo.CurrentCulture)},
                {"Component name", component.ComponentName}
            };

            Tracker.Instance.SendEventAsync(EventType.ConfigurationUpdate, attributes);
        }

        /// <summary>
        /// Runs in one background task: downloads every delta in parallel into the Calvavex folder
        /// under its URL file name, waits for them all, then asks the manifest handler to
        /// synchronize the component. SynchronizeComponent runs even when a delta failed, since
        /// that delta has already set _workersFailed. Any exception marks the run as failed.
        /// </summary>
        private bool SyncComponent(bool result, IManifest manifesHandler, List<Task> workers, ManifestComponent component, string pathTolocalFile, string tmpLocalPath, ManifestSyncResults syncResult)
        {
            var worker = Task.Factory.StartNew(() =>
            {
                try
                {
                    Task.WaitAll(
                        syncResult.LocalFileInfo.VersionDifferencesDownloadInfo.Select(
                            delta => Task.Factory.StartNew(() =>
                            {
                                var deltaResult = DownloadFileToCalvavexFolder(delta.Uri, null); // let download folder as configured
                                if (!deltaResult) _workersFailed = true;
                                Logger.Info("Delta download: {0} {1}", delta.Uri, deltaResult);
                            })).ToArray());

                    var handleResult = manifesHandler.SynchronizeComponent(component.ComponentId, pathTolocalFile);

                    // Runs before the result checks, so the deltas are removed whether or not
                    // synchronization succeeded.
                    foreach (var delta in syncResult.LocalFileInfo.VersionDifferencesDownloadInfo)
                    {
                        DeleteDownloadedFileInCalvavexFolder(delta.Uri);
                        Logger.Info("Delta deleted: {0}", delta.Uri);
                    }

                    if (handleResult == null)
                    {
                        Logger.Error("Failed to synchronize component {0}.", component.ComponentId);
                        _workersFailed = true;
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(handleResult.Error))
                    {
                        Logger.Error("Failed to synchronize component {0} : {1} ", component.ComponentId, handleResult.Error);
                        _workersFailed = true;
                        return;
                    }

                    // Reached only when synchronization gave a result without an error; the -tmp
                    // file is then moved in as after a full download.
                    ReplaceFile(tmpLocalPath, pathTolocalFile, component);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    _workersFailed = true;
                }
            });

            workers.Add(worker);
            return result;
        }

        #endregion Helpers

        /// <summary>
        /// Returns a clone of the requested license status, or null if the request or the clone
        /// throws.
        /// </summary>
        public SwuLicenseStatus CloneLicenseInformation()
        {
            try
            {
                return (SwuLicenseStatus)LicenseRequester.Instance.RequestLicense().Clone();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return null;
        }



        /// <summary>
        /// Returns the release details, or null when the file is missing, the metadata read gives
        /// nothing or an error, or anything throws; a missing result and an error result are also
        /// tracked as QuameniaError events. ReplaceFile relies on a null result to keep a catalog
        /// it cannot read out of place.
        /// </summary>
        private CatalogReleaseDetails ReadCatalogDetails(string catalogPath)
        {
            try
            {
                if (!File.Exists(catalogPath))
                {
                    Logger.Error($"Catalog file not found: {catalogPath}");
                    return null;
                }

                var metadataHandler = BusinessLayerFactory.GetMetadata(catalogPath);
                var catalogDetailsReadResult = metadataHandler.GetCatalogReleaseDetails();
                if (catalogDetailsReadResult == null)
                {
                    Logger.Error("Failed to get the catalog release details");

                    var attributes = new Dictionary<string, object>
                    {
                        {"Error", "Failed to get the catalog release details"}
                    };
                    Tracker.Instance.SendEventAsync(EventType.QuameniaError, attributes);

                    return null;
                }

                if (!string.IsNullOrWhiteSpace(catalogDetailsReadResult.Error))
                {
                    Logger.Error("Failed to get the catalog release details: {0} ", catalogDetailsReadResult.Error);

                    var attributes = new Dictionary<string, object>
                    {
                        {"Error", catalogDetailsReadResult.Error}
                    };
                    Tracker.Instance.SendEventAsync(EventType.QuameniaError, attributes);

                    return null;
                }

                return catalogDetailsReadResult;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return null;
        }


        /// <summary>
        /// Returns true when this call should be skipped, and updates the counter on every call
        /// unless enforce is true. Example: the stored date is today and the counter is 2, so
        /// maxCallReached is 2 &gt; 2, false. The in-memory counter becomes 3, which is not saved
        /// because 3 &gt; 2, and the call proceeds; a later check that reads 3 with today's date
        /// returns true.
        /// </summary>
        private bool CheckQuameniaPingsPerDayLimit(bool enforce)
        {
            if (enforce)
            {
                return false;
            }

            var callcounter = _settings.QuameniaPingsPerDay;
            Logger.Info($"Quamenia call counter: {callcounter}");
            var dateOfCall = _settings.QuameniaToday;

            // Throttle only applies when the stored date is today and the stored counter already
            // exceeds MaxQuameniaCallPerDay; on a new day the check is false even before the reset
            // below.
            var maxCallReached = (dateOfCall == _today) && (callcounter > MaxQuameniaCallPerDay);

            // Resets the stored counter and date when the stored date is another day with a
            // non-zero count, when the date is blank, or when it equals DateTime.MinValue as
            // invariant text. Another day with a zero count is not reset here; the increment below
            // then gives 1, and the save writes today's date.
            if (((dateOfCall != _today) && callcounter != 0) || string.IsNullOrWhiteSpace(dateOfCall) || string.Equals(dateOfCall, DateTime.MinValue.ToString(CultureInfo.InvariantCulture)))
            {
                ProductSettingsInstance.SaveQuameniaPingsPerDay(0);
                ProductSettingsInstance.SaveQuameniaToday(_today);
            }

            // Increments the in-memory setting object directly; the persisted value is written
            // only while the new count stays within MaxQuameniaCallPerDay, so it is never saved
            // above that limit.
            var newCounter = ++_settings.QuameniaPingsPerDay;

            if (newCounter <= MaxQuameniaCallPerDay)
            {
                ProductSettingsInstance.SaveQuameniaPingsPerDay(newCounter);
                ProductSettingsInstance.SaveQuameniaToday(_today);
            }

            // Computed before the reset and the increment, so it reflects the stored state on
            // entry.
            return maxCallReached;
        }
    }
}
