/*
 * Opens an IWsusConnection asynchronously from a WsusServer, from SettingsData, or from settings
 * the factory loads itself.
 */
using System.Threading.Tasks;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Wsus
{
    public interface IWsusConnectionFactory
    {
        Task<IWsusConnection> ConnectAsync(WsusServer wsusServer);
        Task<IWsusConnection> ConnectAsync(SettingsData settingsData);
        Task<IWsusConnection> LoadSettingsAndConnectAsync();
    }
}
