namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Where the log is written and how large it may grow.
    /// </summary>
    public sealed partial class LoggingConfiguration
    {
        public LoggingConfiguration(string logFilePath, long maxLogFileSize)
        {
            LogFilePath = logFilePath;
            MaxLogFileSize = maxLogFileSize;
        }

        public string LogFilePath { get; }

        public long MaxLogFileSize { get; }
    }
}
