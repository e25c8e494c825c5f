/*
 * Builds the list of installed software products, classifies each as managed, outdated, up to date
 * or unsupported, and persists the result as JSON with an appended message authentication code.
 * Scan drives the flow: it clears the lists, runs ScanRegistry and CollectApplicationsCalvavex
 * concurrently, maps products against an embedded configuration of regex name patterns, merges
 * identifiers from PatcherDataManager.CalvavexProductResults, asks the backend for install
 * information on outdated products, and saves. The Products list and each product's Group flags
 * are the shared state that all filtered properties read, and those properties build fresh
 * filtered copies on each access. Progress goes out through InternalEventProxy in fixed steps plus
 * fractional budgets of 5 units. Comparing with the previous saved scan feeds a diary and a
 * statistics event.
 */
namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Patcher
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    using Dalrotia.SoftwareUpdater.Core;
    using Dalrotia.SoftwareUpdater.Core.Base;
    using Dalrotia.SoftwareUpdater.Core.Enums;
    using Dalrotia.SoftwareUpdater.Core.Extensions;
    using Dalrotia.SoftwareUpdater.Core.Licensing;
    using Dalrotia.SoftwareUpdater.Core.Products;
    using Dalrotia.SoftwareUpdater.Core.Signature;
    using Dalrotia.SoftwareUpdater.Core.Utils;

    using Dalrotia.SoftwareUpdater.Inspector.Core;
    using Dalrotia.SoftwareUpdater.Inspector.Utils;

    using NLog;

    using ServiceMessageInspector;

    using ServiceStack.Text;

    using Product = Dalrotia.SoftwareUpdater.Core.Products.Product;

    /// <summary>
    /// Class to scan computer for all applications and software products.
    /// All found software products will be saved into file. The file path
    /// is configurable.
    /// </summary>
    public sealed partial class PatcherApplicationCollector : ProductCollector
    {
        public enum Ident
        {
            Vendor,
            Family,
            Version,
            Product
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created last in the constructor; holds the identifier list and the result set that
        /// ApplyProductFilter and FilterProducts consume and then clear.
        /// </summary>
        private readonly PatcherDataManager patcherDataManager;
        /// <summary>
        /// Shared with the Registry.ChangeDetector created in Scan, so change detection and this
        /// class write to the same diary writer.
        /// </summary>
        private readonly DiaryStats.DiaryWriter diaryWriter;
        /// <summary>
        /// Set at the start of each Scan; until then it is null, which CreateManagedProduct treats
        /// the same as a free license.
        /// </summary>
        private SwuLicenseStatus licenseStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="PatcherApplicationCollector"/> class.
        /// </summary>
        public PatcherApplicationCollector()
        {
            // The list starts empty so the filtered properties work even if Load finds no saved
            // data.
            this.Products = new List<Product>();

            this.Service = Dalrotia.SoftwareUpdater.Core.Base.Instance.CreateServiceWrapper(this, new WcfMessageEndpointBehavior());

            // Load writes into the fields of ScanInfo rather than replacing it, so the instance
            // must exist before Load runs.
            this.ScanInfo = new LastScanInfo { LastScanTime = new DateTime().ToUniversalTime() };

            this.diaryWriter = new DiaryStats.DiaryWriter();

            // The return value is ignored; a missing resource or unreadable JSON leaves
            // ConfigurationProducts unset.
            this.LoadConfiguration();

            // A missing file, a failed code check or a rejected format is not an error here; the
            // collector keeps its empty list until Scan runs.
            if (!this.Load())
            {
                Logger.Info("Did not load data from file/Or file does not exist. - Scan Needed!");
            }

            this.patcherDataManager = new PatcherDataManager();
        }

        /// <summary>
        /// Gets a list of installed programs
        /// </summary>
        public List<Product> InstalledApplications =>
            this.Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList();

        /// <summary>
        /// Gets a list of all products that are managed
        /// OutdatedProducts plus UpToDateProducts
        /// </summary>
        public List<Product> ManagedProducts =>
            this.Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)).ToList();

        /// <summary>
        /// Gets a list of all products that are outdated
        /// </summary>
        public List<Product> OutdatedProducts =>
            this.Products.Where(p => p.Group.HasFlag(ProductsGroup.Outdated)).ToList();

        /// <summary>
        /// Entries parsed from the embedded configuration resource by LoadConfiguration; each
        /// supplies a regex in search_criteria that MapKnownProducts tests against display names.
        /// </summary>
        public List<InternalProduct> ConfigurationProducts { get; set; }

        public PatcherDataManager PatcherDataManager => this.patcherDataManager;

        /// <summary>
        /// Created in the constructor; SaveDataSecure writes the signed data file through it.
        /// </summary>
        public ServiceWrapper Service { get; }

        /// <summary>
        /// Gets a list of all products that are not supported
        /// </summary>
        public List<Product> UnsupportedProducts =>
            this.Products.Where(p => p.Group.HasFlag(ProductsGroup.Unsupported)).ToList();

        /// <summary>
        /// Gets a list of all products that are uptodate
        /// </summary>
        public List<Product> UptodateProducts =>
            this.Products.Where(p => p.Group.HasFlag(ProductsGroup.Uptodate)).ToList();

        /// <summary>
        /// Always null, so GetJsonDataFile falls back to ProductInfo.FullDataFilePath.
        /// </summary>
        private string DataFilePath => null;

        /// <summary>
        /// Gets products from the different lists according to specified type.
        /// This method allows to have a list with products that corresponds
        /// to the desired type of application.
        /// </summary>
        /// <param name="appTypes">
        /// The type of application how product will be identified.
        /// Type of application can be managed, unsupported,
        /// outdated, uptodate
        /// </param>
        /// <returns>
        /// An IEnumerable object which contains list with products
        /// depend on specified type of application
        /// </returns>
        public override IList<Product> Get(EApplicationTypes appTypes)
        {
            // Installed returns the live Products list itself, not the InstalledApplications
            // filter, so it includes entries without the Installed flag and changes made to it
            // affect the collector. Every other case returns a new filtered list, and an
            // unrecognised value gives null.
            switch (appTypes)
            {
                case EApplicationTypes.Installed:
                    return this.Products;
                case EApplicationTypes.Managed:
                    return this.ManagedProducts;
                case EApplicationTypes.Outdated:
                    return this.OutdatedProducts;
                case EApplicationTypes.Unsupported:
                    return this.UnsupportedProducts;
                case EApplicationTypes.Uptodate:
                    return this.UptodateProducts;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Loading the configuration with all external application information
        /// </summary>
        public bool LoadConfiguration()
        {
            try
            {
                const string resource = "Dalrotia.SoftwareUpdater.Inspector.Utils.DalrotiaSoftwareUpdater.exe.cfg";
                // The configuration is compiled into the assembly as a manifest resource; a null
                // stream means no resource has that name, and the method reports false without
                // logging.
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                if (stream == null)
                {
                    return false;
                }

                string result;
                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }

                // The resource text is JSON deserialized with ServiceStack into InternalProduct
                // entries whose property names match its keys.
                this.ConfigurationProducts = JsonSerializer.DeserializeFromString<List<InternalProduct>>(result);
                return true;
            }
            catch (Exception ex)
            {
                // Any read or parse failure is logged and reported as false.
                Logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Load application data from specified location. The application data should be
        /// stored as JSON file.
        /// </summary>
        /// <returns>True if the data is loaded successfully otherwise false</returns>
        public override bool Load()
        {
            if (!File.Exists(this.GetJsonDataFile()))
            {
                return false;
            }

            // Read as UTF-8, the same encoding GetHmacAsBase64String uses, so the recomputed code
            // can match what SaveDataSecure appended.
            var content = File.ReadAllText(this.GetJsonDataFile(), Encoding.UTF8);
            // Strips and checks the trailing code; null means the file is too short or its content
            // does not match the code.
            var data = this.GetVerifiedData(content);
            if (data == null)
            {
                return false;
            }

            // The payload is the base ProductCollector object written by SaveData, not this
            // subclass.
            var loadedProductWrapper = JsonSerializer.DeserializeFromString<ProductCollector>(data);

            if (loadedProductWrapper == null)
            {
                return false;
            }

            // CheckVersion on the loaded object decides whether the saved format is accepted; if
            // not, the file is ignored as if absent.
            if (!loadedProductWrapper.CheckVersion())
            {
                return false;
            }

            // Copy Properties
            this.Products = loadedProductWrapper.Products;
            // ScanInfo is updated field by field rather than replaced, keeping the instance
            // created in the constructor.
            this.ScanInfo.LastScanTime = loadedProductWrapper.ScanInfo.LastScanTime;
            this.ScanInfo.CountOfManagedProducts = loadedProductWrapper.ScanInfo.CountOfManagedProducts;
            this.ScanInfo.CountOfOutdatedProducts = loadedProductWrapper.ScanInfo.CountOfOutdatedProducts;
            this.ScanInfo.CountOfUptodateProducts = loadedProductWrapper.ScanInfo.CountOfUptodateProducts;
            this.ScanInfo.CountOfInstalledApplications = loadedProductWrapper.ScanInfo.CountOfInstalledApplications;
            this.ScanInfo.CountOfUnsupportedProducts = loadedProductWrapper.ScanInfo.CountOfUnsupportedProducts;

            return true;
        }

        /// <summary>
        /// Serializes the scan data into JSON formatted data
        /// </summary>
        public override void SaveData()
        {
            Logger.Info("Begin SaveData");

            try
            {
                // Products flagged as user installations are left out of the saved file, and the
                // counts below are computed from this reduced list, not from Products.
                var data = new ProductCollector
                               {
                                   Products = this.Products.Where(p => p.UserInstallation == false).ToList()
                               };

                // The scan time becomes now in UTC; each count is the number of saved products
                // carrying that Group flag, and a product with several flags is counted under each
                // of them.
                this.ScanInfo = new LastScanInfo
                                    {
                                        LastScanTime = DateTime.UtcNow.ToUniversalTime(),
                                        CountOfInstalledApplications = data.Products.Where(p => p.Group.HasFlag(ProductsGroup.Installed)).ToList().Count,
                                        CountOfManagedProducts = data.Products.Where(p => p.Group.HasFlag(ProductsGroup.Managed)).ToList().Count,
                                        CountOfUnsupportedProducts = data.Products.Where(p => p.Group.HasFlag(ProductsGroup.Unsupported)).ToList().Count,
                                        CountOfUptodateProducts = data.Products.Where(p => p.Group.HasFlag(ProductsGroup.Uptodate)).ToList().Count,
                                        CountOfOutdatedProducts = data.Products.Where(p => p.Group.HasFlag(ProductsGroup.Outdated)).ToList().Count
                                    };

                // The same ScanInfo instance stays on the collector and is serialized with the
                // data.
                data.ScanInfo = this.ScanInfo;

                // Any exception while building or writing the data is logged by message only and
                // not rethrown, so Scan carries on after a failed save.
                this.SaveDataSecure(data);
            }
            catch (Exception ex)
            {
                Logger.Error("SaveData error - " + ex.Message);
            }
        }


        /// <summary>
        /// Serializes the scan data into JSON formatted data
        /// </summary>
        public bool SaveDataSecure(ProductCollector data)
        {
            Logger.Info("Begin save scan result");

            // The data is serialized to JSON, then the Base64 code of that exact text is appended
            // with no separator; GetVerifiedData relies on the code being the last 44 characters.
            var dataText = data.ToJson();

            // Empty JSON text means nothing is written.
            if (!dataText.IsEmpty())
            {
                var path = this.GetJsonDataFile();
                var signatureData = this.AppendHmac(dataText);
                this.Service.SaveSecure(path, signatureData, false, true);
            }

            return false;
        }

        /// <summary>
        /// Scan computer for installed applications
        /// </summary>
        public override void Scan(SwuLicenseStatus licStatus)
        {
            // Stays null when there is no saved data file, which turns off the before-and-after
            // comparison below.
            Registry.ChangeDetector changeDetector = null;
            // Total progress steps announced to listeners before any step is reported.
            var finalStepCount = 37;
            this.licenseStatus = licStatus;

            // An existing data file means Load may have filled the lists at construction, so this
            // snapshot records the previous scan's managed, up-to-date and outdated products
            // before they are cleared.
            if (File.Exists(this.GetJsonDataFile()))
            {
                changeDetector =
                    new Registry.ChangeDetector(this.diaryWriter);

                changeDetector.TakeSnapshot(
                    this.ManagedProducts.ToList(),
                    this.UptodateProducts.ToList(),
                    this.OutdatedProducts.ToList(),
                    null);
            }

            var progress = InternalEventProxy.Instance;
            progress.StepCount = finalStepCount;

            // Products is replaced with an empty list and ScanInfo reset, so every classification
            // below starts from scratch.
            this.ClearProductLists();
            progress.DoProgress();

            var watchOfLoading = new Stopwatch();
            watchOfLoading.Restart();

            // Blocks until both collection tasks started inside it have finished.
            this.ScanTasks();
            progress.DoProgress();

            // Configuration matching and identifier merging run only when result data is
            // available; without it products keep only their collected state.
            this.ApplyProductFilter();
            progress.DoProgress();

            // Only products flagged Outdated after filtering are sent to the backend for install
            // information.
            this.GetCurrentProductVersions(this.OutdatedProducts);
            progress.DoProgress();

            // A product is demoted when it has no install information at all or when none of its
            // entries uses automatic download, for example three entries that are all
            // non-automatic; a single automatic entry keeps it outdated.
            foreach (var product in
                this.OutdatedProducts.Where(
                    product => !(product.InstallInfos != null && product.InstallInfos.Count != 0) ||
                               product.InstallInfos.Count(info => info.DownloadMethod != DownloadMethod.Automatic)
                               == product.InstallInfos.Count))
            {
                // Assignment replaces all previous flags rather than adding one.
                product.Group = ProductsGroup.UnkownSoftware;
                product.IsOutDated = false;
            }

            // Diary notifications stay off from here to the end of Scan, covering the change
            // comparison, diary entries and save.
            DiaryStats.InternalDiaryEventProxy.Instance.SendNotification = false;

            if (changeDetector != null)
            {
                // The second snapshot uses the new lists plus the installed applications, and
                // Compare works on the two snapshots.
                changeDetector.TakeSnapshot(
                        this.ManagedProducts.ToList(),
                        this.UptodateProducts.ToList(),
                        this.OutdatedProducts.ToList(),
                        this.InstalledApplications.ToList());
                changeDetector.Compare();
            }

            // With no saved file the run counts as a first scan: every outdated product that is
            // not a user installation gets a diary entry and a statistics event is sent. Later
            // scans send the event only when the change detector reports a change.
            if (!File.Exists(this.GetJsonDataFile()) && this.OutdatedProducts.Count != 0)
            {
                this.diaryWriter.AddProductsOutdatedCount(
                "Number of outdated products: ",
                this.OutdatedProducts.Count);

                foreach (var product in this.OutdatedProducts)
                {
                    if (product.UserInstallation == false)
                    {
                        // The installed version written is DisplayVersion, falling back to Version
                        // when it is null.
                        this.diaryWriter.AddProductOutdatedEntry(
                        product.DisplayName,
                        product.DisplayVersion ?? product.Version,
                        product.LatestProductVersion,
                        product.NameAndArchitecture);
                    }
                }
                this.UpdateMixpanelStatistics();
            }

            progress.DoProgress();

            if (changeDetector != null && changeDetector.ChangeDetected)
            {
                this.UpdateMixpanelStatistics();
            }

            progress.DoProgress();

            // Saving comes after the demotions above so the stored counts reflect them; it also
            // creates the data file that sends the next Scan down the change-detection path.
            this.SaveData();

            // signalize completed progress
            progress.DoProgressValue(2);
            // Completion is reported after the final value step.
            progress.DoEnd(true, null);

            watchOfLoading.Stop();

            Logger.Info("Scan done. Time elapsed: {0}", watchOfLoading.Elapsed);
            DiaryStats.InternalDiaryEventProxy.Instance.SendNotification = true;
        }

        public void GetCurrentProductVersions(List<Product> productsList)
        {
            var progress = InternalEventProxy.Instance;
            // For an empty list the 5-unit progress budget is reported at once before the backend
            // call.
            if (productsList.Count == 0)
            {
                progress.DoProgressValue(5);
            }

            var communication = new CommunicationManager.BackendCommunication.BackendDataManager();
            communication.FillInstallInfoAll(productsList);
        }

        /// <summary>
        /// Get a software product by using a different identification method.
        /// </summary>
        /// <param name="uniqueId">The unique id which will be use to identify the product.</param>
        /// <returns>The found product into list or null if nothing found</returns>
        public override Product GetProduct(string uniqueId)
        {
            // Only managed products are searched, by exact UniqueId; Find returns null when none
            // matches.
            return this.ManagedProducts.Find(app => app.UniqueId == uniqueId);
        }

        internal void UpdateDiary()
        {
            // Unlike the first-scan branch in Scan, this writes an entry for every outdated
            // product, user installations included.
            this.diaryWriter.AddProductsOutdatedCount(
                    "Number of outdated products: ",
                    this.OutdatedProducts.Count);

            foreach (var product in this.OutdatedProducts)
            {
                this.diaryWriter.AddProductOutdatedEntry(
                    product.DisplayName,
                    product.DisplayVersion ?? product.Version,
                    product.LatestProductVersion,
                    product.NameAndArchitecture);
            }

        }
        internal void ApplyProductFilter()
        {
            // Both steps need the result data; FilterProducts clears it at the end, so a second
            // call without new results does nothing.
            if (PatcherDataManager.CalvavexProductResults?.ProductResults != null)
            {
                // Runs first so configuration ids are assigned and sorted before FilterProducts
                // matches identifiers against them.
                this.EvaluateConfigurationFile();

                this.FilterProducts();
            }
        }

        /// <summary>
        /// Clears the ProductLists
        /// </summary>
        internal void ClearProductLists()
        {
            this.Products = new List<Product>();
            this.ScanInfo = new LastScanInfo { LastScanTime = new DateTime().ToUniversalTime() };
        }

        /// <summary>
        /// Mark as a value in the products list as managed
        /// </summary>
        /// <param name="index">the index of the list for search</param>
        internal void CreateManagedProduct(int index)
        {
            // Products without a display name are never marked managed.
            if (this.Products[index].DisplayName.IsEmpty())
            {
                return;
            }

            // hardcoded managed applications handler
          if (licenseStatus == null || licenseStatus.LicenseType == LicenseTypes.Free)
          {
              // With no license or a free license, products with these two Guid values stay
              // unmanaged; any other license type marks them as usual.
              if (Products[index].Guid == "1-52" || Products[index].Guid == "1-165")
              {
                  return;
              }
          }

            MarkAsManaged(this.Products[index]);
        }

        /// <summary>
        /// Create a unsupported product list with significant meta information via logfile
        /// </summary>
        internal void CreateUnsupportedProducts()
        {
            // Runs after all identifiers are merged: any product not supported or lacking an id
            // loses Managed and gains Unsupported, even if MarkAsManaged set it earlier.
            foreach (var product in this.Products)
            {

               if (!product.IsSupported || product.ProductIdDalrotia.IsEmpty())
                {
                    product.Group &= ~ProductsGroup.Managed;

                    product.Group |= ProductsGroup.Unsupported;
                }
            }
        }

        /// <summary>
        /// Orders ids by their most specific part, counting dash-separated segments in each
        /// comma-separated piece and taking the largest count. For x = "1-52-3-4,1-2" (max 4) and y
        /// = "1-52" (max 2) the result is -1, so x sorts first; equal maxima give 0, and null sorts
        /// after any string.
        /// </summary>
        internal int CompareIds(string x, string y)
        {
            if (x == null)
            {
                // If x is null and y is null, they're
                // equal.
                if (y == null)
                {
                    return 0;
                }

                // If x is null and y is not null, y
                // is greater.
                else
                {
                    return 1;
                }
            }
            else
            {
                // If x is not null and y is null, x is greater.
                if (y == null)
                {
                    return -1;
                }
                else
                {
                    int maxX = 0;
                    foreach (var s in x.Split(','))
                    {
                        var len = s.Split('-').Length;
                        if (maxX < len)
                        {
                            maxX = len;
                        }
                    }

                    int maxY = 0;
                    foreach (var s in y.Split(','))
                    {
                        var len = s.Split('-').Length;
                        if (maxY < len)
                        {
                            maxY = len;
                        }
                    }

                    return maxX == maxY ? 0 : maxX < maxY ? 1 : -1;
                }
            }
        }

        /// <summary>
        /// Progress for this phase totals 5 units: with 4 products each step adds 1.25, and with
        /// none the whole 5 is reported at once.
        /// </summary>
        internal void EvaluateConfigurationFile()
        {
            var progress = InternalEventProxy.Instance;
            var count = this.Products.Count;
            float s = 1;
            if (count == 0)
            {
                progress.DoProgressValue(5);
            }
            else
            {
                s = 5 / (float)count;
            }

            for (var i = 0; i < this.Products.Count; i++)
            {
                progress.DoProgressValue(s);
                // Every product is checked against the configuration entries in order until one
                // matches.
                this.MapKnownProducts(i, this.ConfigurationProducts);
            }

            try
            {
                // Products whose ids have the most dash segments come first and those without an
                // id last, so GetInstalledProduct, which returns the first match, tries more
                // specific ids first. Any exception from sorting is swallowed.
                this.Products.Sort((p, p1) => this.CompareIds(p.ProductIdDalrotia, p1.ProductIdDalrotia));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get the already registered applications from the list. Otherwise, it will
        /// return false. On true result, the index has a value about the posistion in
        /// the list of installed applications.
        /// </summary>
        /// <param name="calvavexObjectId">Calvavex object identifier</param>
        /// <returns>The index of the list if found otherwise -1</returns>
        internal int GetInstalledProduct(string calvavexObjectId)
        {
            // The identifier is split on dashes once; IdMatching compares its leading segments
            // with each comma-separated id of a candidate.
            var id = calvavexObjectId.Split('-');
            for (var i = 0; i < this.Products.Count; i++)
            {
                // Only products that have an id and have not yet received serialized result data
                // are candidates, so a product matched earlier in the same FilterProducts pass is
                // skipped.
                if (!this.Products[i].ProductIdDalrotia.IsEmpty() && string.IsNullOrWhiteSpace(this.Products[i].CalvavexInformationJsonSerialized))
                {
                    // the list to check
                    var currentProductId = this.Products[i].ProductIdDalrotia.Split(',');
                    if (IdMatching(currentProductId, id))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// A configured id matches when all of its 2, 3 or 4 dash segments equal the leading
        /// segments of the identifier; for example "1-52" matches "1-52-7-900" but "1-52-8" does
        /// not. Ids with any other segment count never match, and the identifier must have at least
        /// as many segments as the id it is compared with.
        /// </summary>
        internal bool IdMatching(
            string[] dalrotiaProductIds,
            string[] calvavexIdPart)
        {
            foreach (var productId in dalrotiaProductIds)
            {
                var dalrotia = productId.Split('-');
                if (dalrotia.Length == 4)
                {
                    if (calvavexIdPart[0] == dalrotia[0] && calvavexIdPart[1] == dalrotia[1] && calvavexIdPart[2] == dalrotia[2] && calvavexIdPart[3] == dalrotia[3])
                    {
                        return true;
                    }
                }
                else if (dalrotia.Length == 3)
                {
                    if (calvavexIdPart[0] == dalrotia[0] && calvavexIdPart[1] == dalrotia[1] && calvavexIdPart[2] == dalrotia[2])
                    {
                        return true;
                    }
                }
                else
                    if (dalrotia.Length == 2)
                {
                    if (calvavexIdPart[0] == dalrotia[0] && calvavexIdPart[1] == dalrotia[1])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal void FilterProducts()
        {
            // A non-empty new identifier list replaces the stored one; an empty or null result
            // keeps the previous list.
            var list = this.PatcherDataManager.GetCalvavexIdentifiersList(PatcherDataManager.CalvavexProductResults);
            if (list != null && list.Count != 0)
            {
                this.PatcherDataManager.Identifiers = list;
            }

            var progress = InternalEventProxy.Instance;
            var count = 0;
            if (this.PatcherDataManager.Identifiers != null)
            {
                count = this.PatcherDataManager.Identifiers.Count;
            }

            // Same 5-unit progress budget as EvaluateConfigurationFile, spread over the
            // identifiers.
            float s = 1;
            if (count == 0)
            {
                progress.DoProgressValue(5);
            }
            else
            {
                s = 5 / (float)count;
            }

            // Returning here skips CreateUnsupportedProducts and leaves the result data in place.
            if (this.PatcherDataManager.Identifiers == null)
            {
                return;
            }

            foreach (var details in this.PatcherDataManager.Identifiers)
            {
                progress.DoProgressValue(s);

                // Build knoweledge object for further usage
                var knowledgeProduct = this.BuildTempKnownObject(details);

                // The identifier is either attached to an existing product found by id, or turned
                // into a new product.
                var result = this.GetInstalledProduct(knowledgeProduct.Id);
                if (result != -1)
                {
                    this.Products[result].ProductIdDalrotia = knowledgeProduct.Id;
                    this.Products[result].CalvavexInformationJsonSerialized = knowledgeProduct.ScanResultJson;
                    this.Products[result].IsOutDated = knowledgeProduct.IsOutdated;
                }
                else
                {
                    this.AddNewProduct(knowledgeProduct);
                }

                if (result == -1)
                {
                    // After AddNewProduct the index is taken as the last list position, where a
                    // newly added product lands.
                    result = this.Products.Count - 1;
                }

                // Custom objects get their missing properties filled before the URL and vendor
                // defaults below, which only apply to fields that are still blank.
                if (CustomApplicationHandler.IsCustomObject(this.Products[result].DisplayName.ToLower()))
                {
                    CustomApplicationHandler.FillMissingProperties(this.Products[result]);
                }

                if (string.IsNullOrWhiteSpace(this.Products[result].ProductDefaultUrl))
                {
                    this.Products[result].ProductDefaultUrl = this.GetDefaultVendorUrl(knowledgeProduct);
                }

                if (string.IsNullOrWhiteSpace(this.Products[result].Publisher))
                {
                    this.Products[result].Publisher = this.GetDefaultVendor(knowledgeProduct);
                }

                // Managed marking runs per identifier, while unsupported marking waits until every
                // identifier has been processed.
                this.CreateManagedProduct(result);
            }

            this.CreateUnsupportedProducts();

            // Both inputs are cleared so the same results are not merged again on a later
            // ApplyProductFilter call.
            PatcherDataManager.CalvavexProductResults = null;
            this.PatcherDataManager.Identifiers = null;
        }

        internal void AddNewProduct(CalvavexTempObject calvavexObject)
        {
            // Products created here come only from result data, so they start as Installed and
            // supported, carrying the identifier's full id.
            var product = new Product(calvavexObject.ProductName)
            {
                DisplayName = calvavexObject.ProductName,
                ProductIdDalrotia = calvavexObject.Id,
                Group = ProductsGroup.Installed,
                CalvavexInformationJsonSerialized = calvavexObject.ScanResultJson,
                IsOutDated = calvavexObject.IsOutdated,
                IsSupported = true
            };

            var parts = calvavexObject.Id.Split('-');
            // The Guid keeps the first two dash segments, e.g. "1-52-7-900" gives "1-52", the same
            // form GetAutoUpdateGuid produces.
            product.Guid = $"{parts[0]}-{parts[1]}";

            // add artifial product to list
            if (!this.Products.Contains(product))
            {
                // Contains uses Product's own equality, so a product already considered equal is
                // not added twice.
                this.Products.Add(product);
            }
        }

        internal string GetDefaultVendorUrl(CalvavexTempObject calvavexObject)
        {
            // The default is chosen from the id prefix alone: ids starting with "1-" or "3-" get
            // fixed download pages, all others an empty string.
            if (calvavexObject.Id.StartsWith("3-", StringComparison.CurrentCulture))
            {
                return "http://www.adobe.com/downloads.html";
            }
              if (calvavexObject.Id.StartsWith("1-", StringComparison.CurrentCulture))
            {
                return "https://www.microsoft.com/download";
            }

            return string.Empty;
        }

        internal string GetDefaultVendor(CalvavexTempObject calvavexObject)
        {
            // Same prefix rule as GetDefaultVendorUrl, giving a fixed vendor name or an empty
            // string.
            if (calvavexObject.Id.StartsWith("1-", StringComparison.CurrentCulture))
            {
                return "Microsoft Corporation";
            }

            if (calvavexObject.Id.StartsWith("3-", StringComparison.CurrentCulture))
            {
                return "Adobe Systems Incorporated";
            }

            return string.Empty;
        }

        internal CalvavexTempObject BuildTempKnownObject(string[] detail)
        {
            // The detail array holds the identifier segments; its fourth element selects the
            // result entry with that Id, and the four segments are joined back with dashes, e.g.
            // ["1","52","7","900"] gives "1-52-7-900". If no entry matches, the returned object
            // keeps only default values.
            var knowledgeProduct = new CalvavexTempObject();

            foreach (var tempProduct in PatcherDataManager.CalvavexProductResults.ProductResults)
            {
                // get correct vendor
                if (Convert.ToString(tempProduct.Id).IsEqualTo(detail[3]))
                {
                    knowledgeProduct.ProductName = tempProduct.ProductName;
                    knowledgeProduct.Id = detail[0] + "-" + detail[1] + "-" + detail[2] + "-" + detail[3];
                    knowledgeProduct.ScanResultJson = Dalrotia.SoftwareUpdater.Core.Extensions.StringExtensions.ToJson(tempProduct);
                    // Any missing patch in the entry makes the product outdated.
                    knowledgeProduct.IsOutdated = tempProduct.MissingPatches.Length > 0;
                    break;
                }
            }

            return knowledgeProduct;
        }

        internal void MapKnownProducts(int index, List<InternalProduct> managedProductList)
        {
            // The first configuration entry whose search_criteria regex matches the display name
            // supplies the Guid, id, supported flag and default URL; null entries and entries
            // without a pattern are skipped.
            foreach (var product in managedProductList)
            {
                if (product != null && !product.search_criteria.IsEmpty())
                {
                    if (this.NameMatch(this.Products[index].DisplayName, product.search_criteria))
                    {
                        this.Products[index].Guid = this.GetAutoUpdateGuid(product.id);
                        this.Products[index].ProductIdDalrotia = product.id;
                        this.Products[index].IsSupported = true;
                        this.Products[index].ProductDefaultUrl = product.downloadurl;
                        break;
                    }
                }
            }
        }

        internal string GetAutoUpdateGuid(string id)
        {
            // Reduces an id to its first two dash segments, using only the first comma-separated
            // piece: "1-52-3,1-60" gives "1-52". That piece must have at least two dash segments.
            id.RemoveWhiteSpaces();
            string parts;
            if (id.Contains(","))
            {
                var ids = id.Split(',');
                var id1 = ids[0].Split('-');
                parts = $"{id1[0]}-{id1[1]}";
            }
            else
            {
                var id2 = id.Split('-');
                parts = $"{id2[0]}-{id2[1]}";
            }

            return parts;
        }

        private void ScanTasks()
        {
            // Both tasks are started before either is awaited, so they run concurrently; each of
            // the five steps advances progress by one, and a null task is skipped.
            var progress = InternalEventProxy.Instance;
            progress.DoProgress();

            var registryTask = this.ScanRegistry();
            progress.DoProgress();

            var checkApplicationTask = this.CollectApplicationsCalvavex();
            progress.DoProgress();

            registryTask?.Wait();
            progress.DoProgress();

            checkApplicationTask?.Wait();
            progress.DoProgress();
        }

        /// <summary>
        /// Scan local Windows regiting for installed applications
        /// </summary>
        /// <returns>
        /// A task instance
        /// </returns>
        private Task ScanRegistry()
        {
            return Task.Run(
                () =>
                {
                    // The registry collector runs on the thread pool and replaces Products with
                    // its own list when it finishes.
                    var registryCollector = new Registry.RegistryApplicationCollector();
                    this.Products = registryCollector.CollectProductsFromRegistry().ToList();
                });
        }

        private string GetVerifiedData(string data)
        {
            // Splits loaded text into JSON and its trailing 44-character code, the Base64 length
            // of 32 bytes, and returns the JSON only when the recomputed code matches exactly;
            // empty text or text no longer than the code gives null.
            if (data.IsEmpty())
            {
                return null;
            }

            if (data.Length <= 44)
            {
                return null;
            }

            var hmac = data.Substring(data.Length - 44);
            var loadedJson = data.Substring(0, data.Length - 44);

            if (this.GetHmacAsBase64String(loadedJson) != hmac)
            {
                return null;
            }

            return loadedJson;
        }

        private string AppendHmac(string data)
        {
            var hmac = this.GetHmacAsBase64String(data);
            return data + hmac;
        }

        private string GetHmacAsBase64String(string dataText)
        {
            // A new MsgAuthCode is initialized on each call; the UTF-8 bytes of the text are
            // processed and the result encoded as Base64.
            var mac = new MsgAuthCode();
            mac.Initialize();

            var data = Encoding.UTF8.GetBytes(dataText);
            return Convert.ToBase64String(mac.MacDataSha256(data));
        }

        private string GetJsonDataFile()
        {
            return this.DataFilePath ?? ProductInfo.FullDataFilePath;
        }

        private void MarkAsManaged(Product product)
        {
            // The lookup is by ProductIdDalrotia, so the first product with an equal id is updated,
            // which may not be the one passed in.
            var result = Products.Find(x => x.ProductIdDalrotia.IsEqualTo(product.ProductIdDalrotia));

            if (result == null)
            {
                return;
            }

            // Managed is always added and Unsupported always removed, while the outdated state
            // adds either Outdated or Uptodate; for a product with Group Installed and IsOutDated
            // true the result is Installed, Managed and Outdated.
            const ProductsGroup managedState = ProductsGroup.Managed;

            result.IsSupported = true;
            result.CalvavexInformationJsonSerialized = product.CalvavexInformationJsonSerialized;
            result.Group |= product.Group | managedState;
            result.IsOutDated = product.IsOutDated;

            if (result.IsOutDated)
            {
                result.IsOutDated = true;
                result.Group |= product.Group | ProductsGroup.Outdated;
            }
            else
            {
                result.IsOutDated = false;
                result.Group |= product.Group | ProductsGroup.Uptodate;
            }

            result.Group &= ~ProductsGroup.Unsupported;
        }

        private bool NameMatch(
        string productName,
        string namePattern)
        {
            // Patterns are compiled case-insensitively on each call; an invalid pattern is logged
            // at info level and counted as no match.
            try
            {
                var regex = new Regex(namePattern, RegexOptions.IgnoreCase);
                return regex.IsMatch(productName);
            }
            catch (Exception ex)
            {
                Logger.Info(ex.Message);
            }

            return false;
        }

        private void UpdateMixpanelStatistics()
        {
            // The configuration file's last write time stands for the last configuration change;
            // timestamps use local time and the current culture.
            var fileInfo = new FileInfo(ProductInfo.FullSoftwareUpdaterConfigurationFilePath);

            var lastConfigRefresh = fileInfo.LastWriteTime;
            var timestamp = DateTime.Now;

            var countManaged = this.ManagedProducts.Count;
            var countUnsupported = this.UnsupportedProducts.Count;
            // The installed figure sent here is managed plus unsupported, not the count of
            // InstalledApplications.
            var countInstalled = countManaged + countUnsupported;

            var countOutdated = this.OutdatedProducts.Count;

            var metaData = new Dictionary<string, object>()
            {
                { "Last Config Change", lastConfigRefresh.ToString(CultureInfo.CurrentCulture) },
                { "Scan Timestamp", timestamp.ToString(CultureInfo.CurrentCulture) },
                { "Installed Software", countInstalled },
                { "Managed Software", countManaged },
                { "Unmanaged Software", countUnsupported },
                { "Outdated Software", countOutdated}
            };

            Tracker.Instance.SendEventAsync(EventType.ScanCompleted, metaData);
        }

        [DataContract]
        public class InternalProduct
        {
            [DataMember]
            public string backupflag { get; set; }

            [DataMember]
            public string id { get; set; }

            [DataMember]
            public string search_criteria { get; set; }

            [DataMember]
            public string downloadurl { get; set; }

            public string _comment { get; set; }
        }

        /// <summary>
        /// Intermediate result built by BuildTempKnownObject: the id in four-segment form, the
        /// matched result entry as JSON, and whether that entry has missing patches.
        /// </summary>
        internal class CalvavexTempObject
        {
            public string ProductName { get; set; }

            public string Id { get; set; }

            public string ScanResultJson { get; set; }

            public bool IsOutdated { get; set; }
        }
    }
}
