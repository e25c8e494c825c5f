/*
 * Wraps the WinForms WebBrowser control behind IBrowserControl. It navigates to a URL when
 * constructed, replaces the page with HTML text, exposes a scripting object to the page, and calls
 * page functions through the loaded document. Registering, script calls and invoking are skipped
 * silently while IsValid is false, and script calls also do nothing while no document is loaded.
 * LoadContent and ExecuteCallback run regardless of IsValid.
 */
using System.Windows.Forms;
using Dalrotia.SoftwareUpdater.WebUI;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    using Dalrotia.SoftwareUpdater.WebUI.ScriptApis;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IE Web Browser Control Wrapper
    /// </summary>
    [ComVisible(true)]
    public class IeBrowser : WebBrowser , IBrowserControl
    {
        public IeBrowser(string url)
        {
            Padding = new System.Windows.Forms.Padding(0);
            Margin = new System.Windows.Forms.Padding(0);
            // Keeps script errors on the page from showing dialogs.
            ScriptErrorsSuppressed = true;
            IsValid = true;
            Navigate(url);
            // Stops files dropped on the control from navigating it away from the UI.
            AllowWebBrowserDrop = false;
        }
        #region Properties
        /// <summary>
        /// Whether the browser still accepts commands
        /// </summary>
        public bool IsValid { get; set; }
        #endregion Properties
        #region IBrowserControl implementation
        public void RegisterJavascript(string name, object obj)
        {
            if (IsValid)
            {
                // The object must be a ScriptApiBase or the cast throws; page script reaches it as
                // window.external.
                ObjectForScripting = (ScriptApiBase)obj;
            }
        }

        public void Load(string url)
        {
            
        }

        public void LoadContent(string htmlContent)
        {
            //Cleans up the current content
            Navigate("about:blank");
            if (Document != null)
            {
                Document.Write(string.Empty);
            }
            DocumentText = htmlContent;
            this.Refresh();
        }

        public void ExecuteScript(string method)
        {
            if (IsValid)
            {
                HtmlDocument doc = this.Document;
                if (doc != null)
                {
                    // Calls a global page function by name with no arguments; its return value is
                    // discarded.
                    doc.InvokeScript(method);
                }
            }
        }

        public void ExecuteScript(string method, string parameter, bool paramIsString)
        {
            if (IsValid)
            {
                HtmlDocument doc = this.Document;
                if (doc != null)
                {
                    string paramToSend = parameter;
                    object[] parameters = new object[] { paramToSend };
                    if (paramIsString)
                    {
                        // The parameter is passed as a real argument, not spliced into script
                        // text, so it needs no escaping.
                        doc.InvokeScript(method, parameters);
                    }
                    else
                    {
                        // Non-string parameters go to a variant whose name has an "ie" prefix,
                        // e.g. "update" calls "ieupdate", still passing the value as a string, so
                        // the page must define that function.
                        doc.InvokeScript("ie" + method, parameters);
                    }
                }
            }
        }

        public void InvokeIfNecessary(MethodInvoker action)
        {
            if (IsValid)
            {
                if (this.InvokeRequired)
                {
                    // Invoke runs the action on the UI thread and blocks the caller until it
                    // finishes.
                    this.Invoke(action);
                }
                else
                    action.Invoke();
            }
        }

        public void ExecuteCallback(object method, params object[] par)
        {
            // "[DispID=0]" calls the default member of the COM script object, which for a script
            // function runs it with par as its arguments.
            method.GetType().InvokeMember("[DispID=0]", BindingFlags.Instance | BindingFlags.InvokeMethod, null, method, par);
        }
        #endregion IBrowserControl
    }
}
