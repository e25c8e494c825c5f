/*
 * Runs the updater's background jobs through one process-wide singleton: scans, listings,
 * downloads, installs, product changes and driver updates. Most *Async methods hold LockObject for
 * up to a second, return a running job that has the same id or register a new one in the static
 * ListOfJobs, and start a Task. That Task calls WaitForJobStart and reports its outcome through
 * UpdateEndState. Installs are queued instead and run one at a time by the consumer task.
 * Download-and-install links a download child and an install child to one parent job, and
 * CancelJob follows those ChildJobId links.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalrotia.FileDownloader;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Installer;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Dalrotia.SoftwareUpdater.CommunicationManager.BackendCommunication;
using Dalrotia.SoftwareUpdater.Inspector;
using Dalrotia.SoftwareUpdater.InstallManager;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers;
using Dalrotia.SoftwareUpdater.Patch.BusinessLayer;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.BusinessLayerExecuter {
    internal sealed partial class Executer : IDisposable {
        /// <summary>
        /// Guards the lazy creation of the inspector in the Inspector getter. It is not the lock
        /// that serializes scans.
        /// </summary>
        private static readonly object InitInspectorLock = new object();
        /// <summary>
        /// Held by ScanListOfApplicationsAsync around Inspector.Scan, so two application scans
        /// started through that method don't run at the same time. It is held for up to one attempt
        /// at a time.
        /// </summary>
        private static readonly object InspectorLockObj = new object();
        /// <summary>
        /// Guards the lazy creation of DriverManager in the DriveManager getter.
        /// </summary>
        private static readonly object InitDriveManagerLock = new object();
        /// <summary>
        /// Static registry of jobs keyed by job id, read by GetJobInternal, GetListOfJobs,
        /// GetListOfRunningJob and CancelJob. JobCompleted removes an entry only when the job
        /// reports no pending successor, so ended jobs remain visible to GetJob until then.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IJobObject> ListOfJobs = new ConcurrentDictionary<string, IJobObject>();
        /// <summary>
        /// Held while a method looks up a running job with the requested id and creates a new one
        /// if there is none, so concurrent callers with the same id normally share one job. The
        /// wait is capped at 1000 ms, and the callers continue whether or not the lock was
        /// obtained.
        /// </summary>
        private static readonly object LockObject = new object();
        /// <summary>
        /// Lock for the double-checked creation of the singleton in Instance.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static token that stops the install queue consumer. Dispose cancels it and then disposes
        /// it.
        /// </summary>
        private static readonly CancellationTokenSource JobsQueueTokenSource = new CancellationTokenSource();

        private static Executer instance;
        /// <summary>
        /// Used as a flag through Monitor: DownloadConfigFile holds it while the configuration
        /// download runs, IsDownloadOfConfigFileRunning probes it, and WaitForDownloadConfig waits
        /// for it.
        /// </summary>
        private readonly object downloadConfigIsRunning = new object();
        /// <summary>
        /// Install jobs added by InstallProductAsync and taken one at a time by the task from
        /// StartJobQueueConsumer. CompleteAdding closes it once a reboot is needed, and again in
        /// Dispose.
        /// </summary>
        private readonly BlockingCollection<IJobObject> jobsQueue = new BlockingCollection<IJobObject>();
        private bool disposed;
        private DriverManager driverManager;
        private Inspector.Inspector inspector;
        private Task jobsQueueConsumer;
        /// <summary>
        /// Set from the result of each ExecuteInstallProduct call on the consumer task. While it is
        /// true, new installs end as Rejected with error code 14.
        /// </summary>
        private bool rebootRequired;

        /// <summary>
        /// Private, so the object is reached through Instance. Subscribing the empty
        /// StatusMessageHandler gives StatusMessage a subscriber from the moment the object is
        /// built.
        /// </summary>
        private Executer() {
            Diary = new DiaryReader();
            rebootRequired = false;
            StatusMessage += StatusMessageHandler;
        }

        /// <summary>
        ///     Instance of the Executer singleton.
        /// </summary>
        public static Executer Instance {
            // Double-checked locking: the outer null test avoids taking SyncRoot on every read
            // once the instance exists. The inner test stops two threads that both saw null from
            // building two instances.
            get {
                if (instance == null) {
                    lock (SyncRoot) {
                        if (instance == null) instance = new Executer();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Created in the constructor. ListOfDiaryEntries uses it both as the job's controller and
        /// as the source of the entries.
        /// </summary>
        private DiaryReader Diary { get; set; }

        /// <summary>
        /// Creates the DriverManager on first use under InitDriveManagerLock. UpdateDriversAsync
        /// sets it as the job controller.
        /// </summary>
        private DriverManager DriveManager {
            get {
                lock (InitDriveManagerLock) {
                    if (driverManager == null) {
                        driverManager = new DriverManager();
                    }
                    return driverManager;
                }
            }
        }

        /// <summary>
        /// Built on first use through InitInspector, so its ProductChanged and ProgressChanged
        /// handlers are attached. The setter does not take InitInspectorLock; ReinitializeInspector
        /// uses it to swap in a freshly built inspector.
        /// </summary>
        private Inspector.Inspector Inspector {
            get {
                lock (InitInspectorLock) {
                    if (inspector == null) inspector = InitInspector();
                    return inspector;
                }
            }
            set { inspector = value; }
        }

        /// <inheritdoc />
        /// <summary>
        ///     Releases all resources used by this <see cref="Executer" />.
        /// </summary>
        public void Dispose() {
            // Dispose(true) also disposes the queue, the consumer task and the static token
            // source. SuppressFinalize then skips the finalizer, because cleanup has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // the destructor, which serves as a fail-safe, if the programmer did not dispose the object himself.
        ~Executer() {
            // Dispose(false) still cancels open jobs and waits for the queue consumer, but it
            // leaves the queue, the task and the token source undisposed.
            Dispose(false);
        }

        /// <summary>
        /// Carries an AppState together with a localized text. It is raised by the queue consumer,
        /// by InstallProductAsync when a reboot blocks an install, and by the scan callbacks.
        /// </summary>
        internal event EventHandler<StatusEventArg> StatusMessage;
        internal event EventHandler<GeneralMessageArg> GeneralMessage;
        /// <summary>
        /// Re-raised from the current inspector's ProductChanged event, with the inspector as
        /// sender (see InitInspector).
        /// </summary>
        internal event EventHandler<ProductEventArg> ProductChanged;

        /// <summary>
        ///     Reinitializes the inspector.
        ///     Used after a job each catalog job that has finished successfully.
        /// </summary>
        public void ReinitializeInspector() {
            // Starts the catalog log without waiting for it, then replaces the inspector with a
            // new one that has its own event wiring. Jobs that already hold the old inspector as
            // Controller keep that instance.
            BackendDataManager.LogCatalogDetailsAsync();
            Inspector = InitInspector();
        }

        /// <summary>
        ///     Start the job queue consumer task.
        /// </summary>
        public void StartJobQueueConsumer() {
            // LongRunning asks the scheduler for a dedicated thread, because this loop blocks on
            // the queue for the life of the consumer.
            jobsQueueConsumer = Task.Factory.StartNew(() => {
                try {
                    Logger.Debug("JobAgent: Begin processing");
                    // GetConsumingEnumerable blocks until a job arrives. It ends after
                    // CompleteAdding once the queue is empty, and throws
                    // OperationCanceledException when the token is cancelled; that exception is
                    // caught below.
                    foreach (var job in jobsQueue.GetConsumingEnumerable(JobsQueueTokenSource.Token)) {
                        // Covers a cancel that arrives after a job has been taken but before it is
                        // processed.
                        if (JobsQueueTokenSource.IsCancellationRequested) {
                            Logger.Debug("JobAgent: End processing (cancel)");
                            return;
                        }
                        // Only InstallApplication jobs do work here; a job of any other type is
                        // taken from the queue and nothing is done with it.
                        switch (job.JobType) {
                            case EJobType.InstallApplication:
                                // The localized text gets the current short time. An empty or
                                // whitespace result suppresses the status event.
                                var updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.UpdatingApp", DateTime.Now.ToShortTimeString());
                                if (!string.IsNullOrWhiteSpace(updatingApp))
                                    StatusMessage?.Invoke(this, new StatusEventArg(state: AppState.Updating, message: updatingApp));
                                // rebootRequired is overwritten with each job's result. Once it is
                                // true, ExecuteInstallProduct returns true early for later jobs,
                                // so it stays true.
                                rebootRequired = ExecuteInstallProduct(job);
                                // Picks the final text and state. After a reboot result, the
                                // RebootRequired text replaces the Done text and the state is
                                // UpdatingRebootRequired; otherwise the Done text goes out with
                                // UpToDate.
                                updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.UpdatingAppDone", DateTime.Now.ToShortTimeString());
                                if (rebootRequired) {
                                    updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.UpdatingAppRebootRequired", DateTime.Now.ToShortTimeString());
                                }
                                if (!string.IsNullOrWhiteSpace(updatingApp))
                                    StatusMessage?.Invoke(this, new StatusEventArg(state: (rebootRequired) ?
                                        AppState.UpdatingRebootRequired : AppState.UpToDate, message: updatingApp));
                                break;
                        }

                        // Closing the queue makes InstallProductAsync reject new installs. Jobs
                        // already queued are still drained, and ExecuteInstallProduct rejects
                        // them. The IsAddingCompleted test keeps CompleteAdding from running on
                        // every later iteration.
                        if (rebootRequired && !jobsQueue.IsAddingCompleted) {
                            Logger.Debug("JobAgent: End adding jobs to the queue (reboot required)");
                            jobsQueue.CompleteAdding();
                        }
                    }
                    Logger.Debug("JobAgent: End processing");
                } catch (OperationCanceledException) {
                    Logger.Debug("JobAgent: End processing (cancel ex)");
                } catch (Exception ex) {
                    Logger.Error(ex);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Schedules the work and returns null, so the caller gets no job id back. For each product
        /// it starts a download-and-install job with id "{id}-{UniqueId}", for example
        /// "batch7-abc", or with the default id when id is null. It passes true for both silent and
        /// fromService, and calls StartJob so the parent's WaitForJobStart can proceed.
        /// </summary>
        internal string BeginUpdateApplicationsAsync(string id, JobStateChanged callback,
            List<Product> products, bool silent, bool fromService, int timeoutInSecond) {
            try {
                // The surrounding try only covers scheduling. An exception thrown inside the task
                // is kept by the Task and is not caught here.
                Task.Run(() => {
                    foreach (var product in products) {
                        var innerId = DownloadProductAndInstallAsync(id == null ? null : $"{id}-{product.UniqueId}", callback,
                            product, null, true, true, timeoutInSecond);
                        StartJob(innerId);
                    }
                });
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        ///     Change product install, uninstall, repair
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <param name="product"></param>
        /// <param name="type"></param>
        /// <param name="silent"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns></returns>
        internal string ChangeProductAsync(string id, JobStateChanged callback, Product product,
            EProductModficationType type, bool silent, bool fromService, int timeoutInSecond) {
            Logger.Debug("Start Change Product Async");
            IJobObject job = null;
            try {
                var jobType = EJobType.ChangeProduct;
                // Maps the modification type to the job type. Any value other than the three
                // listed keeps EJobType.ChangeProduct.
                switch (type) {
                    case EProductModficationType.Install:
                        jobType = EJobType.InstallProduct;
                        break;
                    case EProductModficationType.Uninstall:
                        jobType = EJobType.UninstallApplication;
                        break;
                    case EProductModficationType.Repair:
                        jobType = EJobType.RepairApplication;
                        break;
                }

                // Milliseconds: -1 gives 4 * 60 * 1000 = 240000 (four minutes), and 90 seconds
                // gives 90000.
                var timeout = timeoutInSecond == -1 ? 4 * 60 * 1000 : timeoutInSecond * 1000; //if -1 time out will be 4 min
                var customJobId = JobProgress.CreateJobId(jobType, product.UniqueId);
                // A caller-supplied id wins. Otherwise the id comes from CreateJobId with the job
                // type and the product's UniqueId, so repeated calls for the same product and type
                // share it.
                var jId = id ?? customJobId;

                //don't send update jobs during lock phase
                Logger.Debug("ChangeProductAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    // A running job with this id is returned as is. A job with this id that has
                    // already ended does not match, so a new job is created in its place.
                    job = GetRunningJob(jId);
                    if (job != null) {
                        Logger.Debug("ChangeProduct job already exist [{0}]", job.Id);
                        return job.Id;
                    }

                    // The job name combines the type, "silent" or an empty string, and the product
                    // Guid, for example "Install-silent-'<guid>'".
                    job = InitNewJob(jId, callback, fromService, jobType, $"{type}-{(silent ? "silent" : string.Empty)}-'{product.Guid}'",
                        "No description", timeout);
                    // With Start false, the worker waits in WaitForJobStart until a caller sets
                    // Start (for example through StartJob) or about one second passes.
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ChangeProductAsync: lock object end");

                // The job's token goes only to the outer Task.Run. Cancelling it before that task
                // starts prevents scheduling; the inner Task.Run receives no token.
                Task.Run(() => {
                    Task.Run(() => {
                        WaitForJobStart(job);
                        try {
                            Logger.Debug("Start change task");
                            // Reports zero progress before the install manager starts, so
                            // listeners see the job begin.
                            job.UpdateProgress(0, 0, 0);
                            var install = new InstallManager.InstallManager();
                            // Maps the change state to the job end: Aborted becomes Canceled,
                            // Failed becomes Failed, and any other state becomes Finished.
                            install.ProductChanged += (sender, e) => {
                                var jobState = EJobState.Finished;
                                if (e.ChangeState == EProductChangeState.Aborted) jobState = EJobState.Canceled;
                                if (e.ChangeState == EProductChangeState.Failed) jobState = EJobState.Failed;
                                job.UpdateEndState(jobState, e.ErrorCode, e.Error);
                            };

                            Logger.Debug($"Start {type}");
                            // Change runs synchronously on this task, and the job's end state
                            // arrives through the ProductChanged handler above. That is why the
                            // handler is attached before this call.
                            install.Change(product, type);
                            Logger.Debug($"Done {type}");
                        } catch (Exception ex) {
                            Logger.Error(ex);
                        }
                    });
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
                // Ends the job with the exception if it was created before the failure.
                job?.UpdateEndState(true, ex);
            }
            return null;
        }

        /// <summary>
        ///     Start the download task.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <param name="product"></param>
        /// <param name="destinationPath"></param>
        /// <param name="silent"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns>Id of the job</returns>
        internal string DownloadProductAndInstallAsync(string id, JobStateChanged callback, Product product, string destinationPath,
            bool silent, bool fromService, int timeoutInSecond) {
            Logger.Debug("Start DownloadFileAndInstallAsync");
            IJobObjectResult<IEnumerable<ProductInstallInfo>> job = null;
            try {
                // -1 is passed on unchanged instead of being replaced by a default; any other
                // value is converted from seconds to milliseconds.
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                var customJobId = JobProgress.CreateJobId(EJobType.DownloadAndInstallApplication, product.UniqueId);
                
                //don't send update jobs during lock phase
                Logger.Debug("DownloadProductAndInstallAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    var jId = id ?? customJobId;
                    // An existing job under this id has to implement
                    // IJobObjectResult<IEnumerable<ProductInstallInfo>>; otherwise the cast
                    // throws, and the outer catch returns null.
                    job = (IJobObjectResult<IEnumerable<ProductInstallInfo>>)GetRunningJob(jId);
                    if (job != null) {
                        Logger.Debug("Update job already exist [{0}]", job.Id);
                        return job.Id;
                    }

                    job = InitNewJobResult<IEnumerable<ProductInstallInfo>>(jId, callback, fromService, EJobType.DownloadAndInstallApplication, $"DownloadAndInstall '{jId}'",
                        "No description", timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("DownloadProductAndInstallAsync: lock object end");

                Task.Factory.StartNew(() => {
                    try {
                        WaitForJobStart(job);
                        // HasSuccessorJob keeps JobCompleted from removing the parent from
                        // ListOfJobs while its children run. Each branch below that ends the
                        // parent clears the flag first.
                        job.HasSuccessorJob = true; //set flag here for download/install job
                        // The parent keeps its id but reports DownloadApplication while the child
                        // downloads, and InstallApplication later on.
                        job.StartNewJobType(EJobType.DownloadApplication); //change job type, same job entry. If StartNewJobType is called, set add flag 
                        Logger.Debug("Begin job: " + job.Id + " name: " + job.Name);

                        //count of automatic download patch for this product
                        var countAutomaticUpdates = product.InstallInfos.Count(info => info.DownloadMethod == DownloadMethod.Automatic);
                        //Download
                        var downloadId = DownloadProductAsync(null, downloadProgramJob => {
                            var jobObject = (IJobObject)downloadProgramJob;
                            // When the parent was cancelled, the download child is cancelled and
                            // the parent ends as Canceled, unless it had already ended.
                            if (job.TokenSource.Token.IsCancellationRequested) {
                                //user cancelled job
                                if (!JobObject.JobEnded(job.StateValue)) {
                                    CancelJob(jobObject.Id);
                                    job.HasSuccessorJob = false;
                                    job.UpdateEndState(EJobState.Canceled, 0);
                                }
                            }else if (downloadProgramJob.SuccessfullEnd() || (jobObject.State == EJobState.Rejected && countAutomaticUpdates != 0)) {
                                //Change the type of the job, because we now start the installation of the patch. Set add flag.
                                job.StartNewJobType(EJobType.InstallApplication);
                                Logger.Debug("DownloadProductAndInstallAsync: download ready, now install");
                                //Install
                                var installId = InstallProductAsync(null, installProgramJob => {
                                    if (installProgramJob.SuccessfullEnd()) {
                                        //install completed sucessfull
                                        job.HasSuccessorJob = false; //clear add flag
                                        job.UpdateEndState(false, null); //no error info => in this case get error from successor job
                                    } else {
                                        var childJob = (IJobObject)installProgramJob;
                                        // While the install child runs, its counts and percentage
                                        // are copied to the parent.
                                        if (childJob.State == EJobState.Running) {
                                            job.UpdateProgress(installProgramJob.CurrentCount, installProgramJob.ProgressPercentage, installProgramJob.TotalCount);
                                        } else {
                                            // When the install child ends without success, the
                                            // parent ends with the child's state, cast from
                                            // StateValue, and with its error id and message.
                                            if (childJob.JobEnded()) {
                                                job.HasSuccessorJob = false; //clear add flag
                                                //install failed => end parent job
                                                job.UpdateEndState((EJobState)installProgramJob.StateValue,
                                                    installProgramJob.ErrorId, installProgramJob.ErrorMessage);
                                            }
                                        }
                                    }
                                }, product, silent, fromService, timeoutInSecond);

                                //set id of child job
                                job.ChildJobId = installId;
                                // A cancel that reached the parent before ChildJobId was set could
                                // not have reached this child through CancelJob, so the child is
                                // cancelled here.
                                if (job.State == EJobState.Canceled) {
                                    //special case - cancel job during download finisched, install child job not yet start
                                    Logger.Debug("Parent job cancelled before install child job start");
                                    //cancel install child
                                    CancelJob(installId);
                                }
                            } else {
                                //error download => end parent job
                                if (jobObject.State != EJobState.Running) {
                                    // When the download child ends without success, the parent
                                    // ends with the child's state and error. While the child is
                                    // still Running, only its progress is mirrored.
                                    Logger.Debug("End Job: {0} - {1}", jobObject.Id, jobObject.State);
                                    job.HasSuccessorJob = false; //clear add flag
                                                                 //download failed => end parent job
                                    job.UpdateEndState(jobObject.State, jobObject.ErrorId,
                                        jobObject.ErrorMessage);
                                } else {
                                    job.UpdateProgress(downloadProgramJob.CurrentCount, downloadProgramJob.ProgressPercentage, downloadProgramJob.TotalCount);
                                }
                            }
                        }, product, destinationPath, fromService, timeoutInSecond);

                        //set id of child job
                        job.ChildJobId = downloadId;
                        // GetJob also finds a child that has already ended. If
                        // DownloadProductAsync returned null, the child is null and setting Start
                        // throws, which the catch below turns into the parent's end state.
                        var childJobDownload = GetJob(downloadId);
                        // A cancel that reached the parent before ChildJobId was set did not reach
                        // the download child, so it is cancelled here before it starts.
                        if (job.State == EJobState.Canceled) {
                            //special case - cancel job during download finisched, install child job not yet start
                            Logger.Debug("Parent job cancelled before download child job start");
                            //cancel download child
                            CancelJob(childJobDownload);
                            return;
                        }

                        //start download child job
                        childJobDownload.Start = true;
                    } catch (Exception ex) {
                        // Logged at Debug level; the parent job ends with the exception.
                        Logger.Debug(ex);
                        job.UpdateEndState(false, ex);
                    }
                });
                // Returns the parent id at once. The parent's work proceeds after Start is set or
                // WaitForJobStart gives up.
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
                job?.UpdateEndState(true, ex);
            }
            return null;
        }

        internal string DownloadProductAsync(string id, JobStateChanged callback, Product product, string destinationFolder,
            bool fromService, int timeoutInSecond) {
            Logger.Debug("Start DownloadProductAsync");
            // A null product gives null and creates no job.
            if (product == null) return null;
            IJobObjectResult<IEnumerable<ProductInstallInfo>> job = null;
            try {
                // Milliseconds: -1 gives 20 * 60 * 1000 = 1200000 (twenty minutes), and 120
                // seconds gives 120000.
                var timeout = timeoutInSecond == -1 ? 20 * 60 * 1000 : timeoutInSecond * 1000; //will be 20 minutes
                var customJobId = JobProgress.CreateJobId(EJobType.DownloadApplication, product.UniqueId);

                //don't send update jobs during lock phase
                Logger.Debug("DownloadProductAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    var jId = id ?? customJobId;
                    job = (IJobObjectResult<IEnumerable<ProductInstallInfo>>)GetRunningJob(jId);
                    if (job != null) {
                        Logger.Debug("Download job already exist [{0}]", job.Id);
                        return job.Id;
                    }
                    job = InitNewJobResult<IEnumerable<ProductInstallInfo>>(jId, callback, fromService, EJobType.DownloadApplication, $"Download '{jId}'",
                        "No description", timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("DownloadProductAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    // A job cancelled while waiting to start exits without further work.
                    // CancelJob, which cancels this token, also ends the job.
                    if (job.TokenSource.Token.IsCancellationRequested) return;
                    try {
                        var backendTask = new BackendDataManager();
                        // When the product has no install infos, they are requested from the
                        // backend. The second check below decides whether that request filled
                        // them.
                        if (product.InstallInfos == null || product.InstallInfos.Count == 0) {
                            Logger.Debug("Begin get of download infos for all patches");
                            //instructions are missing
                            //get instructions for this package
                            backendTask.GetCurrentProductVersions(product);
                            Logger.Debug("End get of download infos for all patches");
                        }

                        // Still no infos: the job ends with an InvalidDataException naming the
                        // product.
                        if (product.InstallInfos == null || product.InstallInfos.Count == 0) {
                            //still no info
                            var errorMessage = $"Missing product information for [{product.UniqueId}]";
                            Logger.Info(errorMessage);
                            job.UpdateEndState(false, new InvalidDataException(errorMessage));
                            return;
                        }

                        // The totals cover Automatic patches only. bytesReceived starts with the
                        // sizes of files already on disk, so progress counts them as done.
                        long totalBytesToReceive = 0;
                        long bytesReceived = 0;
                        var completedCalls = 0;
                        var failedDownloads = 0;
                        var rejectedDownloads = 0;
                        Logger.Debug("Have instructions for [{0}] - [{1}]", job.Id, product.InstallInfos.Count);
                        foreach (var info in product.InstallInfos) {
                            Logger.Debug("Have instructions for [{0}] - [{1}, {2}, {3}, {4}]", info.InstallParameter, info.Language,
                                info.Url, info.DownloadSize, info.DownloadMethod);
                            // Non-Automatic patches are counted as rejected and are never
                            // downloaded here.
                            if (info.DownloadMethod != DownloadMethod.Automatic) {
                                rejectedDownloads++;
                                Logger.Debug("The pacth {0} must be downloaded manually", info.Url);
                            } else {
                                // The validation result is stored in DownloadExists, so the
                                // download loop below skips files that are already present.
                                var downloadDone = info.DownloadExists = backendTask.ValidateProductinstallInfo(info);
                                if (downloadDone) {
                                    completedCalls++;
                                    bytesReceived += info.DownloadSize;
                                    Logger.Debug("The pacth {0} was already downloaded", info.Url);
                                }
                                totalBytesToReceive += info.DownloadSize;
                            }
                        }

                        // For example, two infos that are both manual give 2 == 2, so the job ends
                        // as Rejected without downloading anything.
                        if (rejectedDownloads == product.InstallInfos.Count) {
                            Logger.Info("All patches for the product {0} must be downloaded manually", product.UniqueId);
                            //we don't have to download something
                            job.UpdateEndState(EJobState.Rejected, 0);
                            return; //job will be removed by the completed task
                        }

                        // For example, three infos with one manual and two already present give 1
                        // + 2 = 3, so the job ends as Finished.
                        if (rejectedDownloads + completedCalls == product.InstallInfos.Count) {
                            Logger.Info("All patches for the product {0} were already downloaded", product.UniqueId);
                            //we don't have to download something
                            job.UpdateEndState(EJobState.Finished, 0);
                            return; //job will be removed by the completed task
                        }

                        // The patches folder from ProductInfo is created if it is missing; the
                        // repository helper runs before the folder is created.
                        if (!Directory.Exists(ProductInfo.CalvavexPatchesPath)) {
                            ProductInfo.CheckAndCreateTempRepositoryPathSecure();
                            Directory.CreateDirectory(ProductInfo.CalvavexPatchesPath);
                        }

                        var downloader = new FileDownloader.FileDownloader();
                        //needed for download progress - only send status when progress change
                        var savedProgress = -1;
                        // Setting the downloader as Controller lets CancelJob call
                        // CancelDownloadAsync on it.
                        job.Controller = downloader;
                        //add delegate for download progress
                        downloader.DownloadProgressChanged += (sender, args) => {
                            //user cancelled job
                            if (job.TokenSource.Token.IsCancellationRequested) {
                                downloader.CancelDownloadAsync();
                                if (!JobObject.JobEnded(job.StateValue)) {
                                    job.UpdateEndState(EJobState.Canceled, 0);
                                }
                            }
                            // The percentage is over all files. With 50,000,000 bytes already
                            // done, 25,000,000 in this file and 200,000,000 in total, it is
                            // 75,000,000 * 100 / 200,000,000 = 37, truncated by integer division.
                            // Only higher values are reported, so progress does not go backwards.
                            // The count passed on is this file's bytes only.
                            var currentProgress = (int)(((bytesReceived + args.BytesReceived) * 100) / totalBytesToReceive);
                            if (currentProgress > savedProgress) {
                                savedProgress = currentProgress;
                                job.UpdateProgress(args.BytesReceived, currentProgress, totalBytesToReceive);
                            }
                        };
                        //add delegate for download completed
                        downloader.DownloadFileCompleted += (sender, args) => {
                            // Runs once per finished file. Result gets the whole info list each
                            // time, and completedCalls is increased atomically.
                            job.Result = product.InstallInfos;
                            Interlocked.Increment(ref completedCalls);
                            //user cancelled job
                            if (job.TokenSource.Token.IsCancellationRequested) {
                                downloader.CancelDownloadAsync();
                                if (!JobObject.JobEnded(job.StateValue)) {
                                    job.UpdateEndState(EJobState.Canceled, 0);
                                }
                                Logger.Info("{0} download from [{1}] to [{2}].", CompletedState.Failed.ToString(),
                                            args.FileSource, args.FileName);
                            } else {
                                // A Failed state or any error counts as a failed download.
                                if (args.State == CompletedState.Failed || args.Error != null) {
                                    Logger.Debug(args.Error);
                                    Interlocked.Increment(ref failedDownloads);
                                }
                                // completedCalls includes files already on disk. For example, one
                                // manual patch and two downloads end after the second completion,
                                // because 2 + 1 = 3. Two failures give 2 == 2 and the job ends as
                                // Failed. One failure, or one file on disk plus one failure (1 vs
                                // 2), gives Rejected.
                                if (!JobObject.JobEnded(job.StateValue) && completedCalls + rejectedDownloads == product.InstallInfos.Count) {
                                    Logger.Info("All patches downloaded for the product: {0}", product.UniqueId);
                                    if (failedDownloads == completedCalls) {
                                        //all patches for this product failed to be downloaded
                                        job.UpdateEndState(EJobState.Failed, 0);
                                    } else if (failedDownloads > 0) {
                                        //at least one patch for this product failed to be downloaded
                                        job.UpdateEndState(EJobState.Rejected, 0);
                                    } else {
                                        //our last thread that needs to check for errors
                                        job.UpdateEndState(args.State == CompletedState.Canceled ? EJobState.Canceled : EJobState.Finished, 0);
                                    }
                                }
                                // Added after the end check; it raises the base that the next
                                // file's progress builds on.
                                Interlocked.Add(ref bytesReceived, args.BytesTotal);
                                Logger.Info("{0} download from [{1}] to [{2}].", args.State.ToString(),
                                            args.FileSource, args.FileName);
                            }
                        };

                        //Go through the installInfo and start the download of each automatic patch not yet on disk
                        foreach (var installInfo in product.InstallInfos) {
                            //Start the async download, wait for the async download to complete and then move to the next file
                            if (installInfo.DownloadMethod == DownloadMethod.Automatic && !installInfo.DownloadExists) {
                                // The local file name is InstallParameter inside the patches
                                // folder. The path is recorded on the info, and that list becomes
                                // job.Result.
                                var destinationFile = installInfo.InstallParameter;
                                var destinationPath = Path.Combine(ProductInfo.CalvavexPatchesPath, destinationFile);
                                installInfo.LocalPath = destinationPath;
                                var source = new Uri(installInfo.Url);
                                Logger.Info("Start download from [{0}] to [{1}].", installInfo.Url, destinationPath);

                                // Each loop iteration declares its own flag, and the handler added
                                // here sets only that flag. The counting handler was subscribed
                                // first, so it runs before the flag is set, and the end-state
                                // check is done by the time polling stops. Downloads therefore run
                                // one after another, polled every 100 ms.
                                var downloadDone = false;
                                downloader.DownloadFileCompleted += (sender, args) => {
                                    downloadDone = true;
                                };
                                downloader.DownloadFileAsync(source, destinationPath);
                                while (!downloadDone) {
                                    //wait for async download
                                    Thread.Sleep(100);
                                }

                                // A job that ended as Canceled stops the loop, so no further files
                                // are started.
                                if (job.State == EJobState.Canceled) {
                                    Logger.Debug("Download canceled for job {0} - {1} - {2}", job.Id, job.State, job.TokenSource.Token.IsCancellationRequested);
                                    break;
                                }
                            }
                        }
                    } catch (Exception ex) {
                        // Logged at Debug level; the job ends with the exception.
                        Logger.Debug(ex);
                        job?.UpdateEndState(false, ex);
                    }
                }, job.TokenSource.Token);

                // Returns the id at once; the download runs on the task after Start is set or
                // WaitForJobStart gives up.
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
                job?.UpdateEndState(true, ex);
            }
            return null;
        }

        /// <summary>
        ///     Start the install task.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <param name="product"></param>
        /// <param name="silent"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns></returns>
        internal string InstallProductAsync(string id, JobStateChanged callback, Product product, bool silent,
            bool fromService, int timeoutInSecond) {
            Logger.Debug("Start InstallProductAsync");
            IJobObject job = null;
            try {
                // -1 is passed on unchanged; any other value is converted from seconds to
                // milliseconds.
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                var customJobId = JobProgress.CreateJobId(EJobType.InstallApplication, product.UniqueId);
                // The product is serialized onto the job, and ExecuteInstallProduct deserializes
                // it on the queue consumer thread.
                var serializedProduct = Helper.SerializeObject<Product>(product);
                //don't send update jobs during lock phase
                Logger.Debug("InstallProductAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    var jId = id ?? customJobId;
                    job = GetRunningJob(jId);
                    if (job != null) {
                        Logger.Debug("Install job already exist [{0}]", job.Id);
                        return job.Id;
                    }

                    job = InitNewJob(jId, callback, fromService, EJobType.InstallApplication, $"Install {(silent ? "silent" : string.Empty)} '{product.UniqueId}' ",
                        "No description", timeout);
                    job.SerializedParameters = serializedProduct;
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                // While the queue is open, the job is added and zero progress is reported. Once
                // the queue is closed, the job ends at once.
                if (!jobsQueue.IsAddingCompleted) {
                    Logger.Debug($"InstallProductAsync: adding job to queue");
                    jobsQueue.Add(job);
                    job.UpdateProgress(0, 0, 0);
                    Logger.Debug($"InstallProductAsync: added job to queue");
                } else {
                    Logger.Debug($"InstallProductAsync:not possible to add job to queue");
                    // In this branch rebootRequired is true, so the conditional below resolves to
                    // UpdatingRebootRequired; the job ends as Rejected with error code 14.
                    if (rebootRequired) {
                        Logger.Debug($"InstallProductAsync: can't start a new installation because a reboot is currently required");
                        job.UpdateEndState(EJobState.Rejected, 14, null);
                        var updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.RebootRequired", DateTime.Now.ToShortTimeString());
                        if (!string.IsNullOrWhiteSpace(updatingApp))
                            StatusMessage?.Invoke(this, new StatusEventArg(state: (rebootRequired) ?
                                                  AppState.UpdatingRebootRequired : AppState.UpToDate, message: updatingApp));
                    } else {
                        // The queue was closed without a reboot being required, for example by
                        // Dispose; the job ends through UpdateEndState(true, null).
                        job.UpdateEndState(true, null);
                    }
                }
                // The id is returned even for a rejected job, so the caller can read its end
                // state.
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
                job?.UpdateEndState(true, ex);
            }
            return null;
        }

        /// <summary>
        ///     Start the update drivers task.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <param name="products"></param>
        /// <param name="silent"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns></returns>
        internal string UpdateDriversAsync(string id, JobStateChanged callback, List<Product> products, bool silent,
            bool fromService, int timeoutInSecond) {
            Logger.Debug("Start InstallProductAsync");
            IJobObjectResult<DriverUpdateResultInfo> job = null;
            try {
                // A fixed literal, so every call builds the same default id. A second call without
                // an id, made while a driver update runs, gets the running job's id back.
                var productId = "DRIVER:products.UniqueId";
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                var customJobId = JobProgress.CreateJobId(EJobType.UpdateDrivers, productId);
                // The product list is serialized onto the job, while the task below works on the
                // captured list itself.
                var serializedProduct = Helper.SerializeObject<List<Product>>(products);

                //don't send update jobs during lock phase
                Logger.Debug("UpdateDriversAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    var jId = id ?? customJobId;
                    job = (IJobObjectResult<DriverUpdateResultInfo>)GetRunningJob(jId);
                    if (job != null) {
                        Logger.Debug("Update Driver job already exist [{0}]", job.Id);
                        return job.Id;
                    }

                    job = InitNewJobResult<DriverUpdateResultInfo>(jId, callback, fromService, EJobType.ListOfInstalledApplications,
                        "UpdateDriversAsync", string.Empty, timeout);
                    job.SerializedParameters = serializedProduct;
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ListOfInstalledDriversAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    job.UpdateProgress(0, 0, 0);
                    // Reading DriveManager creates the DriverManager on first use.
                    job.Controller = DriveManager;

                    var startTime = DateTime.UtcNow;
                      
                    try {
                        var installManager = new InstallManager.InstallManager();
                        InstallResult result = installManager.InstallDriverUpdate(products);
                        // result.Result decides the state. On success the result object carries
                        // RebootNeeded, and DeviceIds is set only when SuccesfulInstallIds is not
                        // null.
                        job.State = result.Result ? EJobState.Finished : EJobState.Failed;
                        if (result.Result) {
                            var jobResult = new DriverUpdateResultInfo();
                            jobResult.RebootNeeded = result.RebootNeeded;
                            if (result.SuccesfulInstallIds != null)
                            {
                                jobResult.DeviceIds = result.SuccesfulInstallIds;
                            }

                            job.Result = jobResult;
                            job.UpdateEndState(false, null);
                        } else {
                            job.UpdateEndState(EJobState.Failed, 0);
                        }
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    } finally {
                        // Logs the duration at Warn level, whatever the outcome.
                        TimeSpan duration = DateTime.UtcNow - startTime;
                        Logger.Warn("End job done before lock free, within milliseconds:" + duration.TotalMilliseconds);
                    }
                  
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
                job?.UpdateEndState(true, ex);
            }
            return null;
        }

        /// <summary>
        /// Builds the properties for the tracker events: latest version, UniqueId and the product
        /// id, plus "JobState" when state is given. A null product gives null.
        /// </summary>
        internal Dictionary<string, object> GetMixpanelProductInfo(Product product, string state = null) {
            if(product == null) {
                return null;
            }

            var ret = new System.Collections.Generic.Dictionary<string, object>() {
                { "Product Latest Version", product.LatestProductVersion },
                { "Product", product.UniqueId },
                {"Product ID", product.ProductIdDalrotia }
            };

            if (state != null) {
                ret.Add("JobState", state);
            }

            return ret;
        } 

        /// <summary>
        ///     Entry point for the install product task.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        internal bool ExecuteInstallProduct(IJobObject job) {
            // Runs on the queue consumer thread. The return value tells the consumer whether a
            // reboot is now needed.
            Logger.Debug("ExecuteInstallProduct: enter {0}", job.Id);

            // A job cancelled before it was taken from the queue is ended and returns false, so
            // the queue keeps running.
            if (job.TokenSource.Token.IsCancellationRequested) {
                Logger.Debug("ExecuteInstallProduct: job cancelled {0}", job.Id);
                job.UpdateEndState(true, null);
                return false;
            }

            // With a reboot pending, the job ends as Rejected with error code 14, and returning
            // true keeps rebootRequired set.
            if (rebootRequired) {
                Logger.Debug($"ExecuteInstallProduct: can't start a new installation because a reboot is currently required");
                job.UpdateEndState(EJobState.Rejected, 14, null);
                return true;
            }

            // Waits up to about one second for Start, then marks the job Running whether or not
            // Start was set.
            WaitForJobStart(job);

            Logger.Debug("ExecuteInstallProduct: begin {0}", job.Id);
            try {
                // Rebuilds the product from SerializedParameters, which InstallProductAsync set.
                var product = (Product)Helper.DeserializeObject<Product>(job.SerializedParameters);
                var installManager = new InstallManager.InstallManager();
                job.UpdateProgress(1, 100, 1);
                // The start and end tracker events are sent without being awaited.
                Tracker.Instance.SendEventAsync(EventType.StartPatchDeploy, GetMixpanelProductInfo(product));              
                // Install runs synchronously, so the next queued job waits until it returns.
                var installResult = installManager.Install(product);

                // Later checks override earlier ones: Aborted becomes Canceled, Failed becomes
                // Failed, both reboot states become Rejected, and everything else becomes Finished.
                var installState = EJobState.Finished;
                if (installResult.ChangeState == EProductChangeState.Aborted)
                    installState = EJobState.Canceled;
                if (installResult.ChangeState == EProductChangeState.Failed)
                    installState = EJobState.Failed;
                if (installResult.ChangeState == EProductChangeState.RebootRequired || installResult.ChangeState == EProductChangeState.RebootRequiredFailed)
                    installState = EJobState.Rejected;

                Tracker.Instance.SendEventAsync(EventType.EndPatchDeploy, GetMixpanelProductInfo(product, installState.ToString()));

                job.UpdateEndState(installState, installResult.ErrorCode, installResult.Error);
                // Only RebootRequiredFailed returns true. RebootRequired also ends the job as
                // Rejected but returns false, so the queue stays open.
                if (installResult.ChangeState == EProductChangeState.RebootRequiredFailed) {
                    Logger.Debug("ExecuteInstallProduct: end {0}. Reboot Required. ChangeSate = {1}, State = {2}", job.Id, installResult.ChangeState, installState);
                    return true;
                }
                Logger.Debug("ExecuteInstallProduct: end {0}. Reboot NOT Required. ChangeSate = {1}, State = {2}", job.Id, installResult.ChangeState, installState);

            } catch (Exception ex) {
                // Logged at Debug level; the job ends with the exception and false is returned.
                Logger.Debug(ex);
                job.UpdateEndState(false, ex);
            }

            return false;
        }

        /// <summary>
        ///     List Installed Applications
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callbackProgress"></param>
        /// <param name="applicationTypes"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns></returns>
        internal string ListOfInstalledApplicationsAsync(string id, JobStateChanged callbackProgress, EApplicationTypes applicationTypes, bool fromService,
            int timeoutInSecond) {
            Logger.Debug($"Start ListOfInstalledApplicationsAsync: {applicationTypes} JobId: {id}");
            try {
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                IJobObjectResult<IEnumerable<Product>> job;
                //don't send update jobs during lock phase
                Logger.Debug("ListOfInstalledApplicationsAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    // A blank id makes GetJobInternal return null, so a new job is created on each
                    // such call. A non-blank id that matches a running job reuses it.
                    job = (IJobObjectResult<IEnumerable<Product>>)GetRunningJob(id);
                    if (job != null) return job.Id;
                    job = InitNewJobResult<IEnumerable<Product>>(id, callbackProgress,
                  fromService, EJobType.ListOfInstalledApplications, $"{EJobType.ListOfInstalledApplications.ToString()}_{applicationTypes.ToString()}",
                        string.Empty, timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ListOfInstalledApplicationsAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    job.UpdateProgress(0, 0, 0);
                    // Reading Inspector builds the inspector on first use.
                    job.Controller = Inspector;

                    var startTime = DateTime.UtcNow;

                    try {
                        // GetApplications runs synchronously on this task. Result is set before
                        // UpdateEndState so it is in place when the job ends.
                        job.Result = Inspector.GetApplications(applicationTypes, EProductCollectorTypes.Applications);
                        job.UpdateEndState(false, null);
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    } finally {
                        TimeSpan duration = DateTime.UtcNow - startTime;
                        Logger.Warn("End job done before lock free, within milliseconds:" + duration.TotalMilliseconds);
                    }
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        ///     List Installed Drivers
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callbackProgress"></param>
        /// <param name="applicationTypes"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <returns></returns>
        internal string ListOfInstalledDriversAsync(string id, JobStateChanged callbackProgress, EApplicationTypes applicationTypes, bool fromService,
            int timeoutInSecond) {
            // Same flow as ListOfInstalledApplicationsAsync, but it uses the Drivers collector;
            // the job type is still ListOfInstalledApplications.
            Logger.Debug($"Start ListOfInstalledDriversAsync: {applicationTypes} JobId: {id}");
            try {        
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                IJobObjectResult<IEnumerable<Product>> job;

                //don't send update jobs during lock phase
                Logger.Debug("ListOfInstalledDriversAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    job = (IJobObjectResult<IEnumerable<Product>>)GetRunningJob(id);
                    if (job != null) return job.Id;
                    job = InitNewJobResult<IEnumerable<Product>>(id, callbackProgress, fromService,
                    EJobType.ListOfInstalledApplications,$"{EJobType.ListOfInstalledApplications.ToString()}_{applicationTypes}",
                        string.Empty, timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ListOfInstalledDriversAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    job.UpdateProgress(0, 0, 0);
                    job.Controller = Inspector;

                    var startTime = DateTime.UtcNow;

                    try {
                        job.Result = Inspector.GetApplications(applicationTypes, EProductCollectorTypes.Drivers);
                        job.UpdateEndState(false, null);
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    } finally {
                        TimeSpan duration = DateTime.UtcNow - startTime;
                        Logger.Warn("End job done before lock free, within milliseconds:" + duration.TotalMilliseconds);
                    }
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Scan installed drivers - search on all installed drivers on the PC, regardless of the Dalrotia catalog.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callbackProgress"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <param name="licStatus"></param>
        /// <returns></returns>
        internal string ScanInstalledDriversAsync(string id, JobStateChanged callbackProgress, bool fromService,
           int timeoutInSecond, SwuLicenseStatus licStatus) {
            // Unlike ScanListOfApplicationsAsync, this method does not take InspectorLockObj
            // around the scan.
            Logger.Debug($"Start ScanInstalledDriversAsync");
            try {
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                IJobObjectResult<IEnumerable<Product>> job;
                //don't send update jobs during lock phase
                Logger.Debug("ScanInstalledDriversAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    job = (IJobObjectResult<IEnumerable<Product>>)GetRunningJob(id);
                    if (job != null) return job.Id;
                    job = InitNewJobResult<IEnumerable<Product>>(id, callbackProgress, fromService,
                              EJobType.ScanDrivers,
                              $"Get list of installed driver entries",
                             "No description", timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ScanInstalledDriversAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    try {
                        job.UpdateProgress(0, 0, 0);
                        job.Controller = Inspector;
                        // The scan runs synchronously with the given license status, and the job
                        // ends when it returns.
                        Inspector.Scan(EProductCollectorTypes.Drivers, licStatus);
                        Logger.Debug("End job: " + job.Id + " name:" + job.Name);
                        job.UpdateEndState(false, null);
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    }
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        ///     Scan
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callbackProgress"></param>
        /// <param name="fromService"></param>
        /// <param name="timeoutInSecond"></param>
        /// <param name="licStatus"></param>
        /// <returns></returns>
        internal string ScanListOfApplicationsAsync(string id, JobStateChanged callbackProgress, bool fromService,
            int timeoutInSecond, SwuLicenseStatus licStatus) {
            Logger.Debug($"Start ScanForInstalledApplicationsAsync");
            try {
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                IJobObject job;
                //don't send update jobs during lock phase
                Logger.Debug("ScanForInstalledApplicationsAsync: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    // With a blank id there is no duplicate lookup, so each call creates a new
                    // scan job.
                    if (!string.IsNullOrWhiteSpace(id)) {
                        job = GetRunningJob(id);
                        if (job != null) {
                            Logger.Debug("Scan job already exist [{0}]", job.Id);
                            return job.Id;
                        }
                    }

                    job = InitNewJob(id, callbackProgress, fromService, EJobType.Scan, "Scan System for list of all applications types",
                    "No description", timeout);
                    job.Start = false;
                    // The scan status handlers are added next to the caller's callback (+= adds,
                    // it does not replace), so status messages go out as the scan progresses and
                    // when it ends.
                    job.CallbackChange += ScanJobProgress;
                    job.Completed += ScanJobCompleted;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ScanForInstalledApplicationsAsync: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    // Tracks whether InspectorLockObj is held, so finally releases it only after
                    // an exception thrown while it was held.
                    var inspectorLocked = false;
                    try {
                        job.UpdateProgress(0, 0, 0);
                        job.Controller = Inspector;
                        Logger.Debug("Begin job: " + job.Id + " name: " + job.Name);

                        //get lock for inspector
                        var scanDone = false;
                        var countTry = 0;
                        // Two attempts: after the first failure, a configuration check is
                        // triggered and the scan runs once more.
                        var tryMax = 2;
                        while (!scanDone && countTry < tryMax) {
                            countTry++;

                            //check of local catalog file
                            if (!File.Exists(BusinessLayerFactory.GetCatalogPath()) || IsDownloadOfConfigFileRunning()) {
                                //download and update trigger, update of state of the update jobs must by blocked 
                                job.UpdateProgress(-1, 0, 0);
                                // The current CustomText is saved and replaced with the
                                // configuration key while waiting; it is restored once the wait
                                // succeeds.
                                var customText = job.CustomText;
                                job.CustomText = "global.updatingConfiguration";
                                // If another thread is already downloading, DownloadConfigFile
                                // returns at once. WaitForDownloadConfig then waits up to 10 * 60
                                // * 1000 = 600000 ms for that download to finish.
                                DownloadConfigFile(); //maybe dowloaded by the service - check the flag
                                var configReady = WaitForDownloadConfig(10 * 60 * 1000); //check again
                                job.UpdateProgress(0, 0, 0);
                                if (!configReady)
                                    throw new TimeoutException("Time out downloading configuration files");
                                job.CustomText = customText;
                            }
                            // Waits up to 10 s for the scan lock. A timeout throws, and the outer
                            // catch ends the job.
                            Monitor.TryEnter(InspectorLockObj, 10000, ref inspectorLocked);
                            if (!inspectorLocked) {
                                throw new TimeoutException("ScanListOfApplicationsAsync: Wait for lock");
                            }

                            try {
                                Inspector.Scan(EProductCollectorTypes.Applications, licStatus);
                                Logger.Debug("End job: " + job.Id + " name:" + job.Name);
                                job.UpdateEndState(false, null);
                                scanDone = true;
                            } catch (Exception e) {
                                // A failed first attempt is only logged. On the second attempt
                                // (countTry == tryMax), the job ends with that error.
                                Logger.Debug("Scan Error: " + e.Message);
                                if (countTry == tryMax) {
                                    Logger.Debug("End job: " + job.Id + " name:" + job.Name);
                                    job.UpdateEndState(false, e);
                                }
                            }

                            // After a failed first attempt, a backend configuration check is
                            // triggered before the retry.
                            if (!scanDone && countTry < tryMax) {
                                //try to update config file
                                new BackendDataManager().CheckConfigFile(); //don't do anything - only trigger the update
                            }

                            // The lock is released at the end of each attempt, so the
                            // configuration wait at the top of the next attempt runs without
                            // holding it.
                            Monitor.Exit(InspectorLockObj);
                            inspectorLocked = false;
                        }
                        Logger.Debug("Scan done for job: " + job.Id + " name:" + job.Name);
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    } finally {
                        // Releases the scan lock when an exception left it held.
                        if (inspectorLocked) Monitor.Exit(InspectorLockObj);
                    }
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Status for scan jobs. A count of -1 sends UpdatingConfiguration, 0 percent sends
        /// nothing, and 100 percent sends the number of outdated applications. Any other value, for
        /// example 42, sends ScanRunning with that percentage.
        /// </summary>
        internal void ScanJobProgress(IJobProgress jobObject) {
            var now = DateTime.Now;
            if (jobObject.CurrentCount == -1) {
                var runningScanMessage = Invoker.InvokeLocalizedMessage("global.appstatuses.UpdatingConfiguration", now.ToShortTimeString());
                if (!string.IsNullOrWhiteSpace(runningScanMessage))
                    StatusMessage?.Invoke(this, new StatusEventArg(state: AppState.UpdatingConfiguration, message: runningScanMessage));
            } else {
                if (jobObject.ProgressPercentage == 0)
                    return; //no changes
                if (jobObject.ProgressPercentage == 100) {
                    //send outdated applications
                    var outdated = ListOfInstalledApplications(EApplicationTypes.Outdated, false);
                    // Counts outdated applications by asking the inspector synchronously.
                    var count = outdated.ToList().Count;
                    var updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.ScanDoneOutdatedAppsFound", now.ToShortTimeString(), count);
                    if (!string.IsNullOrWhiteSpace(updatingApp))
                        StatusMessage?.Invoke(this, new StatusEventArg(state: AppState.ScanFinish, message: updatingApp));
                } else {
                    var updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.ScanRunning", now.ToShortTimeString(),
                        jobObject.ProgressPercentage);
                    if (!string.IsNullOrWhiteSpace(updatingApp))
                        StatusMessage?.Invoke(this, new StatusEventArg(state: AppState.Scanning, message: updatingApp));
                }
            }
        }

        /// <summary>
        /// Sends the same outdated-count message as the 100 percent case, when the scan job
        /// completes.
        /// </summary>
        internal void ScanJobCompleted(IJobProgress jobObject) {
            var now = DateTime.Now;
            var outdated = ListOfInstalledApplications(EApplicationTypes.Outdated, false);
            var count = outdated.ToList().Count;
            var updatingApp = Invoker.InvokeLocalizedMessage("global.appstatuses.ScanDoneOutdatedAppsFound", now.ToShortTimeString(), count);
            if (!string.IsNullOrWhiteSpace(updatingApp))
                StatusMessage?.Invoke(this, new StatusEventArg(state: AppState.ScanFinish, message: updatingApp));
        }

        /// <summary>
        /// Empty handler; the constructor subscribes it to StatusMessage.
        /// </summary>
        internal void StatusMessageHandler(object sender, StatusEventArg e) {
        }

        /// <summary>
        /// Same pattern as the listing methods: a blank id gives a new job, and a matching running
        /// id reuses it.
        /// </summary>
        internal string ListOfDiaryEntries(string id, JobStateChanged callbackProgress, bool fromService,
           int timeoutInSecond) {
            Logger.Debug($"Start ListOfDiaryEntries");
            try {
                var timeout = timeoutInSecond == -1 ? -1 : timeoutInSecond * 1000;
                IJobObjectResult<IEnumerable<DiaryEntry>> job;
                //don't send update jobs during lock phase
                Logger.Debug("ListOfDiaryEntries: lock object begin");
                var lockTaken = false;
                try {
                    Monitor.TryEnter(LockObject, 1000, ref lockTaken);
                    job = (IJobObjectResult<IEnumerable<DiaryEntry>>)GetRunningJob(id);
                    if (job != null) return job.Id;
                    job = InitNewJobResult<IEnumerable<DiaryEntry>>(id, callbackProgress, fromService,
                              EJobType.ListOfDiaryEntries, $"Get list of diary entries",
                             "No description", timeout);
                    job.Start = false;
                } finally {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                Logger.Debug("ListOfDiaryEntries: lock object end");

                Task.Run(() => {
                    WaitForJobStart(job);
                    try {
                        job.UpdateProgress(0, 0, 0);
                        job.Controller = Diary;
                        // Loads the entries synchronously and stores them as the result before the
                        // job ends.
                        job.Result = Diary.LoadDiaryEntries();
                        job.UpdateEndState(false, null);
                    } catch (Exception ex) {
                        Logger.Error(ex);
                        job.UpdateEndState(false, ex);
                    }
                }, job.TokenSource.Token);
                return job.Id;
            } catch (Exception ex) {
                Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns the last scan info for the Applications collector synchronously on the caller's
        /// thread; it builds the inspector on first use.
        /// </summary>
        internal LastScanInfo GetLastScanInfo() {
            const EProductCollectorTypes type = EProductCollectorTypes.Applications;
            return Inspector.GetLastScanInfo(type);
        }

        /// <summary>
        /// Synchronous query for applications; any exception is logged and null is returned, so
        /// callers get null on failure.
        /// </summary>
        internal IEnumerable<Product> ListOfInstalledApplications(EApplicationTypes applicationTypes, bool fromService) {
            const EProductCollectorTypes type = EProductCollectorTypes.Applications;
            try {
                return Inspector.GetApplications(applicationTypes, type);
            } catch (Exception ex) {
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Synchronous query for drivers through GetDrivers; any exception is logged and null is
        /// returned.
        /// </summary>
        internal IEnumerable<Product> ListOfInstalledDrivers(EApplicationTypes applicationTypes) {
            try {
                return Inspector.GetDrivers(applicationTypes);
            } catch (Exception ex) {
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds an inspector with two handlers: ProductChanged is logged and forwarded to this
        /// class's ProductChanged event, and progress is copied onto running Scan jobs.
        /// </summary>
        internal Inspector.Inspector InitInspector() {
            var newInspector = new Inspector.Inspector();
            newInspector.ProductChanged += (sender, arg) =>
            {
                Logger.Info($"Executer:Fire ProductChanged for ->{arg.UniqueId}");
                ProductChanged?.Invoke(sender, arg);
            };            
            newInspector.ProgressChanged += (sender, progress) => {
                // Takes a fresh snapshot of running Scan jobs on each event, so several concurrent
                // scan jobs receive the same progress.
                foreach (var job in GetListOfRunningJob(EJobType.Scan)) {
                    job.UpdateProgress(progress.CurrentCount, progress.ProgressPercentage, progress.TotalCount);
                }
            };
            return newInspector;
        }

        /// <summary>
        /// TryEnter without a timeout returns at once. If another thread holds the lock, this call
        /// logs and returns false without downloading. The busy flag is set around
        /// UpdateConfiguration and cleared afterwards, and the lock is released in finally.
        /// </summary>
        internal bool DownloadConfigFile() {
            var lockTaken = false;
            try {
                var success = false;
                Monitor.TryEnter(downloadConfigIsRunning, ref lockTaken);
                if (lockTaken) {
                    try {
                        Logger.Debug("Downloading config data.");
                        Logger.Debug("Setting busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        var busyFlag = GlobalSemaphoreHelper.SetBusyFlag();
                        Logger.Debug("State after setting busy flag: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        // The return value is the result of UpdateConfiguration(false); an
                        // exception leaves it false.
                        success = (new BackendDataManager().UpdateConfiguration(false));
                        //remove busy flag
                        Logger.Debug("Clearing busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        GlobalSemaphoreHelper.ClearBusyFlag(busyFlag);
                        Logger.Debug("State after clearing busy flag: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        //log new data
                        BackendDataManager.LogCatalogDetails();
                    } catch (Exception ex) {
                        Logger.Error(ex);
                    }
                } else {
                    Logger.Debug("Download of config data already running");
                }
                return success;
            } finally {
                if (lockTaken) {
                    Monitor.Exit(downloadConfigIsRunning);
                }
            }
        }

        /// <summary>
        /// Probes the lock: taking it at once means no other thread is downloading, and it is
        /// released immediately. Monitor is reentrant, so on the thread that is itself running
        /// DownloadConfigFile this reports false.
        /// </summary>
        internal bool IsDownloadOfConfigFileRunning() {
            var lockTaken = false;
            try {
                Monitor.TryEnter(downloadConfigIsRunning, ref lockTaken);
                // No lock count = download still running
                if (lockTaken) {
                    Logger.Debug("Download of config file not running");
                    return false;
                }

                Logger.Debug("Download of config file is running");
                return true;

            } finally {
                if (lockTaken) {
                    Monitor.Exit(downloadConfigIsRunning);
                }
            }
        }

        /// <summary>
        /// Blocks up to timeout milliseconds. Getting the lock means no download holds it any
        /// longer, either because it finished or because none was running; it is released at once.
        /// </summary>
        internal bool WaitForDownloadConfig(int timeout) {
            var lockTaken = false;
            try {
                Logger.Debug("Waiting for download");
                Monitor.TryEnter(downloadConfigIsRunning, timeout, ref lockTaken);
                // lock count = download done
                if (lockTaken) {
                    Logger.Debug("Download of config was done");
                    return true;
                }

                Logger.Debug("Download of config still running");
                return false;

            } finally {
                if (lockTaken) {
                    Monitor.Exit(downloadConfigIsRunning);
                }
            }
        }

        /// <summary>
        /// Returns false for a null product or for null install infos. Exceptions from the backend
        /// validation are swallowed and also give false.
        /// </summary>
        internal bool ValidedDownloadedFile(Product product) {
            try {
                if (product == null || product.InstallInfos == null) {
                    Logger.Debug("No download info available");
                    return false;
                }

                if (new BackendDataManager().ValidateProductDownloads(product)) {
                    Logger.Debug("Download available");
                    return true;
                }
            } catch (Exception) {
            }

            Logger.Debug("No download available");
            return false;
        }

        /// <summary>
        ///     A call back method, that will be called
        ///     if a job has ended.
        /// </summary>
        /// <param name="jobObject"></param>
        internal void JobCompleted(IJobProgress jobObject) {
            if (!jobObject.HasSuccessorJob) { //workaround if parent job was download and install
                IJobObject job = null;
                //remove old job
                if (ListOfJobs.ContainsKey(jobObject.Id))
                    job = ListOfJobs[jobObject.Id];
                if (job != null) {
                    // The busy flag is cleared through GlobalSemaphoreHelper and then set to null
                    // before the job leaves the registry.
                    if (job.BusyFlag != null) {
                        Logger.Debug("Clearing busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        GlobalSemaphoreHelper.ClearBusyFlag(job.BusyFlag);
                        Logger.Debug("State after clearing busy flag: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        job.BusyFlag = null;
                    }

                    Logger.Debug("JobCompleted: ListOfJobs.TryRemove(out existingJob): " + job.Id);
                    // TryRemove tolerates the entry having been removed concurrently.
                    ListOfJobs.TryRemove(job.Id, out job);
                }
            }
        }

        /// <summary>
        /// Returns false for an unknown id, which includes jobs JobCompleted has already removed;
        /// otherwise it delegates to CancelJob(IJobObject).
        /// </summary>
        internal bool CancelJob(string jobId) {
            if (!ListOfJobs.ContainsKey(jobId)) {
                Logger.Debug("Cancel: job not found {0}", jobId);
                return false;
            }
            var job = ListOfJobs[jobId];
            return CancelJob(job);
        }

        /// <summary>
        /// Returns true for any non-null job, even one that had already ended; the state is left
        /// alone in that case.
        /// </summary>
        internal bool CancelJob(IJobObject job) {
            if (job == null) {
                Logger.Debug("Cancel: job is null");
                return false;
            }

            Logger.Debug("Cancelling job [{0}] [{1}]", job.Id, job.State);
            //send cancel to children job
            //send cancel only to depend child, job that is running, download not job install or other child's
            if (!string.IsNullOrWhiteSpace(job.ChildJobId)) {
                Logger.Debug("Cancelling child job: {0}", job.ChildJobId);
                var child = GetJob(job.ChildJobId);
                if (child != null)
                    CancelJob(child); //recursive call
                job.HasSuccessorJob = false; //clear flag - don't work but to be sure
            }

            // For a download job whose controller is the FileDownloader, CancelDownloadAsync is
            // also called, so the transfer stops without waiting for the next progress event.
            if (job.JobType == EJobType.DownloadApplication && job.Controller is FileDownloader.FileDownloader) {
                //special case for download job, ensure as fast as possible cancellation
                job.TokenSource.Cancel(); //token for job
                ((FileDownloader.FileDownloader)job.Controller).CancelDownloadAsync(); //cancel call to downloader
                // The JobEnded check keeps an end state that was already set from being
                // overwritten.
                if (!JobObject.JobEnded(job.StateValue)) {
                    job.UpdateEndState(true, null);
                }
            } else {
                job.TokenSource.Cancel();
                if (!JobObject.JobEnded(job.StateValue)) {
                    job.UpdateEndState(true, null);
                }
            }
            return true;
        }

        /// <summary>
        /// A blank id gives null. With onlyRunning set, an ended job is hidden: for an ended job
        /// "x", GetJob("x") returns it and GetRunningJob("x") returns null.
        /// </summary>
        internal IJobObject GetJobInternal(string jobId, bool onlyRunning) {
            if (string.IsNullOrWhiteSpace(jobId) || ListOfJobs == null)
                return null;

            IJobObject jobObject = null;
            if (ListOfJobs.ContainsKey(jobId)) {
                jobObject = ListOfJobs[jobId];
            }

            IJobObject test = null;
            if (!onlyRunning || (jobObject != null && !jobObject.JobEnded()))
                test = jobObject;

            // This cast is used only for the debug log below; it has no effect on the returned
            // value.
            IJobObjectResult<object> gTest = test as IJobObjectResult<Object>;
            if (gTest != null) {
                Logger.Debug("Is type of IJobObjectResult, IJobObjectResult.Id=" + gTest.Id);
            }
            return test;
        }

        internal IJobObject GetJob(string jobId) {
            return GetJobInternal(jobId, false);
        }

        /// <summary>
        /// Same lookup as GetJob; ended jobs are included.
        /// </summary>
        internal IJobObject GetJobResult(string jobId) {
            return GetJobInternal(jobId, false);
        }

        internal IJobObject GetRunningJob(string jobId) {
            return GetJobInternal(jobId, true);
        }

        /// <summary>
        ///     Returns a list of jobs.
        /// </summary>
        /// <param name="all">False if only running jobs</param>
        /// <returns></returns>
        internal IEnumerable<ClientJobObject> GetListOfJobs(bool all) {
            // With all false, a list of jobs that have not ended is taken first; with all true,
            // the dictionary's Values are used.
            IEnumerable<IJobObject> jobs;
            if (!all) {
                jobs = ListOfJobs.Where(x => !x.Value.JobEnded()).Select(x => x.Value).ToList();
            } else {
                jobs = ListOfJobs.Values;
            }
            Logger.Debug($"GetListOfJobs:: count: {ListOfJobs.Count()} all = {all.ToString()}");
            List<ClientJobObject> returnJobs = new List<ClientJobObject>();
            foreach (var job in jobs) {
                Logger.Debug($"GetListOfJobs:: jobid: {job.Id} job state = {job.StateValue}");
                var cleanJob = new ClientJobObject();
                // Copies the properties with matching names into a ClientJobObject, then sets
                // JobType explicitly as an int.
                Helper.CopySameProperties(job, cleanJob);
                cleanJob.JobType = (int)job.JobType;
                returnJobs.Add(cleanJob);
                
            }
            return returnJobs;
        }

        /// <summary>
        /// Returns an array snapshot of running jobs of one type; InitInspector uses it for
        /// progress.
        /// </summary>
        internal IJobObject[] GetListOfRunningJob(EJobType type) {
            return ListOfJobs.Where(x => x.Value.JobType == type && !x.Value.JobEnded()).Select(y => y.Value).ToArray();
        }

        /// <summary>
        /// Bitwise test: a job counts when its type shares a bit with InstallApplication or
        /// DownloadApplication and the job has not ended.
        /// </summary>
        internal int CountOfRunningUpdateJobs() {
            return ListOfJobs.Where(x => (((int)x.Value.JobType & (int)EJobType.InstallApplication) > 0
                 || ((int)x.Value.JobType & (int)EJobType.DownloadApplication) > 0) && !x.Value.JobEnded()).Select(y => y.Value).Count();
        }

        /// <summary>
        /// Builds the job with the timeout in milliseconds. If RegisterJob returns false, this
        /// returns null, and callers then throw on job.Start; their catch turns that into a null
        /// id.
        /// </summary>
        internal IJobObject InitNewJob(string id, JobStateChanged callback, bool fromService,
            EJobType type, string name, string description, int timeout) {
            IJobObject job = new JobObject(id, timeout) {
                CallbackChange = callback,
                FromService = fromService,
                Name = name,
                Description = description,
                JobType = type
            };
            if (!RegisterJob(job)) return null;
            return job;
        }

        /// <summary>
        /// Generic form of InitNewJob for jobs that carry a typed Result; it handles a false
        /// RegisterJob the same way.
        /// </summary>
        internal IJobObjectResult<T> InitNewJobResult<T>(string id, JobStateChanged callbackProgress, bool fromService,
           EJobType type, string name, string description, int timeout) {
            IJobObjectResult<T> job = new JobObjectResult<T>(id, timeout) {
                CallbackChange = callbackProgress,
                FromService = fromService,
                Name = name,
                Description = description,
                JobType = type
            };
            if (!RegisterJob(job)) return null;
            return job;
        }

        /// <summary>
        /// An unknown id gives false. A job that was already started gets ResendState, which pushes
        /// its current state again; then Start is set.
        /// </summary>
        internal bool StartJob(string jobId) {
            var job = GetJob(jobId);
            if (job != null) {
                if (job.Start) {
                    Logger.Debug("Resend state of job:" + jobId);
                    job.ResendState();
                }
                job.Start = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Polls every 10 ms, up to 100 times (about one second). A wait of more than 10 loops
        /// (about 100 ms) is logged at Info level. The job is then marked Running even if Start was
        /// never set.
        /// </summary>
        internal void WaitForJobStart(IJobObject job) {
            var loopCounter = 0;
            while (!job.Start && loopCounter < 100) {
                Thread.Sleep(10);
                loopCounter++;
            }
            //log if ... more than 100ms 
            if (loopCounter > 10)
                Logger.Info($"End of waiting for start jobID: {job.Id} loop: {loopCounter} JobType: {job.JobType}");
            job.State = EJobState.Running;
        }

        /// <summary>
        ///     Raise the GeneralMessage event.
        /// </summary>
        private void OnGeneralMessage(GeneralMessageArg e) {
            // Raises GeneralMessage with this object as sender, if it has subscribers.
            GeneralMessage?.Invoke(this, e);
        }

        /// <summary>
        ///     Stop and release timer
        /// </summary>
        /// <param name="someTimer"></param>
        private void SafeReleaseTimer(System.Timers.Timer someTimer) {
            // Does nothing for null; otherwise stops the timer and then disposes it.
            if (someTimer != null) {
                someTimer.Stop();
                someTimer.Dispose();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Cancels each unfinished job, working on an array snapshot. It then cancels the queue
        /// token, closes the queue and waits for the consumer. Only with disposing does it also
        /// dispose the task, the static token source and the queue. disposed is set at the end, so
        /// a second call does nothing.
        /// </summary>
        private void Dispose(bool disposing) {
            if (!disposed) {
                //cancel any running job
                var itemToCancel = (from x in ListOfJobs where !x.Value.JobEnded() select x.Value).ToArray();
                foreach (var job in itemToCancel) {
                    CancelJob(job);
                }

                //job queue
                Logger.Debug("JobAgent queue count: {0}", jobsQueue.Count);
                JobsQueueTokenSource.Cancel();
                jobsQueue.CompleteAdding();
                if (jobsQueueConsumer != null) {
                    // Blocks until the consumer returns, which happens through
                    // OperationCanceledException once the token is cancelled.
                    Task.WaitAll(jobsQueueConsumer);
                }

                //dispose objects
                if (disposing) {
                    if (jobsQueueConsumer != null) jobsQueueConsumer.Dispose();
                    JobsQueueTokenSource.Dispose();
                    jobsQueue.Dispose();
                }
            }
            disposed = true;
        }
        #endregion
    }
}
