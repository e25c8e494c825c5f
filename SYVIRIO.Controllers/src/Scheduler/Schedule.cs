using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// When a scheduled task runs: the kind of interval and its values, as <see cref="ScheduleBuilder"/>
    /// makes them and <see cref="TaskScheduler"/> turns them into triggers. It is stored as XML with its task.
    /// </summary>
    public sealed class Schedule
    {
        public Schedule()
        {
        }

        public Schedule(Schedule existing)
        {
            IntervalType = existing.IntervalType;
            TimeOfDay = existing.TimeOfDay;
            StartBoundary = existing.StartBoundary;
            EndBoundary = existing.EndBoundary;
            Interval = existing.Interval;
            Delay = existing.Delay;
            DaysOfWeek = existing.DaysOfWeek;
            WeeksOfMonth = existing.WeeksOfMonth;
            DaysOfMonth = existing.DaysOfMonth;
        }

        public IntervalType IntervalType { get; set; }

        [XmlIgnore]
        public TimeSpan? TimeOfDay { get; set; }

        public DateTime? StartBoundary { get; set; }

        public DateTime? EndBoundary { get; set; }

        /// <summary>
        /// How often the task repeats after it starts.
        /// </summary>
        [XmlIgnore]
        public TimeSpan? Interval { get; set; }

        /// <summary>
        /// How long after a reboot the task starts.
        /// </summary>
        [XmlIgnore]
        public TimeSpan? Delay { get; set; }

        public DaysOfWeek DaysOfWeek { get; set; }

        public WeeksOfMonth WeeksOfMonth { get; set; }

        /// <summary>
        /// A mask of the days of the month: bit n stands for day n + 1.
        /// </summary>
        public int DaysOfMonth { get; set; }

        /// <summary>
        /// A run-once schedule with no time of its own runs as soon as it is registered.
        /// </summary>
        [XmlIgnore]
        public bool IsRunNow => IntervalType == IntervalType.None && !StartBoundary.HasValue && !TimeOfDay.HasValue;

        [XmlIgnore]
        public string IntervalSummary
        {
            get
            {
                string time = TimeOfDay.HasValue ? DateTime.Today.Add(TimeOfDay.Value).ToString("t", CultureInfo.CurrentCulture) : string.Empty;
                switch (IntervalType)
                {
                    case IntervalType.None when IsRunNow:
                        return Resources.ScheduleRunNow;
                    case IntervalType.None:
                        return string.Format(CultureInfo.CurrentCulture, Resources.ScheduleRunOnce_1,
                            StartBoundary.HasValue ? StartBoundary.Value.ToString("g", CultureInfo.CurrentCulture) : time);
                    case IntervalType.OnNextReboot:
                        return Resources.ScheduleAtNextReboot;
                    case IntervalType.OnEveryReboot:
                        return Resources.ScheduleAtEveryReboot;
                    case IntervalType.FromTimeOfDay:
                    case IntervalType.FromLastOperation:
                        return string.Format(CultureInfo.CurrentCulture, Resources.ScheduleHourly_2, Interval?.TotalHours ?? 0, time);
                    case IntervalType.DailyOnSpecifiedDays:
                        return string.Format(CultureInfo.CurrentCulture, Resources.ScheduleWeekly_2, DaysOfWeek, time);
                    case IntervalType.MonthlyOnSpecificDaysOfMonth:
                        return string.Format(CultureInfo.CurrentCulture, Resources.ScheduleMonthlyDay_2, DaysOfMonth.EarliestDayOfMonth(), time);
                    case IntervalType.MonthlyOnRelativeDaysOfMonth:
                        return string.Format(CultureInfo.CurrentCulture, Resources.ScheduleMonthlyRelative_3, WeeksOfMonth, DaysOfWeek, time);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// The time spans as XML durations, so that they survive the task's XML.
        /// </summary>
        [XmlElement(nameof(TimeOfDay)), EditorBrowsable(EditorBrowsableState.Never)]
        public string TimeOfDayXml
        {
            get => ToXml(TimeOfDay);
            set => TimeOfDay = FromXml(value);
        }

        [XmlElement(nameof(Interval)), EditorBrowsable(EditorBrowsableState.Never)]
        public string IntervalXml
        {
            get => ToXml(Interval);
            set => Interval = FromXml(value);
        }

        [XmlElement(nameof(Delay)), EditorBrowsable(EditorBrowsableState.Never)]
        public string DelayXml
        {
            get => ToXml(Delay);
            set => Delay = FromXml(value);
        }

        private static string ToXml(TimeSpan? value) => value.HasValue ? XmlConvert.ToString(value.Value) : null;

        private static TimeSpan? FromXml(string value) => string.IsNullOrEmpty(value) ? null : XmlConvert.ToTimeSpan(value);
    }
}
