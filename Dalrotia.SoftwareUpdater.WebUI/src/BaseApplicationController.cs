/*
 * Connects a WinForms main view, a business layer and a script API control. The constructor
 * subscribes to the layer's events and forwards product changes, general messages and
 * notifications to ScriptApiControl. It also starts a shared 5-second timer that ticks the script
 * API once a browser exists. Window actions run on the UI thread through InvokeIfNecessary and are
 * skipped while MainWindowController is null. ScriptApiControl is not assigned in this class, but
 * the event handlers, SetProVersion, SetCulture, OnActionCompletedApi and Dispose all dereference
 * it, so it must be set before any of them run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dalrotia.SoftwareUpdater.BusinessLayer;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using NLog;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    internal class BaseApplicationController : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so every controller instance shares it. Only the first constructor that finds it
        /// null creates it, and the first instance to be disposed stops it and sets it back to
        /// null.
        /// </summary>
        private static System.Timers.Timer schedulerTimer;

        protected readonly string AssemblyPath;
        private readonly ILayer layer;
        private readonly IDiaryWriter diaryWriter;
        private bool disposed = false;
        /// <summary>
        /// Starts at -5 so that the first job-status action pushes the count to the script side,
        /// unless the layer itself reports -5.
        /// </summary>
        private int lastRunningJobCount = -5;

        /// <summary>
        /// The cast throws InvalidCastException if the control passed in is not a MainViewUc.
        /// </summary>
        protected BaseApplicationController(UserControl userControl)
        {
            ApplicationSettings = ProductSettings.Instance;
            MainUserControl = (MainViewUc)userControl;

            var entryAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, and in that case AssemblyPath becomes an empty
            // string instead of throwing.
            AssemblyPath = entryAssembly != null ? Path.GetDirectoryName(entryAssembly.Location) : string.Empty;

            layer = new Layer();
            layer.ProductChanged += OnProductChangedLayer;
            layer.GeneralMessage += OnGeneralMessageLayer;
            layer.SendNotification += OnSendNotificationLayer;

            diaryWriter = new DiaryStats.DiaryWriter();
            // A second controller created while the timer exists adds no handler, so each tick
            // reaches only the instance that created the timer.
            if (schedulerTimer == null)
            {
                schedulerTimer = new System.Timers.Timer();
                schedulerTimer.AutoReset = true;
                // With AutoReset set, Elapsed fires every 5000 ms until the timer is disposed.
                schedulerTimer.Interval = 5000;
                schedulerTimer.Elapsed += OnElapsedSchedulerTimer;
                schedulerTimer.Enabled = true;
            }

            var graphics = Graphics.FromHwnd(IntPtr.Zero);
            // The value is the desktop DPI divided by 100, so 96 DPI gives 0.96 and 144 DPI gives
            // 1.44.
            DpiX = graphics.DpiX / 100; // normal DPI = 96 - no scale = 0.96
        }

        public event EventHandler<UiActionEventArgs> RegisterForAction;

        public bool IsPro { get; set; }

        public ILayer Layer
        {
            get
            {
                return layer;
            }
        }

        public IDiaryWriter DiaryWriter
        {
            get
            {
                return diaryWriter;
            }
        }

        public bool IsChromBrowser
        {
            get
            {
                return ApplicationSettings.Setting.ChromeBrowser;
            }

            set
            {
                // The in-memory setting is updated before it is saved, so the getter shows the new
                // value even if saving does not complete.
                ApplicationSettings.Setting.ChromeBrowser = value;
                ApplicationSettings.SaveBrowserSetting(value);
            }
        }

        public ProductSettingsEntity.ProductAutoUpdateMode AutoUpdateMode
        {
            get
            {
                // When no auto-update configuration exists, the default mode is reported instead
                // of dereferencing null.
                if(ApplicationSettings.Setting.AutoUpdate == null)
                {
                    return ProductSettingsEntity.DefaultUpdateMode;
                }

                return ApplicationSettings.Setting.AutoUpdate.Mode;
            }
        }

        public string[] AutoUpdateProgramIds
        {
            get
            {
                // Returns null rather than an empty array when no auto-update configuration
                // exists, so callers must check for null.
                if(ApplicationSettings.Setting.AutoUpdate == null)
                {
                    return null;
                }

                return ApplicationSettings.GetAutoUpdateIdList();
            }
        }

        protected float DpiX { get; set; }

        #region Protected Roperties

        protected ProductSettings ApplicationSettings { get; set; }

        protected MainViewUc MainUserControl { get; set; }

        protected IScriptApi ScriptApiControl { get; set; }

        #endregion //Protected Roperties

        public bool SetAutoUpdateSetting(ProductSettingsEntity.ProductAutoUpdateMode mode, string ids)
        {
            return ApplicationSettings.SaveAutoUpdateSetting(mode, ids);
        }

        public string[] GetAutoUpdateIdList()
        {
            return AutoUpdateProgramIds;
        }

        public bool ShowDefaultView()
        {
            return ShowView();
        }

        public void TempDisableAdView(bool hide)
        {
            // Does nothing while no main window controller is attached. Otherwise the call is
            // marshalled to the control's UI thread.
            if(MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(
                    () =>
                    {
                        MainUserControl.TempDisableAdView(hide);
                    });
            }
        }

        public void DocumentLoaded()
        {
            MainUserControl.DocumentLoaded();
        }

        public virtual void HandleNotificationMoveOrResizeStarted()
        {
            Logger.Error("Not implemented NotifyMoveOrResizeStarted");
        }

        public void StartResizing(int x, int y)
        {
            if(MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(
                    () =>
                    {
                        MainUserControl.StartResizing(x, y);
                    });
            }
        }

        public void StopResizing(int x, int y)
        {
            if(MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(
                    () =>
                    {
                        MainUserControl.StopResizing(x, y);
                    });
            }
        }

        public void MoveControl(int x, int y)
        {
            if(MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(
                    () =>
                    {
                        MainUserControl.MoveControl(x, y);
                    });
            }
        }

        public void UpdateWidth(bool isPro)
        {
            if(MainUserControl.MainWindowController != null)
            {
                // DisplayAd runs on the calling thread, while the width update is marshalled
                // through InvokeIfNecessary.
                MainUserControl.DisplayAd(isPro);
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.UpdateWidth(isPro));
            }
        }

        public void UpdateWidthAd()
        {
            MainUserControl.InvokeIfNecessary(
                () =>
                {
                    // This call is marshalled to the UI thread like the others, but it does not
                    // first check MainWindowController for null.
                    MainUserControl.MainWindowController.UpdateWidthAd();
                });
        }

        public virtual bool ShowView(string viewName = null)
        {
            // The base version only logs an error and reports failure, so ShowDefaultView returns
            // false unless a subclass overrides this method.
            Logger.Error("Not implemented ShowView");
            return false;
        }

        public virtual void InitializeViews(bool useChronium, bool isPro)
        {
        }

        public void SetProVersion(bool isPro)
        {
            // The window width is adjusted first, then the flag is stored, and then the script
            // side is told.
            UpdateWidth(isPro);
            IsPro = isPro;
            ScriptApiControl.SetProVersion(isPro);
        }

        public void SetCulture(string cultureName)
        {
            // If saving the culture throws, RefreshView is skipped. In either case the exception
            // is logged and not rethrown.
            try
            {
                ApplicationSettings.SaveCultureSetting(cultureName);
                ScriptApiControl.RefreshView();
            }
            catch(Exception e)
            {
                Logger.Error(e);
            }
        }

        #region IDisposable Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion //IDisposable Methods
        
        #region Internal Methods

        internal void OnActionCompletedApi(object sender, UiActionEventArgs actionArgs)
        {
            // Every subscriber sees every action, including headline messages, before any
            // filtering happens here.
            RegisterForAction?.Invoke(sender, actionArgs);

            if(actionArgs.Action == EuiActionName.GeneralHeadlineMessage)
            {
                return;
            }

            if(actionArgs.Action == EuiActionName.UpdateJobStarted || 
               actionArgs.Action == EuiActionName.UpdateJobFinished ||
               actionArgs.Action == EuiActionName.AddedProgramToJob ||
               actionArgs.Action == EuiActionName.StartSingleUpdate ||
               actionArgs.Action == EuiActionName.InstallationJobFinished) // update job status
            {
                // For the five job-status actions, the count is queried again and sent to
                // JavaScript only when it has changed: a count going 2 to 2 sends nothing, and 2
                // to 3 calls ExternalCountOfRunningJobs with "3".
                var count = Layer.CountOfRunningUpdateJobs(true);
                if(lastRunningJobCount != count)
                {
                    lastRunningJobCount = count;
                    ScriptApiControl.CallJavascriptMethod("ExternalCountOfRunningJobs", count.ToString(), true);
                }
            }
        }

        internal void GetDataFromUrl(string url, out string viewName, out string anchor, out string parameters)
        {
            viewName = null;
            anchor = null;
            parameters = null;
            try
            {
                Uri uri = new Uri(url);
                viewName = Path.GetFileName(uri.LocalPath);
                anchor = uri.Fragment.TrimStart('#');
                parameters = uri.Query;
            }
            catch(Exception e)
            {
                Logger.Debug(e);
            }
        }

        internal string NormalizePartialUrl(string partialViewUrl)
        {
            try
            {
                // "About" becomes "about.html", while "Page.HTM" becomes "page.htm" and is kept as
                // is, because any name containing ".htm" gets no extension. A null input throws
                // inside the try, which logs the name and returns null.
                var viewName = partialViewUrl.ToLower();
                if(!viewName.Contains(".htm"))
                {
                    viewName = $"{viewName}.html";
                }

                return viewName;
            }
            catch(Exception)
            {
                Logger.Error("Unsupported viewname:" + partialViewUrl);
            }

            return null;
        }

        #endregion //Internal Methods

        #region Protected/Private Methods

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if(!disposed)
            {
                // The handler is detached before the timer is disposed, and the static field is
                // cleared, so a controller constructed later creates a fresh timer.
                if(schedulerTimer != null)
                {
                    schedulerTimer.Elapsed -= OnElapsedSchedulerTimer;
                    schedulerTimer.Dispose();
                    schedulerTimer = null;
                }
                if(layer != null)
                {
                    // Unsubscribing before disposal stops the layer from forwarding further events
                    // to this controller.
                    layer.ProductChanged -= OnProductChangedLayer;
                    layer.GeneralMessage -= OnGeneralMessageLayer;
                    layer.SendNotification -= OnSendNotificationLayer;
                    ((IDisposable)layer).Dispose();
                }
                ((IDisposable)ScriptApiControl).Dispose();
            }

            // The disposing argument is not consulted, and this flag ensures the cleanup above
            // runs at most once.
            disposed = true;
        }

        private void OnProductChangedLayer(object sender, ProductEventArg e)
        {
            // These handlers run on whatever thread the layer raises its events on. No marshalling
            // happens here.
            ScriptApiControl.ProductChanged(e);
        }

        private void OnGeneralMessageLayer(object sender, GeneralMessageArg e)
        {
            ScriptApiControl.GeneralMessage(e);
        }

        private void OnSendNotificationLayer(object sender, NotificationObject e)
        {
            ScriptApiControl.ShowNotification(e);
        }

        private void OnElapsedSchedulerTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, and this check skips ticks until both the
            // script control and its browser exist.
            if(ScriptApiControl?.Browser != null)
            {
                ScriptApiControl.TimerTick();
            }
        }

        #endregion //Private Methods
    }
}
