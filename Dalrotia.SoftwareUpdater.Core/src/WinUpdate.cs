/*
 * Reads the Windows Update Agent's automatic-update state through COM: whether the service is
 * enabled, whether its notification level is scheduled installation, and when the last successful
 * search happened. It also opens the Windows Update settings page through control.exe. Each query
 * creates its own AutomaticUpdates instance, and nothing is kept between calls.
 */
using System;
using System.IO;
using System.Diagnostics;
using WUApiLib;

namespace Dalrotia.SoftwareUpdater.Core
{
    public class WinUpdate
    {
        public bool IsWindowsUpdateEnabled()
        {
            AutomaticUpdates automaticUpdates = new AutomaticUpdates();
            return automaticUpdates.ServiceEnabled;
        }

        public bool IsWindowsUpdateFullyAutomatic()
        {
            AutomaticUpdates automaticUpdates = new AutomaticUpdates();
            // Only scheduled installation counts as fully automatic; every other notification
            // level gives false.
            if (automaticUpdates.Settings.NotificationLevel == AutomaticUpdatesNotificationLevel.aunlScheduledInstallation)
            {
                return true;
            }
            return false;
        }

        public DateTime GetLastWindowsUpdateSearchTime()
        {
            AutomaticUpdates automaticUpdates = new AutomaticUpdates();
            // The COM property is typed as object, so the value is unboxed to DateTime here.
            return (DateTime)automaticUpdates.Results.LastSearchSuccessDate;
        }

        public void RaiseConfigureWindowsUpdateDialog()
        {
            // control.exe is taken from the system folder by full path rather than found through
            // PATH.
            string controlpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "control.exe");

            using (Process p = new Process())
            {
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.ErrorDialog = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                p.StartInfo.FileName = controlpath;
                p.StartInfo.Arguments = "/name Microsoft.WindowsUpdate /page pageSettings";

                p.StartInfo.LoadUserProfile = false;
                p.EnableRaisingEvents = true;
                // Start returns without waiting. Disposing the Process at the end of the using
                // block releases only the handle and does not stop control.exe.
                p.Start();
            }
        }
    }
}
