using System;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// The months of the year, with the bits of the task scheduler's mask (January is 0x001).
    /// </summary>
    [Flags]
    public enum MonthsOfYear
    {
        None = 0,
        All = 0xFFF
    }
}
