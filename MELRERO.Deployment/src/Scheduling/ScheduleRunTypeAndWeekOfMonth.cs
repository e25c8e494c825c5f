/*
 * Defines a smaller set of run types and week-of-month choices, each with a Description label.
 */
using System;
using System.ComponentModel;

namespace MELRERO.Deployment.Scheduling
{
    /// <summary>
    /// Shared names carry different numbers than in STScheduleRunType, so a plain numeric cast
    /// changes meaning: 4 is RecurringMonthlyByDate here but RecurringWeekdaysOnly there.
    /// </summary>
    public enum ScheduleRunType
    {
        [Description("Deploy Immediately (MELRERO Patch Console Only)")]
        OnceImmediately = 0,
        [Description("Deploy on Next Tracker Machine Boot (MELRERO Patch Console Only)")]
        OnceAtNextBoot = 1,
        [Description("Deploy At Scheduled Time (UTC) (MELRERO Patch Console Only)")]
        OnceAtScheduledTimeUtc = 2,
        /// <summary>
        /// The single value 3 covers every recurrence that is not monthly.
        /// </summary>
        [Description("Run on Scheduled Interval")]
        RecurringNotMonthly = 3,
        [Description("Run on Monthly Day")]
        RecurringMonthlyByDate = 4,
        [Description("Run on Monthly Day of Week")]
        RecurringMonthlyByDayWeek = 5,
        [Description("Deploy At Scheduled Time (Local) (MELRERO Patch Console Only)")]
        OnceAtScheduledTimeLocal = 6,
    }

    /// <summary>
    /// Numbered the same as STScheduleWeekOfMonth, so a cast between the two keeps each choice.
    /// </summary>
    public enum ScheduleWeekOfMonth
    {
        [Description("None")]
        None = 0,
        [Description("First")]
        First = 1,
        [Description("Second")]
        Second = 2,
        [Description("Third")]
        Third = 3,
        [Description("Fourth")]
        Fourth = 4,
        [Description("Last")]
        Last = 5,
    }
}
