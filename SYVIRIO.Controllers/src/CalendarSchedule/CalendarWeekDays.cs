/*
 * Days of the week as single bits that combine with OR. Sunday is 1 and Saturday 64, so
 * Monday|Friday is 34. Zero has no name.
 */
using System;

namespace SYVIRIO.Controllers.CalendarSchedule
{
    /// <summary>
    /// Week days (bitmask).
    /// </summary>
    [Flags]
    public enum CalendarWeekDays
    {
        Sunday = 0x1,
        Monday = 0x2,
        Tuesday = 0x4,
        Wednesday = 0x8,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40
    }
}
