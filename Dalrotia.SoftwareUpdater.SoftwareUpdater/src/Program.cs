/*
 * Serves as the process entry point, with three modes. "-conf" asks Layer to download the config
 * file, and "-checkvr" asks it to check the version. Any other arguments start the UI, guarded by
 * a global named mutex so only one UI instance runs. A second instance brings another process with
 * the same name to the foreground and exits. While the UI runs, a global busy flag is set, and it
 * is cleared after Run returns. Exceptions are logged, followed by a one-second pause, and then
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Dalrotia.SoftwareUpdater.BusinessLayer;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.SoftwareUpdater
{
    public class Program
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private static string appGuid = "038E5EF6-2C1B-4FA1-B082-99E9BB4B85A1";

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // A mode switch applies only when it is the only argument and matches exactly,
                // case included. Anything else, including no arguments, starts the UI.
                if ((args.Length == 1) && (args[0] == "-conf"))
                {
                    var layer = new Layer();
                    layer.DownloadConfigFileAsync();
                    layer.Dispose();
                }
                else if ((args.Length == 1) && (args[0] == "-checkvr"))
                {
                    var layer = new Layer();
                    layer.TriggerCheckVersion();
                    layer.Dispose();
                }
                else
                {
                    // The "Global\" prefix puts the mutex in the machine-wide Windows namespace,
                    // so it spans user sessions.
                    using (var locker = new MutexLocker("Global\\" + appGuid))
                    {
                        // A missing handle means another instance already owns the mutex.
                        if (locker.HasHandle == false)
                        {
                            try
                            {
                                // bring the already running instance to the foreground
                                Process currentProcess = Process.GetCurrentProcess();
                                // Other instances are found by matching process name. The first
                                // one whose Id differs from this process gets the foreground.
                                var proceseList = new List<Process>(Process.GetProcessesByName(currentProcess.ProcessName));

                                foreach (var process in proceseList)
                                {
                                    if (process.Id != currentProcess.Id)
                                    {
                                        NativeMethods.SetForegroundWindow(process.MainWindowHandle);
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // This exits without starting the UI. The using block still disposes
                            // the locker.
                            return;
                        }

                        Logger.Debug("Setting busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        // The busy flag is held for as long as Run blocks, which lasts until the
                        // application shuts down.
                        var scopedMutex = GlobalSemaphoreHelper.SetBusyFlag();
                        Logger.Debug("State after setting busy flag: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        var mainController = new MainController();
                        mainController.Run();

                        Logger.Debug("Clearing busy flag, Current state: [{0}]", GlobalSemaphoreHelper.IsBusy());
                        GlobalSemaphoreHelper.ClearBusyFlag(scopedMutex);
                        Logger.Debug("State after clearing busy flag: [{0}]", GlobalSemaphoreHelper.IsBusy());
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Error(exc);
                // The failure is logged and followed by a short pause. It is then rethrown, so it
                // still ends the process as an unhandled exception.
                Thread.Sleep(1000);
                throw;
            }
        }
    }
}
