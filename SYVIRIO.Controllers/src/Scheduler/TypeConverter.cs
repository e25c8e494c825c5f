/*
 * Converts week-of-month values between the local WeeksOfMonth flags and the deployment
 * scheduler's STScheduleWeekOfMonth, in both directions. It also defines the flag enums used for
 * weeks, months and days in schedules. Each enum gives every member its own bit, so members can be
 * combined with bitwise OR.
 */
using System;

namespace SYVIRIO.Controllers.Scheduler {
    public static class TypeConverter {
        public static MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth ToScheduleWeekOfMonth(this WeeksOfMonth weeksOfMonth) {
            // Only single flags are matched. A combination such as First | Third, or any undefined
            // value, falls to the default and becomes None, so the combination is lost.
            switch (weeksOfMonth) {
                case WeeksOfMonth.First: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.First;
                case WeeksOfMonth.Second: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Second;
                case WeeksOfMonth.Third: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Third;
                case WeeksOfMonth.Fourth: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Fourth;
                case WeeksOfMonth.Last: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Last;
                default: return MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.None;
            }
        }

        /// <summary>
        /// Any scheduler value other than the five listed maps to None.
        /// </summary>
        public static WeeksOfMonth ToWeeksOfMonth(this MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth scheduleWeek) {
            switch (scheduleWeek) {
                case MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.First: return WeeksOfMonth.First;
                case MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Second: return WeeksOfMonth.Second;
                case MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Third: return WeeksOfMonth.Third;
                case MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Fourth: return WeeksOfMonth.Fourth;
                case MELRERO.Deployment.Scheduling.STScheduleWeekOfMonth.Last: return WeeksOfMonth.Last;
                default: return WeeksOfMonth.None;
            }
        }
    }

    /// <summary>Represents the weeks within a month.</summary>
    [Flags]
    public enum WeeksOfMonth {
        None = 0x00000000,
        First = 0x00000001,
        Second = 0x00000002,
        Third = 0x00000004,
        Fourth = 0x00000008,
        Last = 0x00000010
    }

    /// <summary>Represents the months in a year.</summary>
    [Flags]
    public enum Months {
        /// <summary>
        /// Each month takes one bit, from 0x001 for January up to 0x800 for December.
        /// </summary>
        None = 0x00000000,
        January = 0x00000001,
        February = 0x00000002,
        March = 0x00000004,
        April = 0x00000008,
        May = 0x00000010,
        June = 0x00000020,
        July = 0x00000040,
        August = 0x00000080,
        September = 0x00000100,
        October = 0x00000200,
        November = 0x00000400,
        December = 0x00000800,
        /// <summary>
        /// 0xFFF is the OR of all twelve month bits.
        /// </summary>
        All = 0x00000FFF
    }

    /// <summary>Represents the days of the week.</summary>
    [Flags]
    public enum DaysOfWeek {
        None = 0x00000000,
        Sunday = 0x00000001,
        Monday = 0x00000002,
        Tuesday = 0x00000004,
        Wednesday = 0x00000008,
        Thursday = 0x00000010,
        Friday = 0x00000020,
        Saturday = 0x00000040,
        /// <summary>
        /// 0x7F is the OR of the seven day bits, 0x01 through 0x40.
        /// </summary>
        All = 0x0000007F
    }
}
