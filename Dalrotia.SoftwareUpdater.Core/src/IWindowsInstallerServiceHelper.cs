using System.Diagnostics;

namespace Dalrotia.SoftwareUpdater.Core
{
    /// <summary>
    ///     Windows Installer checks and msiexec start info (see WindowsInstallerServiceHelper)
    /// </summary>
    public interface IWindowsInstallerServiceHelper
    {
        bool IsMsi(string installerPath);

        bool IsMsiInstallationRunning();

        ProcessStartInfo MakeMsiProcessStartInfo(string msiFilePath, string commandLineParameters);
    }
}
