/*
 * Declares two asynchronous steps that both run against an IWsusConnection: watching
 * synchronization status with progress reports, and unsubscribing from deleted categories with a
 * warnUser flag.
 */
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using System;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmWsusCommands
    {
        Task MonitorSynchronizationStatusAsync(IWsusConnection wsusConnection, SettingsData settingsData, IProgress<CodedMessage> progress);

        Task UnsubscribeFromDeletedCategoriesAsync(IWsusConnection wsusConnection, bool warnUser);
    }
}
