/*
 * Builds the list of installed device drivers as Product entries, marks the drivers that have a
 * matching Windows Update driver as outdated, and stores the result as signed JSON. A scan first
 * clears all state. DriverManager then collects the local drivers, and each one is wrapped as an
 * Installed|Uptodate product. Next the manager's update metadata is fetched, and any product that
 * matches it by a case-insensitive hardware-ID substring test is switched to Outdated. The same
 * matching builds UpdateCollection objects for download. Saved data is JSON with a Base64
 * HMAC-SHA256 appended, and loading accepts the file only when that signature recomputes
 * identically and the version check passes.
 */
using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Signature;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Dalrotia.SoftwareUpdater.Inspector.Annotations;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers.DeviceObjects;
using Dalrotia.SoftwareUpdater.ServiceMessageInspector;
using NLog;
using ServiceStack.Text;
using System.IO;
using System.Linq;
using System.Text;
using WUApiLib;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers
{
    /// <summary>
    /// Keeps driver products in the inherited Products list and the scan summary in ScanInfo, while
    /// driverManager owns the raw device list and the update metadata that both the scan path and
    /// the download path read.
    /// </summary>
    public sealed class DriverUpdateCollector : ProductCollector
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly DiaryWriter diaryWriter;
        private readonly DriverManager driverManager;

        public DriverUpdateCollector()
        {
            driverManager = new DriverManager();
            // Service is the wrapper that SaveDataSecure hands to FileSecurityExtension.SaveSecure
            // when the data file is written.
            Service = SoftwareUpdater.Core.Base.Instance.CreateServiceWrapper(this, new WcfMessageEndpointBehavior());
            // ScanInfo must exist before Load runs, because Load copies the saved timestamp and
            // counts into its fields rather than replacing it.
            ScanInfo = new LastScanInfo {LastScanTime = default(DateTime).ToUniversalTime()};
            diaryWriter = new DiaryWriter();
            Products = new List<Product>();
            // A missing, unverifiable or version-rejected file leaves Products empty, and the only
            // effect is a log line saying a scan is needed.
            if (!Load())
            {
                Logger.Info("Did not load data from file/Or file does not exist. - Scan Needed!");
            }
        }

        public ServiceWrapper Service { get; }

        /// <summary>
        /// Each of these three properties builds a new filtered list on every read, so changing a
        /// result does not change Products. A product can appear in the installed list and also in
        /// the outdated or up-to-date list, because Group is a flag set.
        /// </summary>
        public List<Product> InstalledApplications => Products
            .Where(p => p.IsDriver && p.Group.HasFlag(ProductsGroup.Installed)).ToList();

        public List<Product> OutdatedProducts => Products.Where(p => p.IsDriver && p.Group.HasFlag(ProductsGroup.Outdated)).ToList();

        public List<Product> UptodateProducts => Products.Where(p => p.IsDriver && p.Group.HasFlag(ProductsGroup.Uptodate)).ToList();

        private string DataFilePath => null;

        public override IList<Product> Get(EApplicationTypes appTypes)
        {

            // Installed returns the live Products list itself, with every entry in it, whereas
            // Outdated and Uptodate return fresh filtered copies; any other value yields null.
            switch (appTypes)
            {
                case EApplicationTypes.Installed:
                    return Products;
                case EApplicationTypes.Outdated:
                    return OutdatedProducts;
                case EApplicationTypes.Uptodate:
                    return UptodateProducts;
                default:
                    return null;
            }
        }

        public override void Scan(SwuLicenseStatus licStatus)
        {
            Logger.Debug("Starting local driver scan.");
            // Clearing first resets Products, ScanInfo and the manager's lists, so results from an
            // earlier scan cannot mix with this one.
            ClearProductLists();
            driverManager.CollectCurrentInstalledDrivers();

            if (driverManager.LocalInstalledDrivers.Count != 0)
            {
                // Products must be built before SearchWebForUpdates, since FilterProducts only
                // changes the groups of products already in the list; with no local drivers
                // nothing is marked.
                UpdateProductCollection(driverManager.LocalInstalledDrivers);
            }

            SearchWebForUpdates();
        }

        /// <summary>
        ///     Searches Windows Catalog for available updates
        ///     Updates the products collection according to available drivers
        /// </summary>
        public override void SearchWebForUpdates()
    {
            Logger.Debug("Checking MSFT Update server for available drivers and download metadata.");
            //if service is available and there are drivers available to be updated in MSFT, then update product groups
            if (driverManager.IsDriverUpdateAvailable() && driverManager.UpdatesCollectionMetadata.Count != 0)
            {
                FilterProducts();
            }
        }

        /// <summary>
        ///     Gets driver manager instance
        /// </summary>
        public override DriverManager GetDriverManagerInstance()
        {
            return driverManager;
        }

        internal void ClearProductLists()
        {
            Products = new List<Product>();
            // After this reset LastScanTime holds default(DateTime) converted to UTC until
            // SaveData stamps the real time.
            ScanInfo = new LastScanInfo { LastScanTime = default(DateTime).ToUniversalTime() };
            driverManager.ClearLists();
        }

        /// <summary>
        ///     Creates new Product objects to be added to products so the update info can be visualized in the UI
        ///     Groups the products into Installed and Outdated and Custom to allow filtering of the content.
        /// </summary>
        /// <param name="updaterCurrentInstalledDevices"></param>
        private void UpdateProductCollection(IEnumerable<SwuDeviceObject> updaterCurrentInstalledDevices)
        {
            // Each device becomes a product marked both Installed and Uptodate and not outdated,
            // and FilterProducts later swaps Uptodate for Outdated where metadata matches.
            // HardwareId is stored in Guid, which is the key every later match uses.
            foreach (var currentInstalledDevice in updaterCurrentInstalledDevices)
            {
                var product = new Product
                {
                    DisplayName = currentInstalledDevice.DeviceName,
                    DisplayVersion = currentInstalledDevice.DeviceVersion,
                    DisplayIcon = currentInstalledDevice.DeviceIconLarge,
                    Guid = currentInstalledDevice.HardwareId,
                    Group = ProductsGroup.Installed | ProductsGroup.Uptodate,
                    DriverClassGuid = currentInstalledDevice.DeviceClassGuid,
                    DriverClass = currentInstalledDevice.DeviceClass,
                    IsOutDated = false,
                    IsDriver = true
                };
                // A product that List.Contains already finds, by Product's own equality, is
                // skipped, so a device reported twice is added once.
                if (!Products.Contains(product))
                {
                    Products.Add(product);
                }
            }
        }

        /// <summary>
        ///     Filter out products according to metadata
        /// </summary>
        private void FilterProducts()
        {

            // Every metadata entry is tested against every driver product that has a Guid; several
            // matches for one product just set the same flags again.
            foreach (var p in Products)
            {
                // Use internal identifier(Guid) for setting the driver update category
                if (p?.Guid != null && p.IsDriver)
                {
                    for (var i = 0; i < driverManager.UpdatesCollectionMetadata.Count; i++)
                    {
                        var updaterWindowsDriverUpdate = (IWindowsDriverUpdate) driverManager.UpdatesCollectionMetadata[i];

                        // The match is case-insensitive containment, not equality. For example, a
                        // Guid of PCI\VEN_8086&DEV_1234&SUBSYS_5678 matches a DriverHardwareID of
                        // pci\ven_8086&dev_1234, because the upper-cased Guid contains the
                        // upper-cased ID.
                        if (p.Guid.ToUpper().Contains(updaterWindowsDriverUpdate.DriverHardwareID.ToUpper()))
                        {
                            //update the corresponding driver's status in the collection according to the metadata
                            p.IsOutDated = true;
                            // These two lines set Outdated and clear Uptodate while keeping
                            // Installed, so Installed|Uptodate becomes Installed|Outdated.
                            p.Group |= p.Group | ProductsGroup.Outdated;
                            p.Group &= ~ProductsGroup.Uptodate;
                        }
                    }
                }
            }
            UpdateDiary();
        }

        #region UpdatesMetadaData

        /// <summary>
        ///     Returns a windows update collection for the products list based on driver guid
        /// </summary>
        /// <param name="products"></param>
        public override UpdateCollection CreateUpdateMetadataCollection(IList<Product> products)
        {
            // Uses the same containment test as FilterProducts and adds one metadata entry per
            // match, so an update that matches two products is added twice. Products with a null
            // Guid are skipped, and an empty input gives an empty collection.
            var downloadUpdateCollection = new UpdateCollection();

            // Collect the data for UpdateCollectionClass which will be processed in the downloader
            foreach (var p in products)
            {
                if (p?.Guid != null)
                {
                    //collect driver update to be downloaded from the metadata according to collection
                    for (var i = 0; i < driverManager.UpdatesCollectionMetadata.Count; i++)
                    {
                        var updaterWindowsDriverUpdate = (IWindowsDriverUpdate) driverManager.UpdatesCollectionMetadata[i];

                        if (p.Guid.ToUpper().Contains(updaterWindowsDriverUpdate.DriverHardwareID.ToUpper()))
                        {
                            downloadUpdateCollection.Add(driverManager.UpdatesCollectionMetadata[i]);
                        }
                    }
                }
            }
            return downloadUpdateCollection;
        }

        /// <summary>
        ///     Returns a custom update collection based used only for the product parameter -
        ///     according to driver guid
        /// </summary>
        /// <param name="product"></param>
        public UpdateCollection CreateUpdateMetadataCollection(Product product)
        {
            // A null product or Guid returns null, while a product with no matching metadata
            // returns an empty collection, so callers see two different empty results.
            if (product?.Guid == null)
            {
                return null;
            }

            var downloadUpdateCollection = new UpdateCollection();
            for (var i = 0; i < driverManager.UpdatesCollectionMetadata.Count; i++)
            {
                var updaterWindowsDriverUpdate = (IWindowsDriverUpdate) driverManager.UpdatesCollectionMetadata[i];

                if (!product.Guid.ToUpper().Contains(updaterWindowsDriverUpdate.DriverHardwareID.ToUpper())) continue;
                downloadUpdateCollection.Add(driverManager.UpdatesCollectionMetadata[i]);
                // This overload stops at the first matching metadata entry, so its collection
                // holds at most one update.
                return downloadUpdateCollection;
            }

            return downloadUpdateCollection;
        }

        #endregion

        public override bool Load()
        {
            // Every failure path returns false without touching Products or ScanInfo: no file, a
            // signature that does not verify, JSON that does not deserialize, or a failed
            // CheckVersion.
            if (!File.Exists(GetJsonDataFile()))
            {
                return false;
            }

            var text = File.ReadAllText(GetJsonDataFile(), Encoding.UTF8);

            var verifiedData = GetVerifiedData(text);
            if (verifiedData == null)
            {
                return false;
            }

            // Only the verified JSON part, without the trailing signature, is deserialized.
            var data = JsonSerializer.DeserializeFromString<ProductCollector>(verifiedData);

            if (data == null)
            {
                return false;
            }

            if (!data.CheckVersion())
            {
                return false;
            }

            // Non-driver products in the file are dropped, the counts are copied field by field,
            // and CountOfUnsupportedProducts is forced to 0.
            Products = data.Products.Where(p => p.IsDriver).ToList();
            ScanInfo.LastScanTime = data.ScanInfo.LastScanTime;
            ScanInfo.CountOfManagedProducts = data.ScanInfo.CountOfManagedProducts;
            ScanInfo.CountOfOutdatedProducts = data.ScanInfo.CountOfOutdatedProducts;
            ScanInfo.CountOfUptodateProducts = data.ScanInfo.CountOfUptodateProducts;
            ScanInfo.CountOfInstalledApplications = data.ScanInfo.CountOfInstalledApplications;
            ScanInfo.CountOfUnsupportedProducts = 0;

            return true;
        }

        public override void SaveData()
        {
            Logger.Info("Begin SaveData");
            // Any exception from filtering, serializing or writing is logged and not rethrown.
            try
            {
                ProductCollector fileData = new ProductCollector()
                {
                    Products = Products.Where(p => p.IsDriver).ToList()
                };
                // ScanInfo is replaced with the current UTC time and with counts taken from the
                // saved driver products. A product flagged Installed|Outdated counts in both the
                // installed total and the outdated total, and the managed and unsupported counts
                // are set to 0.
                ScanInfo = new LastScanInfo
                {
                    LastScanTime = DateTime.UtcNow.ToUniversalTime(),
                    CountOfInstalledApplications = fileData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList().Count,
                    CountOfManagedProducts = 0,
                    CountOfUnsupportedProducts = 0,
                    CountOfUptodateProducts = fileData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Uptodate)).ToList().Count,
                    CountOfOutdatedProducts = fileData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Outdated)).ToList().Count
                };
                fileData.ScanInfo = ScanInfo;
                SaveDataSecure(fileData);
            }
            catch (Exception ex)
            {
                Logger.Error("SaveData error - " + ex.Message);
            }
            
        }

        public bool SaveDataSecure(ProductCollector data)
        {
            Logger.Info("Begin save scan result");

            var plainData = data.ToJson();

            // Empty JSON writes nothing; otherwise the file holds the exact JSON text followed
            // directly by its Base64 MAC, which GetVerifiedData splits off again on load.
            if (!plainData.IsEmpty())
            {
                var filename = GetJsonDataFile();
                var protectedData = AppendHmac(plainData);

                FileSecurityExtension.SaveSecure(Service, filename, protectedData, false, true);
            }

            return false;
        }

        internal void UpdateDiary()
        {
        }

        /// <summary>
        ///     We are using HMAC-SHA256 for signing the scan data.
        ///     Parses and verifies the signed data and extracts the hashto string.
        /// </summary>
        /// <param name="data">Input file data.</param>
        /// <returns>Returns the parsed data or null.</returns>
        [CanBeNull]
        private string GetVerifiedData(string data)
        {
            // Verify we have HMAC+Json
            if (data.IsEmpty() || data.Length <= 44)
            {
                // Text of 44 characters or fewer has no room for JSON after the signature and is
                // rejected.
                return null;
            }

            // The last 44 characters are taken as the signature, since a 32-byte SHA-256 MAC in
            // Base64 is 44 characters (11 groups of three bytes, the last one padded).
            var actualSignature = data.Substring(data.Length - 44);
            var actualData = data.Substring(0, data.Length - 44);

            // Verify the message signature
            if (GetHmacAsBase64String(actualData) != actualSignature)
            {
                // Any change to the JSON or to the signature makes the recomputed Base64 string
                // differ, and the whole file is rejected.
                return null;
            }

            return actualData;
        }

        /// <summary>
        ///     Generated and appends a signature at the end of the produced data.
        /// </summary>
        /// <param name="data">Input file data.</param>
        /// <returns>Returns the signed data.</returns>
        private string AppendHmac(string data)
        {
            var signature = GetHmacAsBase64String(data);
            return data + signature;
        }

        /// <summary>
        ///     We are using HMAC-SHA256 for signing the scan data.
        ///     This method generates a HMAC-SHA256 signature for the specified data.
        /// </summary>
        /// <param name="dataText">Input data text.</param>
        /// <returns>Returns the resulted signature.</returns>
        private string GetHmacAsBase64String(string dataText)
        {
            // A new MsgAuthCode is created and initialized on every call, and the text is UTF-8
            // encoded to match the UTF-8 read in Load.
            var msgAuthCode = new MsgAuthCode();
            msgAuthCode.Initialize();

            return Convert.ToBase64String(msgAuthCode.MacDataSha256(Encoding.UTF8.GetBytes(dataText)));
        }

        private string GetJsonDataFile()
        {
            // DataFilePath yields null, so the path always comes from
            // ProductInfo.FullDataFilePath.
            return DataFilePath ?? ProductInfo.FullDataFilePath;
        }

        private void UpdateMixpanelStatistics()
        {
            // Sends a ScanDriverDone event to Tracker. It reports the configuration file's last
            // write time and the current local time, both formatted with the current culture, plus
            // the installed and outdated driver counts.
            var configFileInfo = new FileInfo(ProductInfo.FullSoftwareUpdaterConfigurationFilePath);
            var configLastChange = configFileInfo.LastWriteTime;
            var scanTimestamp = DateTime.Now;
            var installedSoftware = InstalledApplications.Count;
            var outdatedSoftware = OutdatedProducts.Count;
            var data = new Dictionary<string, object>
            {
                { "Last Config Change", configLastChange.ToString(System.Globalization.CultureInfo.CurrentCulture)},
                { "Scan Timestamp", scanTimestamp.ToString(System.Globalization.CultureInfo.CurrentCulture)},
                { "Installed Software", installedSoftware},
                { "Outdated Software", outdatedSoftware}
            };
            Tracker.Instance.SendEventAsync(EventType.ScanDriverDone, data);
        }
    }
}
