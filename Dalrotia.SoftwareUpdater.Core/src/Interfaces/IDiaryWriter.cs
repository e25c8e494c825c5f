namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    /// The diary entries the UI writes when the user starts a change of a product (see DiaryStats.DiaryWriter).
    /// </summary>
    public interface IDiaryWriter
    {
        void AddProductUninstallTriggeredEntry(string product, string version, string nameAndArchitecture);

        void AddProductModifyTriggeredEntry(string product, string version, string nameAndArchitecture);

        void AddProductRepairTriggeredEntry(string product, string version, string nameAndArchitecture);
    }
}
