using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The log of the console extension and its tools: each line goes to the trace listeners and,
    /// once a <see cref="LoggingConfiguration"/> is set, to its log file.
    /// </summary>
    public static class Logging
    {
        private static readonly object _sync = new object();
        private static LoggingConfiguration _configuration;

        public static void SetLoggingConfiguration(LoggingConfiguration configuration)
        {
            lock (_sync)
            {
                _configuration = configuration;
            }
        }

        public static void WriteLog(string message)
        {
            Write(message);
        }

        /// <summary>
        /// Writes the message formatted with the arguments in the current culture.
        /// </summary>
        public static void WriteLog(string format, params object[] args)
        {
            Write(args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public static void WriteLog(Exception exception)
        {
            WriteExceptionAndInnerExceptions(exception);
        }

        /// <summary>
        /// Writes the exception, and where in the source it was caught.
        /// </summary>
        public static void WriteLog(Exception exception, string filePath, string memberName, int lineNumber)
        {
            Write(string.Format(CultureInfo.InvariantCulture, "{0} ({1}:{2})", memberName, filePath, lineNumber));
            WriteExceptionAndInnerExceptions(exception);
        }

        /// <summary>
        /// Writes the exception's type, message and stack, then those of each inner exception.
        /// </summary>
        public static void WriteExceptionAndInnerExceptions(Exception exception)
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                Write(string.Format(CultureInfo.InvariantCulture, "{0}: {1}{2}{3}", current.GetType().FullName, current.Message, Environment.NewLine, current.StackTrace));
            }
        }

        /// <summary>
        /// How a package is named in the log: its title in quotes, so an empty title still shows, and its id.
        /// </summary>
        public static string Id(MELRERO.Wsus.Publisher.PackageInfo packageInfo) => Id(packageInfo.Title, packageInfo.PackageId);

        public static string Id(MELRERO.Wsus.Publisher.PublishSoftwareDistributionPackageEventArgs e) => Id(e.Title, e.PackageId);

        public static string Id(MELRERO.Wsus.Publisher.WsusUpdate wsusUpdate) => Id(wsusUpdate.Title, wsusUpdate.UniqueId);

        private static string Id(string title, Guid id) => string.Format(CultureInfo.CurrentCulture, "'{0}' {1:D}", title, id);

        public static void LogElapsedTime(string format, TimeSpan elapsed)
        {
            WriteLog(format, elapsed);
        }

        private static void Write(string message)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, Environment.CurrentManagedThreadId, message);
            Trace.WriteLine(line);
            lock (_sync)
            {
                if (_configuration?.LogFilePath == null)
                    return;
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_configuration.LogFilePath));
                    var file = new FileInfo(_configuration.LogFilePath);
                    // A full log moves aside to one backup, so the log stays within twice the size.
                    if (file.Exists && _configuration.MaxLogFileSize > 0 && file.Length >= _configuration.MaxLogFileSize)
                    {
                        File.Copy(file.FullName, file.FullName + ".bak", true);
                        file.Delete();
                    }
                    File.AppendAllText(_configuration.LogFilePath, line + Environment.NewLine);
                }
                catch (IOException exception)
                {
                    Trace.WriteLine(exception.Message);
                }
                catch (UnauthorizedAccessException exception)
                {
                    Trace.WriteLine(exception.Message);
                }
            }
        }
    }
}
