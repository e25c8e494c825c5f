/*
 * Names the kinds of job the updater runs as bit flags, so one value can hold several kinds at
 * once.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Job types; a job id starts with the type's value (see JobProgress.CreateJobId).
    /// </summary>
    [Flags]
    public enum EJobType
    {
        /// <summary>
        /// Each member below is a single bit; the values 16384 to 65536 are not used, and the User
        /// kinds take bits 17 to 20.
        /// </summary>
        None = 0,
        Scan = 1,
        RootScan = 2,
        ModelScan = 4,
        ScanDrivers = 8,
        ListOfInstalledApplications = 16,
        ListOfDiaryEntries = 32,
        DownloadApplication = 64,
        InstallApplication = 128,
        DownloadAndInstallApplication = 256,
        InstallProduct = 512,
        UninstallApplication = 1024,
        RepairApplication = 2048,
        ChangeProduct = 4096,
        UpdateDrivers = 8192,
        UserModify = 131072,
        UserChange = 262144,
        UserUninstall = 524288,
        UserRepair = 1048576
    }
}
