/*
 * Declares the last category and update sync times as a named tuple per site and WSUS server, plus
 * an awaited sync with progress reports and an immediate one returning an int.
 */
using System;
using System.Threading.Tasks;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmSynchronizationCommands
    {
        (DateTime lastCategoriesSync, DateTime lastUpdatesSync) LastSynchronizationTimes(string siteCode, string wsusServerName);
        Task<bool> StartSynchronizationAsync(SettingsData settingsData, bool fullSync, IProgress<CodedMessage> progress);

        int SynchronizeNow(bool fullSync);
    }
}
