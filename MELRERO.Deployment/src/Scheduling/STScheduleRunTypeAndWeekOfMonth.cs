/*
 * Defines one scheduler's run types and week-of-month choices with Description labels. It also
 * defines alias names that take the numbers of the primary members, so either name parses to the
 * same value.
 */
using System.ComponentModel;

namespace MELRERO.Deployment.Scheduling
{
    public enum STScheduleRunType
    {
        [Description("Once - Deploy as soon as possible")]
        OnceImmediately = 0,
        [Description("Once - Deploy at next machine boot")]
        OnceAtNextBoot = 1,
        [Description("Once - Deploy at specified time (UTC)")]
        OnceAtScheduledTimeUtc = 2,
        [Description("Recurring - Every N days")]
        RecurringEveryNDays = 3,
        [Description("Recurring - Weekdays (Monday - Friday)")]
        RecurringWeekdaysOnly = 4,
        [Description("Recurring - Every N Weeks")]
        RecurringEveryNWeeks = 5,
        [Description("Recurring - Monthly by day of month")]
        RecurringMonthlyByDate = 6,
        [Description("Recurring - Monthly by week and day of week")]
        RecurringMonthlyByDayWeek = 7,
        /// <summary>
        /// Numbered 8, after the recurring types, so numeric order does not follow the
        /// once-or-recurring grouping of the labels.
        /// </summary>
        [Description("Once - Deploy at specified time (local)")]
        OnceAtScheduledTimeLocal = 8,
        [Description("Recurring - Every N Minutes")]
        RecurringEveryNMinutes = 9,
        /// <summary>
        /// Names that the alternate scheduler's instructions use for the same run types.
        /// </summary>
        Immediate = OnceImmediately,
        /// <summary>
        /// Each alias takes its target's number, e.g. OnReboot is 1; converting 1 back to text with
        /// Enum.ToString may yield either name.
        /// </summary>
        OnReboot = OnceAtNextBoot,
        /// <summary>
        /// OneTime maps to the local-time variant (8), not the UTC one (2).
        /// </summary>
        OneTime = OnceAtScheduledTimeLocal,
        Daily = RecurringEveryNDays,
        TimeRepeat = RecurringWeekdaysOnly,
        Weekly = RecurringEveryNWeeks,
        MonthlyByDay = RecurringMonthlyByDate,
        MonthlyByWeek = RecurringMonthlyByDayWeek,
    }

    /// <summary>
    /// Last is 5, a choice of its own rather than a fifth week.
    /// </summary>
    public enum STScheduleWeekOfMonth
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
