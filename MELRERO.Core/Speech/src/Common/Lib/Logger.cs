using System.Diagnostics;

namespace MELRERO.Common.Lib
{
    /// <summary>
    /// Writes the screens' log lines to the trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void Info(string message)
        {
            Trace.TraceInformation(message);
        }
    }
}
