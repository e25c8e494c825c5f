using System;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// The switches of the native deployment options block, one bit each.
    /// </summary>
    [Flags]
    internal enum ST_DeploymentOptionsFlags : uint
    {
        NotSetFlag = 0,
        BackupFilesFlag = 0x1,
        RemoveTempFilesFlag = 0x2,
        QuietModeFlag = 0x4,
        ShutdownExchangeFlag = 0x8,
        ShutdownSqlFlag = 0x10,
        ShutdownIisFlag = 0x20,
        UninstallModeFlag = 0x40,
        PatchAllSqlInstancesFlag = 0x80,
        RemoteDialogShownFlag = 0x100,
        PostDeployRebootOnlyIfRequiredFlag = 0x200,
        PostDeployExternalRebootFlag = 0x400
    }
}
