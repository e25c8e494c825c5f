/*
 * Returns true when the launcher config file under Program Files (x86) contains the staging host
 * string, and false when it does not or when it cannot be read for any reason.
 */
using System;
using System.IO;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    internal class AccDetect
    {
        internal bool IsAcc()
        {
            try
            {
                var launcherConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Dalrotia\\Launcher\\Dalrotia.ServiceHost.exe.config");
                var launcherConfigFileAsString = File.ReadAllText(launcherConfigPath);
                return launcherConfigFileAsString.Contains("staging.license.example") ? true : false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
