namespace Dalrotia.SoftwareUpdater.Core.Base
{
    /// <summary>
    /// What the updater is doing, as shown to the user (see StatusEventArg).
    /// </summary>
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
