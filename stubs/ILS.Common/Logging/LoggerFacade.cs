// Stand-in for the outside ILS.Common library: the default logger, written to System.Diagnostics.Trace.
using System;
using System.Globalization;

namespace ILS.Common.Logging
{
    public class LoggerFacade : ILogger
    {
        public void Debug(Exception exception) => Write("DEBUG", exception, null);
        public void Debug(string format, params object[] args) => Write("DEBUG", null, format, args);
        public void Debug(Exception exception, string format, params object[] args) => Write("DEBUG", exception, format, args);
        public void Error(Exception exception) => Write("ERROR", exception, null);
        public void Error(string format, params object[] args) => Write("ERROR", null, format, args);
        public void Error(Exception exception, string format, params object[] args) => Write("ERROR", exception, format, args);
        public void Fatal(Exception exception) => Write("FATAL", exception, null);
        public void Fatal(string format, params object[] args) => Write("FATAL", null, format, args);
        public void Fatal(Exception exception, string format, params object[] args) => Write("FATAL", exception, format, args);
        public void Info(Exception exception) => Write("INFO", exception, null);
        public void Info(string format, params object[] args) => Write("INFO", null, format, args);
        public void Info(Exception exception, string format, params object[] args) => Write("INFO", exception, format, args);
        public void Trace(Exception exception) => Write("TRACE", exception, null);
        public void Trace(string format, params object[] args) => Write("TRACE", null, format, args);
        public void Trace(Exception exception, string format, params object[] args) => Write("TRACE", exception, format, args);
        public void Warn(Exception exception) => Write("WARN", exception, null);
        public void Warn(string format, params object[] args) => Write("WARN", null, format, args);
        public void Warn(Exception exception, string format, params object[] args) => Write("WARN", exception, format, args);

        private static void Write(string level, Exception exception, string format, params object[] args)
        {
            string message = format == null ? string.Empty
                : args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            System.Diagnostics.Trace.WriteLine(exception == null ? message : message + " " + exception, level);
        }
    }
}
