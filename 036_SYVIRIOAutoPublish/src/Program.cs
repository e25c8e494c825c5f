using System;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// The start of the automation tool that the scheduled tasks run. One instance at a time is kept by
    /// the launcher's sync-complete monitor (GlobalMutex): a publishing run starts that monitor as a
    /// second process of this program, so the start itself holds no mutex.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var arguments = new PublisherArguments(args);
            ReturnCode result = arguments.ProcessArguments();
            if (result != ReturnCode.Success)
            {
                return (int)result;
            }

            using (var launcher = new AutoPublishLauncher(arguments))
            {
                return (int)launcher.LaunchAutoPublishWorkflowAsync().GetAwaiter().GetResult();
            }
        }
    }
}
