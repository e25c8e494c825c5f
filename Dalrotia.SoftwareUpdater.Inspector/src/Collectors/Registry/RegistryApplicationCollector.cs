/*
 * Reads installed applications from registry entries, sorts them into overlapping categories and
 * saves the result to a signed data file. Scan drives the whole pass. It takes a change-detection
 * snapshot when a previous data file exists, then clears the lists and collects entries.
 * FilterProducts then marks managed, unsupported, up-to-date and outdated products, and Scan
 * compares snapshots, writes diary entries, sends statistics and calls SaveData. All category
 * views are filters over the shared Products list by ProductsGroup flags, so each step depends on
 * flags set by the steps before it. The saved file carries a Base64 HMAC suffix that Load checks
 * before it trusts the data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using Dalrotia.SoftwareUpdater.ConfigurationManager;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Signature;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Dalrotia.SoftwareUpdater.Inspector.Utils;
using Dalrotia.SoftwareUpdater.ServiceMessageInspector;
using Dalrotia.SoftwareUpdater.Inspector.Types;
using NLog;
using ServiceStack.Text;
using Dalrotia.SoftwareUpdater.ConfigurationManager.Serializer;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Registry
{
    /// <summary>
    /// A product can carry several ProductsGroup flags at once, so the same object can show up in
    /// several of the views below. Each view builds a new list on every access, so a Contains check
    /// against a view always sees the current flags.
    /// </summary>
    public sealed class RegistryApplicationCollector : ProductCollector
    {
        /// <summary>
        /// Receives the outdated-product entries written during Scan and is handed to
        /// ChangeDetector. Only the configuration constructor creates it.
        /// </summary>
        private readonly DiaryWriter diaryWriter;
        /// <summary>
        /// Managed product definitions whose DisplayName values serve as regular expressions for
        /// matching installed entries. When this is null, Scan returns at once.
        /// </summary>
        private readonly IList<BaseProduct> productsFromConfigurationFile;
        /// <summary>
        /// May be null when creation fails. SaveDataSecure passes it to SaveSecure, and
        /// SetServiceInterface can replace it.
        /// </summary>
        private ServiceWrapper serviceWrapper;
        /// <summary>
        /// An entry whose DisplayName contains any of these terms, ignoring case, is skipped during
        /// collection and never enters Products.
        /// </summary>
        private readonly List<string> filterList = new List<string> { "Dalrotia" };

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryApplicationCollector" /> class.
        /// Creates a product instance for each application installed on system.
        /// It retrieves the data from  windows  registry.
        /// </summary>
        ///  <param name="configuration">wrapper for .Exe.config file</param>
        public RegistryApplicationCollector(ExeConfiguration configuration)
        {
            // A missing service is only logged, so construction carries on and the collector can
            // still scan and load.
            serviceWrapper = Instance.CreateServiceWrapper(this, new WcfMessageEndpointBehavior());

            if (serviceWrapper == null)
            {
                Logger.Error("Service not available, some functionality will not be available!");
            }

            productsFromConfigurationFile = configuration.ManagedProducts;

            Products = new List<Product>();
            // Starts from the default DateTime converted to UTC, a placeholder that Load
            // overwrites when a valid data file is read.
            ScanInfo = new LastScanInfo { LastScanTime = new DateTime().ToUniversalTime() };
            diaryWriter = new DiaryWriter();

            // Runs last, after the lists and ScanInfo exist, because Load writes into them. On
            // failure Products stays empty until a scan runs.
            if (!Load())
            {
                Logger.Info("Did not load data from file/Or file does not exist. - Scan Needed!");
            }
        }

        /// <summary>
        /// Sets up neither the configured product list nor the diary writer and does not load saved
        /// data. Scan therefore returns immediately on an instance built this way.
        /// </summary>
        public RegistryApplicationCollector()
        {
            serviceWrapper = Instance.CreateServiceWrapper(this, new WcfMessageEndpointBehavior());

            if (serviceWrapper == null)
            {
                Logger.Error("Service not available, some functionality will not be available!");
            }

            Products = new List<Product>();
            ScanInfo = new LastScanInfo { LastScanTime = new DateTime().ToUniversalTime() };
        }

        public List<Product> ManagedProducts => Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)).ToList();

        internal static string DataFilePath { get; set; }

        internal List<Product> HotfixAndUpdates => Products.Where(p => p.Group.HasFlag(ProductsGroup.HOTFIX_AND_UPDATE)).ToList();

        internal List<Product> InstalledApplications => Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList();

        internal List<Product> OutdatedProducts => Products.Where(p => p.Group.HasFlag(ProductsGroup.Outdated)).ToList();

        internal List<Product> SystemComponents => Products.Where(p => p.Group.HasFlag(ProductsGroup.SYSTEM)).ToList();

        internal List<Product> UnsupportedProducts => Products.Where(p => p.Group.HasFlag(ProductsGroup.Unsupported)).ToList();

        internal List<Product> UptodateProducts => Products.Where(p => p.Group.HasFlag(ProductsGroup.Uptodate)).ToList();

        /// <summary>
        ///     Collects the products from registry.
        /// </summary>
        /// <returns>list of applications retrieved from windows registry</returns>
        public IList<Product> CollectProductsFromRegistry()
        {
            // Passing null makes the collector read the control panel applications itself.
            // Products is not cleared first, so repeated calls add only entries not already
            // present.
            CollectProductsFromRegistry(null);
            return InstalledApplications;
        }

        /// <summary>
        /// Gets the collector products.
        /// </summary>
        /// <param name="appTypes">The type of the application.</param>
        /// <returns></returns>
        public override IList<Product> Get(EApplicationTypes appTypes)
        {
            // Each enum value maps to the view with the matching flag. Any other value yields
            // null, not an empty list.
            switch (appTypes)
            {
                case EApplicationTypes.Installed:
                    return InstalledApplications;
                case EApplicationTypes.Uptodate:
                    return UptodateProducts;
                case EApplicationTypes.Outdated:
                    return OutdatedProducts;
                case EApplicationTypes.Managed:
                    return ManagedProducts;
                case EApplicationTypes.Unsupported:
                    return UnsupportedProducts;
                case EApplicationTypes.SYSTEM:
                    return SystemComponents;
                case EApplicationTypes.HOTFIX_AND_UPDATE:
                    return HotfixAndUpdates;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Loads the Dalrotia software products from file .
        /// </summary>
        public override bool Load()
        {
            // Each failure (missing file, bad HMAC, failed deserialization, rejected version)
            // returns false before any state changes, so the current lists are left intact.
            if (!File.Exists(GetJsonDataFile()))
            {
                return false;
            }

            var text = File.ReadAllText(GetJsonDataFile(), Encoding.UTF8);

            // Strips the 44-character HMAC suffix and returns the payload, or null when the file
            // is too short or the suffix does not match.
            var data = GetVerifiedData(text);

            if (data == null)
            {
                return false;
            }

            var product = JsonSerializer.DeserializeFromString<ProductCollector>(data);

            if (product == null)
            {
                return false;
            }

            // CheckVersion runs on the deserialized object, so saved data it rejects is never
            // loaded.
            if (!product.CheckVersion())
            {
                return false;
            }

            // The loaded list replaces Products outright. Only these counters and the scan time
            // are copied into the existing ScanInfo object.
            Products = product.Products;
            ScanInfo.LastScanTime = product.ScanInfo.LastScanTime;
            ScanInfo.CountOfManagedProducts = product.ScanInfo.CountOfManagedProducts;
            ScanInfo.CountOfOutdatedProducts = product.ScanInfo.CountOfOutdatedProducts;
            ScanInfo.CountOfUptodateProducts = product.ScanInfo.CountOfUptodateProducts;
            ScanInfo.CountOfInstalledApplications = product.ScanInfo.CountOfInstalledApplications;
            ScanInfo.CountOfUnsupportedProducts = product.ScanInfo.CountOfUnsupportedProducts;

            return true;
        }

        /// <summary>
        /// Saves the data on file system.
        /// </summary>
        public override void SaveData()
        {
            Logger.Info("Begin SaveData");
            // Products installed for a single user are left out of the saved data. The in-memory
            // Products list still holds them.
            var currentProductData = new ProductCollector { Products = Products.Where(p => !p.UserInstallation).ToList() };
            // ScanInfo is rebuilt from the filtered subset, so its counts exclude user
            // installations. For example, 10 installed entries of which 2 are user installations
            // give CountOfInstalledApplications 8.
            ScanInfo = new LastScanInfo();

            ScanInfo.LastScanTime = DateTime.UtcNow;
            ScanInfo.CountOfInstalledApplications = currentProductData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList().Count;
            ScanInfo.CountOfManagedProducts = currentProductData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)).ToList().Count;
            ScanInfo.CountOfUnsupportedProducts = currentProductData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Unsupported)).ToList().Count;
            ScanInfo.CountOfUptodateProducts = currentProductData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Uptodate)).ToList().Count;
            ScanInfo.CountOfOutdatedProducts = currentProductData.Products.Where(p => p.Group.HasFlag(ProductsGroup.Outdated)).ToList().Count;
            currentProductData.ScanInfo = ScanInfo;

            // A failed write is logged and swallowed, so Scan still reports completion.
            try
            {
                SaveDataSecure(currentProductData);
            }
            catch (Exception e)
            {
                Logger.Error("SaveData error - " + e.Message);
            }
        }

        /// <summary>
        /// Saves the data secure using the secure helper tool
        /// </summary>
        /// <param name="data">The data.</param>
        public bool SaveDataSecure(ProductCollector data)
        {
            Logger.Info("Begin save scan result");
            var serializer = new ConfigSerializer();
            var xmlData = serializer.Serialize(data, true);

            // An empty serialization writes nothing and leaves any existing file untouched.
            if (!string.IsNullOrEmpty(xmlData))
            {
                var destinationPath = GetJsonDataFile();
                // A SHA-256 MAC is 32 bytes, and Base64 turns it into ceil(32/3)*4 = 44
                // characters. That fixed length lets GetVerifiedData split the suffix off the end.
                var toSave = AppendHmac(xmlData);
                FileSecurityExtension.SaveSecure(serviceWrapper, destinationPath, toSave, false, true);

            }
            return false;
        }


        /// <summary>
        /// Scans this instance.
        /// </summary>
        public override void Scan(SwuLicenseStatus licStatus)
        {
            // can't read product list, useless to go further
            if (productsFromConfigurationFile == null)
            {
                return;
            }

            // The diary exists only when a previous data file exists, so the first scan on a
            // machine does no change detection.
            ChangeDetector diary = null;
            if (File.Exists(GetJsonDataFile()))
            {
                diary = new ChangeDetector(diaryWriter);
                // The first snapshot must be taken from the loaded lists before ClearProductLists
                // discards them. Installed applications are passed as null here.
                diary.TakeSnapshot(ManagedProducts, UptodateProducts, OutdatedProducts, null);
            }

            // Clearing must come before collection, because collection only adds entries that
            // Products does not yet contain and only ORs flags onto them.
            ClearProductLists();
            var eventProxy = InternalEventProxy.Instance;
            // The shared event proxy reports progress after each stage below, and DoEnd closes the
            // run.
            eventProxy.StepCount = 20;
            Logger.Debug("Inspector-> Begin collect");
            CollectProductsFromRegistry(null);
            Logger.Debug("Inspector-> End collect");
            eventProxy.DoProgress();
            // Depends on the Installed flags set during collection, since every extraction step
            // starts from InstalledApplications.
            FilterProducts();
            eventProxy.DoProgress();
            Logger.Debug("Inspector-> Find changes");
            if (diary != null)
            {
                // The second snapshot holds the fresh classification, and Compare sets the
                // ChangeDetected value read further down.
                diary.TakeSnapshot(ManagedProducts, UptodateProducts, OutdatedProducts, InstalledApplications);
                diary.Compare();
            }

            eventProxy.DoProgress();
            Logger.Debug("Inspector-> Write to diary");

            // File.Exists still refers to the previous run's file, because SaveData runs later.
            // This branch therefore only covers a first scan that finds outdated products.
            if (!File.Exists(GetJsonDataFile()) && OutdatedProducts.Count != 0)
            {
                diaryWriter.AddProductsOutdatedCount("Number of outdated products: ", OutdatedProducts.Count);

                foreach (var product in OutdatedProducts)
                {
                    if (!product.UserInstallation)
                    {
                        // Falls back to Version when no display version was read.
                        diaryWriter.AddProductOutdatedEntry(product.DisplayName, product.DisplayVersion ?? product.Version, product.LatestProductVersion, product.NameAndArchitecture);
                    }
                }

                UpdateMixpanelStatistics();
            }

            eventProxy.DoProgress();
            Logger.Debug("Inspector-> Update mixpanel");

            // On a first scan the diary is null, so statistics go out only through the branch
            // above. On later scans they go out only when a change was found.
            if (diary != null && diary.ChangeDetected)
            {
                UpdateMixpanelStatistics();
            }

            eventProxy.DoProgress();
            Logger.Debug("Inspector-> Save data");
            // Writing the file here is what sends the next scan down the snapshot and compare
            // path.
            SaveData();

            Logger.Debug("Inspector-> Inform UI about scan done");
            eventProxy.DoEnd(true, null);
        }

        /// <summary>
        /// Appends the Base64 encoded HMAC of specified data ( text format ) before saving the data in file
        /// </summary>
        /// <param name="data">The data.</param>
        internal string AppendHmac(string data)
        {
            // The Base64 MAC is appended with no separator. The reader relies on its fixed length.
            var hashBase64 = GetHmacAsBase64String(data);
            return data + hashBase64;
        }

        /// <summary>
        /// Clears all product lists.
        /// </summary>
        internal void ClearProductLists()
        {
            // Replaces rather than empties the list, so a list obtained from an earlier call keeps
            // its old contents.
            Products = new List<Product>();
            ScanInfo = new LastScanInfo();
        }

        /// <summary>
        /// Collects the products from registry.
        /// </summary>
        /// <param name="regEntries">The registry entries.</param>
        internal void CollectProductsFromRegistry(List<Product> regEntries)
        {
            // A caller can supply prepared entries in regEntries. Null falls back to reading the
            // control panel applications.
            var applications = new Applications();
            applications.RegistryKeyEntries = regEntries ?? applications.GetControlPanelApplications();

            // Nothing to collect leaves Products and all flags as they were.
            if (applications.RegistryKeyEntries == null || applications.RegistryKeyEntries.Count == 0)
            {
                return;
            }

            // Ordering by the boolean puts non-system entries (false) before system components
            // (true). When two entries compare equal, Products keeps the non-system one.
            foreach (var product in applications.RegistryKeyEntries.OrderBy(p => p.SystemComponent))
            {
                if (filterList.Any(excludedTerm => product.DisplayName.ToLower().Contains(excludedTerm.ToLower())))
                {
                    continue;
                }

                // An entry counts as an update when its installer type is a Windows update or
                // hotfix, when it is flagged as an update, or when it names a parent key. Such
                // entries are never marked Installed by the visibility rule.
                bool isUpdateEntry = product.EInstallerType == EInstallerType.WINDOWS_UPDATE ||
                                     product.EInstallerType == EInstallerType.WINDOWS_HOTFIX ||
                                     product.IsUpdate ||
                                     !string.IsNullOrEmpty(product.ParentKeyName);
                bool isInstalled = product.IsVisibleInControlPanel && !isUpdateEntry;

                if (!Products.Contains(product))
                {
                    Products.Add(product);
                }

                // Assigns Group outright, dropping any flags the product already had.
                if (product.DisplayName.ToLower().Contains("scout") || product.DisplayName.ToLower().Contains("extended asian language font pack for adobe"))
                {
                    product.Group = ProductsGroup.Installed | ProductsGroup.Unsupported;
                }

                // These names force Installed and Managed even for hidden or update entries. A
                // name that also matched the rule above ends up Installed plus Managed, because
                // this assignment runs later.
                if (product.DisplayName.ToLower().Contains("internet explorer") ||
                    product.DisplayName.ToLower().Contains("opera") ||
                    product.DisplayName.ToLower().Contains("silverlight") ||
                    product.DisplayName.ToLower().Contains("firefox"))
                {
                    isInstalled = true;
                    product.Group = ProductsGroup.Installed | ProductsGroup.Managed;
                }

                // InstalledApplications is rebuilt on every iteration, and OR keeps the product's
                // other flags.
                if (isInstalled && !InstalledApplications.Contains(product))
                {
                    product.Group |= ProductsGroup.Installed;
                }
            }
        }

        /// <summary>
        /// Returns true only when both strings parse as System.Version and the first is strictly
        /// greater. For example, "2.0" vs "1.9.9" gives true, "2.0" vs "2.0" gives false, and any
        /// unparsable input gives false.
        /// </summary>
        internal bool CompareVersions(string versionA, string versionB)
        {
            try
            {
                Version prodVersion1;
                Version prodVersion2;
                if (Version.TryParse(versionA, out prodVersion1) && Version.TryParse(versionB, out prodVersion2))
                {
                    if (prodVersion1.CompareTo(prodVersion2) > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                Logger.Error(exc);
                return false;
            }
        }

        /// <summary>
        /// Marks as Unsupported each installed product that is not managed, not supported, has an
        /// empty ProductIdDalrotia, is not a system component and is not already unsupported. It
        /// must run after ExtractSupportedProducts has set the Managed flags.
        /// </summary>
        internal void ExtractNotSuportedProducts()
        {
            foreach (var product in InstalledApplications)
            {
                if (ManagedProducts.Contains(product) || product.IsSupported || !product.ProductIdDalrotia.IsEmpty() || UnsupportedProducts.Contains(product) || product.SystemComponent)
                {
                    continue;
                }

                // OR keeps Installed, so the product appears in both views.
                product.Group |= ProductsGroup.Unsupported;
            }
        }

        /// <summary>
        /// Links installed products to configured definitions, completes language and file details
        /// for the managed ones, then trims duplicate versions.
        /// </summary>
        internal void ExtractSupportedProducts()
        {
            List<Product> verifiedProducts = new List<Product>();

            foreach (var product in InstalledApplications)
            {
                // Gives a product the Managed flag, the configured identifiers and the retrievers
                // when its name matches a configured pattern.
                VerifyProductInstallation(product, productsFromConfigurationFile, ref verifiedProducts);
            }

            foreach (var managedProduct in ManagedProducts)
            {
                SetInstalledProductLanguage(managedProduct);
                SetMissingProductPropertiesFromFile(managedProduct);
            }

            // Runs last so that only products already carrying the Managed flag are grouped and
            // compared.
            FilterManagedProductsOnVersions();
        }

        /// <summary>
        /// Keeps the Managed flag only on the highest version of each name-and-architecture group.
        /// The other versions become unsupported parallel installations.
        /// </summary>
        internal void FilterManagedProductsOnVersions()
        {
            List<Product> productsToFilter = new List<Product>();
            var products = GetProductDictionaryFilteredByProductId();
            if (products != null && products.Count != 0)
            {
                // A group with one product is kept as it is. Larger groups are reduced by
                // GetHighestProductVersionFromList to one product, or to two when architectures
                // differ.
                foreach (List<Product> product in products.Values.Select(product => product.Products.Count > 1 ? GetHighestProductVersionFromList(product.Products) : product.Products))
                {
                    productsToFilter.AddRange(product);
                }

                foreach (var prod in ManagedProducts)
                {
                    // Compares by UniqueId, so a managed product counts as kept only if an entry
                    // with the same UniqueId was selected.
                    if (productsToFilter.All(x => x.UniqueId != prod.UniqueId))
                    {
                        prod.IsSupported = false;
                        prod.ParallelInstallation = true;
                        prod.Group |= ProductsGroup.Unsupported;
                        prod.Group &= ~ProductsGroup.Managed;
                    }
                }
            }

            // Clearing Managed everywhere and setting it again on the kept products makes the
            // managed set exactly the kept set. When nothing was kept, all flags stay unchanged.
            if (productsToFilter.Count != 0)
            {
                foreach (var product in Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)))
                {
                    product.Group &= ~ProductsGroup.Managed;
                }

                productsToFilter.ForEach(p => p.Group |= ProductsGroup.Managed);
            }
        }

        /// <summary>
        /// Filters the products using the managed products list
        /// </summary>
        internal void FilterProducts()
        {
            // The order matters: unsupported detection needs the Managed flags, and the outdated
            // split only looks at managed products.
            ExtractSupportedProducts();
            ExtractNotSuportedProducts();
            SplitOutdatedProducts();
        }

        /// <summary>
        /// Gets the product containing the highest version from a list of products.
        /// </summary>
        /// <param name="products">The list of duplicate products.</param>
        /// <returns></returns>
        internal List<Product> GetHighestProductVersionFromList(List<Product> products)
        {
            List<Product> returnList = new List<Product>();
            // Expects at least two products, since it reads index 1. It is only called for groups
            // with more than one entry.
            List<Product> sortedList = products.OrderByDescending(o => o.DisplayVersion, new VersionChecker()).ToList();

            // Both top entries are kept only when the second name contains the first, the display
            // versions are equal and the architectures differ. For example, a 32-bit and a 64-bit
            // build of the same version both stay managed.
            if (sortedList[1].DisplayName.Contains(sortedList[0].DisplayName) &&
                sortedList[0].DisplayVersion.Equals(sortedList[1].DisplayVersion) &&
                !sortedList[0].ProductArchitecture.Equals(sortedList[1].ProductArchitecture))
            {
                returnList.Add(sortedList[0]);
                returnList.Add(sortedList[1]);
            }
            else
            {
                returnList.Add(sortedList[0]);
            }

            return returnList;
        }

        /// <summary>
        /// Gets the HMAC as Base64 string
        /// </summary>
        /// <param name="dataText">data used for HMAC computation</param>
        internal string GetHmacAsBase64String(string dataText)
        {
            // The MAC is computed over the UTF-8 bytes of the text, so the same string must be
            // passed when saving and when verifying.
            var mac = new MsgAuthCode();
            mac.Initialize();
            return Convert.ToBase64String(mac.MacDataSha256(Encoding.UTF8.GetBytes(dataText)));
        }

        internal string GetJsonDataFile()
        {
            // The static DataFilePath override applies to all instances. When it is null, the
            // product's standard data file path is used.
            return DataFilePath ?? ProductInfo.FullDataFilePath;
        }

        /// <summary>
        /// Groups the managed products into containers keyed by the container's
        /// NameAndArchitecture. Each container holds every managed product with the same
        /// NameAndArchitecture.
        /// </summary>
        internal Dictionary<string, ProductContainer> GetProductDictionaryFilteredByProductId()
        {
            var products = new Dictionary<string, ProductContainer>();

            foreach (var managedProduct in ManagedProducts)
            {
                var product = new ProductContainer
                {
                    DisplayVersion = managedProduct.DisplayVersion,
                    ProductIdDalrotia = managedProduct.ProductIdDalrotia,
                    ProductName = managedProduct.DisplayName,
                    ProductArchitecture = managedProduct.ProductArchitecture
                };

                var filteredList = ManagedProducts.FindAll((Product o) => managedProduct.NameAndArchitecture == o.NameAndArchitecture);
                product.Products.AddRange(filteredList);

                // Later products of an already keyed group rebuild the same container and are not
                // added again, so the first product of a group sets its container's details.
                if (!products.Keys.Contains(product.NameAndArchitecture))
                {
                    products.Add(product.NameAndArchitecture, product);
                }
            }

            return products;
        }

        /// <summary>
        /// Gets the verified data.
        /// </summary>
        /// <param name="data">The value.</param>
        /// <returns></returns>
        internal string GetVerifiedData(string data)
        {
            // All managers have a signature that is 44 bytes long
            if (string.IsNullOrEmpty(data) || data.Length <= 44)
            {
                return null;
            }

            // For example, a 1044-character file splits into a 1000-character payload and the
            // 44-character stored MAC.
            var hash = data.Substring(data.Length - 44);
            var dataText = data.Substring(0, data.Length - 44);

            // The MAC is recomputed over the payload. Any edit to the payload or the suffix yields
            // null, and Load then reports failure.
            return GetHmacAsBase64String(dataText) != hash ? null : dataText;
        }

        internal bool ProductNameMatch(string productName, string namePattern)
        {
            var match = false;
            try
            {
                // The configured name is a case-insensitive regular expression. An invalid pattern
                // or a null argument throws, and the method returns false.
                var regex = new Regex(namePattern, RegexOptions.IgnoreCase);
                match = regex.IsMatch(productName);
            }
            catch (Exception)
            {
                //ignore
            }

            return match;
        }

        /// <summary>
        /// Fills ProductLanguage from Language, either as a culture name such as "en-US" or as a
        /// numeric LCID such as "1033".
        /// </summary>
        internal void SetInstalledProductLanguage(Product product)
        {
            if (string.IsNullOrEmpty(product?.Language))
            {
                return;
            }

            // set the language only if it's possible to instantiate a CultureInfo object.
            try
            {
                // The CultureInfo is created only to check that the name is accepted. A rejected
                // name is logged, and ProductLanguage keeps its current value.
                var culture = new CultureInfo(product.Language);
                product.ProductLanguage = product.Language;
            }
            catch (Exception exc)
            {
                Logger.Error(exc);
            }

            int lcid;
            // Only runs when no culture name was accepted. LcidToCultureInfo returning null leaves
            // an empty string.
            if (product.ProductLanguage.IsEmpty() && int.TryParse(product.Language, out lcid))
            {
                product.ProductLanguage = lcid.LcidToCultureInfo() ?? string.Empty;
            }
        }

        /// <summary>
        /// Tries to find an executable or library file for a product that has no icon path.
        /// </summary>
        internal void SetMissingProductPropertiesFromFile(Product product)
        {
            // && binds tighter than ||, so this returns for a null product or when both
            // InstallLocation and ProductIcon are empty.
            if (product == null || product.InstallLocation.IsEmpty() && product.ProductIcon.IsEmpty())
            {
                return;
            }

            try
            {
                var file = string.Empty;

                if (!product.ProductIcon.IsEmpty() &&
                    product.ProductIcon.EndsWith(".exe", StringComparison.CurrentCulture))
                {
                    file = product.ProductIcon;
                }

                // Combining paths needs ProductIcon to end in ".exe" and GetInstallPath to find a
                // directory.
                if (!product.ProductIcon.IsEmpty() && product.ProductIcon.EndsWith(".exe", StringComparison.CurrentCulture) && !GetInstallPath(product).IsEmpty())
                {
                    if (product.InstallLocation.IsEmpty() && !product.ProductIcon.IsEmpty())
                    {
                        file = product.ProductIcon;
                    }
                    else
                    {
                        // Both parts go through CleanPath before they are joined under the install
                        // location.
                        file = Path.Combine(product.InstallLocation.CleanPath("-"), product.ProductIcon.CleanPath("-"));
                    }
                }

                // Scans the install folder and its subfolders only when no candidate was found
                // yet.
                if (file.IsEmpty() && Directory.Exists(product.InstallLocation))
                {
                    var allFiles = Directory.EnumerateFiles(product.InstallLocation, "*", SearchOption.AllDirectories);
                    // The enumeration is turned into a list once so the .exe pass and the .dll
                    // pass read the same files.
                    var list = allFiles as IList<string> ?? allFiles.ToList();

                    // The extension check is exact, so ".EXE" does not match. The first .exe in
                    // enumeration order wins.
                    var exefile = list.Select(path =>
                    new
                    {
                        file = path,
                        extension = Path.GetExtension(path)
                    })
                    .Where(a => a.extension == ".exe")
                    .Select(a => a.file);

                    foreach (var file2 in exefile)
                    {
                        file = file2;
                        break;
                    }

                    // A .dll is used only when the folder holds no .exe.
                    if (file.IsEmpty())
                    {
                        var dllFile = list.Select(path =>
                        new
                        {
                            file = path,
                            extension = Path.GetExtension(path)
                        })
                        .Where(a => a.extension == ".dll")
                        .Select(a => a.file);

                        foreach (var file2 in dllFile)
                        {
                            file = file2;
                            break;
                        }
                    }
                }

                // The earlier branches only run when ProductIcon is set, so the value stored here
                // always comes from the directory search.
                if (!file.IsEmpty() && product.ProductIcon.IsEmpty())
                {
                    product.ProductIcon = file;
                }
            }
            catch (UnauthorizedAccessException) //ignore
            {
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns the directory of ProductIcon, or of InstallLocation when that gives nothing. For
        /// example, "C:\Tools\run.exe" gives "C:\Tools". Path errors are logged at Info level and
        /// leave the empty result.
        /// </summary>
        internal string GetInstallPath(Product product)
        {
            var tmp = string.Empty;
            try
            {
                tmp = Path.GetDirectoryName(product.ProductIcon);
            }
            catch (Exception ex)
            {
                Logger.Info(ex);
            }

            if (tmp.IsEmpty())
            {
                try
                {
                    tmp = Path.GetDirectoryName(product.InstallLocation);
                }
                catch (Exception ex)
                {
                    Logger.Info(ex);
                }
            }

            return tmp;
        }

        /// <summary>
        /// Replaces the wrapper that SaveDataSecure hands to SaveSecure.
        /// </summary>
        internal void SetServiceInterface(ServiceWrapper srv)
        {
            serviceWrapper = srv;
        }

        /// <summary>
        /// Splits the list of managed products in updated/outdated.
        /// </summary>
        internal void SplitOutdatedProducts()
        {
            // Only managed products are split. Flags are ORed, so this relies on Scan having
            // cleared the lists before the pass.
            foreach (var product in ManagedProducts)
            {
                try
                {
                    VersionChecker compare = new VersionChecker();
                    // A missing latest version counts as up to date. Otherwise the installed
                    // display version must compare equal to or higher than the latest version
                    // under VersionChecker.
                    if (product.LatestProductVersion.IsEmpty() || compare.Compare(product.DisplayVersion, product.LatestProductVersion) >= 0)
                    {
                        product.IsOutDated = false;
                        product.Group |= ProductsGroup.Uptodate;
                    }
                    else
                    {
                        product.IsOutDated = true;
                        product.Group |= ProductsGroup.Outdated;
                    }
                }
                catch (Exception)
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// Method using a helper class for communication with Mixpanel
        /// </summary>   
        internal void UpdateMixpanelStatistics()
        {
            // Statistics need the configuration file's last write time. Without that file, an
            // error event is sent instead.
            if (File.Exists(ProductInfo.FullSoftwareUpdaterConfigurationFilePath))
            {
                var f = new FileInfo(ProductInfo.FullSoftwareUpdaterConfigurationFilePath);

                var lastConfigChangeTime = f.LastWriteTime;
                var scanTimeStamp = DateTime.Now;

                var countSystemComponents = SystemComponents.Count;
                var countManagedProducts = ManagedProducts.Count;
                var countUnmanaged = UnsupportedProducts.Count;
                // The installed count is managed plus unsupported, not the size of the Installed
                // view. For example, 12 managed and 30 unsupported products report 42.
                var countInstalled = countManagedProducts + countUnmanaged;
                var countOutdated = OutdatedProducts.Count;

                var productParams = new Dictionary<string, object>
                {
                    { "Last Config Change", lastConfigChangeTime.ToString(CultureInfo.CurrentCulture) },
                    { "Scan Timestamp", scanTimeStamp.ToString(CultureInfo.CurrentCulture) },
                    { "Installed Software", countInstalled },
                    { "System Software", countSystemComponents },
                    { "Managed Software", countManagedProducts },
                    { "Unmanaged Software", countUnmanaged },
                    { "Outdated Software", countOutdated }
                };


                // The event is sent asynchronously, so Scan does not wait for delivery.
                Tracker.Instance.SendEventAsync(EventType.RegistryApplicationCollector, productParams);
            }
            else
            {
                Tracker.Instance.SendEventAsync(EventType.Error, new Dictionary<string, object> { { "Error", "Could not find the configuration file." } });
            }
        }

        /// <summary>
        /// The first configured product whose pattern matches wins, and the loop stops there. A
        /// null configuration list leaves the product unchanged.
        /// </summary>
        private void VerifyProductInstallation(Product currentProduct, IList<BaseProduct> managedProductList, ref List<Product> verifiedProducts)
        {
            if (managedProductList!=null)
            {
                foreach (var product in managedProductList)
                {
                    var productName = currentProduct.DisplayName;

                    try
                    {
                        if (ProductNameMatch(productName, product.DisplayName))
                        {
                            currentProduct.ProductArchitectureRetriever = product.ProductArchitectureRetriever;
                            currentProduct.ProductDependenciesRetriever = product.ProductDependenciesRetriever;
                            currentProduct.ProductLanguageRetriever = product.ProductLanguageRetriever;
                            currentProduct.ProductSpecialRetriever = product.ProductSpecialRetriever;
                            // Both Guid and ProductIdDalrotia take the configured identifier. A
                            // non-empty ProductIdDalrotia is what ExtractNotSuportedProducts later
                            // uses to skip the product.
                            currentProduct.Guid = product.ProductIdDalrotia;
                            currentProduct.ProductIdDalrotia = product.ProductIdDalrotia;
                            currentProduct.ProductDefaultUrl = product.ProductDefaultUrl;
                            currentProduct.IsSupported = true;
                            currentProduct.Group |= ProductsGroup.Managed;

                            verifiedProducts.Add(currentProduct);
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure on one configured pattern is logged, and matching continues
                        // with the next one.
                        Logger.Error(exc.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The static NLog logger is named after this class and is ready before any constructor
        /// runs.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
