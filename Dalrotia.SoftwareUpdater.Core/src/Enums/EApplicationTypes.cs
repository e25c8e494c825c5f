using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Kinds of installed applications and drivers that a list request asks for (flags).
    /// </summary>
    [Flags]
    public enum EApplicationTypes
    {
        None = 0,
        Installed = 1,
        Uptodate = 2,
        Outdated = 4,
        Managed = 8,
        Unsupported = 16,
        SYSTEM = 32,
        HOTFIX_AND_UPDATE = 64,
        Application = 256,
        DalrotiaApplications = 512,
        OtherProducts = 1024,
        DalrotiaDrivers = 2048,
        OtherDrivers = 4096,
        AllDrivers = Installed,
        Updatable = DalrotiaApplications,
        HasVersionChecker = OtherProducts,
        PresentApp = DalrotiaApplications,
        PresentDriver = Installed
    }
}
