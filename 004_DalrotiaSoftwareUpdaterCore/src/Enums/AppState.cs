using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{

    public enum AppState
    {
        Idle,
        Initializing,
        Scanning,
        ScanFinish,
        FoundUpdates,
        Updating,
        UpdatingRebootRequired,
        UpdatingConfiguration,
        UpToDate,
        AllProductsUpdated,
        Stopped,
        Error
    }
}
