using System;

namespace SYVIRIO.Controllers.Scheduler
{
    public static class DaysOfWeekExtensions
    {
        /// <summary>Whether the set holds the given day (Sunday is the lowest bit, as System.DayOfWeek counts from Sunday).</summary>
        public static bool Contains(this DaysOfWeek daysOfWeek, DayOfWeek day) => (daysOfWeek & (DaysOfWeek)(1 << (int)day)) != 0;
    }
}
