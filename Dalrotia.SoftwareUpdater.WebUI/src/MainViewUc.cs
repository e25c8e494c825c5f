/*
 * A WinForms user control that hosts the application's HTML views in panelAppContainer and an
 * optional advertising pane docked to the right. On Load it reads the DPI scale, creates a
 * SwuApplicationController that is kept in a static property, starts CEF if Chromium is chosen,
 * and picks Pro or free mode from the license. It then asks the controller to build and show the
 * default view and tries to render the proxy ad. Ads go through a chain of calls: DisplayAd()
 * decides whether to show one, InitAdType loads an HTML resource and fills its placeholders, and
 * InitAdView writes the result into the WebBrowser on the UI thread. The static hideAd cache and
 * the static controller are shared by all instances, and Dispose disposes the controller and shuts
 * down CEF.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Utils;
using CefSharp;
using CefSharp.WinForms;
using NLog;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    public partial class MainViewUc : UserControl
    {
        /// <summary>
        /// Static and mutable: DisplayXmasAd overwrites it with a relative image path, and HideAd
        /// tests connectivity against whatever value it holds on first read.
        /// </summary>
        public static string AdBannerUrl = "https://ads.example/en/inproduct-su-adv-ads";

        /// <summary>
        /// Chooses the HTML resource that InitAdType loads; burda and zanox map to the same page.
        /// </summary>
        public enum AdEventType
        {
            xmas,
            proxy,
            burda,
            zanox
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Set near the end of OnLoad; until then NotifyMoveOrResizeStarted ignores calls.
        /// </summary>
        private bool alreadyInitialized;
        public event EventHandler<bool> LoadCompleted;
        /// <summary>
        /// Lazily filled cache behind HideAd, where null means not yet computed; being static, it
        /// is computed at most once per process through that getter.
        /// </summary>
        public static bool? hideAd;
        /// <summary>
        /// Substituted for the [$adServerUrl$] placeholder of the xmas page; it must be set before
        /// InitAdView runs, which DisplayXmasAd does.
        /// </summary>
        private string xmasAdUrl;

        /// <summary>
        /// Only ShowXmasAd is acted on; a null argument is ignored through the null-conditional
        /// access.
        /// </summary>
        private void ApplicationController_RegisterForAction(object sender, UiActionEventArgs e)
        {
            if (e?.Action == Core.Enums.EuiActionName.ShowXmasAd)
            {
                DisplayXmasAd();
            }
        }

        private void DisplayXmasAd()
        {
            try
            {
                AdBannerUrl = "SWU-banner";
                // For a language such as "de-DE" the split and upper-casing give "DE". A null
                // language makes the indexing throw, and the empty catch below swallows it, so no
                // xmas ad is built.
                var languageIso = Helper.CalculateCurrentLanguage()?.Split('-');
                var lng = languageIso[0]?.ToUpper();
                string[] languages = { "DE", "EN", "ES", "IT", "FR" };
                // Any language outside the five listed falls back to the same id as EN.
                var appId = lng == "DE" ? "oxYT" : lng == "EN" ? "pKtj" 
                    : lng == "ES" ? "pSf5": lng == "IT" ? "pWuj"
                    : lng == "FR" ? "pYYX"
                    : "pKtj";
                xmasAdUrl = string.Format("http://eepurl.com/c_{0}", appId);
                // Example: lng "FR" gives "Images\xmas\SWU-banner-FR.jpg", and "PT" gives
                // "Images\xmas\SWU-banner-EN.jpg". GetImageData later turns this path into a
                // manifest resource name.
                AdBannerUrl = Array.Exists(languages, c => c == lng) ? string.Format("Images\\xmas\\{0}-{1}.jpg", AdBannerUrl, lng) : string.Format("Images\\xmas\\{0}-EN.jpg", AdBannerUrl);
                
                // Get the scaling
                dpiScale = Math.Round(Core.Utils.Helper.GetCurrentSystemDpiScale(), 2);

                // account ad for width of main form window
                ApplicationController.UpdateWidthAd();

                // if not ad, then return;
                InitAdView(AdEventType.xmas);
                
                // HideAdFrame(true) sets the panel and the browser to visible. Invoke blocks until
                // the UI thread has run it.
                Invoke(new Action(() => { HideAdFrame(true); }));
            }
            catch
            {
                // ignored                
            }
        }

        /// <summary>
        /// True when the display-ad option is off or the connection check on AdBannerUrl fails; it
        /// is evaluated on first read and cached in hideAd after that.
        /// </summary>
        public static bool HideAd
        {
            get
            {
                if (hideAd == null)
                {
                    hideAd = !Core.Utils.Helper.GetDisplayAdOption() || !Core.Utils.Helper.ValidConnection(AdBannerUrl);
                }

                return hideAd.Value;
            }
        }

        /// <summary>
        /// Rounded to two decimals in OnLoad and DisplayXmasAd; it feeds the CSS zoom placeholder
        /// and the CEF scale-factor switch.
        /// </summary>
        private double dpiScale = 1;

        #region Constructors

        public MainViewUc()
        {
            InitializeComponent();
            //instantiate the double buffer on the control
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void OnNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        public void StartResizing(int x, int y)
        {
        }

        public void StopResizing(int x, int y)
        {
        }

        public void MoveControl(int x, int y)
        {
        }

        /// <summary>
        /// Lets the controller walk the hosted browser controls to show one and hide the rest.
        /// </summary>
        public Control.ControlCollection WebControls
        {
            get { return panelAppContainer.Controls; }
        }

        /// <summary>
        /// UpdateAdView bases visibility only on HideAd, so the flag does not change the result.
        /// </summary>
        public void DisplayAd(bool isProVersion)
        {
            UpdateAdView(isProVersion);
        }

        #region Properties

        /// <summary>
        /// One static controller serves every instance: OnLoad replaces it, and Dispose disposes
        /// and clears it.
        /// </summary>
        private static IApplicationController ApplicationController { get; set; }
        public IMainForm MainWindowController { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The order is controller, then designer components, then the base control, then CEF
        /// shutdown. Cef.Shutdown runs whatever the disposing flag is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (ApplicationController != null)
            {
                ((IDisposable)ApplicationController).Dispose();
                ApplicationController = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            Cef.Shutdown();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called by the controller to place the browser control it creates inside the fill-docked
        /// container.
        /// </summary>
        public void AddBrowserControl(Control ctrl)
        {
            panelAppContainer.Controls.Add(ctrl);
        }

        /// <summary>
        /// Forwards only after OnLoad has finished and while a controller exists.
        /// </summary>
        public void NotifyMoveOrResizeStarted()
        {
            if(alreadyInitialized && ApplicationController != null)
                ApplicationController.HandleNotificationMoveOrResizeStarted();
        }

        /// <summary>
        /// For Pro users or when offline, visibility follows hide; otherwise it is the inverse.
        /// Example: hide = true for a free user who is online calls HideAdFrame(false).
        /// </summary>
        public void TempDisableAdView(bool hide)
        {
            // while we move or zoom show our "local" gray container
            if (ApplicationController.IsPro || !Core.Utils.Helper.ValidConnection(string.Empty)) 
                HideAdFrame(hide);
            else
                HideAdFrame(!hide);
        }

        /// <summary>
        /// Assigns the argument to both controls, so true makes the panel and the browser visible
        /// and false hides them.
        /// </summary>
        public void HideAdFrame(bool isHidden)
        {
            panelAd.Visible = webBrowser.Visible = isHidden;
        }

        /// <summary>
        /// Off the UI thread the action is queued with BeginInvoke and the call returns at once; on
        /// the UI thread it runs synchronously.
        /// </summary>
        public void InvokeIfNecessary(MethodInvoker action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action.Invoke();
            }
        }

        #endregion

        /// <summary>
        /// The order matters: the controller must exist before the browser choice and the license
        /// query, and the views must be initialized before ShowDefaultView and the ad. Any
        /// exception is logged as fatal and rethrown.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            try{
                Logger.Info("Begin initializing UI");
                // Get the scaling
                dpiScale = Math.Round(Core.Utils.Helper.GetCurrentSystemDpiScale(), 2);

                // device ok, create new SwuApplicationController
                ApplicationController = new SwuApplicationController(this);
                // Stays hidden until the license check below decides the mode.
                buttonBuyPro.Visible = false;
                // Chromium is the default; the controller's IsChromBrowser is consulted only once
                // a MainWindowController has been assigned.
                var useChromeBrowser = true;
                if (MainWindowController != null)
                {
                    useChromeBrowser = ApplicationController.IsChromBrowser;
                }
                // CEF can be initialized only once per process, so this step is skipped when it is
                // already running.
                if (useChromeBrowser && !Cef.IsInitialized)
                {
                    var settings = new CefSharp.CefSettings();
                    settings.LogSeverity = LogSeverity.Disable;
                    // Disable plugins
                    settings.CefCommandLineArgs.Add("disable-plugins-discovery", "1");

                    // Disable system flash
                    settings.CefCommandLineArgs["enable-system-flash"] = "0";

                    // Enable transparent browser
                    settings.CefCommandLineArgs.Add("off-screen-rendering-enabled", "1");
                    settings.CefCommandLineArgs.Add("transparent-painting-enabled", "1");
                    settings.CefCommandLineArgs.Add("disable-gpu", "disable-gpu");
                    settings.CefCommandLineArgs.Add("high-dpi-support", "1");
                    // The scale factor is forced to 1 only for a DPI scale near 125%, strictly
                    // between 1.23 and 1.26. Example: 1.25 matches and 1.5 does not.
                    if(dpiScale > 1.23 && dpiScale < 1.26)
                        settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
                    settings.RegisterScheme(new CefCustomScheme
                    {
                        SchemeName = Scheme.EmbResSchemeHandlerFactory.SchemeName,
                        SchemeHandlerFactory = new Scheme.EmbResSchemeHandlerFactory()
                    });
                    // On failure this throws, and the catch below logs and rethrows the exception,
                    // so the control never finishes loading.
                    var success = Cef.Initialize(settings);

                    if (!success)
                    {
                        Logger.Fatal("CEF initialization failed");
                        throw new ApplicationException("CEF initialization failed");
                    }
                }
                else
                {
                    Logger.Info("no chrom initialization");
                }

                var licInfo = ApplicationController.Layer.RetrieveLicenseInformation();
                // A paid or evaluation license that has not expired starts the views in Pro mode.
                // Anything else, such as a paid license that expired yesterday, takes the free
                // branch and shows the buy button.
                if (licInfo.LicenseType == LicenseTypes.Paid && licInfo.ExpirationDate > DateTime.Now)
                {
                    Logger.Info("Running a paid license, expires " + licInfo.ExpirationDate.ToShortDateString() + " Subscription: " + (licInfo.HasSubscription ? "yes" : "no"));
                    ApplicationController.InitializeViews(useChromeBrowser, true);
                }
                else if (licInfo.LicenseType == LicenseTypes.Evaluation && licInfo.ExpirationDate > DateTime.Now)
                {
                    Logger.Info("Running a evaluation license, expires " + licInfo.ExpirationDate.ToShortDateString());
                    ApplicationController.InitializeViews(useChromeBrowser, true);
                }
                else
                {
                    Logger.Info("Running a free license");
                    buttonBuyPro.Visible = true;
                    ApplicationController.InitializeViews(useChromeBrowser, false);
                }

                // Set before the remaining steps, so resize notifications are forwarded from this
                // point on.
                alreadyInitialized = true;
                var translation = ScriptApis.ScriptApiBase.GetCurrentGlobalStringTranslation("global.mainwindow.panelAd.buyprobtn.title");
                // Looks the button up by its name inside panelAd and replaces the designer text
                // with the translated title.
                panelAd.Controls["buttonBuyPro"].Text = translation;

                ApplicationController.ShowDefaultView();
                
                // Renders only if DisplayAd() allows it.
                InitAdView(AdEventType.proxy);

                Logger.Info("Application started, version: " + ScriptApis.ScriptApiBase.GetVersionInformation());
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "OnLoad failed.");
                throw;
            }
        }

        public void DocumentLoaded()
        {
            // The event is raised with true; with no subscribers nothing happens.
            LoadCompleted?.Invoke(this, true);
        }

        /// <summary>
        /// Returns false for Pro users, when offline or when HideAd is set. Otherwise it returns
        /// webBrowser.Visible, which reads false while its parent panelAd is hidden, so no ad is
        /// rendered until the frame has been shown.
        /// </summary>
        private bool DisplayAd()
        {
            if (ApplicationController.IsPro || !Core.Utils.Helper.ValidConnection(string.Empty))
            {
                return false;
            }

            if (HideAd)
            {
                return false;
            }

            return webBrowser.Visible && !ApplicationController.IsPro;
        }

        /// <summary>
        /// Fills the ad browser with the generated HTML after the DisplayAd() check.
        /// </summary>
        private void InitAdView(AdEventType ad)
        {
            if (!DisplayAd())
                return;

            string content;
            InitAdType(ad, out content);
            // Navigating to about:blank first gives the browser a Document that the UI-thread
            // block below can clear and overwrite.
            webBrowser.Navigate("about:blank");
            this.Invoke(new Action(() =>
            {
                if (webBrowser.Document != null)
                {
                    webBrowser.Document.Write(string.Empty);
                }

                webBrowser.Document?.Write(content);
                // Setting DocumentText as well as writing to the Document makes the content load
                // even when Document is still null at this point.
                webBrowser.DocumentText = content;
                webBrowser.Refresh();
                webBrowser.Update();
            }));
        }

        /// <summary>
        /// Copies the stream in 65,536-byte (0x10000) chunks until Read returns 0, then returns all
        /// the bytes. An empty stream gives an empty array.
        /// </summary>
        private byte[] ReadToEnd(Stream stream)
        {
            var readFurther = true;
            byte[] buffer = new byte[0x10000];
            using (MemoryStream ms = new MemoryStream())
            {
                while (readFurther)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read > 0)
                        ms.Write(buffer, 0, read);
                    else
                        readFurther = false;
                }
                
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Fills content with the HTML template for the ad type after substituting its
        /// placeholders. A value not handled by the switch leaves fileUrl empty.
        /// </summary>
        private void InitAdType(AdEventType ad, out string content)
        {
            var fileUrl = string.Empty;
            content = string.Empty;

            // plus timestamp, no caching at all, always ask host
            var timestamp = string.Format("{0}", DateTime.Now.Ticks);
            switch (ad)
            {
                case AdEventType.xmas:
                    fileUrl = string.Format("WebViews\\Ad_XMAS\\xmas.html");
                    break;
                case AdEventType.proxy:
                    fileUrl = string.Format("WebViews\\ProxyAd.html");
                    break;
                case AdEventType.burda:
                case AdEventType.zanox:
                    fileUrl = string.Format("WebViews\\Ad_ZANOX\\ad.html");
                    break;
            }

            // The resource path uses backslashes, as built above.
            content = Helper.GetFileContentFromResource(fileUrl);
            if (ad == AdEventType.xmas)
            {
                // Only the xmas page carries a server URL placeholder.
                content = content.Replace("[$adServerUrl$]", xmasAdUrl);
            }

            content = content.Replace("[timestamp]", timestamp);
            // Example: a dpiScale of 1.25 inserts "zoom:125%;" in place of the CSS comment.
            content = content.Replace("/*PlaceholderZoomfactor*/", $"zoom:{dpiScale*100}%;");
        }

        /// <summary>
        /// The resource name is the assembly name, a dot, and AdBannerUrl with each backslash
        /// turned into a dot. Example: "Images\xmas\SWU-banner-DE.jpg" becomes
        /// "&lt;assembly&gt;.Images.xmas.SWU-banner-DE.jpg". If no such resource exists, the method
        /// returns an empty string.
        /// </summary>
        private string GetImageData()
        {
            var thisExe = Assembly.GetExecutingAssembly();

            string resName = thisExe.GetName().Name + @"." + (AdBannerUrl.Replace(@"\", @"."));
            var imageData = string.Empty;

            if (thisExe.GetManifestResourceInfo(resName) != null)
            {
                using (System.IO.Stream  file = thisExe.GetManifestResourceStream(resName))
                {
                    imageData = Convert.ToBase64String(ReadToEnd(file));
                }
            }

            return imageData;
        }

        /// <summary>
        /// Example: a language of "de-DE" yields "?lang=de-DE".
        /// </summary>
        private string CurrentLanguage
        {
            get
            {
                var lang = Helper.CalculateCurrentLanguage();
                lang = string.Format("?lang={0}", lang);
                return lang;
            }
        }

        private void UpdateAdView(bool isPro)
        {
            Invoke(new Action(() =>
            {
                // Invoke runs this synchronously on the UI thread, and only HideAd decides the
                // result.
                panelAd.Visible = !HideAd;
            }));
        }

        public void SetProVersion(bool isPro)
        {
            ApplicationController.SetProVersion(isPro);
        }

        #region Events handling

        private void buttonBuyPro_Click(object sender, EventArgs e)
        {
            // Switches the default view to the free-to-paid overview.
            ApplicationController.ShowAdInApp();
        }

        #endregion

    }
}
