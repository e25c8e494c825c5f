using System;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// The days of a month as the task scheduler's mask: bit n stands for day n + 1.
    /// </summary>
    [Flags]
    public enum DaysOfMonth
    {
        None = 0
    }
}
