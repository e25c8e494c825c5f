using System;
using System.Diagnostics.CodeAnalysis;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Bit flags, so several settings changes can be combined in one value.
    /// </summary>
    [Flags]
    public enum ChangeTypes
    {
        None = 0,
        WsusServer = 1,
        Catalogs = 2,
        CacheFolder = 4,
        ScheduleFilter = 8,
        Schedule = 16,
        /// <summary>
        /// Value 32 is skipped, so no change type uses that bit.
        /// </summary>
        ProxyCredentials = 64,
        Languages = 128,
        LocalSource = 256,
        /// <summary>
        /// Represents a change to the patch management license keys
        /// </summary>
        LicenseKeys = 512,
        /// <summary>
        /// Each new member needs a distinct power of two, or combined values become ambiguous.
        /// </summary>
        ApplicationManagement = 1024,
        /// <summary>
        /// The first-run wizard finished.
        /// </summary>
        WizardCompleted = 2048,
        /// <summary>
        /// The database connection settings changed.
        /// </summary>
        DbConnectivity = 4096,
        LicenseDetails = LicenseKeys,
        CatalogUpdate = Catalogs,
        ApplicationManagementSettingsChange = ApplicationManagement,
        LocalSourceConfiguration = LocalSource,
        Proxy = ProxyCredentials
    }
}
