/*
 * Exposes the updater's operations to a UI client over a single-instance, multi-threaded service
 * and sends results back through one stored callback channel. Most public calls deserialize their
 * input, hand the work to the shared Executer as a job with CallbackJobProgress as the progress
 * sink, and return the job id, or null if anything throws. A scheduler runs periodic work: a daily
 * heartbeat, a config download, download-folder cleanup, a self-update check, and then a
 * background scan whose completion may start automatic updates. The license status is a static
 * field. It is refreshed from the ACP license provider, and callers receive clones of it. User
 * notifications go to a toast bridge process when the OS supports it, and otherwise to the
 * launcher through a command.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dalrotia.Acp;
using Dalrotia.SoftwareUpdater.BusinessLayerExecuter;
using Dalrotia.SoftwareUpdater.CommunicationManager.Acp;
using Dalrotia.SoftwareUpdater.CommunicationManager.Command;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Impersonation;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using NLog;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    /// <summary>
    ///     Facades all operations so UI can use them. Follows singleton pattern.
    /// </summary>
    // Instance and thread synchronization modes
    // Concurrency mode must be multiple because of callback notification (OnProductChanged) within
    //   an other service call (ChangeProductAsync)
    // Instance mode is single because this service is connected with callback channel
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SoftwareUpdater : ISoftwareUpdaterWithCallBack, ISoftwareUpdater, IDisposable
    {
        #region private variables

        /// <summary>
        /// Class logger
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared license snapshot, replaced by GetLicense in the constructor and in
        /// RetrieveLicenseInformation. Readers use CloneLicenseInformation so they do not hold the
        /// live object. Until the first refresh it is a default status built with the "swu"
        /// argument.
        /// </summary>
        private static SwuLicenseStatus _swuLicenseStatus = new SwuLicenseStatus("swu");

        /// <summary>
        ///     To perform operations
        /// </summary>
        private readonly Executer executer;

        /// <summary>
        ///     Callback channel to send notification.
        /// </summary>
        private ISoftwareUpdaterServiceCallback callbackChannel;

        /// <summary>
        /// Dictionary to store the big file parts to join them
        /// </summary>
        private readonly ConcurrentDictionary<string, string> bigFileContent = new ConcurrentDictionary<string, string>();

        private bool disposed; // To detect redundant calls
        /// <summary>
        /// This count changes only when a notification is actually sent, so a drop in the number of
        /// outdated apps never lowers it. Example: stored 5, then scans report 4 and then 5, and
        /// neither sends a message; a scan of 6 sends one and stores 6.
        /// </summary>
        private int lastOutdatedAppsCount; // Store last outdated apps count to report "New outdated" only if count increases
        /// <summary>
        ///     Startup flag for background scan
        /// </summary>
        private bool initalScanAfterStartup = true;

        /// <summary>
        /// Raises ActionHandler, and so ExecutePeriodicActions, every
        /// ProductInfo.RegularIntervalForUpdateChecksInMinutes after its first delayed start.
        /// Dispose sets it to null, which also marks that periodic work has been torn down.
        /// </summary>
        private ActionScheduler scheduler = new ActionScheduler(ProductInfo.RegularIntervalForUpdateChecksInMinutes);

        // Scheduler using time interval of 4 hours for periodic activities

        private LauncherGuiController launcherGuiController;
        /// <summary>
        /// Built in the constructor from the process folder's cache path. It serves every license
        /// query made through GetLicense, and its message broker is reused for the ACP connect
        /// handler.
        /// </summary>
        private readonly BestAcpLicenseProvider _licenseProvider;
        /// <summary>
        /// Fixed at construction from the OS version check. It decides whether SendLauncherMessage
        /// tries the toast bridge before falling back to the launcher.
        /// </summary>
        private readonly bool _isToastNotificationsSupported;
        private AcpHandler _acpHandler;
        /// <summary>
        /// These two are set only by IsToastNotificationsSupported, and only when it returns true.
        /// </summary>
        private string _imagePath;
        private string _appId;

        #endregion

        #region CtorDtor

        /// <summary>
        /// The order here matters. The license provider must exist before GetLicense and
        /// InitQuickActionsForConnect use it, and InitQuickActionsForConnect subscribes to events
        /// on executer, so executer has to be assigned before that call.
        /// </summary>
        public SoftwareUpdater()
        {
            scheduler.ActionHandler += ExecutePeriodicActions;
            // Values outside 1 to 60 fall back to the product default. For example, 0 or 90 both
            // become ProductInfo.FirstIntervalForUpdateCheckInMinutes, while 15 is kept as it is.
            var delayStartTimeInMethos = Dalrotia.SoftwareUpdater.Core.Utils.Helper.GetServiceSchedulerStartDelayTime();
            if (delayStartTimeInMethos < 1 || delayStartTimeInMethos > 60)
            {
                delayStartTimeInMethos = ProductInfo.FirstIntervalForUpdateCheckInMinutes;
            }

            Logger.Debug(string.Format("Set service scheduler start time to: {0} min", delayStartTimeInMethos));
            scheduler.Start(delayStartTimeInMethos);  //Start delay greater than periodic time
            executer = Executer.Instance;
            // The job queue consumer starts before any service call can queue a job, so jobs
            // queued by the public methods have something to process them.
            executer.StartJobQueueConsumer();
            executer.ProductChanged += OnProductChanged;
            executer.GeneralMessage += OnGeneralMessage;
            string installedPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string cachepath = Path.Combine(installedPath, "DalrotiaSoftwareUpdater.Cache");
            Logger.Info("License File cache = " + cachepath);
            // The cache file sits next to the running executable, under the service's install
            // folder.
            _licenseProvider = new BestAcpLicenseProvider("updater", cachepath);
            Logger.Info("Registered for GeneralMessage and ProductChanged");
            // Loads the first real license status here, so that the auto-update and messaging
            // decisions made before any client call see the provider's answer rather than the
            // default.
            _swuLicenseStatus = GetLicense();
            // A false result is not checked. On failure, launcherGuiController stays null and
            // StatusMessage is not wired to it.
            InitQuickActionsForConnect(_licenseProvider._messageBroker);
            InternalDiaryEventProxy.Instance.NewEntryAdded += OnNewDiaryEntryAdded;
            // This check also sets _imagePath and _appId as a side effect when it succeeds.
            _isToastNotificationsSupported = IsToastNotificationsSupported();
            if (_isToastNotificationsSupported)
            {
                // Firewall rules are created only when toast support is detected, because the
                // toast bridge is only used in that case.
                FirwallManager.CreateFirewallRules();
            }
        }

        #endregion

        #region Connect

        /// <summary>
        /// Wires ACP connect communication and then the launcher GUI controller. Returns false if
        /// registration fails or anything throws, and true only after the controller has been
        /// initialized and subscribed to executer status messages.
        /// </summary>
        private bool InitQuickActionsForConnect(IAcpMessageBroker messageBroker)
        {
            try
            {
                Logger.Warn("Try to init ACP !");
                // The broker is cast with "as", so a broker of any other type reaches the handler
                // as null.
                _acpHandler = new AcpHandler { MessageBroker = messageBroker as AcpMessageBroker };

                _acpHandler.RegisterConnectCommunication();
                if (!_acpHandler.RegisterConnectCommunication())
                {
                    return false;
                }

                // The controller receives this service and the ACP handler, so GUI actions coming
                // in through ACP can call back into the public methods here.
                launcherGuiController = new LauncherGuiController(this, _acpHandler);
                launcherGuiController.Initialize();

                // Register to status message event
                executer.StatusMessage += launcherGuiController.StatusMessageHandler;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// In order to access the microservice, a CreateEvent with WellKnownSidType.
        /// WorldSid needs to be created first so we can use the TryOpenExisting() method later.
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="eventName">Event name.</param>
        private EventWaitHandle CreateEvent(string eventName)
        {
            var securitySettings = new EventWaitHandleSecurity();
            var rule =
                new EventWaitHandleAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    EventWaitHandleRights.FullControl, AccessControlType.Allow);
            securitySettings.AddAccessRule(rule);
            bool createdNew;
            // The event is auto-reset and starts non-signaled. If an event with this name already
            // exists, the constructor opens it instead of creating a new one, and createdNew is
            // not checked, so both cases return a usable handle. The allow rule for the world SID
            // lets a process running as the interactive user open the handle later.
            return new EventWaitHandle(false, EventResetMode.AutoReset, eventName, out createdNew, securitySettings);
        }

        /// <summary>
        /// Starts the tost notifications bridge.
        /// </summary>
        /// <returns><c>true</c>, if tost notifications bridge was run, <c>false</c> otherwise.</returns>
        private bool RunToastNotificationsBridge()
        {
            try
            {
                // If a process with the bridge's name is already running, nothing is started and
                // the method returns true without checking that process's state.
                var toastNotificationsBridge = Process.GetProcesses().FirstOrDefault(pr => pr.ProcessName == "DalrotiaSoftwareUpdaterToastNotificationsBridge");
                if (toastNotificationsBridge == null)
                {
                    var installedPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                    Logger.Info(String.Format("Starting {0}", Path.Combine(installedPath, "DalrotiaSoftwareUpdaterToastNotificationsBridge.exe")));

                    // The bridge must run in the user's session. The flag passed here is true when
                    // the process is not user-interactive, as it is when running as a service.
                    using (var imp = new DalrotiaUserImpersonation(!Environment.UserInteractive))
                    {
                        Logger.Info("Creating initializer and terminator event  ");
                        // Both events are created before the bridge is launched, so the bridge can
                        // open them by name at startup. The initializer is auto-reset, so a Set
                        // that arrives before WaitOne below is not lost.
                        var waitHandleInitializer = CreateEvent(GlobalConstants.ToastNotificationsInitializer);
                        var waitHandleTerminator = CreateEvent(GlobalConstants.ToastNotificationsTerminator);

                        imp.CreateProcessAsUser("DalrotiaSoftwareUpdaterToastNotificationsBridge.exe", installedPath);
                        Logger.Info("Waiting initializer event");
                        // Blocks the caller for up to 60 seconds. Callers hold _bridgeLock while
                        // this runs, so other notifications wait behind a slow bridge start.
                        var initialized = waitHandleInitializer.WaitOne(TimeSpan.FromSeconds(60));
                        Logger.Info(initialized ? "Initializer event signaled" : "Initializer event not signaled in time");
                        // Both local handles are released whether or not the bridge signalled. The
                        // terminator event can only be opened later by SendLauncherMessage while
                        // another handle to it, such as the bridge's own, is still open.
                        waitHandleInitializer.Dispose();
                        waitHandleTerminator.Dispose();
                        if (!initialized)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
            // Reached when the bridge was already running or signalled the initializer in time.
            return true;
        }

        /// <summary>
        /// Determines whether this instance is toast notifications supported.
        /// </summary>
        /// <returns><c>true</c> if this instance is toast notifications supported; otherwise, <c>false</c>.</returns>
        private bool IsToastNotificationsSupported()
        {
            try
            {
                // Packs major and minor into one number. For example, 6.1 gives 61 and fails the
                // test, 6.2 gives 62 and passes, and 10.0 gives 100 and passes.
                var iVersion = Environment.OSVersion.Version.Major * 10 +
                               Environment.OSVersion.Version.Minor;
                if (iVersion >= 62)
                {
                    // The icon path is built from the executing assembly's folder, which can
                    // differ from the process folder used elsewhere in this class.
                    _imagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SwuIcon.ico";
                    _appId = "Dalrotia.Swu.Srv";
                    Logger.Info(
                        $"Toast Notification supported!. OS Version = {iVersion}, appId = {_appId}, imagePath= {_imagePath}");
                    return true;
                }
                else
                {
                    Logger.Info("Toast Notification Not supported!. OS Version = " + iVersion);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        #region Internal Methods

        /// <summary>
        ///     Gets the license information from ACP Service
        /// </summary>
        /// <returns>SwuLicenseStatus</returns>
        private SwuLicenseStatus GetLicense()
        {
            // Any exception from the provider propagates. RetrieveLicenseInformation catches it,
            // but the constructor call does not.
            return _licenseProvider.GetUserLicence();
        }

        #endregion

        #region ISoftwareUpdaterServices

        public int GetLicenseRemainingHours()
        {
            if (_swuLicenseStatus?.LicenseType == LicenseTypes.Paid)
            {
                // The result is rounded up and floored at zero. For example, 2.1 hours left
                // reports 3, and an expiry already passed gives a negative span that reports 0.
                // Free licenses and a null status return 0.
                var remainingHours = Math.Max(0,
                    (int)Math.Ceiling((_swuLicenseStatus.ExpirationDate - DateTime.UtcNow).TotalHours));
                return remainingHours;
            }

            return 0;
        }

        /// <summary>
        /// Turns a diary entry into a general message so it reaches the client over the same
        /// callback path as the other notifications.
        /// </summary>
        public void OnNewDiaryEntryAdded(object sender, string e)
        {
            var msg = new GeneralMessageArg { MessageType = EMessageType.NewDiaryEntryCreated, MessageObject = e };
            OnGeneralMessage(sender, msg);
        }

        /// <summary>
        /// Builds a file from several calls, keyed by path. Each call appends its chunk. Without
        /// saveNow it returns the accumulated length. With saveNow it writes everything through
        /// WriteFileAsReadOnly, clears the buffer, and returns 0. It returns -1 on any error.
        /// Example: "abc" returns 3, then "de" returns 5, then "" with saveNow writes "abcde" and
        /// returns 0.
        /// </summary>
        public int AddContentToFileAndSaveSecure(string file, string content, bool appendOnly, bool saveNow)
        {
            try
            {
                Logger.Debug("Filename: {0} - AppendOnly: {1}", file, appendOnly);
                // if key does not exist => add new file with empty content
                if (!bigFileContent.ContainsKey(file))
                {
                    // TryAdd makes the first chunk for a new path start from an empty string.
                    bigFileContent.TryAdd(file, string.Empty);
                }

                // append new content
                bigFileContent[file] = bigFileContent[file] + content;

                // if true write content to file, otherwise wait for the next call
                if (saveNow)
                {
                    // The buffer is removed only after a successful write. If the write throws,
                    // the content stays buffered and the call returns -1.
                    FileSecurityExtension.WriteFileAsReadOnly(file, bigFileContent[file], appendOnly);
                    string removedContent;
                    bigFileContent.TryRemove(file, out removedContent);
                    return 0;
                }

                // This length counts characters in the buffer, not bytes on disk.
                return bigFileContent[file].Length;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns null when there is no launcher token, an empty string when there is a token but
        /// no first name, and otherwise the first space-separated word of the trimmed first name.
        /// </summary>
        public string GetRegisteredUser()
        {
            var launcherData = Dalrotia.SoftwareUpdater.Core.Licensing.LicenseRequester.Instance.GetLauncherData();


            if (string.IsNullOrWhiteSpace(launcherData?.LauncherToken))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(launcherData.UserFirstName))
            {
                return string.Empty;
            }

            // A two-word first name yields only its first word. Inner runs of spaces are not
            // collapsed, but the first element is never empty after the outer Trim.
            var parts = launcherData.UserFirstName.Trim().Split(' ');
            return $"{parts[0]}".Trim();
        }

        /// <summary>
        /// In case the SWU Updater runs on a free license, it tries to activate the paid license using the OTC. .
        /// </summary>
        /// <param name="otc">One Time Code / license key in case of SWU</param>
        public bool ActivateOtc(string otc)
        {
            Logger.Debug("ActivateOtc by Acp: called");

            // The result depends only on this refresh. It is true exactly when the newly fetched
            // license type is Paid. The otc argument does not appear in the method body.
            RetrieveLicenseInformation();
            if (_swuLicenseStatus.LicenseType == LicenseTypes.Paid)
            {
                Logger.Debug("ActivateOtc by Acp: License query returned a paid license");
            }
            else
            {
                Logger.Debug("ActivateOtc by Acp: License query returned a free license - should be paid");
            }

            return _swuLicenseStatus.LicenseType == LicenseTypes.Paid;
        }

        /// <summary>
        ///     Callback when background scan is completed
        ///     After scanning automated update is triggered if the option "automatic update all apps" for subscribers is enabled
        /// </summary>
        /// <param name="obj">Job object of Internet access task</param>
        public void CallbackBackgroundScanEnd(IJobProgress obj)
        {
            try
            {
                // A null job is ignored entirely, and no progress is forwarded for it.
                if (obj == null)
                {
                    return;
                }

                // Progress is forwarded to the client first, so the UI sees the scan's end even
                // when no auto-update follows.
                CallbackJobProgress(obj);
                // Failed or cancelled scans stop here, so auto-update and outdated-count notices
                // happen only after a successful end.
                if (!obj.SuccessfullEnd())
                {
                    return;
                }

                Logger.Debug("SWU Service: background scan done. Checking auto update setting for outdated apps.");

                // The list comes from the executer for the Application type with the false flag.
                // Its count is what the messages below report as outdated apps, and an empty list
                // ends the method with no notice.
                var filteredOutdatedApps =
                    executer.ListOfInstalledApplications(EApplicationTypes.Application, false).ToList();
                if (filteredOutdatedApps.Count <= 0)
                {
                    return;
                }

                // If cloning fails, this is null, and the property access below throws into the
                // outer catch, which only logs.
                var licInfo = CloneLicenseInformation();

                // The auto-update mode and the selected ids are read from the stored product
                // settings on every scan, so setting changes take effect at the next scan.
                var setting = new ProductSettings(null);
                var autoUpd = setting.GetAutoUpdateMode();
                var arrayOfProgramIds = setting.GetAutoUpdateIdList();
                var listProductsToAutoUpdate = new List<Product>();
                // With no stored id list, the selection stays empty, which the condition below
                // treats like mode None for Selection.
                if (arrayOfProgramIds != null)
                {
                    listProductsToAutoUpdate =
                        filteredOutdatedApps.Where(prod => arrayOfProgramIds.Contains(prod.Guid)).ToList();
                }

                /* Automated Update is only for subscribers. Only subscribers are able to configure auto-update. Nevertheless check for paid subscription to be sure */
                if (licInfo.LicenseType == LicenseTypes.Paid && autoUpd != ProductSettingsEntity.ProductAutoUpdateMode.None &&
                    !(autoUpd == ProductSettingsEntity.ProductAutoUpdateMode.Selection &&
                      listProductsToAutoUpdate.Count == 0))
                {
                    // Reached only for a Paid license with mode All, or with mode Selection and at
                    // least one selected app in the list.
                    if (autoUpd == ProductSettingsEntity.ProductAutoUpdateMode.All)
                    {
                        // Automatic update for all outdated products
                        Logger.Debug("SWU Service: trigger auto updates for all outdated apps [{0}]",
                            filteredOutdatedApps.Count);
                        var msg = Invoker.InvokeLocalizedMessage("global.notification.automaticUpdateAll",
                            filteredOutdatedApps.Count);
                        if (!string.IsNullOrWhiteSpace(msg)) SendLauncherMessageAsync(msg);
                        // The job id returned here is not kept. Its progress reaches the client
                        // through CallbackJobProgress like any client-started job.
                        executer.BeginUpdateApplicationsAsync(null, CallbackJobProgress, filteredOutdatedApps, true, true,
                            -1);
                    }
                    else
                    {
                        // Automatic update for all selected products if any outdated, otherwise ignore
                        Logger.Debug("SWU Service: trigger auto updates for selected apps [{0}]",
                            listProductsToAutoUpdate.Count);
                        var msg = Invoker.InvokeLocalizedMessage("global.notification.automaticUpdateSel",
                            listProductsToAutoUpdate.Count);
                        if (!string.IsNullOrWhiteSpace(msg)) SendLauncherMessageAsync(msg);

                        // Only the selected apps that appear in the scanned list are passed, so
                        // selected apps missing from the list are skipped.
                        executer.BeginUpdateApplicationsAsync(null, CallbackJobProgress, listProductsToAutoUpdate, true,
                            true, -1);
                    }
                }
                else
                {
                    // The first successful scan after startup always notifies. Later scans notify
                    // only when the count rises above the stored one.
                    if (initalScanAfterStartup || filteredOutdatedApps.Count > lastOutdatedAppsCount)
                    {
                        initalScanAfterStartup = false;
                        lastOutdatedAppsCount = filteredOutdatedApps.Count;

                        var msg = Invoker.InvokeLocalizedMessage("global.notification.numOutdated",
                            filteredOutdatedApps.Count);
                        if (!string.IsNullOrWhiteSpace(msg)) SendLauncherMessageAsync(msg);
                    }

                    Logger.Debug("SWU Service: no auto-update required");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        ///     Callback for job progress
        /// </summary>
        /// <param name="obj">Job object which was updated</param>
        public void CallbackJobProgress(IJobProgress obj)
        {
            try
            {
                // Progress is dropped without error when no client has registered a callback.
                if (obj == null) return;
                if (callbackChannel == null) return;

                // The data is copied into a fresh JobProgress before serializing, so the callback
                // sends a plain serializable object whatever concrete job type arrived.
                var progress = new JobProgress(obj.Id);

                Helper.CopySameProperties(obj, progress);

                var serObj = Helper.SerializeObject<JobProgress>(progress);

                callbackChannel.OnCallbackJobProgressToLayer(serObj);
            }
            catch (Exception)
            {
                // Any failure, including a dead client, clears the channel, so later notifications
                // are skipped until the client calls RegisterCallback again.
                if (callbackChannel != null)
                {
                    Logger.Info("CallbackJobProgress: callback channel disappears.");
                    callbackChannel = null;
                }
            }
        }

        /// <summary>
        /// Cancels the job.
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <returns><c>true</c> if the job was found and successfully canceled; otherwise, <c>false</c>.</returns>
        public bool Cancel(string jobId)
        {
            try
            {
                Logger.Debug("Cancel job: {0}", jobId);
                // Exceptions from the executer are logged and reported as false, the same as a job
                // that was not found.
                return executer.CancelJob(jobId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        ///     Calls product update in executer class.
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <param name="serializedProduct">Serialized Product object</param>
        /// <param name="type">Product modification type</param>
        /// <param name="silent">Perform update silently</param>
        /// <returns>Sends back new Job identification string</returns>
        public string ChangeProductAsync(string id, string serializedProduct, int type, bool silent, int timeout)
        {
            try
            {
                // The type integer is cast to EProductModficationType without a range check. On a
                // deserialization or executer failure the caller gets null instead of a job id.
                var product = (Product)Helper.DeserializeObject<Product>(serializedProduct);
                return executer.ChangeProductAsync(id, CallbackJobProgress, product,
                    (EProductModficationType)type, silent, true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public void Dispose()
        {
            // SuppressFinalize follows the standard dispose pattern. The class defines no
            // finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void DownloadConfigFileAsync()
        {
            try
            {
                // Runs on a pool thread. The catch covers only scheduling the task, so errors
                // inside DownloadConfigFile surface in the task itself.
                Task.Factory.StartNew(() => { executer.DownloadConfigFile(); });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void TriggerCheckVersionAsync()
        {
            try
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The notice is shown once. After it is sent, the state is saved as Done,
                        // so later calls find no Display flag.
                        if (ProductSettings.Instance.GetMajorUpgradeNotificationState() ==
                            ProductSettingsEntity.NewVersionDisplayInfoMode.Display)
                        {
                            Logger.Debug("Major upgrade flag found");

                            var msg = Invoker.InvokeLocalizedMessage("global.notification.majorupgrade", null);
                            if (!string.IsNullOrWhiteSpace(msg)) SendLauncherMessage(msg);
                            // Saved even when the localized text was empty and nothing was shown.
                            ProductSettings.Instance.SaveMajorUpgradeNotificationState(
                                ProductSettingsEntity.NewVersionDisplayInfoMode.Done);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        ///     Calls product download/install in executer class.
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <param name="serializedProduct">Serialized Product object</param>
        /// <param name="destinationPath">
        ///     Full paths of downloaded software. Can be folder but in this case name will be use randomly
        ///     generated file name
        /// </param>
        /// <param name="silent">Perform download silently</param>
        /// <returns>Sends back new Job identification string</returns>
        public string DownloadProductAndInstallAsync(string id, string serializedProduct,
            string destinationPath, bool silent, int timeout)
        {
            try
            {
                // Unlike the other product calls, this payload arrives compressed and must be
                // decompressed before deserializing.
                var unCompressObj = Helper.DecompressString(serializedProduct);
                var product = (Product)Helper.DeserializeObject<Product>(unCompressObj);
                return executer.DownloadProductAndInstallAsync(id, CallbackJobProgress, product, destinationPath,
                    true, true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Calls product download in executor class.
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <param name="serializedProduct">Serialized Product object</param>
        /// <param name="destinationPath">
        ///     Full paths of downloaded software. Can be folder but in this case name will be use
        ///     randomly generated file name
        /// </param>
        /// <returns>Sends back new job identification string</returns>
        public string DownloadProductAsync(string id, string serializedProduct, string destinationPath, int timeout)
        {
            try
            {
                // The serialized product is not compressed here, unlike in
                // DownloadProductAndInstallAsync.
                var product = (Product)Helper.DeserializeObject<Product>(serializedProduct);
                return executer.DownloadProductAsync(id, CallbackJobProgress, product, destinationPath,
                    true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Gets the result from a job execution.
        /// </summary>
        /// <param name="jobId">Job id</param>
        /// <returns>
        ///     Non serialized objects with the result of the timed out job.
        ///     Function will return empty object if job is not timed out yet
        /// </returns>
        public IEnumerable<object> GetJobResult(string jobId)
        {
            try
            {
                // Returns null when the job is unknown, when its result is not an IEnumerable of
                // object, or on error. An empty sequence comes back only when the job's result is
                // itself empty.
                var job = executer.GetJob(jobId);
                if (job != null)
                {
                    Logger.Info("Service GetJobResult jobId=" + job.Id);

                    var res = job as IJobObjectResult<IEnumerable<object>>;
                    if (res != null)
                    {
                        // Counting here enumerates Result once before it is returned, so a lazily
                        // built result is evaluated twice.
                        Logger.Info("Count of IJobObjectResult<object> result Count== " + res.Result.Count());
                        return res.Result;
                    }
                    else
                    {
                        Logger.Info("IJobObjectResult<object> result == null");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Returns last scan information
        /// </summary>
        /// <returns></returns>
        public LastScanInfo GetLastScanInfo()
        {
            try
            {
                return executer.GetLastScanInfo();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Gets list of all running jobs.
        /// </summary>
        /// <param name="allJobs">If false gets completed jobs as well.</param>
        /// <returns>Returns array of job information; otherwise, null.</returns>
        public IEnumerable<ClientJobObject> GetListOfJobs(bool allJobs)
        {
            try
            {
                return executer.GetListOfJobs(allJobs);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string GetSerializedJobResult(string jobId, int index)
        {
            try
            {
                // The serialized result is paged so that each callback reply stays under 64000
                // characters. The client asks for index 0, 1, 2 and so on until it gets null.
                var job = executer.GetJob(jobId);
                if (job == null)
                {
                    Logger.Error("Job is null: " + jobId + " index: " + index);
                    return null;
                }

                string serRes = job.SerializedResult;
                if (serRes != null)
                {
                    const int maxChars = 64000;
                    // Example with a 150000-character result: index 0 returns characters 0 to
                    // 63999, index 1 returns 64000 to 127999, index 2 returns the last 22000, and
                    // index 3 starts at 192000, which is past the end, so it returns null.
                    if (index * maxChars >= serRes.Length)
                    {
                        return null;
                    }

                    return serRes.Substring(index * maxChars, Math.Min(maxChars, serRes.Length - index * maxChars));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string GetSerializedJobResultType(string jobId)
        {
            try
            {
                var job = executer.GetJob(jobId);
                // A null ResultType gives null, and so does any exception, since it is caught
                // below.
                string resultType = (job.ResultType != null)
                    ? job.ResultType.ToString()
                    : null;
                return resultType;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string InstallProductAsync(string id, string serializedProduct, bool silent, int timeout)
        {
            try
            {
                // The silent flag is passed through here, and the job is always queued with the
                // second flag set to true.
                var product = (Product)Helper.DeserializeObject<Product>(serializedProduct);
                return executer.InstallProductAsync(id, CallbackJobProgress, product, silent, true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string UpdateDriversAsync(string id, string serializedProduct, bool silent, int timeout)
        {
            try
            {
                // The payload is a serialized list of products, not a single product, and the
                // whole list becomes one driver update job.
                var products = (List<Product>)Helper.DeserializeObject<List<Product>>(serializedProduct);
                return executer.UpdateDriversAsync(id, CallbackJobProgress, products, silent, true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string ListOfInstalledApplicationsAsync(string id, EApplicationTypes applicationTypes, int timeout)
        {
            try
            {
                // Returns the executer's job id for a listing job, or null if queuing throws.
                return executer.ListOfInstalledApplicationsAsync(id, CallbackJobProgress, applicationTypes, true,
                    timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        public string ListOfInstalledDriversAsync(string id, EApplicationTypes applicationTypes, int timeout)
        {
            try
            {
                return executer.ListOfInstalledDriversAsync(id, CallbackJobProgress, applicationTypes, true, timeout);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Register channel callback. OperationContext.Current is used to identify callback session channel
        /// </summary>
        /// <returns>true-successfully registered; false-cannot register callback</returns>
        public bool RegisterCallback()
        {
            try
            {
                Logger.Info("RegisterCallback!");
                // Only one client channel is kept. A later registration replaces the earlier one,
                // and notifications then go only to the newest client.
                callbackChannel = OperationContext.Current.GetCallbackChannel<ISoftwareUpdaterServiceCallback>();

                // set call back if channel is closing or faulted
                OperationContext.Current.Channel.Closing += ChannelClosing;
                // Either event clears the channel, so no further callbacks are attempted on a
                // closed or faulted session.
                OperationContext.Current.Channel.Faulted += ChannelFaulted;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Get the license information from ACP Service.
        /// Returns a default license if the query fails.
        /// </summary>
        /// <returns>SwuLicenseStatus</returns>
        public SwuLicenseStatus RetrieveLicenseInformation()
        {
            try
            {
                // Replaces the shared status first, so every later CloneLicenseInformation call
                // sees this refresh.
                _swuLicenseStatus = GetLicense();
                Logger.Info("RetrieveLicenseInformation(). SWU License is: " + _swuLicenseStatus);
                // The caller receives a clone, so changes on its side do not reach the shared
                // status.
                return (SwuLicenseStatus)_swuLicenseStatus.Clone();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error retrieving license.");
            }

            Logger.Warn("Returning default license");
            // On failure the shared field keeps its previous value, and only the returned object
            // falls back to a default "swu" status.
            return new SwuLicenseStatus("swu");
        }

        public SwuLicenseStatus CloneLicenseInformation()
        {
            try
            {
                // Returns a copy of the current status without querying the provider. It returns
                // null if cloning throws, so callers that read properties on the result can fail.
                return (SwuLicenseStatus)_swuLicenseStatus.Clone();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Scans installed applications in executor class.
        ///     All scanned applications can be taken after execution ends(see GetJobResult() method)
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <returns>Sends back new job identification string</returns>
        public string ScanListOfApplicationsAsync(string id, int timeout)
        {
            try
            {
                // The license is refreshed on each scan request and handed to the scan job.
                return executer.ScanListOfApplicationsAsync(id, CallbackJobProgress, true, timeout,
                    RetrieveLicenseInformation());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Scans installed drivers in executor class.
        ///     All scanned drivers can be taken after execution ends(see GetJobResult() method)
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <returns>Sends back new job identification string</returns>
        public string ScanListOfDriversAsync(string id, int timeout)
        {
            try
            {
                // No license is passed to the driver scan, unlike the application scan.
                return executer.ScanInstalledDriversAsync(id, CallbackJobProgress, true, timeout, null);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        ///     Sets pending state to running.Idle jobs processor is able to pick new task for processing not only pending
        ///     tasks - to start jobs which was queued with StartedAsPending = true
        /// </summary>
        /// <param name="id">Job identification string</param>
        /// <returns>true-successfully moved to running</returns>
        public bool StartJob(string id)
        {
            try
            {
                // Moves a job that was queued as pending into processing. Errors count as false.
                return executer.StartJob(id);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        ///     Gets number of Active and Pending Jobs
        /// </summary>
        /// <returns>int</returns>
        public int CountOfRunningUpdateJobs()
        {
            try
            {
                // Returns 0 when the executer throws, which reads the same as having no jobs.
                return executer.CountOfRunningUpdateJobs();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return 0;
        }

        public void StartBackgroundScan()
        {
            Logger.Info("SWU Service: trigger background scan");
            // The scan uses the fixed id "#Scan#" and the -1 timeout. Its completion goes to
            // CallbackBackgroundScanEnd instead of CallbackJobProgress, which is what enables
            // auto-updates.
            var jobId = executer.ScanListOfApplicationsAsync("#Scan#", CallbackBackgroundScanEnd, true, -1,
                RetrieveLicenseInformation());
            // The job is started explicitly right after queuing, as pending jobs need, so the scan
            // runs without client action.
            executer.StartJob(jobId);

            Logger.Info("SWU Service: trigger background scan - DONE");
        }

        public bool ServerUpdatePackageAvailable()
        {
            try
            {
                // True only when the update checker returns package information for the current
                // license clone. Errors count as false.
                var checker = new UpdateChecker();
                var licInfo = CloneLicenseInformation();
                return checker.GetUpdatePackageInfo(licInfo) != null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        public void TriggerSelfUpdateAsync()
        {
            try
            {
                // TriggerSelfUpdate is passed true, so this fire-and-forget path waits for the
                // application to close. Its result is discarded, and the client learns the outcome
                // only from the general messages.
                Task.Factory.StartNew(() => { TriggerSelfUpdate(true); });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns the checker's code (0 means none available, 1 means closing is needed) or -1 on
        /// an exception. Status is pushed to the client as SelfUpdate general messages, both while
        /// downloading and once at the end.
        /// </summary>
        public int TriggerSelfUpdate(bool waitForClosing)
        {
            try
            {
                Logger.Info("SWU Service: User trigger self update");

                // create new message for the UI:
                var msg = new GeneralMessageArg { MessageType = EMessageType.SelfUpdate, };

                // update tries to run self update but needs user interaction cause application is runing
                // thus the application should be closed first before update can be done!!
                var updateChecker = new UpdateChecker();

                // The same message object is updated and resent for each download state. States
                // other than Running, Finished and Failed resend the last message text unchanged.
                EventHandler<EJobState> onDownloadStateChanged = (sender, state) =>
                {
                    switch (state)
                    {
                        case EJobState.Running:
                            msg.Message = EMessage.SelfUpdateDownloading;
                            break;
                        case EJobState.Finished:
                            msg.Message = EMessage.SelfUpdateReady;
                            break;
                        case EJobState.Failed:
                            msg.Message = EMessage.SelfUpdateDownloadError;
                            break;
                    }

                    // inform the ui about the ongoing process:
                    OnGeneralMessage(this, msg);
                };

                updateChecker.DownloadStateChanged += onDownloadStateChanged;

                // The download-state events fire while this call runs, so the client can receive
                // several progress messages before the final one sent below.
                var result = updateChecker.UserTriggeredSelfUpdate(
                    CloneLicenseInformation(), waitForClosing);

                switch (result)
                {
                    // no update available:
                    case 0:
                        msg.Message = EMessage.SelfUpdateNotAvailable;
                        Logger.Info("SWU Service: User trigger self update but no update available, all ok!");
                        break;

                    // A 1 result means the application must close. With waitForClosing the wait
                    // already happened and timed out, so the result is reported as failure.
                    // Without it, the client is asked to close.
                    case 1:
                        if (waitForClosing)
                        {
                            msg.Message = EMessage.SelfUpdateFailed; //request to close app timeout
                            Logger.Info("SWU Service: User trigger self update - Failde, timeout by waiting!");
                        }
                        else
                        {
                            msg.Message = EMessage.SelfUpdateRequestToClose; //request to close app
                            Logger.Info("SWU Service: User trigger self update - message to close app");
                        }
                        break;

                    default:
                        msg.Message = EMessage.SelfUpdateFailed;
                        Logger.Info("SWU Service: User trigger self update - Failed");
                        break;
                }

                // publish status message
                OnGeneralMessage(this, msg);
                // The final message is sent before returning, and it overwrites whatever text the
                // last download-state event left in msg.
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return -1;
        }

        #endregion

        #region Internal methods

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">True-release managed and unmanaged; False-release only unmanaged</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing because of this flag. It is set even when teardown throws,
            // so a failed dispose is not retried.
            if (!disposed)
            {
                try
                {
                    Logger.Info("Begin Dispose");

                    // The executer is disposed only on an explicit Dispose, not on the
                    // unmanaged-only path.
                    if (disposing)
                    {
                        // Free managed objects.
                        if (executer != null)
                        {
                            executer.Dispose();
                        }
                    }

                    // Unsubscribing before disposing stops ExecutePeriodicActions from firing
                    // during teardown.
                    if (scheduler != null)
                    {
                        scheduler.ActionHandler -= ExecutePeriodicActions;
                        scheduler.Dispose();
                        scheduler = null;

                        // The GUI controller is stopped inside the scheduler branch, so it is torn
                        // down only on the pass that still finds the scheduler set.
                        if (launcherGuiController != null)
                        {
                            launcherGuiController.Stop();
                            launcherGuiController = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }

            disposed = true;
        }

        /// <summary>
        ///     Checks for a new version and starts the self update
        /// </summary>
        private bool CheckSelfUpdate()
        {
            Logger.Info("SWU Service: Checking for self update");
            var updateChecker = new UpdateChecker();

            // True when a new version was found and self-update was started.
            // ExecutePeriodicActions then skips this period's background scan.
            var newVersionAvailable = updateChecker.CheckAndStartSelfUpdate(CloneLicenseInformation());

            Logger.Info("SWU Service: Checking for self update - DONE");

            return newVersionAvailable;
        }

        /// <summary>
        ///     Called by scheduler to perform periodic actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutePeriodicActions(object sender, EventArgs e)
        {
            try
            {
                /* Send daily AppOpen tracking event */
                if (ProductSettings.Instance.Setting.HeartBeatNotice !=
                    DateTime.Now.DayOfYear) // day as value granularity
                {
                    // Sent at most once per calendar day. The stored day-of-year is compared with
                    // today's, so stored 45 and today 46 sends the event. The same day number in
                    // another year matches and sends nothing.
                    try
                    {
                        var lic = CloneLicenseInformation();
                        Tracker.Instance.SendEventAsync(EventType.UiOpened,
                            new Dictionary<string, object>
                            {
                                {"ProductVersion", ProductInfo.CurrentVersion},
                                {"LicenseType", lic.LicenseType.ToString()}
                            });
                        // The timestamp is saved only after the event has been queued. If sending
                        // throws, the next period tries again.
                        ProductSettings.Instance.SaveHeartBeatTimeStamp();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                }

                Logger.Info("SWU Service: Checking for new configuration");
                // Runs on the scheduler's thread, so a slow configuration download delays the
                // self-update check and the scan below.
                Logger.Info(
                    executer.DownloadConfigFile()
                        ? "SWU Service: Configuration file updated"
                        : "SWU Service: No new configuration downloaded");

                // Cleans the download folder before a possible self-update or new update jobs use
                // it.
                var downloadFolderSanitizer = new DownloadFolderSanitizer();
                downloadFolderSanitizer.Sanitize();

                // The scan is skipped for this period whenever a self-update has started.
                if (CheckSelfUpdate())
                {
                    // some product updates might be scheduled so delay to next period not to disturb
                    return;
                }

                Logger.Debug("Busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());

                // The busy state is only logged above. The scan is queued whatever that state is.
                StartBackgroundScan();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Called by Executer class to notify eg. for product changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeneralMessage(object sender, GeneralMessageArg e)
        {
            try
            {
                // Messages are serialized and pushed to the single registered client. With no
                // client, nothing is queued for later.
                if (callbackChannel != null)
                {
                    var serObj = Helper.SerializeObject<GeneralMessageArg>(e);
                    callbackChannel.OnGeneralMessageNotificationToLayer(serObj);
                }
                else
                {
                    Logger.Info("OnGeneralMessage: Callback channel is null!");
                    // With no client connected, a configuration update message still triggers a
                    // background config download.
                    if (e.Message == EMessage.ConfigurationFileUpdate)
                    {
                        DownloadConfigFileAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // A send failure marks the client as gone, so later messages skip the remote call
                // until RegisterCallback runs again.
                if (callbackChannel != null)
                {
                    Logger.Info("OnGeneralMessage: set Callback channel to null! {0}", ex.ToString());
                    callbackChannel = null;
                }
            }
        }

        /// <summary>
        /// Called by Executer class to notify eg. for product changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProductChanged(object sender, ProductEventArg e)
        {
            try
            {
                // This is the callback that can fire while ChangeProductAsync is still running,
                // which relies on the service's multiple-concurrency mode.
                if (callbackChannel != null)
                {
                    var serObj = Helper.SerializeObject<ProductEventArg>(e);
                    callbackChannel.OnProductChangeNotificationToLayer(serObj);
                }
                else
                {
                    Logger.Info("OnProductChanged: Callback channel is null!");
                }
            }
            catch (Exception ex)
            {
                // The same rule applies as in OnGeneralMessage: a failed callback clears the
                // channel.
                if (callbackChannel != null)
                {
                    Logger.Info("OnProductChanged: set Callback channel to null! {0}", ex.ToString());
                    callbackChannel = null;
                }
            }
        }

        private void ChannelClosing(object sender, EventArgs e)
        {
            Logger.Info("Closing callback channel");
            // Any later notification is then logged and skipped until a new RegisterCallback call.
            callbackChannel = null;
        }

        private void ChannelFaulted(object sender, EventArgs e)
        {
            Logger.Info("Faulted callback channel");
            callbackChannel = null;
        }

        /// <summary>
        ///     Send message asynchronously
        /// </summary>
        /// <param name="message">Notification text</param>
        private void SendLauncherMessageAsync(string message)
        {
            try
            {
                // The full-screen check may itself start the toast bridge. When the user is in
                // full screen the message is dropped rather than deferred.
                if (!IsFullScreen())
                {
                    Task.Factory.StartNew(() => { SendLauncherMessage(message); });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //do not show messages to users with standalone licenses
        private bool CanSendMessageToConnect()
        {
            // Returns true when there is no license app id, when the install is over 24 hours old,
            // or when the app id contains "swu". Example: installed 30 hours ago gives true for
            // any app id, while installed 5 hours ago with an app id lacking "swu" gives false.
            if (_swuLicenseStatus?.AppId == null)
            {
                Logger.Debug("swuLicenseStatus?.AppId is null, CanSendMessageToConnect returns true");
                return true;
            }

            // A missing install date skips the age test and leaves the decision to the app id
            // check.
            var insdate = ProductInfo.InstallDate;

            if (insdate != null)
            {
                var hourssincelinstalled = (DateTime.Now - (DateTime)insdate);
                // Local time is used on both sides, so the 24-hour window is measured in the
                // machine's local clock.
                if (hourssincelinstalled.TotalHours > 24)
                {
                    Logger.Debug("OLD-Installation -> Installed Hours before: " + hourssincelinstalled.TotalHours +
                                 "swuLicenseStatus.AppId = " + _swuLicenseStatus.AppId);
                    return true;
                }
                else
                {
                    Logger.Debug("NEW-Installation -> Installed Hours before: " + hourssincelinstalled.TotalHours +
                                 "swuLicenseStatus.AppId = " + _swuLicenseStatus.AppId);
                }
            }
            else
            {
                Logger.Debug("NO install Date!! -> Installed Hours before: " + "NO DATE!" +
                             "swuLicenseStatus.AppId = " + _swuLicenseStatus.AppId);
            }

            if (_swuLicenseStatus.AppId.Contains("swu"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Static lock that serializes bridge startup and message delivery, so parallel
        /// notification tasks do not launch the bridge twice or interleave toasts.
        /// </summary>
        private static readonly object _bridgeLock = new object();

        /// <summary>
        ///     Sends a Launcher Message.
        /// </summary>
        /// <param name="message">Message.</param>
        private void SendLauncherMessage(string message)
        {
            // The whole send, including the possible 60-second wait for the bridge to start, runs
            // under the lock.
            lock (_bridgeLock)
            {
                try
                {
                    // When the bridge cannot be started, the message goes to the launcher instead
                    // of being lost.
                    if (_isToastNotificationsSupported && RunToastNotificationsBridge())
                    {
                        Logger.Info("Trying to send message to ToastNotificationBridge: " + message);
                        // If showing the toast fails, the message falls back to the launcher, so
                        // it reaches one of the two channels.
                        if (!ShowToastNotification(message))
                        {
                            Logger.Error("Failed to send message to ToastNotificationBridge. Fall back to launcher");
                            TryToSendNotificationToLauncher(message);
                        }

                        EventWaitHandle waitHandle;
                        // Signalled after every toast attempt, successful or not. If no process
                        // holds the event open, TryOpenExisting fails and nothing is signalled.
                        if (EventWaitHandle.TryOpenExisting(GlobalConstants.ToastNotificationsTerminator, out waitHandle))
                        {
                            Logger.Info("Signaling event ToastNotificationsTerminator to ToastNotificationBridge");
                            waitHandle.Set();
                        }
                    }
                    else
                    {
                        TryToSendNotificationToLauncher(message);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }
        }

        private void TryToSendNotificationToLauncher(string message)
        {
            // Messages that the license and install-age rules exclude are dropped without logging.
            if (!CanSendMessageToConnect())
            {
                return;
            }

            bool canSend;
            // The global mutex is held only while HasHandle is read and is released at the end of
            // the using block. It acts as a check that no other holder owns it at that moment, not
            // as a lock around the send.
            using (var mutexLocker = new MutexLocker(@"Global\038E5EF6-2C1B-4FA1-B082-99E9BB4B85A1"))
                canSend = mutexLocker.HasHandle;

            Logger.Debug("Sending allow: " + canSend);

            // Nothing is sent when the mutex is held elsewhere or the message is empty.
            if (canSend && !string.IsNullOrEmpty(message))
            {
                var cmdController = new CommandControler();
                var command = new SendNotificationCommand();

                // show message bar for 60s
                cmdController.SetCommand((int)ACP_COMMAND.SendNotification, command);
                // The duration is passed as the string "60" alongside the text, which is the
                // argument form the SendNotification command is executed with here.
                cmdController.Execute((int)ACP_COMMAND.SendNotification, "60", message);
            }
        }

        /// <summary>
        /// Determines whether this instance is full screen.
        /// </summary>
        /// <returns><c>true</c> if this instance is full screen; otherwise, <c>false</c>.</returns>
        public bool IsFullScreen()
        {
            // Starts the bridge if needed, because the full-screen query is answered by the bridge
            // process. If it cannot start, the user is treated as not in full screen.
            return RunToastNotificationsBridge() && IsFullScreenRemote();
        }

        /// <summary>
        /// Asks the toast notifications bridge whether the active user runs a full screen application.
        /// </summary>
        /// <returns><c>true</c> if is full screen remote, <c>false</c> otherwise.</returns>
        private bool IsFullScreenRemote()
        {
            try
            {
                // This is an unsecured TCP binding to a fixed local endpoint, separate from the
                // port used for toasts, and served by the bridge.
                var binding = new NetTcpBinding(SecurityMode.None);
                var address = new EndpointAddress("net.tcp://localhost:42002/SoftwareUpdater/FullScreen");
                var channel = new ChannelFactory<IFullscreen>(binding, address);
                IFullscreen ifs = null;
                // Any failure of the remote call aborts the proxy and falls through to return
                // false, so an unreachable bridge never suppresses messages.
                try
                {
                    ifs = channel.CreateChannel();
                    var isFullscreen = ifs.IsActiveUserRunsFullScreen();
                    ((ICommunicationObject)ifs).Close();
                    Logger.Debug("Fulllscreen is " + isFullscreen.ToString());
                    return isFullscreen;
                }
                catch
                {
                    (ifs as ICommunicationObject)?.Abort();
                    //handle exception: server not available, remote call failed etc
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error sending message to toast notifications bridge: {0}", ex.ToString());
            }
            // False covers both "not full screen" and "could not ask".
            return false;
        }

        /// <summary>
        ///     Shows the toast notification.
        /// </summary>
        /// <returns><c>true</c>, if toast notification was shown, <c>false</c> otherwise.</returns>
        /// <param name="message">Message.</param>
        public bool ShowToastNotification(string message)
        {
            // Declared outside the try block so the catch can abort a half-opened proxy.
            IToastNotifications channel = null;
            try
            {
                var binding = new NetTcpBinding(SecurityMode.None);
                var address = new EndpointAddress("net.tcp://localhost:42001/SoftwareUpdater/ToastNotifications");
                var chanfac = new ChannelFactory<IToastNotifications>(binding, address);
                // True only when the one-way call and the proxy close both complete without an
                // exception.
                channel = chanfac.CreateChannel();
                channel.ShowToastNotification(message);
                ((ICommunicationObject)channel).Close();
                return true;
            }
            catch (Exception ex)
            {
                (channel as ICommunicationObject)?.Abort();
                // The inner exception is logged first because it usually carries the socket or
                // endpoint error that the outer WCF exception wraps.
                if (ex.InnerException != null)
                {
                    Logger.Error("Error sending message to toast notifications bridge: {0}",
                        ex.InnerException.ToString());
                }

                Logger.Error("Error sending message to toast notifications bridge: {0}", ex.ToString());
            }
            return false;
        }

        #region Firewall Rules

        /// <summary>
        /// The values combine as bit flags: DomainPrivate 3 is Domain 1 plus Private 2, and
        /// DomainPublic 5 is Domain 1 plus Public 4.
        /// </summary>
        public enum Profiles
        {
            Domain = 1,
            Private = 2,
            DomainPrivate = 3,
            Public = 4,
            DomainPublic = 5
        }

        #endregion

        #endregion
    }
}
