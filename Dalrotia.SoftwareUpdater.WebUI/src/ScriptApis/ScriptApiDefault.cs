/*
 * Serves as the page-facing script object for the updater's main web view. The page calls its
 * public methods to request product, driver and diary lists, language and auto-update settings,
 * Windows Update state, self-update and code activation. Most results come back as calls to named
 * Javascript functions carrying JSON text. HandleActionExtension receives UI actions from the base
 * class, refreshes counts, lists and the diary summary after a scan or cache reset, and hands each
 * download or install step to UiActionsHelper. TimerEvent keeps the shown scan times current, and
 * diary entries get one of two icons, loaded once into static fields, before they are serialized
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using static Dalrotia.SoftwareUpdater.Core.ProductSettingsEntity;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Dalrotia.SoftwareUpdater.WebUI.ResultEntities;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using Dalrotia.SoftwareUpdater.ApiDomain.Helpers;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Utils;
using System.Windows.Forms;
using System.Drawing;

namespace Dalrotia.SoftwareUpdater.WebUI.ScriptApis
{
    /// <summary>
    /// Javascript interface implementation
    /// </summary>
    [ComVisible(true)]
    public class ScriptApiDefault : ScriptApiBase
    {
        /// <summary>
        /// Static, so activation calls from every instance run one at a time; it is held around
        /// both the activation and the callback.
        /// </summary>
        private static readonly object Locker = new object();
        /// <summary>
        /// Static lock that lets only one TriggerSelfUpdate request reach the layer at a time,
        /// across all instances.
        /// </summary>
        private static readonly object SelfUpdateLocker = new object();
        /// <summary>
        /// Loaded once per process by InitStaticMembers and shared by all instances; it stays null
        /// if the embedded resource is missing.
        /// </summary>
        private static Icon uninstallEntryIcon;
        private static Icon updateEntryIcon;

        /// <summary>
        /// Last time value pushed by TimerEvent; null until the first push.
        /// </summary>
        private TimeSpanInfo lasttimeInfo;
        /// <summary>
        /// Holds the totals behind GetNumberOfTotalUpdatesDetections; HandleActionExtension reloads
        /// it after a scan or cache reset.
        /// </summary>
        private readonly DiarySummary diarySummary = new DiarySummary(null);
        internal ScriptApiDefault(IApplicationController applicationController, IBrowserControl browser, string pageId)
            : base(applicationController, browser, pageId)
        {
            // Icons are loaded here, on construction, so they are ready before any diary list is
            // serialized.
            InitStaticMembers();
        }

        protected override void HandleActionExtension(object sender, UiActionEventArgs actionArgs)
        {
            // Action is tested as flags: ScanFinished matches exactly, and any action carrying the
            // NeedsCachesReset bit also qualifies, so ScanFinished takes both this block and its
            // case below.
            if (actionArgs.Action == EuiActionName.ScanFinished || (actionArgs.Action & EuiActionName.NeedsCachesReset) > 0)
            {
                var countOfOutdatedApplications = GetCountOfOutdatedApplications();

                CallJavascriptMethod("ExternalUpdateGlobalApplicationState", countOfOutdatedApplications.ToString());
                // Reloads diary totals before the page is told to refresh activity, so values read
                // afterwards through GetNumberOfTotalUpdatesDetections are current.
                diarySummary.Load(null);
                CallJavascriptMethod("ExternalRefreshActivity");
            }

            switch(actionArgs.Action)
            {
                case EuiActionName.ScanFinished:
                    // Infoex, which TimerEvent reads, is replaced only when the layer returns scan
                    // info; otherwise the previous value stays.
                    var lastScanInfo = ApplicationController.Layer.GetLastScanInfo(ScriptApiBase.ScanOverService);
                    if (lastScanInfo != null)
                    {
                        Infoex = new LastScanInfoEx(lastScanInfo);
                        GetListOfOutdatedApplicationsAsync();
                    }

                    CallJavascriptMethod("ExternalRefreshWindowsUpdateState");
                    // Installed list with auto-update flags; it is null if listing failed, and
                    // that null is passed to the page as is.
                    var list = GetSerializedApplicationList();
                    int outdatedProductCount = GetCountOfOutdatedApplications();
                    CallJavascriptMethod("ExternalUpdateGlobalApplicationState", outdatedProductCount.ToString());
                    CallJavascriptMethod("ExternalUpdateListOfApplication", list);

                    // Runs on a worker task, so the managed-products call may reach the page after
                    // this handler has returned.
                    GetListOfApplicationsAsync();
                    break;

                /* Setup process */
                case EuiActionName.DownloadStarted:
                    // Each case casts Arguments to the type its helper expects; if the sender of
                    // that action puts in another type, the cast throws InvalidCastException.
                    UiActionsHelper.HandleActionDownloadStarted(this, actionArgs.Product);
                    break;

                case EuiActionName.DownloadProgressing:
                    UiActionsHelper.HandleActionDownloadProgressing(this, (StateChangedEventArgs)actionArgs.Arguments);
                    break;

                case EuiActionName.DownloadCompleted:
                    UiActionsHelper.HandleActionDownloadCompleted(this, (CompletedEventArgs<object>)actionArgs.Arguments);
                    break;

                case EuiActionName.InstallWaiting:
                    UiActionsHelper.HandleActionInstallWaiting(this, (StateChangedEventArgs)actionArgs.Arguments);
                    break;

                case EuiActionName.Preparing:
                    UiActionsHelper.HandleActionPreparing(this, actionArgs.Product);
                    break;

                case EuiActionName.CancelRequested:
                    UiActionsHelper.HandleActionCancelRequested(this, actionArgs.Product);
                    break;

                case EuiActionName.InstallStarted:
                    UiActionsHelper.HandleActionInstallStarted(this, (StateChangedEventArgs)actionArgs.Arguments);
                    break;

                case EuiActionName.InstallCompleted:
                    // After the helper reports the final status, the page is asked to recount
                    // outdated products.
                    UiActionsHelper.HandleActionInstallCompleted(this, actionArgs);
                    CallJavascriptMethod("ExternalRefreshOutdatedCountInView");
                    break;
                /* Setup process */

            }
        }

        public void GetListOfOutdatedApplicationsAsync()
        {
            // Runs on the calling thread, unlike GetListOfApplicationsAsync, and lists only
            // updatable products, sorted by display name.
            var appList = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.Updatable);

            string json = null;
            if (appList != null)
            {
                json = PrepareAndSerializeListForClient((from p in appList select p).OrderBy(p => p.DisplayName).ToList());
            }

            // With no list, json stays null and the page still gets the call.
            CallJavascriptMethod("ExternalShowOutdatedProducts", json);
        }

        /// <summary>
        /// Pushes a new time value to the page only when it differs from the last one sent. Nothing
        /// is pushed while a scan's unit is Never.
        /// </summary>
        protected override void TimerEvent()
        {
            if (Infoex != null)
            {
                if (Infoex.TimeInfo.LastTimeSpanUnit !=
                                          TimeSpanInfo.ETimeSpanUnit.Never)
                {
                    // The time value is rebuilt from the stored scan time on each tick, and only a
                    // change in that derived value leads to a push, which keeps page calls sparse.
                    var newTimeInfo = new TimeSpanInfo(Infoex.LastScanTime);
                    if (!newTimeInfo.Equals(lasttimeInfo))
                    {
                        string json = ScriptSerializer.Serialize(newTimeInfo);
                        CallJavascriptMethod("ExternalUpdateScanTimeValues", json);
                        lasttimeInfo = newTimeInfo;
                    }
                }
            }

            // Driver scan time follows the same rule and compares against the same lasttimeInfo
            // field as the application scan above.
            if (DriverInfoex != null)
            {
                if (DriverInfoex.TimeInfo.LastTimeSpanUnit !=
                                         TimeSpanInfo.ETimeSpanUnit.Never)
                {
                    var newTimeInfo = new TimeSpanInfo(DriverInfoex.LastScanTime);
                    if (!newTimeInfo.Equals(lasttimeInfo))
                    {
                        string json = ScriptSerializer.Serialize(newTimeInfo);
                        CallJavascriptMethod("ExternalUpdateDriverScanTimeValues", json);
                        lasttimeInfo = newTimeInfo;
                    }
                }
            }
        }

        /// <summary>
        /// this method is called after the webpage is fully loaded and initialized.
        /// </summary>
        public override void PostInitializeView()
        {

        }

        #region IJavaScriptCallback implementation

       

        /// <summary>
        /// tries to cancel running job with given id
        /// </summary>
        /// <param name="jobId"></param>
        public void CancelJob(string jobId)
        {
            ApplicationController.Layer.Cancel(jobId);
        }

        public void GetListOfAllDrivers()
        {
            // The list is built and sent on a worker task, so the page call returns at once and
            // the drivers arrive later through ExternalShowDrivers.
            Task.Factory.StartNew(() =>
            {
                string result;
                var products = new List<Product>();
                products = ApplicationController.Layer.ListOfInstalledDrivers(EApplicationTypes.AllDrivers).ToList();

                result = PrepareAndSerializeListForClient(products);

                CallJavascriptMethod("ExternalShowDrivers", result);
            });
        }

        public void GetListOfApplicationsAsync()
        {
            Task.Factory.StartNew(() =>
            {
                string result;
                var apps = new List<Product>();

                // Updatable products come first, then version-checker products, each group sorted
                // by display name on its own. AddRange does not merge, so a product in both lists
                // is added twice, and a null list just leaves its group out.
                var installedPrograms = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.Updatable);
                if (installedPrograms != null)
                {
                    apps.AddRange(installedPrograms.OrderBy(p => p.DisplayName).ToList());
                }

                installedPrograms = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.HasVersionChecker);
                if (installedPrograms != null)
                {
                    apps.AddRange(installedPrograms.OrderBy(p => p.DisplayName).ToList());
                }

                result = PrepareAndSerializeListForClient(apps);

                CallJavascriptMethod("ExternalShowManagedProducts", result);

            });
        }

        private void OnStateChangedCallback(object sender, StateChangedEventArgs e)
        {
            try
            {
                // Serialization or call failures are logged by message only, so this handler does
                // not throw back into the job.
                string json = ScriptSerializer.Serialize(e.State);
                CallJavascriptMethod("ExternalUpdateJobState", json);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void OnCompletedCallback(object sender, CompletedEventArgs<object> e)
        {
            string json = ScriptSerializer.Serialize(e.State);
            CallJavascriptMethod("ExternalUpdateJobState", json);
        }

        private void OnStartedCallback(string jobId)
        {
            // Example: jobId "abc" yields {'Id':'abc','StateValue':'N'}, with N the integer value
            // of EJobState.Running; the text uses single quotes and is built by hand rather than
            // through ScriptSerializer.
            string callbackString = String.Format("{{'Id':'{0}','StateValue':'{1}'}}", jobId, (int)EJobState.Running);
            CallJavascriptMethod("ExternalUpdateJobState", callbackString, false);
        }

        /// <summary>
        /// Requests a self-upgrade
        /// </summary>
        /// <param name="waitForClose"></param>
        public void TriggerSelfUpdate(bool waitForClose, object callback)
        {
            // The layer call runs on a pool thread under SelfUpdateLocker, and its result is
            // handed to the page's callback while the lock is still held.
            Task.Run(() =>
            {
                lock (SelfUpdateLocker)
                {
                    Browser.ExecuteCallback(callback, ApplicationController.Layer.TriggerSelfUpdate(waitForClose));
                }
            });
        }

        public void CloseAndUpdate(object callback)
        {
            ApplicationController.Layer.TriggerSelfUpdateAsync();
            // Gives the started self-update 200 ms on the calling thread before the application
            // closes.
            System.Threading.Thread.Sleep(200);
            CloseApplication();
        }

        public bool GetWindowsUpdateState()
        {
            try
            {
                // Below major version 10 the state counts as good only when Windows Update is both
                // enabled and fully automatic. From 10 on it is reported as true without checking,
                // and any exception gives false.
                if (Environment.OSVersion.Version.Major < 10)
                {
                    bool WindowsUpdateIsEnabled = ApplicationController.Layer.WinUpdate.IsWindowsUpdateEnabled();
                    bool WindowsUpdateAutoUpdate = ApplicationController.Layer.WinUpdate.IsWindowsUpdateFullyAutomatic();
                    return WindowsUpdateIsEnabled && WindowsUpdateAutoUpdate;
                }
                else
                {
                    Logger.Debug("No update state check for Win10");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        public void OpenWindowsUpdate()
        {
            ApplicationController.Layer.WinUpdate.RaiseConfigureWindowsUpdateDialog();

            // The page gets a 6000 ms notice asking for a rescan as soon as the dialog call
            // returns.
            DisplayTimedNotification(EMessageType.InformationTimeout, null, "global.rescanNeeded", null, 6000);
        }

        public string ChangeLanguageSetting(string lng)
        {
            // An unsupported code falls back to the default language. The language table is set
            // before the controller culture, and the value actually applied is returned so the
            // page learns of any fallback.
            CurrentLanguage = Helper.LanguageIsSupported(lng) ? lng : Helper.DefaultLanguage;
            SetCurrentGlobalLanguageTable(CurrentLanguage);
            ApplicationController.SetCulture(CurrentLanguage);

            return CurrentLanguage;
        }

        public void SetBrowserIsChrom(bool useChrom)
        {
            ApplicationController.IsChromBrowser = useChrom;
        }

        public string GetListOfSupportedLanguages()
        {
            string list;
            // Flags are written onto the shared Helper.ListofLanguages items, so every entry whose
            // CultureName equals CurrentLanguage reads true and the rest read false until the next
            // call.
            foreach (var k in Helper.ListofLanguages)
            {
                k.IsCurrent = k.CultureName == CurrentLanguage;
            }
            list = ScriptSerializer.Serialize(Helper.ListofLanguages);
            return list;
        }

        

        public void GetAutoFlaggedListOfApplications(object callback)
        {
            // Runs on a pool thread; the callback gets null if listing failed.
            Task.Run(() =>
            {
                var strlist = GetSerializedApplicationList();
                Browser.ExecuteCallback(callback, strlist);
            });
        }

        public string GetSerializedApplicationList()
        {
            string strlist = null;
            try
            {
                var appList = ApplicationController.Layer.ListOfInstalledApplications(EApplicationTypes.Installed);
                if (appList != null)
                {
                    // The auto-update ids go to the serializer overload together with the
                    // installed list sorted by display name.
                    var autoProductIds = ApplicationController.AutoUpdateProgramIds;
                    strlist = PrepareAndSerializeListForClient((from p in appList select p).OrderBy(p => p.DisplayName).ToList(), autoProductIds);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and null is returned to the caller.
                Logger.Error(ex);
            }

            return strlist;
        }

        public int GetAutoUpdateMode()
        {
            // Returned as an int; SetAutoUpdateSetting casts the page's int back to
            // ProductAutoUpdateMode the same way.
            return (int)ApplicationController.AutoUpdateMode;
        }

        public void SetAutoUpdateSetting(int mode, string ids)
        {
            ApplicationController.SetAutoUpdateSetting((ProductAutoUpdateMode)mode, ids);
        }

        #region Diary

        public override void GeneralMessage(GeneralMessageArg generalMessage)
        {
            if (generalMessage.MessageType == EMessageType.NewDiaryEntryCreated)
            {
                if (generalMessage.MessageObject != null)
                {
                    // The message object's string form is deserialized into one raw entry, then
                    // wrapped in a one-item list so it goes through the diary overload and gets
                    // its icon.
                    var rawEntry = Core.Utils.Helper.DeserializeObject<DiaryEntryRaw>(generalMessage.MessageObject.ToString()) as DiaryEntryRaw;
                    var diaryEntries = new List<DiaryEntry>();
                    diaryEntries.Add(new DiaryEntry(rawEntry));
                    CallJavascriptMethod("ExternalAddNewDiaryEntry", PrepareAndSerializeListForClient(diaryEntries.ToList()));
                }
                else
                { 
                    Logger.Debug("row is null!"); 
                }
            }
            else
            {
                base.GeneralMessage(generalMessage);
            }
        }

        public string GetNumberOfTotalUpdatesDetections()
        {

            // Read from diarySummary as last loaded; it changes only when HandleActionExtension
            // reloads it.
            return this.diarySummary.TotalUpdatedAppDetections.ToString();
        }

        public string GetNumberOfDaysInstalled()
        {
            // This value is returned for a missing install date and for any exception.
            string result = "1"; 
            try
            {
                var installDate = ProductInfo.InstallDate;
                if (installDate != null)
                {
                    // Counts started days plus one. An install at 15:00 yesterday gives 9 hours to
                    // today's midnight, ceiling 1, so the result is "2"; an install at today's
                    // midnight gives 0, so the result is "1".
                    var timespan = DateTime.Today - installDate.Value;
                    result = ((int)Math.Ceiling(timespan.TotalDays)+ 1).ToString(CultureInfo.InvariantCulture);
                }
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }



        /// <summary>
        /// Requests diary entries data.
        /// </summary>
        /// <returns></returns>
        public bool GetListOfDiaryEntries()
        {
            IEnumerable<DiaryEntry> diaryEntries;
            // The list arrives later through the Completed handler; the return value only tells
            // whether a job was created.
            TypedJobContext<IEnumerable<DiaryEntry>> jobContext = ApplicationController.Layer.ListOfDiaryEntriesAsync(null, -1);
            if (jobContext != null)
            {
                jobContext.Completed += (sender, e) =>
                {
                    diaryEntries = (IEnumerable<DiaryEntry>)e.Result;
                    CallJavascriptMethod("ExternalShowDiary", PrepareAndSerializeListForClient(diaryEntries.ToList()));
                };
                return true;
            }
            else return false;
        }

        private string PrepareAndSerializeListForClient(List<DiaryEntry> list)
        {
            string result;
            if (list == null)
            {
                result = String.Empty;
            }
            else
            {
                // Entries are changed in place: Uninstalled and SuccessfullUpdate entries get
                // their icon, and other types keep whatever DisplayIcon they had.
                foreach (var li in list)
                {
                    switch (li.EntryType)
                    {
                        case DiaryEntryType.Uninstalled:
                            li.DisplayIcon = uninstallEntryIcon;
                            break;
                        case DiaryEntryType.SuccessfullUpdate:
                            li.DisplayIcon = updateEntryIcon;
                            break;
                    }
                }
                // Sorted newest first by EntryDateTime and serialized as an array; a null list
                // yields an empty string instead.
                result = ScriptSerializer.Serialize(list.OrderByDescending(de => de.EntryDateTime).ToArray());
            }
            return result;
        }
        #endregion Diary

        private void InitStaticMembers()
        {
            // Each icon is loaded only while its static field is null; a missing resource leaves
            // it null, and the next instance tries again.
            if (ScriptApiDefault.uninstallEntryIcon == null)
            {
                var assem = this.GetType().Assembly;
                Stream stream = assem.GetManifestResourceStream("Dalrotia.SoftwareUpdater.WebUI.Resources.IconUninstallDiary.ico");
                if (stream != null)
                {
                    ScriptApiDefault.uninstallEntryIcon = new Icon(stream);
                }
            }

            if (ScriptApiDefault.updateEntryIcon == null)
            {
                var assem = this.GetType().Assembly;
                Stream stream = assem.GetManifestResourceStream("Dalrotia.SoftwareUpdater.WebUI.Resources.IconUpdateDiary.ico");
                if (stream != null)
                {
                    ScriptApiDefault.updateEntryIcon = new Icon(stream);
                }
            }
        }

        public void ActivateOTC(string otc, object callback)
        {
            Task.Run(() =>
            {
                lock (Locker)
                {
                    // On success the controller is switched to the pro version before the callback
                    // gets the result.
                    var result = ApplicationController.Layer.ActivateOtc(otc);
                    if (result)
                    {
                        ApplicationController.SetProVersion(true);
                    }

                    Browser.ExecuteCallback(callback, result);
                }
            });
        }

        #endregion IJavaScriptCallback implementation
    }

}
