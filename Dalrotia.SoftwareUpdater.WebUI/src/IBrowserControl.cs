/*
 * Abstracts the embedded browser for the UI: loading a URL or raw HTML, running script and
 * callbacks, registering objects for JavaScript, and running a MethodInvoker through
 * InvokeIfNecessary.
 */
namespace Dalrotia.SoftwareUpdater.WebUI
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// ComVisible(true) makes this interface visible to COM.
    /// </summary>
    [ComVisibleAttribute(true)]
    public interface IBrowserControl
    {
        bool IsValid { get; set; }

        void ExecuteScript(string method);

        void ExecuteScript(string method, string parameter, bool paramIsString);

        void RegisterJavascript(string name, object obj);

        void Load(string url);

        void LoadContent(string htmlContent);

        void InvokeIfNecessary(MethodInvoker action);

        void ExecuteCallback(object method, params object[] par);
    }
}
