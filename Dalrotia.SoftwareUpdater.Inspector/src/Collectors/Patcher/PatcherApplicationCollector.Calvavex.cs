namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Patcher
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;

    using Dalrotia.SoftwareUpdater.Core;
    using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;

    public sealed partial class PatcherApplicationCollector
    {
        /// <summary>
        /// Runs the patch assessment over every severity, security and non-security patches alike; ApplyProductFilter
        /// reads its results once the task has ended.
        /// </summary>
        private Task CollectApplicationsCalvavex()
        {
            var severities = (SeverityLevelEnum[])Enum.GetValues(typeof(SeverityLevelEnum));
            return PatcherDataManager.ExecuteScanner(Process.GetCurrentProcess().ProcessName, severities, severities,
                ProductInfo.CalvavexAssTraceFilePath, false, string.Empty);
        }
    }
}
