namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Kinds of diary entries (see DiaryStats.DiaryWriter).
    /// </summary>
    public enum DiaryEntryType
    {
        ProductOutdated,
        ProductsOutdatedCount,
        AllUptodate,
        SuccessfullUpdate,
        Uninstalled,
        UninstallTriggered,
        ModifyTriggered,
        RepairTriggered,
        ProductLinkClicked
    }
}
