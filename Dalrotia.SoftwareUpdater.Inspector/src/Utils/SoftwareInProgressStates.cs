using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Inspector.Utils
{
    /// <summary>The job state a scan's final progress report carries when it failed.</summary>
    public static class SoftwareInProgressStates
    {
        public const int JobFailed = (int)EJobState.Failed;
    }
}
