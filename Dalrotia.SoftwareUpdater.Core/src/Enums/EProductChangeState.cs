using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Outcome of a product change (flags); Completed holds every end outcome.
    /// </summary>
    [Flags]
    public enum EProductChangeState
    {
        None = 0,
        Updated = 1,
        Succeeded = 2,
        Failed = 4,
        Aborted = 8,
        Cancelled = 16,
        RebootRequired = 32,
        RebootRequiredFailed = 64,
        UpdateNeedsElevation = 128,
        Completed = Updated | Succeeded | Failed | Aborted | Cancelled | RebootRequired | RebootRequiredFailed | UpdateNeedsElevation
    }
}
