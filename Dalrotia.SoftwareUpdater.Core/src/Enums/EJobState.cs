using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Job states. Finished is the lowest end state: every state from it on ends a job.
    /// </summary>
    public enum EJobState
    {
        Pending = 0,
        Running = 1,
        Finished = 2,
        Rejected = 3,
        Failed = 4,
        Canceled = 5,
        PartiallySuccessful = 6
    }
}
