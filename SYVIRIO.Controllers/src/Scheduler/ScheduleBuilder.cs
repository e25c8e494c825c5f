using System;
using SYVIRIO.Controllers.TaskSchedulerWrapper;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// Creates a schedule for scheduler trigger.
    /// </summary>
    public static class ScheduleBuilder
    {
        #region Methods

        /// <summary>
        /// Creates a one-time schedule for running at boot.
        /// </summary>
        /// <returns>schedule</returns>
        public static Schedule CreateAtBoot()
        {
            return new Schedule { IntervalType = IntervalType.OnNextReboot };
        }

        /// <summary>
        /// Creates a recurring schedule for running at boot.
        /// </summary>
        /// <returns>schedule</returns>
        public static Schedule CreateAtEveryBoot()
        {
            return new Schedule { IntervalType = IntervalType.OnEveryReboot };
        }

        /// <summary>
        /// Creates a schedule to run monthly at a time of day on a specified day of the month.
        /// </summary>
        /// <param name="timeOfDay">time of day</param>
        /// <param name="day">day number (1 - 31)</param>
        /// <returns>schedule</returns>
        public static Schedule CreateRunDayOfMonth(TimeSpan timeOfDay, int day)
        {
            // The range check only rejects numbers outside 1 to 31; it does not know the month, so
            // day 31 is accepted even though some months have fewer days.
            if (day < 1 || day > 31)
                throw new ArgumentOutOfRangeException("day");

            // Each day maps to one bit, day N to bit N-1: day 1 gives 1, day 15 gives 0x4000, day
            // 31 gives 1 << 30, which still fits a positive int. Without the range check, day 0
            // would shift by -1 and give a negative mask.
            return new Schedule
            {
                IntervalType = IntervalType.MonthlyOnSpecificDaysOfMonth,
                TimeOfDay = timeOfDay,
                DaysOfMonth = 1 << (day - 1)
            };
        }

        /// <summary>
        /// Creates a schedule for running every so many hours from a given start time for all days.
        /// </summary>
        /// <param name="startTime">start time</param>
        /// <param name="intervalHours">number of hours for each interval</param>
        /// <returns>schedule</returns>
        public static Schedule CreateRunHourly(TimeSpan startTime, int intervalHours)
        {
            // The interval is not checked; zero or a negative count produces a zero or negative
            // TimeSpan that this method passes on unchanged.
            return new Schedule
            {
                IntervalType = IntervalType.FromTimeOfDay,
                TimeOfDay = startTime,
                Interval = TimeSpan.FromHours(intervalHours),
            };
        }

        /// <summary>
        /// Creates a schedule for running the task immediately, one time only.
        /// </summary>
        /// <returns>schedule</returns>
        public static Schedule CreateRunNow()
        {
            // No start boundary is set, unlike CreateRunOnceLocalTime, which uses the same
            // interval type and differs only by carrying the given time.
            return new Schedule { IntervalType = IntervalType.None };
        }

        /// <summary>
        /// Creates a schedule for running at a specified local time only.
        /// </summary>
        /// <param name="dateTime">date and time to run</param>
        /// <returns>schedule</returns>
        public static Schedule CreateRunOnceLocalTime(DateTime dateTime)
        {
            // The DateTime is stored as passed, without converting its Kind, so the caller must
            // supply a value that already represents local time.
            return new Schedule
            {
                IntervalType = IntervalType.None,
                StartBoundary = dateTime,
            };
        }

        /// <summary>
        /// Creates a schedule to run monthly at a time of day on specified days of the week and weeks of the month.
        /// </summary>
        /// <param name="timeOfDay">time of day</param>
        /// <param name="daysOfWeek">days of the week</param>
        /// <param name="weeksOfMonth">weeks of the month</param>
        /// <returns>schedule</returns>
        public static Schedule CreateRunWeekAndDayOfMonth(TimeSpan timeOfDay, DaysOfWeek daysOfWeek, WeeksOfMonth weeksOfMonth)
        {
            // Both masks are taken as given; no check is made that either is non-empty.
            return new Schedule
            {
                IntervalType = IntervalType.MonthlyOnRelativeDaysOfMonth,
                TimeOfDay = timeOfDay,
                DaysOfWeek = daysOfWeek,
                WeeksOfMonth = weeksOfMonth,
            };
        }

        /// <summary>
        /// Creates a schedule for running weekly at a time of day on specified days of the week.
        /// </summary>
        /// <param name="timeOfDay">time of day</param>
        /// <param name="daysOfWeek">days of the week</param>
        /// <returns>schedule</returns>
        public static Schedule CreateRunWeekly(TimeSpan timeOfDay, DaysOfWeek daysOfWeek)
        {
            // The interval type is the daily one restricted to chosen days, which is what yields a
            // weekly pattern here.
            return new Schedule
            {
                IntervalType = IntervalType.DailyOnSpecifiedDays,
                TimeOfDay = timeOfDay,
                DaysOfWeek = daysOfWeek,
            };
        }

        #endregion
    }
}
