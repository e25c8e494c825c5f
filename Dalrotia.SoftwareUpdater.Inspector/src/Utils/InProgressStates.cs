using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Inspector.Utils
{
    /// <summary>The job type a scan's progress reports carry.</summary>
    public static class InProgressStates
    {
        public const int Scanning = (int)EJobType.Scan;
    }
}
