using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.WebUI.ScriptApis;
using CefSharp;
using CefSharp.WinForms;
using NLog;
using Timer = System.Timers.Timer;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    internal class SwuApplicationController : BaseApplicationController, IApplicationController
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static and reassigned by each constructor; CreateChromBrowserInstance reads it to append
        /// &amp;beta=1.
        /// </summary>
        private static bool betaVersion;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so
        /// CheckServiceTimerOnElapsed runs off the UI thread.
        /// </summary>
        private Timer checkServiceTimer;

        public SwuApplicationController(UserControl userControl) : base(userControl)
        {
            // check for beta version
            betaVersion = Core.Utils.Helper.IsBetaVersion();
            // 10 × 1000 ms; with AutoReset the check repeats until CheckServiceTimerOnElapsed
            // stops the timer.
            checkServiceTimer = new Timer(10*1000); // 10 seconds
            checkServiceTimer.AutoReset = true;
            checkServiceTimer.Elapsed += CheckServiceTimerOnElapsed;
            checkServiceTimer.Start();
        }

        /// <summary>
        /// Applies the Pro or free width before storing IsPro, then makes sure the default.html
        /// view exists through GetView.
        /// </summary>
        public override void InitializeViews(bool useChronium, bool isPro)
        {
            UpdateWidth(isPro);
            IsPro = isPro;
            GetView(@"default.html");
        }

        /// <summary>
        /// Queues the work on the UI thread with BeginInvoke: the script browser is made visible
        /// and brought to the front, and every other control in the container is hidden. Returns
        /// true once the work is queued, and false only if BeginInvoke throws, for example before
        /// the control's handle exists.
        /// </summary>
        public override bool ShowView(string viewName = null)
        {
            if (string.IsNullOrWhiteSpace(viewName))
            {
                viewName = "default.html";
            }

            try
            {
                MainUserControl.BeginInvoke(
                    new MethodInvoker(
                        () =>
                        {
                            if (ScriptApiControl != null && ScriptApiControl.Browser != null)
                            {
                                ((Control) ScriptApiControl.Browser).Visible = true;
                                ((Control) ScriptApiControl.Browser).BringToFront();
                                // hide all other controls
                                foreach (Control ctrl in MainUserControl.WebControls)
                                {
                                    if (ctrl != (Control) ScriptApiControl.Browser)
                                    {
                                        ctrl.Visible = false;
                                    }
                                }
                            }
                        }
                        ));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
            return true;
        }

        public override void HandleNotificationMoveOrResizeStarted()
        {
            try
            {
                // The exact type comparison means a subclass of ChromBrowser does not match. Any
                // exception, such as a null Browser, is swallowed.
                if (ScriptApiControl.Browser.GetType() == typeof(ChromBrowser))
                {
                    ((ChromiumWebBrowser) ScriptApiControl.Browser).GetBrowser().GetHost().NotifyMoveOrResizeStarted();
                }
            }
            catch (Exception)
            {
                // no worries!
            }
        }

        /// <summary>
        /// Returns true when the install job was created and started. When Layer returns no job
        /// context, it shows a timed general-error notification and returns false.
        /// </summary>
        public bool InstallProductAsync(bool delegateToService, Core.Products.Product product, bool silent, int timeout = -1)
        {
            bool success = false;
            VoidJobContext callbackInstall = Layer.InstallProductAsync(null, delegateToService, product, silent, timeout);
            if (callbackInstall != null)
            {
                callbackInstall.Completed += (sender, args) =>
                {
                    Logger.Info("callbackInstall.Completed, notify views about failed or ok");
                    // On success a scan is started but not awaited; its completion later sends
                    // SetDataChanged to the views.
                    if (args.State.SuccessfullEnd())
                    {
                        Logger.Info("callbackInstall.Completed was ok!!!!, now start async scan");

                        // start scan async, do not wait
                        VoidJobContext callbackScan = Layer.ScanListOfApplicationsAsync(null, delegateToService, true); // indefinite wait
                        callbackScan.Completed += (o, eventArgs) =>
                        {
                            ScriptApiControl.SendActionEvent(new UiActionEventArgs(EuiActionName.SetDataChanged));
                        };
                        callbackScan.StartJob();
                    }
                    else
                    {
                        Logger.Info("callbackInstall.Completed failed!!!!, no scan, notification already sent");
                    }

                    // Finished is reported for both outcomes, right after the scan is started
                    // rather than after it ends.
                    OnActionCompletedApi(sender, new UiActionEventArgs(EuiActionName.Finished, args, product, this, delegateToService));
                };
                callbackInstall.StartJob();
                success = true;
            }
            else
            {
                Logger.Info("InstallProductAsync failed!!!!, now notify each view about failure");
                ScriptApiControl.DisplayTimedNotification(Dalrotia.SoftwareUpdater.Core.Enums.EMessageType.Error, null, "global.error.General", null);
            }

            return success;
        }

        /// <summary>
        /// Passes the code as a string to ExternalSetErrorState on the default view and then
        /// navigates there. The service timer calls this with 1.
        /// </summary>
        public void SetGlobalError(int error)
        {
            GetView(@"default.html").CallJavascriptMethod("ExternalSetErrorState", error.ToString(), false);
            ScriptApiControl.NavigateTo(@"default.html");
        }

        public void ShowAdInApp()
        {
            // The view is reset to its default state before the free-to-paid overview is opened.
            GetView(@"default.html").CallJavascriptMethod("SetDefView", "", false);
            GetView(@"default.html").CallJavascriptMethod("showFreeToPaidOverview", "true", true);
            ScriptApiControl.NavigateTo("default.html");
        }

        internal IScriptApi GetView(string partialViewUrl)
        {
            string pageName;
            string anchor;
            string parameter;

            var partialUrl = NormalizePartialUrl(partialViewUrl);

            var param = string.Format("{0}WebViews/{1}", "custom://", partialUrl); // always /!!!
            GetDataFromUrl(param, out pageName, out anchor, out parameter);
            if (ScriptApiControl != null)
            {
                if (!string.IsNullOrWhiteSpace(anchor))
                {
                    ScriptApiControl.GotoAnchor(anchor);
                }
            }
            else
            {
                ScriptApiControl = CreateChromBrowserInstance(pageName);
                if (ScriptApiControl != null)
                {
                    var ctrl = ScriptApiControl.Browser;
                    MainUserControl.AddBrowserControl((Control) ctrl);
                    ctrl.Load(param);
                    ScriptApiControl.ActionCompleted += OnActionCompletedApi;
                    ScriptApiControl.PostInitializeView();
                }
            }

            if (!string.IsNullOrWhiteSpace(parameter) && ScriptApiControl != null)
            {
                ScriptApiControl.HandleParameters(parameter);
            }

            return ScriptApiControl;
        }

        /// <summary>
        /// Builds a page from the default.html resource: the concatenated CSS and JS replace their
        /// placeholder comments, and relative link and script paths are rewritten to an absolute
        /// file location before the page is loaded.
        /// </summary>
        private void CreateHtmlContent(IBrowserControl browser)
        {
            // load content from resource
            var content = Helper.GetFileContentFromResource("WebViews.default.html");

            var cssFiles = GetCssFiles();
            var cssContent = GetFileContents(cssFiles);
            content = content.Replace(@"/***styleContent***/", cssContent);

            var jsFiles = GetJsFiles();
            var jsContent = GetFileContents(jsFiles);
            content = content.Replace(@"/***scriptContent***/", jsContent);

            content = content.Replace("<link href=\"../", "<link href=\"file://C:/code/SoftwareUpdater/PrivateBranches/Development/BuildOutput/bin/x86/Debug/");
            content = content.Replace("<script src=\"../", "<script src=\"file://C:/code/SoftwareUpdater/PrivateBranches/Development/BuildOutput/bin/x86/Debug/");

            browser.LoadContent(content);
        }

        private string[] GetCssFiles()
        {
            return new[] { @"css/mainbasedesign.css", @"css/main.css", @"css/about.css", @"css/popup.css", @"css/header.css", @"_3p/jquery-ui.css", @"css/applications.css", @"css/drivers.css", @"css/overview.css", @"css/activity.css", @"css/settings.css"
                            , @"css/fonts/aviraicons.css"
            };
        }

        /// <summary>
        /// The files are concatenated in this order, so jQuery must stay ahead of jQuery UI and the
        /// scripts that use it.
        /// </summary>
        private string[] GetJsFiles()
        {
            return new[]
            {
                @"_3p/jquery-1.11.3.min.js", @"_3p/jquery-ui.min.js", @"_3p/spin.min.js", @"javascript/lng.js", @"javascript/main.js", @"javascript/externals.js", @"javascript/overview.js", @"javascript/applications.js", @"javascript/activity.js", @"javascript/setting.js", @"javascript/driver.js"
            };
        }

        /// <summary>
        /// Each path is turned into a resource name by replacing "/" with "." (for example
        /// "css/main.css" becomes "css.main.css"), and the contents are joined with a newline after
        /// each file.
        /// </summary>
        private string GetFileContents(string[] files)
        {
            var content = string.Empty;
            foreach (var file in files)
            {
                var fileContent = Helper.GetFileContentFromResource(file.Replace("/", "."));

                content += fileContent;
                content += Environment.NewLine;
            }

            return content;
        }

        /// <summary>
        /// Runs on the timer thread. If the service is down, it polls up to 10 times at 100 ms
        /// intervals and returns as soon as the service is back, leaving the timer running.
        /// Otherwise it stops the timer, so the error is raised only once, and sets global error 1.
        /// </summary>
        private void CheckServiceTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            if (!Layer.ServiceIsRunning())
            {
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(100); // 1 second delay
                    if (Layer.ServiceIsRunning())
                    {
                        return; // service is running again, exit now and do not indicate an error
                    }
                }
                checkServiceTimer.Stop();
                SetGlobalError(1);
            }
        }

        private IScriptApi CreateChromBrowserInstance(string pageName)
        {
            IBrowserControl browser;
            var currentCultue = CultureInfo.DefaultThreadCurrentCulture.Name;
            pageName = NormalizePartialUrl(pageName);
            var pageId = pageName.Substring(0, pageName.IndexOf('.'));
            var url = string.Format("{0}WebViews\\{1}?lng={2}&pageId={3}", "custom://", pageName, currentCultue, pageId);
            if (betaVersion)
            {
                url += @"&beta=1";
            }

            if (IsChromBrowser)
            {
                browser = new ChromBrowser(url) {Dock = DockStyle.Fill};
                // Make sure that zoom level is bigger if DPI is higher than 100%
                if (Math.Abs(DpiX - 1.2) < 0.01) // We need only 120%, just ignore the rest of the cases.
                {
                    ((IWebBrowser) browser).FrameLoadEnd += (sender, args) =>
                    {
                        ((IWebBrowser) browser).SetZoomLevel(DpiX);
                    };
                }
            }
            else
            {
                // Used when IsChromBrowser is false; the same URL is loaded.
                browser = new IeBrowser(url) {Dock = DockStyle.Fill};
            }

            IScriptApi scriptApi;
            // Wraps the browser and its page id in the script API object that GetView keeps as
            // ScriptApiControl.
            scriptApi = new Dalrotia.SoftwareUpdater.WebUI.ScriptApis.ScriptApiDefault(this, browser, pageId);

            return scriptApi;
        }

        public void UpdateWidthAd()
        {
            base.UpdateWidthAd();
        }

        public void CloseMe()
        {
            // This check and the InvokeIfNecessary marshalling are repeated in each window command
            // below; with no main window controller assigned, the command does nothing.
            if (MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.CloseMe());
            }
        }

        public void MoveMe()
        {
            if (MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.MoveMe());
            }
        }

        public void ResizeMe()
        {
            if (MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.ResizeMe());
            }
        }

        public void MinimizeMe()
        {
            if (MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.MinimizeMe());
            }
        }

        public void ChildFrameLoaded()
        {
            if (MainUserControl.MainWindowController != null)
            {
                MainUserControl.InvokeIfNecessary(() => MainUserControl.MainWindowController.ChildFrameLoaded());
            }
        }
    }
}
