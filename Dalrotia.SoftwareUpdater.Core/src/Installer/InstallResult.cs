namespace Dalrotia.SoftwareUpdater.Core.Installer
{
    /// <summary>
    /// Outcome of a driver update run: success, whether a reboot is due, and the hardware ids updated.
    /// </summary>
    public class InstallResult
    {
        public bool Result { get; set; }

        public bool RebootNeeded { get; set; }

        public string[] SuccesfulInstallIds { get; set; }
    }
}
