using System;
using SYVIRIO.Controllers;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// The start of the automation tool that the scheduled tasks run. The argument lines (the usage on a usage conflict)
    /// go to the log of the current profile, or of the -onbehalfof user's. One workflow runs at a time (GlobalMutex);
    /// a second start returns SignedPublisherRunning. The sync-complete monitor, which a publishing run starts as a
    /// second process of this program, keeps its own mutex in the launcher instead.
    /// </summary>
    internal static class Program
    {
        private const string PublisherMutexName = @"Global\SYVIRIO.AutoPublish";

        [STAThread]
        private static int Main(string[] args)
        {
            var arguments = new PublisherArguments(args);
            ReturnCode result = arguments.ProcessArguments();
            Logging.SetLoggingConfiguration(LoggingConfiguration.Create());
            if (!string.IsNullOrEmpty(arguments.OnBehalfOfSid))
            {
                PropertiesController.RunOnBehalfOf(arguments.OnBehalfOfSid);
            }

            foreach (string line in arguments.LoggingStrings)
            {
                Logging.WriteLog(line);
            }

            if (result != ReturnCode.Success)
            {
                return (int)result;
            }

            if (arguments.SyncCompleteMonitor)
            {
                return Launch(arguments);
            }

            if (!GlobalMutex.Acquire(PublisherMutexName, out var mutex))
            {
                mutex?.Dispose();
                return (int)ReturnCode.SignedPublisherRunning;
            }

            try
            {
                return Launch(arguments);
            }
            finally
            {
                mutex.ReleaseMutex();
                mutex.Dispose();
            }
        }

        private static int Launch(PublisherArguments arguments)
        {
            using (var launcher = new AutoPublishLauncher(arguments))
            {
                return (int)launcher.PerformWorkflowAsync().GetAwaiter().GetResult();
            }
        }
    }
}
