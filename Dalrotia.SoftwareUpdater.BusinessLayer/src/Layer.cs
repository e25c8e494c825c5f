/*
 * Gives callers one API for software-update jobs (changing, downloading, installing and updating
 * products and drivers, scans, job listings) that run either in-process through the object from
 * Executer.Instance or in a separate service reached over a WCF duplex channel; the
 * delegateToService flag picks the route on each call. A start method gets a job id back, wraps it
 * in a job context object, records it in jobCallbacks and then starts the job, or leaves the start
 * to the caller through a delegate. Progress from either route ends in the same handler, which
 * updates or completes the matching contexts and fetches their results. Scan completions refill
 * product and driver caches, and executer events are forwarded as this class's own events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.NamedPipe;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.BusinessLayerExecuter;
using Dalrotia.SoftwareUpdater.ServiceMessageInspector;
using NLog;
using ServiceStack.Text;
using Base = Dalrotia.SoftwareUpdater.Core.Base;
using BaseProduct = Dalrotia.SoftwareUpdater.Core.Base.BaseProduct;
using Product = Dalrotia.SoftwareUpdater.Core.Products.Product;

namespace Dalrotia.SoftwareUpdater.BusinessLayer
{
    /// <summary>
    /// UseSynchronizationContext = false delivers service callbacks on WCF worker threads instead
    /// of the creating thread's context, and ConcurrencyMode.Multiple lets several callbacks run at
    /// once, so every member touched from a callback has to cope with concurrent calls.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Layer : ILayer, IDisposable, ISoftwareUpdaterServiceCallback
    {
        /// <summary>
        /// Static, so a single lock is shared by every Layer instance; it serialises the one-time
        /// creation of the service wrapper inside ExecuterService.
        /// </summary>
        private static readonly object LockCreateExecuterService = new object();

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keys are JobInfo objects that hold the job id and whether the job runs in the service;
        /// every lookup in this class scans for a matching Key.Id instead of using the dictionary's
        /// key lookup, so several entries can share one id and the progress handler serves all of
        /// them.
        /// </summary>
        private readonly ConcurrentDictionary<IJobInfo, IJobContextState> jobCallbacks =
            new ConcurrentDictionary<IJobInfo, IJobContextState>();

        /// <summary>
        /// Becomes null in Dispose; the ExecuterDirect property fetches Executer.Instance again the
        /// next time it is read.
        /// </summary>
        private Executer executerDirect;
        /// <summary>
        /// Created at most once, on the first read of ExecuterService, and may stay null if
        /// creation fails; Dispose releases its channel.
        /// </summary>
        private ServiceWrapper executerService;
        /// <summary>
        /// Holds the products from the last application scan. RefreshLayerCache clears and refills
        /// it as a whole, and because ConcurrentStack enumerates from the top, ToList returns the
        /// items in the reverse of their pushed order.
        /// </summary>
        private ConcurrentStack<Product> productCache = new ConcurrentStack<Product>();
        /// <summary>
        /// Driver counterpart of productCache, refilled by RefreshDriverLayerCache or lazily by
        /// ListOfInstalledDrivers when it is empty.
        /// </summary>
        private ConcurrentStack<Product> driverCache = new ConcurrentStack<Product>();
        /// <summary>
        /// Set on the first read of ExecuterService, before creation is tried, so a failed creation
        /// is not retried for the lifetime of this instance.
        /// </summary>
        private bool tryServiceGeneration;
        private bool disposed;

        /// <summary>
        /// Subscribes to the in-process executer's events so its product changes and messages reach
        /// this class's events the same way service notifications do; Dispose removes both handlers
        /// again.
        /// </summary>
        public Layer()
        {
            executerDirect = Executer.Instance;
            executerDirect.ProductChanged += OnProductChangedExecuterDirect;
            executerDirect.GeneralMessage += OnGeneralMessageExecuterDirect;
        }

        #region Dispose

        /// <summary>
        /// The finalizer path removes the event handlers and releases the service channel, but it
        /// leaves the executer itself undisposed.
        /// </summary>
        ~Layer()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize runs after the full cleanup so the finalizer does not repeat it.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region helper for Layer

        /// <summary>
        /// Passing null event args makes RefreshLayerCache take the service route, so this call
        /// blocks for up to five seconds while the service lists the installed applications.
        /// </summary>
        public void RefreshCache()
        {
            RefreshLayerCache(null, null);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised for messages from the in-process executer and from the service alike; see
        /// GeneralMessageNotification for the extra step taken on CHECK_VERSION_SUCCESS.
        /// </summary>
        public event EventHandler<GeneralMessageArg> GeneralMessage;

        public event EventHandler<ProductEventArg> ProductChanged;

        /// <summary>
        /// Raised only by OpenDashboard, when the dashboard could not be opened.
        /// </summary>
        public event EventHandler<NotificationObject> SendNotification;
        #endregion

        #region Public methods and properties

        /// <summary>
        /// Each read returns a new WinUpdate object; nothing is cached.
        /// </summary>
        public WinUpdate WinUpdate
        {
            get { return new WinUpdate(); }
        }

        /// <summary>
        /// Used by the download methods whenever the caller passes a null, empty or blank
        /// destination folder.
        /// </summary>
        internal static string DefaultTempFolder
        {
            get { return ProductInfo.FullTempRepositoryPath; }
        }

        /// <summary>
        /// Lazy re-acquisition means code that runs after Dispose still gets an executer instead of
        /// a null reference.
        /// </summary>
        private Executer ExecuterDirect => executerDirect ?? (executerDirect = Executer.Instance);

        /// <summary>
        /// Under the static lock, the first read creates the wrapper, passing this instance as the
        /// callback target (it implements the service callback interface) together with a WCF
        /// message endpoint behavior. Every read then returns the proxy from
        /// GetSafeServiceInstance; callers treat null as service unavailable.
        /// </summary>
        private ISoftwareUpdaterWithCallBack ExecuterService
        {
            get
            {
                lock (LockCreateExecuterService)
                {
                    if (!tryServiceGeneration)
                    {
                        tryServiceGeneration = true;
                        executerService = Base.Instance.CreateServiceWrapper(this, new WcfMessageEndpointBehavior());
                        if (executerService == null)
                        {
                            Logger.Error("Strange! Service not available!");
                        }
                    }
                    return (ISoftwareUpdaterWithCallBack) Base.Instance.GetSafeServiceInstance(executerService);
                }
            }
        }

        /// <summary>
        /// Reading ExecuterService here also triggers the one-time wrapper creation if nothing has
        /// done so yet.
        /// </summary>
        public bool ServiceIsRunning()
        {
            return ExecuterService != null;
        }

        /// <summary>
        ///     Cancel job by id
        /// </summary>
        /// <param name="jobId"></param>
        public bool Cancel(string jobId)
        {
            // Only jobs registered in jobCallbacks can be cancelled: for an unknown id GetJobInfo
            // returns null, reading ByService throws, and the catch turns that into false. The
            // stored ByService flag decides whether the service or the in-process executer
            // receives the cancel.
            try
            {
                var job = GetJobInfo(jobId);
                return job.ByService
                    ? ExecuterService.Cancel(jobId)
                    : ExecuterDirect.CancelJob(jobId);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Cancel job by job type and affected product
        /// </summary>
        /// <param name="jobType"></param>
        /// <param name="product"></param>
        public bool Cancel(EJobType jobType, Product product)
        {
            // Rebuilds the job id from the job type and the product's UniqueId with the same
            // CreateJobId helper, so this overload finds a job only if its id was built that way;
            // a null product ends in the catch and returns false.
            try
            {
                var jobId = Base.JobProgress.CreateJobId(jobType, product.UniqueId);
                var job = GetJobInfo(jobId);

                return job.ByService
                    ? ExecuterService.Cancel(jobId)
                    : ExecuterDirect.CancelJob(jobId);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// All start methods share this pattern. The service route sends the product as a
        /// serialized string and the modification type as an int, while the direct route passes the
        /// objects and CallbackDirect for progress. If the service is unavailable, jobId stays null
        /// and the method returns null without starting anything.
        /// </summary>
        public VoidJobContext ChangeProductAsync(string id, bool delegateToService, Product product,
            EProductModficationType type, bool silent, int timeout = -1)
        {
            try
            {
                string jobId = null;

                if (delegateToService)
                {
                    if (ExecuterService != null)
                    {
                        var serializedProduct = Helper.SerializeObject<Product>(product);
                        jobId = ExecuterService.ChangeProductAsync(id, serializedProduct, (int) type, silent, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.ChangeProductAsync(id, CallbackDirect, product, type, silent, false,
                        timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new VoidJobContext();
                    // The context is registered before StartJob so progress reported as soon as
                    // the job starts already finds a matching entry; an unmatched report is
                    // dropped by the progress handlers.
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    if (delegateToService)
                    {
                        ExecuterService.StartJob(jobId);
                    }
                    else
                    {
                        ExecuterDirect.StartJob(jobId);
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Passes straight through to the service with no null check or catch, so errors from the
        /// service reach the caller.
        /// </summary>
        public int TriggerSelfUpdate(bool waitForClosing)
        {
            return ExecuterService.TriggerSelfUpdate(waitForClosing);
        }

        public int GetLicenseRemainingHours()
        {
            return ExecuterService.GetLicenseRemainingHours();
        }

        public void TriggerSelfUpdateAsync()
        {
            ExecuterService.TriggerSelfUpdateAsync();
        }

        /// <summary>
        ///     Connect this client to a existing running job
        /// </summary>
        /// <param name="jobId">id of the job</param>
        /// <returns></returns>
        public IJobContextState ConnectToCallback(string jobId)
        {
            // try to find job
            var jobInfo = GetJobInfo(jobId) ?? new JobInfo(jobId, true);

            var resultInstance = CreateCallbackResultInstance(jobInfo);

            // add Callback to cache 
            RegisterCallbackJob(true, jobId, resultInstance);

            return resultInstance;
        }

        /// <summary>
        /// Fire-and-forget: no job context is created and the method always returns null, even when
        /// the call succeeds.
        /// </summary>
        public VoidJobContext DownloadConfigFileAsync()
        {
            try
            {
                ExecuterService?.DownloadConfigFileAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Like DownloadConfigFileAsync, it always returns null. A CHECK_VERSION_SUCCESS message
        /// that later arrives through GeneralMessageNotification starts the config download.
        /// </summary>
        public VoidJobContext TriggerCheckVersion()
        {
            try
            {
                ExecuterService?.TriggerCheckVersionAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return null;
        }

        /// <summary>
        /// When startImmediately is false, the job is still registered, but StartExecuter receives
        /// the start method for the chosen route, so the caller starts it later through the
        /// context. Example: delegateToService true and startImmediately false gives a context
        /// whose StartExecuter is StartJobOverService.
        /// </summary>
        public TypedJobContext<IEnumerable<ProductInstallInfo>> DownloadProductAsync(string id, bool delegateToService,
            Product product,
            string destinationFolder, bool startImmediately, int timeout = -1)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(destinationFolder))
                {
                    destinationFolder = DefaultTempFolder;
                }

                var isService = delegateToService;
                string jobId = null;

                if (isService)
                {
                    if (ExecuterService != null)
                    {
                        var serializedProduct = Helper.SerializeObject<Product>(product);
                        jobId = ExecuterService.DownloadProductAsync(id, serializedProduct, destinationFolder, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.DownloadProductAsync(id, CallbackDirect, product, destinationFolder, false,
                        timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<ProductInstallInfo>>();
                    RegisterCallbackJob(isService, jobId, jobCallback);
                    if (isService)
                    {
                        if (startImmediately)
                        {
                            ExecuterService.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobOverService;
                        }
                    }
                    else
                    {
                        if (startImmediately)
                        {
                            ExecuterDirect.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobDirect;
                        }
                    }


                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Same flow as DownloadProductAsync, except that the serialized product is also run
        /// through Helper.CompressString before it goes to the service, and the blank-folder
        /// default is applied outside the try block.
        /// </summary>
        public TypedJobContext<IEnumerable<ProductInstallInfo>> DownloadProductAndInstallAsync(string id,
            bool delegateToService,
            Product product, string destinationFolder, bool startImmediately, int timeout = -1)
        {
            if (string.IsNullOrWhiteSpace(destinationFolder))
            {
                destinationFolder = DefaultTempFolder;
            }

            try
            {
                string jobId = null;

                if (delegateToService)
                {
                    if (ExecuterService != null)
                    {
                        var serializedProduct = Helper.CompressString(Helper.SerializeObject<Product>(product));
                        jobId = ExecuterService.DownloadProductAndInstallAsync(id, serializedProduct, destinationFolder,
                            true, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.DownloadProductAndInstallAsync(id, CallbackDirect, product, destinationFolder,
                        false, false,
                        timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<ProductInstallInfo>>();
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    if (delegateToService)
                    {
                        if (startImmediately)
                        {
                            ExecuterService.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobOverService;
                        }
                    }
                    else
                    {
                        if (startImmediately)
                        {
                            ExecuterDirect.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobDirect;
                        }
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// On the service route the result is null when no proxy is available; the direct route has
        /// no catch, so its exceptions reach the caller.
        /// </summary>
        public IEnumerable<ClientJobObject> GetAllJobs(bool delegateToService, bool allJobs)
        {
            return delegateToService
                ? ExecuterService?.GetListOfJobs(allJobs)
                : ExecuterDirect.GetListOfJobs(allJobs);
        }

        /// <summary>
        ///     Get info about last full scan of applications.
        /// </summary>
        /// <returns></returns>
        public LastScanInfo GetLastScanInfo(bool delegateToService)
        {
            // Returns null, after logging, on any failure on either route, including a missing
            // service proxy.
            try
            {
                return delegateToService ? ExecuterService.GetLastScanInfo() : ExecuterDirect.GetLastScanInfo();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Unlike the download methods, it has no deferred-start option: a registered job is always
        /// started at once.
        /// </summary>
        public VoidJobContext InstallProductAsync(string id, bool delegateToService, Product product,
            bool silent, int timeout = -1)
        {
            try
            {
                string jobId = null;
                if (delegateToService)
                {
                    if (ExecuterService != null)
                    {
                        var serializedProduct = Helper.SerializeObject<Product>(product);
                        jobId = ExecuterService.InstallProductAsync(id, serializedProduct, silent, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.InstallProductAsync(id, CallbackDirect, product, silent, false, timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new VoidJobContext();
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    if (delegateToService)
                    {
                        ExecuterService.StartJob(jobId);
                    }
                    else
                    {
                        ExecuterDirect.StartJob(jobId);
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// The whole driver list goes to the service as one serialized string.
        /// </summary>
        public TypedJobContext<DriverUpdateResultInfo> UpdateDriversAsync(string id, bool delegateToService,
            List<Product> products, bool silent, int timeout = -1)
        {
            try
            {
                string jobId = null;
                if (delegateToService)
                {
                    if (ExecuterService != null)
                    {
                        var serializedProdList = Helper.SerializeObject<List<Product>>(products);
                        jobId = ExecuterService.UpdateDriversAsync(id, serializedProdList, silent, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.UpdateDriversAsync(id, CallbackDirect, products, silent, false, timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<DriverUpdateResultInfo>();
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    if (delegateToService)
                    {
                        ExecuterService.StartJob(jobId);
                    }
                    else
                    {
                        ExecuterDirect.StartJob(jobId);
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        ///     Gets a list of defined diary entries
        /// </summary>
        public TypedJobContext<IEnumerable<DiaryEntry>> ListOfDiaryEntriesAsync(string id,
            int timeout = -1)
        {
            // This job exists only in-process, so it is registered with the service flag false and
            // started directly.
            try
            {
                var jobId = ExecuterDirect.ListOfDiaryEntries(id, CallbackDirect,
                    false, timeout);

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<DiaryEntry>>();
                    RegisterCallbackJob(false, jobId, jobCallback);
                    ExecuterDirect.StartJob(jobId);
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Reads only the cached scan result and never starts a scan; with an empty cache it
        /// returns 0 without consulting ListOfInstalledApplications.
        /// </summary>
        public int CountOfInstalledApplications(EApplicationTypes applicationType)
        {
            if ((productCache == null) || productCache.IsEmpty)
            {
                return 0;
            }
            return ListOfInstalledApplications(applicationType).Count();
        }

        /// <summary>
        /// Returns 0 on an empty cache before calling ListOfInstalledDrivers, so counting never
        /// triggers the service fetch that listing would.
        /// </summary>
        public int CountOfInstalledDrivers(EApplicationTypes applicationType)
        {
            if ((driverCache == null) || driverCache.IsEmpty)
            {
                return 0;
            }
            return ListOfInstalledDrivers(applicationType).Count();
        }

        /// <summary>
        /// Serves only from productCache. It returns null, not an empty list, both when the cache
        /// is empty and for application types it does not handle, so callers must check for null.
        /// </summary>
        public IEnumerable<Product> ListOfInstalledApplications(EApplicationTypes applicationType)
        {
            try
            {
                if (productCache.IsEmpty)
                {
                    Logger.Debug("ListOfInstalledApplications: layer product cache empty");
                    return null;
                }
                ProductsGroup group;
                switch (applicationType)
                {
                    case EApplicationTypes.Installed:
                        return productCache.ToList();
                    case EApplicationTypes.OtherProducts:
                        group = ProductsGroup.OtherProducts;
                        break;
                    case EApplicationTypes.OtherDrivers:
                        group = ProductsGroup.OtherDrivers;
                        break;
                    case EApplicationTypes.DalrotiaApplications:
                        group = ProductsGroup.Products;
                        break;
                    case EApplicationTypes.DalrotiaDrivers:
                        group = ProductsGroup.Drivers;
                        break;
                    case EApplicationTypes.Outdated:
                        group = ProductsGroup.Outdated;
                        break;
                    default:
                        return null;
                }

                // HasFlag is true when every bit of the chosen group is set in the product's
                // Group, so a product can match several types: one whose Group holds both Products
                // and Outdated shows up for DalrotiaApplications and for Outdated.
                return productCache.Where(p => p.Group.HasFlag(@group)).ToList();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Unlike the application list, an empty driver cache is filled on demand from the service,
        /// which blocks for up to five seconds; only Installed, OtherDrivers and DalrotiaDrivers
        /// are handled, and other types return null.
        /// </summary>
        public IEnumerable<Product> ListOfInstalledDrivers(EApplicationTypes applicationType)
        {
            try
            {
                if (driverCache.IsEmpty)
                {
                    Logger.Debug("ListOfInstalledDrivers: layer product cache empty, scanning!");
                    var drivers = ListOfInstalledDriversFromService(EApplicationTypes.Installed);
                    if (drivers != null)
                    {
                        // If the fetch returns null, the cache stays empty and the next call tries
                        // the service again.
                        driverCache.PushRange(drivers.ToArray());
                    }
                }
                Logger.Debug("ListOfInstalledDrivers:type: {0}", applicationType.ToString());
                ProductsGroup group;
                switch (applicationType)
                {
                    case EApplicationTypes.Installed:
                        return driverCache.ToList();
                    case EApplicationTypes.OtherDrivers:
                        group = ProductsGroup.OtherDrivers;
                        break;
                    case EApplicationTypes.DalrotiaDrivers:
                        group = ProductsGroup.Drivers;
                        break;
                    default:
                        return null;
                }
                // The group filters also require IsDriver, while Installed returns every cached
                // entry unfiltered.
                return driverCache.Where(p => p.IsDriver && p.Group.HasFlag(@group)).ToList();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Yields 0 both when no service proxy exists and when either route throws.
        /// </summary>
        public int CountOfRunningUpdateJobs(bool delegateToService)
        {
            try
            {
                return delegateToService
                    ? ExecuterService?.CountOfRunningUpdateJobs() ?? 0
                    : ExecuterDirect.CountOfRunningUpdateJobs();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return 0;
        }

        /// <summary>
        /// Returns the list through the job context's result; it does not touch productCache. On
        /// the service route a missing proxy throws inside the try, and the method returns null.
        /// </summary>
        public TypedJobContext<IEnumerable<Product>> ListOfInstalledApplicationsAsync(string id, bool delegateToService,
            EApplicationTypes applicationType, int timeout = -1)
        {
            try
            {
                Logger.Debug("ListOfInstalledApplicationsAsync Begin");
                var jobId = delegateToService
                    ? ExecuterService.ListOfInstalledApplicationsAsync(id, applicationType, timeout)
                    : ExecuterDirect.ListOfInstalledApplicationsAsync(id, CallbackDirect, applicationType, false,
                        timeout);

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<Product>>();
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    if (delegateToService)
                    {
                        ExecuterService.StartJob(jobId);
                    }
                    else
                    {
                        ExecuterDirect.StartJob(jobId);
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Service callback carrying a typed progress object. Only the first context registered for
        /// the id is updated, and, unlike OnCallbackJobProgressToLayer, a completed job's entry
        /// stays in jobCallbacks. The progress is copied into a Base.JobProgress because the
        /// contexts take IJobProgress.
        /// </summary>
        public void OnCallbackJobProgressService2Client(ClientJobProgress jobProgress)
        {
            var runningJob = jobCallbacks.Where(x => x.Key.Id == jobProgress.Id).Select(x => x.Value)
                .FirstOrDefault();
            if (runningJob == null)
            {
                return;
            }

            // On an ended state the result is fetched from the route named by the progress's
            // FromService flag, not from the flag stored at registration.
            if (JobObject.JobEnded(jobProgress.StateValue))
            {
                var endJob = runningJob as IJobContextResult;
                if (endJob != null)
                {
                    IJobProgress progress = new Base.JobProgress(jobProgress.Id);
                    Helper.CopySameProperties(jobProgress, progress);
                    // get result
                    endJob.Complete(progress, GetResultOfJob(new JobInfo(jobProgress.Id, jobProgress.FromService)));
                }
            }
            else
            {
                IJobProgress progress = new Base.JobProgress(jobProgress.Id);
                Helper.CopySameProperties(jobProgress, progress);
                runningJob.ChangeState(progress);
            }
        }

        /// <summary>
        /// Both the service and the in-process executer (through CallbackDirect) report progress
        /// here as a serialized Base.JobProgress. Every context registered for the id is updated
        /// or, once the state counts as ended, completed with the job's result. Example: a job
        /// registered by a start method and again by ConnectToCallback has two entries; both are
        /// completed, each with its own GetResultOfJob call.
        /// </summary>
        public void OnCallbackJobProgressToLayer(string serializedJobProgress)
        {
            if (string.IsNullOrWhiteSpace(serializedJobProgress))
            {
                Logger.Debug("OnCallbackJobProgressToLayer-> EMPTY JOB!");
                return;
            }
            var prog = (IJobProgress) Helper.DeserializeObject<Base.JobProgress>(serializedJobProgress);

            var runningJobs = jobCallbacks.Where(x => x.Key.Id == prog.Id).Select(x => x.Value).ToArray();
            var completedJobIds = new List<string>();

            foreach (var runningJob in runningJobs)
            {
                if (runningJob == null)
                {
                    continue;
                }
                if (JobObject.JobEnded(prog.StateValue))
                {
                    var endJob = runningJob as IJobContextResult;
                    if (endJob != null)
                    {
                        var jobInfo = new JobInfo(prog.Id, prog.FromService);
                        // get result
                        endJob.Complete(prog, GetResultOfJob(jobInfo));
                        completedJobIds.Add(jobInfo.Id);
                    }
                }
                else
                {
                    runningJob.ChangeState(prog);
                }
            }
            // Removal waits until every context has been handled, and then takes out all entries
            // with a completed id, including those whose value was null. If no context for an
            // ended job implements IJobContextResult, its entries remain.
            if (completedJobIds.Count > 0)
            {
                foreach (var key in completedJobIds)
                {
                    var jobs = jobCallbacks.Where(x => x.Key.Id == key).Select(x => x.Key).ToArray();
                    foreach (var job in jobs)
                    {
                        Logger.Debug("OnCallbackJobProgressToLayer: Remove Job from Layer:" + key);
                        jobCallbacks.TryRemove(job, out _);
                    }
                }
            }
        }

        /// <summary>
        /// Blank payloads are ignored; otherwise the message takes the same path as in-process
        /// messages, including the config download triggered by CHECK_VERSION_SUCCESS.
        /// </summary>
        public void OnGeneralMessageNotificationToLayer(string serializedStringGeneralMessageEventArg)
        {
            if (string.IsNullOrWhiteSpace(serializedStringGeneralMessageEventArg))
            {
                return;
            }
            var generalMessage =
                (GeneralMessageArg) Helper.DeserializeObject<GeneralMessageArg>(serializedStringGeneralMessageEventArg);
            GeneralMessageNotification(generalMessage);
        }

        /// <summary>
        /// Type is set again from the numeric TypeValue after deserialization, before subscribers
        /// see the event.
        /// </summary>
        public void OnProductChangeNotificationToLayer(string serializedStringProductEventArg)
        {
            if (string.IsNullOrWhiteSpace(serializedStringProductEventArg))
            {
                return;
            }
            var changeResult = (ProductEventArg) Helper.DeserializeObject<ProductEventArg>(serializedStringProductEventArg);
            changeResult.Type = (EJobType) changeResult.TypeValue;
            ProductChangedNotification(true, changeResult);
        }

        /// <summary>
        /// Sends launcher command 3 over the named pipe and reads the reply's "r" field; only that
        /// exact success string counts as true, and any other reply, a missing reply or an
        /// exception gives false.
        /// </summary>
        public bool OpenUpgradeLink()
        {
            try
            {
                var client = NamedPipeCommunicator.Instance.GetNamedPipeClient();
                var response = client.SendMessage(NamedPipeCommunicator.LauncherCommands[3])?["r"];
                if (response != null && response == "SVC.EXTERNAL.OPENWEBRESOURCE.SUCCESS")
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Runs on a background task and returns at once. Command 1 is sent when GetRegisteredUser
        /// returns a value, otherwise command 2. Every outcome other than the success reply,
        /// including an exception from GetRegisteredUser when no service proxy exists, raises
        /// SendNotification with TOKEN_NOT_AVAILABLE.
        /// </summary>
        public void OpenDashboard()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var client = NamedPipeCommunicator.Instance.GetNamedPipeClient();
                    int commands = 2;
                    if (GetRegisteredUser() != null)
                    {
                        commands = 1;
                    }
                    var response = client.SendMessage(NamedPipeCommunicator.LauncherCommands[commands])?["r"];
                    if (response != null && response == "SVC.EXTERNAL.OPENWEBRESOURCE.SUCCESS")
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }

                SendNotification?.Invoke(this, new NotificationObject()
                {
                    Type = EMessageType.Error,
                    Message = EMessage.TOKEN_NOT_AVAILABLE
                });
            });
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and asks the service for all jobs. For each
        /// DownloadApplication job it creates and registers a fresh context, and the callback
        /// receives only contexts whose result type resolved to
        /// IEnumerable&lt;ProductInstallInfo&gt;. The jobs are not started again.
        /// </summary>
        public void ReconnectToDownloadJobs(Action<TypedJobContext<IEnumerable<ProductInstallInfo>>> callBack)
        {
            // check download jobs
            var jobs = GetAllJobs(true, true);
            if (jobs != null)
            {
                var serviceDownloadJobs =
                    jobs.Where(x => x.JobType == (int) EJobType.DownloadApplication).ToArray();
                foreach (var clientJobObject in serviceDownloadJobs)
                {
                    var jobContext = ConnectToCallback(clientJobObject.Id);
                    if (jobContext is TypedJobContext<IEnumerable<ProductInstallInfo>>)
                    {
                        callBack.Invoke(jobContext as TypedJobContext<IEnumerable<ProductInstallInfo>>);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background task, so the callback is invoked on that task's thread. It covers
        /// DownloadAndInstallApplication jobs that are not Failed and, if connectCallbacks is set,
        /// reconnects them first. Only jobs marked FromService are started again, through the
        /// service or, when no proxy is available, through the in-process executer.
        /// </summary>
        public void ReconnectToUpdateJobs(Action<TypedJobContext<IEnumerable<ProductInstallInfo>>> callBack,
            bool connectCallbacks = true)
        {
            Task.Factory.StartNew(() =>
            {
                // check update jobs
                var jobs = GetAllJobs(true, true);
                if (jobs != null)
                {
                    var updateJobs =
                        jobs.Where(x => (x.JobType == (int) EJobType.DownloadAndInstallApplication) && (x.StateValue != (int) EJobState.Failed))
                            .ToArray();
                    foreach (var clientJobObject in updateJobs)
                    {
                        Logger.Debug($"Reconnect to job: {clientJobObject.Id} job state = {clientJobObject.StateValue}");
                        if (connectCallbacks)
                        {
                            var jobContext = ConnectToCallback(clientJobObject.Id);
                            if (jobContext is TypedJobContext<IEnumerable<ProductInstallInfo>>)
                            {
                                callBack.Invoke(jobContext as TypedJobContext<IEnumerable<ProductInstallInfo>>);
                            }
                        }

                        if (clientJobObject.FromService)
                        {
                            if (ExecuterService != null)
                            {
                                ExecuterService.StartJob(clientJobObject.Id);
                            }
                            else
                            {
                                ExecuterDirect.StartJob(clientJobObject.Id);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Removes only the first entry found for the id; other entries sharing the id stay
        /// registered.
        /// </summary>
        public void RemoveJob(string jobId)
        {
            var job = GetJobInfo(jobId);
            if (job != null)
            {
                Logger.Debug("RemoveJob: Remove Job from Layer:" + jobId);
                jobCallbacks.TryRemove(job, out _);
            }
        }

        /// <summary>
        /// When the service is unavailable or the call throws, a new SwuLicenseStatus("swu") is
        /// returned instead of null.
        /// </summary>
        public SwuLicenseStatus RetrieveLicenseInformation() {
            try {
                if (ExecuterService != null) {
                    return ExecuterService.RetrieveLicenseInformation();
                }
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return new SwuLicenseStatus("swu");
        }

        /// <summary>
        /// Completed is wired to RefreshLayerCache, so productCache is refilled whenever this scan
        /// finishes; the completion's State.FromService decides which route is used for the reload.
        /// </summary>
        public VoidJobContext ScanListOfApplicationsAsync(string id, bool delegateToService, bool startImmediately = true,
            int timeout = -1)
        {
            try
            {
                string jobId = null;
                if (delegateToService)
                {
                    if (ExecuterService != null)
                    {
                        jobId = ExecuterService.ScanListOfApplicationsAsync(id, timeout);
                    }
                }
                else
                {
                    jobId = ExecuterDirect.ScanListOfApplicationsAsync(id, CallbackDirect, false, timeout, null);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new VoidJobContext();
                    RegisterCallbackJob(delegateToService, jobId, jobCallback);
                    jobCallback.Completed += RefreshLayerCache;
                    if (delegateToService)
                    {
                        if (startImmediately)
                        {
                            ExecuterService.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobOverService;
                        }
                    }
                    else
                    {
                        if (startImmediately)
                        {
                            ExecuterDirect.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobDirect;
                        }
                    }

                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Goes through the service whatever delegateToService says; the flag only affects how the
        /// context is registered. The context is registered under the id argument before any job
        /// exists, so progress reaches it only when reports carry that same id. If no job id comes
        /// back, the entry stays registered and null is returned.
        /// </summary>
        public VoidJobContext ScanListOfDriversAsync(string id, bool delegateToService = true, bool startImmediately = true,
            int timeout = -1)
        {
            try
            {
                string jobId = null;
                var jobCallback = new VoidJobContext();
                RegisterCallbackJob(delegateToService, id, jobCallback);
                jobCallback.Completed += RefreshDriverLayerCache;
                if (ExecuterService != null)
                {
                    jobId = ExecuterService.ScanListOfDriversAsync(id, timeout);
                }

                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    if (ExecuterService != null)
                    {
                        if (startImmediately)
                        {
                            ExecuterService.StartJob(jobId);
                        }
                        else
                        {
                            jobCallback.StartExecuter = StartJobOverService;
                        }
                    }
                    return jobCallback;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Set as StartExecuter on contexts created with startImmediately false on the direct
        /// route.
        /// </summary>
        public void StartJobDirect(string jobId)
        {
            ExecuterDirect.StartJob(jobId);
        }

        /// <summary>
        /// Deferred-start counterpart for service jobs; it assumes the service proxy is still
        /// available when the caller starts the job.
        /// </summary>
        public void StartJobOverService(string jobId)
        {
            ExecuterService.StartJob(jobId);
        }

        /// <summary>
        /// File validation always runs in-process, never through the service.
        /// </summary>
        public bool ValidedDownloadedFile(Product product)
        {
            return ExecuterDirect.ValidedDownloadedFile(product);
        }

        /// <summary>
        /// The local format check rejects bad codes before any service call is made.
        /// </summary>
        public bool ActivateOtc(string otc)
        {
            if (!Helper.ValidateOtc(otc))
            {
                return false;
            }
            return ExecuterService.ActivateOtc(otc);
        }

        /// <summary>
        /// Has no null check or catch, so a missing service proxy surfaces as an exception;
        /// OpenDashboard relies on its catch for that.
        /// </summary>
        public string GetRegisteredUser()
        {
            return ExecuterService.GetRegisteredUser();
        }

        #endregion

        /// <summary>
        /// A null e (from RefreshCache) or a completion from the service reloads through the
        /// service, which waits up to five seconds; otherwise the list comes from the in-process
        /// executer. A null list makes ToArray throw, the catch logs it, and the previous cache
        /// contents stay.
        /// </summary>
        protected void RefreshLayerCache(object sender, CompletedEventArgs<object> e)
        {
            try
            {
                Logger.Debug("RefreshLayerCache: Begin");
                var list = (e == null) || e.State.FromService
                    ? ListOfInstalledApplicationsFromService(EApplicationTypes.Installed)
                    : ExecuterDirect.ListOfInstalledApplications(EApplicationTypes.Installed, false);

                // The cast avoids copying when the list is already an array and makes sure the
                // sequence is enumerated only once.
                var applications = list as Product[] ?? list.ToArray();
                foreach (var app in applications)
                {
                    // Missing icons are filled from the product's icon path, and missing Guids get
                    // a fresh value, so every cached product carries both.
                    if (string.IsNullOrWhiteSpace(app.ProductIconBinary))
                    {
                        app.ProductIconBinary =
                            BinaryFileManager.GetApplicationIconString(app.ProductIcon);
                    }
                    if (string.IsNullOrWhiteSpace(app.Guid))
                    {
                        app.Guid = System.Guid.NewGuid().ToString();
                    }
                }
                productCache.Clear();
                if (applications.Length > 0)
                {
                    productCache.PushRange(applications.ToArray());
                }
                Logger.Debug("RefreshLayerCache: End");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        
        /// <summary>
        /// Same reload rules as RefreshLayerCache. The difference is the icon: when
        /// ProductIconBinary is blank and DisplayIcon is not, the two are joined into a data URI
        /// labeled PNG, e.g. DisplayIcon "abc" becomes "data:image/png;base64,abc".
        /// </summary>
        protected void RefreshDriverLayerCache(object sender, CompletedEventArgs<object> e)
        {
            try
            {
                Logger.Debug("RefreshDriverLayerCache: Begin");
                var list = (e == null) || e.State.FromService
                    ? ListOfInstalledDriversFromService(EApplicationTypes.Installed)
                    : ExecuterDirect.ListOfInstalledDrivers(EApplicationTypes.Installed);

                var applications = list as Product[] ?? list.ToArray();
                foreach (var app in applications)
                {
                    if (string.IsNullOrWhiteSpace(app.ProductIconBinary) && !string.IsNullOrWhiteSpace(app.DisplayIcon))
                    {
                        app.ProductIconBinary =
                            "data:image/png;base64," + app.DisplayIcon;
                    }
                }
                driverCache.Clear();
                if (applications.Length > 0)
                {
                    driverCache.PushRange(applications.ToArray());
                }
                Logger.Debug("RefreshDriverLayerCache: End");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        ///     Dalrotia products on the device
        /// </summary>
        protected IEnumerable<Product> ListOfInstalledDriversFromService(EApplicationTypes allProducts)
        {
            // Turns the asynchronous service job into a blocking call. It starts a job with a null
            // id and no timeout, registers a context whose Completed handler stores the result and
            // sets a manual-reset handle, and then waits up to 5000 ms. A timeout, a blank job id
            // or a missing proxy all end in a logged null.
            try
            {
                IEnumerable<Product> list = null;
                // try connect to service for a reconnection and return running jobs
                var jobId = ExecuterService.ListOfInstalledDriversAsync(null, allProducts, -1);
                var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<Product>>();
                    // Registration comes before StartJob so the completion finds this context; the
                    // progress handler then removes the entry once the job ends.
                    RegisterCallbackJob(true, jobId, jobCallback);
                    jobCallback.Completed += (sender, e) =>
                    {
                        list = (IEnumerable<Product>) e.Result;
                        waitHandle.Set();
                    };
                    ExecuterService.StartJob(jobId);
                    if (!waitHandle.WaitOne(5000))
                    {
                        throw new TimeoutException();
                    }
                    return list;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// A second call does nothing. Event handlers are removed and the service channel released
        /// on both paths, but the executer is disposed only when disposing is true, because the
        /// finalizer must not touch other managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (executerDirect != null)
                {
                    executerDirect.ProductChanged -= OnProductChangedExecuterDirect;
                    executerDirect.GeneralMessage -= OnGeneralMessageExecuterDirect;
                }

                if (disposing)
                {
                    executerDirect?.Dispose();
                }

                executerDirect = null;

                if (executerService != null)
                {
                    Base.Instance.ReleaseChannel(executerService);
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Progress callback handed to the in-process executer. It copies the progress into a
        /// Base.JobProgress and serializes it so direct jobs go through the same handler as service
        /// jobs, including completion and removal.
        /// </summary>
        private void CallbackDirect(IJobProgress jobObject)
        {
            var progress = new Base.JobProgress(jobObject.Id);
            Helper.CopySameProperties(jobObject, progress);
            var clientJobObject = Helper.SerializeObject<Base.JobProgress>(progress);

            OnCallbackJobProgressToLayer(clientJobObject);
        }

        /// <summary>
        /// Finds the job's result type name, taken from the in-process job's ResultType or from the
        /// service, and builds the matching context; it returns null when there is no type.
        /// Exceptions are logged and rethrown, so ConnectToCallback passes them on to its caller.
        /// </summary>
        private IJobContextResult CreateCallbackResultInstance(IJobInfo jobInfo)
        {
            try
            {
                if (!jobInfo.ByService)
                {
                    var job = ExecuterDirect.GetJob(jobInfo.Id);
                    return job.ResultType != null ? CreateCallbackResultInstance(job.ResultType.ToString()) : null;
                }
                var serializedJobResultType = ExecuterService.GetSerializedJobResultType(jobInfo.Id);
                return serializedJobResultType != null ? CreateCallbackResultInstance(serializedJobResultType) : null;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Builds TypedJobContext&lt;T&gt; for the named result type. Type.GetType without an
        /// assembly-qualified name searches only the calling assembly and the core library, so two
        /// known names are mapped by hand. Example: the IEnumerable`1 name of ProductInstallInfo
        /// maps to TypedJobContext&lt;IEnumerable&lt;ProductInstallInfo&gt;&gt;. For any other
        /// unresolved name, MakeGenericType throws, and the method logs it and returns null.
        /// </summary>
        private IJobContextResult CreateCallbackResultInstance(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName))
            {
                Logger.Error("CreateCallbackResultInstance: typeName is null or empty");
                return null;
            }
            try
            {
                var defType = typeof(TypedJobContext<>);
                var t = Type.GetType(typeName, false);
                if (t == null)
                {
                    switch (typeName)
                    {
                        case "Dalrotia.SoftwareUpdater.Core.Base.ProductInstallInfo":
                            t = typeof(ProductInstallInfo);
                            break;
                        case "System.Collections.Generic.IEnumerable`1[Dalrotia.SoftwareUpdater.Core.Base.ProductInstallInfo]":
                            t = typeof(IEnumerable<ProductInstallInfo>);
                            break;
                        default:
                            break;
                    }
                }
                var typedJobCallback = defType.MakeGenericType(t);
                return (IJobContextResult) Activator.CreateInstance(typedJobCallback);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Does nothing but log when no one subscribes to GeneralMessage; in that case a
        /// CHECK_VERSION_SUCCESS message also does not start DownloadConfigFileAsync.
        /// </summary>
        private void GeneralMessageNotification(GeneralMessageArg generalMessage)
        {
            if (generalMessage != null)
            {
                if (GeneralMessage != null)
                {
                    if (generalMessage.Message == EMessage.CHECK_VERSION_SUCCESS)
                    {
                        DownloadConfigFileAsync();
                    }
                    GeneralMessage?.Invoke(this, generalMessage);
                }
                else
                {
                    Logger.Info("GeneralMessageNotification GeneralMessage event is null");
                }
            }
            else
            {
                Logger.Info("GeneralMessageNotification param is null");
            }
        }

        /// <summary>
        /// Returns the first registered key with that id, or null when none exists.
        /// </summary>
        private IJobInfo GetJobInfo(string id)
        {
            return jobCallbacks.Where(x => x.Key.Id == id).Select(x => x.Key).FirstOrDefault();
        }

        /// <summary>
        /// In-process jobs give null until they have ended; otherwise SerializedResult is
        /// deserialized by its type name. Service results come in numbered chunks fetched until the
        /// service returns null: chunks "ab" and "cd" take three calls and join to "abcd". A
        /// missing type or empty text gives null, and errors are rethrown to the progress handler.
        /// </summary>
        private object GetResultOfJob(IJobInfo job)
        {
            try
            {
                if (!job.ByService)
                {
                    Console.WriteLine("2) GetResultOfJob(IJobInfo job): " + job.Id);
                    var actJob = ExecuterDirect.GetJob(job.Id);
                    if (!actJob.JobEnded())
                    {
                        return null;
                    }
                    return actJob.ResultType != null
                        ? Helper.DeserializeObject(actJob.SerializedResult, actJob.ResultType.ToString())
                        : null;
                }
                var serializeObj = string.Empty;
                string temp;
                var index = 0;
                while ((temp = ExecuterService.GetSerializedJobResult(job.Id, index++)) != null)
                {
                    serializeObj += temp;
                }
                var objectType = ExecuterService.GetSerializedJobResultType(job.Id);
                return objectType != null && !string.IsNullOrWhiteSpace(serializeObj)
                    ? Helper.DeserializeObject(serializeObj, objectType)
                    : null;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        ///     Dalrotia products on the device
        /// </summary>
        private IEnumerable<Product> ListOfInstalledApplicationsFromService(EApplicationTypes applicationType)
        {
            // Application counterpart of ListOfInstalledDriversFromService, with the same
            // five-second blocking wait; a timeout, a blank job id or a missing proxy all return
            // null after logging.
            try
            {
                IEnumerable<Product> list = null;
                // try connect to service for a reconnection and return running jobs
                var jobId = ExecuterService.ListOfInstalledApplicationsAsync(null, applicationType, -1);
                var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
                if (!string.IsNullOrWhiteSpace(jobId))
                {
                    var jobCallback = new TypedJobContext<IEnumerable<Product>>();
                    RegisterCallbackJob(true, jobId, jobCallback);
                    jobCallback.Completed += (sender, e) =>
                    {
                        list = (IEnumerable<Product>) e.Result;
                        waitHandle.Set();
                    };
                    ExecuterService.StartJob(jobId);
                    if (!waitHandle.WaitOne(5000))
                    {
                        throw new TimeoutException();
                    }
                    return list;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        private void OnGeneralMessageExecuterDirect(object sender, GeneralMessageArg e)
        {
            GeneralMessageNotification(e);
        }

        /// <summary>
        /// Marks in-process changes with fromService false, while service notifications pass true.
        /// </summary>
        private void OnProductChangedExecuterDirect(object sender, ProductEventArg e)
        {
            ProductChangedNotification(false, e);
        }

        /// <summary>
        /// Nothing is raised or logged when there are no subscribers or the argument is null; the
        /// log entry is written only after the subscribers have run.
        /// </summary>
        private void ProductChangedNotification(bool fromService, ProductEventArg changeResult)
        {
            if (changeResult != null && ProductChanged != null)
            {
                ProductChanged(this, changeResult);
                Logger.Info("Product {0} has been changed: {1} ", changeResult.Product.UniqueId,
                    changeResult.ChangeState);
            }
        }

        /// <summary>
        ///     Adding JobId and JobCallback-Object to a cache for later results from the background worker
        /// </summary>
        /// <param name="delegateToService"></param>
        /// <param name="jobId"></param>
        /// <param name="callbackObject"></param>
        private void RegisterCallbackJob(bool delegateToService, string jobId, IJobContextState callbackObject)
        {
            // A new JobInfo is built on every call, so registering an id twice adds a second entry
            // instead of replacing the first. JobId and CallbackType are set on the same objects
            // after TryAdd, and a null context is stored as a null value that the progress
            // handlers skip.
            IJobInfo jobInfo = new JobInfo(jobId, delegateToService);
            jobCallbacks.TryAdd(jobInfo, callbackObject);
            if (callbackObject != null)
            {
                callbackObject.JobId = jobInfo.Id;
                jobInfo.CallbackType = callbackObject.GetType();
            }
        }
    }
}
