using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;

namespace Dalrotia.SoftwareUpdater.Core
{
    
    // Windows Installer is normally a system service.
    // However the service itself will only run during an actual installation/deinstallation.
    // If something raises the InstallProduct function, the Windows Installer service starts and keeps running until all installations are done.
    // The Windows Installer service will take care of launching new processes if multiple installations are raised at different times.
    [Export(typeof(IWindowsInstallerServiceHelper))]
    public class WindowsInstallerServiceHelper: IWindowsInstallerServiceHelper
    {
        #region command line switches

        private const string DisplaySwitch = "/q";
        private const string InstallSwitch = "/i"; //install mode

        #endregion

        #region private constants

        private const string WindowsInstallerServiceName = "msiserver";

        #endregion

        /// <summary>
        /// Case-insensitive, so "setup.MSI" matches. A null path has no extension and returns
        /// false.
        /// </summary>
        public bool IsMsi(string installerPath)
        {
            var fileExtension = Path.GetExtension(installerPath);

            return fileExtension != null && fileExtension.Equals(".MSI", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Inferred from the capabilities the msiserver service reports. True only when it can shut
        /// down but can neither stop nor pause.
        /// </summary>
        public bool IsMsiInstallationRunning()
        {
            using (var serviceController = new ServiceController(WindowsInstallerServiceName))
            {
                return serviceController.CanShutdown &&
                    !serviceController.CanStop &&
                    !serviceController.CanPauseAndContinue;
            }
        }

        /// <summary>
        /// Order matters: "-qn" is removed first, then "/i" is appended, and "/qn" is appended only
        /// when no "/q..." switch remains. For example "/norestart" becomes "/norestart", "/i
        /// \"C:\a b.msi\"", "/qn".
        /// </summary>
        public ProcessStartInfo MakeMsiProcessStartInfo(string msiFilePath, string commandLineParameters)
        {
            var originalCommandLine = new CommandLine(GetPathToMsiexec(), commandLineParameters);
            RemoveObsoleteParameters(originalCommandLine.Parameters);
            AddInstallParameter(originalCommandLine.Parameters, msiFilePath);
            if (!HasDisplayParameter(originalCommandLine.Parameters))
            {
                AddNoUiDisplayParameter(originalCommandLine.Parameters);
            }
            return new ProcessStartInfo(originalCommandLine.Command, originalCommandLine.ParameterString);
        }

        private void AddInstallParameter(List<string> parameters, string msiFilePath)
        {
            // The quotes keep a path with spaces as a single argument.
            parameters.Add("/i \"" + msiFilePath + "\"");  //to support paths containing spaces
        }

        private void AddNoUiDisplayParameter(List<string> parameters)
        {
            parameters.Add("/qn"); //no UI at all
        }

        /// <summary>
        /// Uses the system directory's copy of msiexec instead of a PATH lookup.
        /// </summary>
        private string GetPathToMsiexec()
        {
            return Path.Combine(Environment.SystemDirectory, "msiexec.exe");
        }

        // Returns true if user has specified some UI display option (f.ex. basic UI). If he has, do not add ours.
        private bool HasDisplayParameter(List<string> parameters)
        {
            // Any parameter starting with "/q" counts, including "/qb", "/qn" and "/quiet".
            return parameters.Any(p => p.StartsWith(DisplaySwitch));
        }

        // Note: see https://msdn.microsoft.com/en-us/library/aa367988.aspx (-qn is obsolete)
        private void RemoveObsoleteParameters(List<string> parameters)
        {
            // Only an exact "-qn" is removed; other dash forms are kept as they are.
            parameters.RemoveAll(p => p.Equals("-qn"));
        }
    }
}
