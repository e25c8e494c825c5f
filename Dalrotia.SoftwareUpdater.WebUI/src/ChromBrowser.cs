using Dalrotia.SoftwareUpdater.WebUI.Scheme;
using CefSharp;
using CefSharp.WinForms;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// Chromium Web Browser Control.
    /// Derived from ChromiumWebBrowser, has extra methods and properties for the view implementation
    /// </summary>
    [ComVisible(true)]
    class ChromBrowser : ChromiumWebBrowser, IBrowserControl
    {

        protected readonly static NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="address">page to display</param>
        public ChromBrowser(string address) : base(address)
        {
            this.Padding = new Padding(0);
            this.Margin = new Padding(0);
            this.MenuHandler = new MenuHandler();
            IsValid = true;
            this.LifeSpanHandler = new LifeSpanHandler();
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.DragHandler = new ChromBrowserDragHandler();
            this.KeyboardHandler = new KeyboardHandler();
        }

        #endregion Constructors
        #region Properties
        /// <summary>
        /// Whether the browser still accepts commands
        /// </summary>
        public bool IsValid { get; set; }
        #endregion Properties
        #region IBrowserControl implementation

        /// <summary>
        /// Execute a method from the show html page
        /// </summary>
        /// <param name="method">the method name</param>
        public void ExecuteScript(string method)
        {
            // Every command checks IsValid first, so callers can turn the control off by clearing
            // the flag; later commands are only logged.
            if (IsValid)
                this.ExecuteScriptAsync(string.Format("{0}()", method));
            else
                Logger.Info("ExecuteScript: Ignore browser command {0}", method);
        }

        /// <summary>
        /// Load html content into the control
        /// </summary>
        /// <param name="htmlContent"></param>
        public void LoadContent(string htmlContent)
        {
            // The HTML is given this base address, so relative links and the page origin resolve
            // against it and not against a data address.
            this.LoadHtml(htmlContent, @"https://updater.example/");
            this.Refresh();
        }

        /// <summary>
        /// Execute a method from the show html page
        /// </summary>
        /// <param name="method">the method name</param>
        /// <param name="parameter">parameter to the method</param>
        /// <param name="paramIsString">if true will encase parameter with ''</param>
        public void ExecuteScript(string method, string parameter, bool paramIsString)
        {
            // The parameter is put into the script text as it is; with paramIsString it is escaped
            // and goes between single quotes, so the value stays one string literal.
            if (IsValid)
                if (paramIsString)
                    this.ExecuteScriptAsync(string.Format("{0}('{1}')", method, EscapeJsString(parameter)));
                else
                    this.ExecuteScriptAsync(string.Format("{0}({1})", method, parameter));
            else
                Logger.Info("ExecuteScript:Ignore browser command {0} {1} {2}", method, parameter, paramIsString);
        }

        /// <summary>
        /// Escapes a value so it can be placed inside a single-quoted javascript string literal
        /// </summary>
        private static string EscapeJsString(string value)
        {
            if (value == null)
                return value;
            var sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '\\' || c == '\'' || c == '"' || c < 0x20 || c == '\u2028' || c == '\u2029')
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Register a javascript entity
        /// </summary>
        public void RegisterJavascript(string name, object obj)
        {
            // Objects must be registered before the page script that uses them runs, or the page
            // will not see them.
            if (IsValid)
                this.RegisterJsObject(name, obj, null);
            else
                Logger.Info("RegisterJavascript: Ignore browser command {0}", name);
        }

        /// <summary>
        /// Invokes the delegate specified if required
        /// </summary>
        /// <param name="action">action to be executed</param>
        public void InvokeIfNecessary(MethodInvoker action)
        {
            // Delegates are marshalled to the UI thread when called from a worker thread; Invoke
            // blocks the caller until the action has finished.
            if (IsValid)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(action);
                }
                else
                    action.Invoke();
            }
            else
                Logger.Info("InvokeIfNecessary: Ignore browser command");
        }

        /// <summary>
        /// Update the javascript properties with values read from the main app
        /// </summary>
        /// <param name="method"></param>
        /// <param name="par"></param>
        public void ExecuteCallback(object method, params object[] par)
        {
            // The method argument must be the IJavascriptCallback handed over by the page; any
            // other type makes this cast throw InvalidCastException.
            var callback = (IJavascriptCallback)method;
            callback.ExecuteAsync(par);
        }
        #endregion IBrowserControl
    }
}
