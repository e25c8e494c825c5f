// Stand-in for CefSharp's engine start-up (Cef, CefSettings, CefCustomScheme): the Chromium engine is a renderer
// that isn't served here. It keeps the settings and the registered schemes, which ChromiumWebBrowser loads from.
using System.Collections.Generic;

namespace CefSharp
{
    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Disable = 99 }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class CefSettings
    {
        public LogSeverity LogSeverity { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        internal List<CefCustomScheme> Schemes { get; } = new List<CefCustomScheme>();

        public void RegisterScheme(CefCustomScheme scheme)
        {
            Schemes.Add(scheme);
        }
    }

    public static class Cef
    {
        internal static CefSettings Settings { get; private set; }

        public static bool IsInitialized => Settings != null;

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
                return false;
            Settings = settings;
            return true;
        }

        public static void Shutdown()
        {
            Settings = null;
        }
    }
}
