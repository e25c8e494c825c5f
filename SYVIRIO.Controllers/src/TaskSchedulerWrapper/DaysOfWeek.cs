using System;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    /// The days of the week, with the bits of the task scheduler's mask.
    /// </summary>
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Sunday = 0x01,
        Monday = 0x02,
        Tuesday = 0x04,
        Wednesday = 0x08,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40,
        All = 0x7F
    }
}
