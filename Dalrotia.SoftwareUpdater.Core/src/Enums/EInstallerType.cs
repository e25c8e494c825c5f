namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// The installer technology of an installed application's registry entry.
    /// </summary>
    public enum EInstallerType
    {
        UNKNOWN,
        WINDOWS_INSTALLER,
        WINDOWS_UPDATE,
        WINDOWS_HOTFIX,
        Installshield,
        Inno_Setup,
        Other_FOSS,
        OTHER
    }
}
