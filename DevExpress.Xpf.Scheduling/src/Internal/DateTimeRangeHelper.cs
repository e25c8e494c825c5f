/*
 * Static helpers that convert between DateTimeRange and TimeInterval, order scheduler items,
 * intersect ranges while discarding empty results, check for whole-day ranges and test whether an
 * item overlaps a range.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling;
using DevExpress.XtraScheduler;
using System;

namespace DevExpress.Xpf.Scheduling.Internal {
    internal static class DateTimeRangeHelper {
        /// <summary>
        /// Ascending by start; on equal starts the longer item comes first, since y's duration is
        /// compared with x's, e.g. 9:00–11:00 before 9:00–9:30.
        /// </summary>
        public static int Sort(SchedulerItemBase x, SchedulerItemBase y) {
            int startCompare = DateTime.Compare(x.Start, y.Start);
            if(startCompare == 0)
                return TimeSpan.Compare(y.Duration, x.Duration);
            return startCompare;
        }
        public static TimeInterval ToTimeInterval(this AppointmentItem x) {
            return x.Interval.ToTimeInterval(x.AllDay);
        }
        public static TimeInterval ToTimeInterval(this DateTimeRange x) {
            return new TimeInterval(x.Start, x.End);
        }
        public static TimeInterval ToTimeInterval(this DateTimeRange x, bool allDay) {
            return new TimeInterval(x.Start, x.End) {AllDay = allDay};
        }
        public static DateTimeRange ToDateTimeRange(this TimeInterval x) {
            return new DateTimeRange(x.Start, x.End);
        }
        public static DateTimeRange IntersectWithoutBounds(this DateTimeRange x, DateTimeRange y) {
            var intersect = x.Intersect(y, true);
            // A result whose start equals its end becomes DateTimeRange.Empty.
            return intersect.Start != intersect.End ? intersect : DateTimeRange.Empty;
        }
        public static bool IsAllDayInterval(this DateTimeRange range) {
            // True only when both ends are at midnight, e.g. 3rd 00:00 to 5th 00:00; any time of
            // day fails.
            return range.Start == range.Start.Date && range.End == range.End.Date;
        }

        public static bool HasItem(this DateTimeRange x, SchedulerItemBase item) {
            // Half-open overlap: the item starts inside, ends inside, or covers the range; for
            // range 9–10, item 8–9 gives false and 9:30–11 gives true.
            if((item.Start >= x.Start && item.Start < x.End) ||
              (item.End > x.Start && item.End <= x.End) ||
              (item.Start < x.Start && item.End > x.End))
                return true;
            return false;
        }
    }
}
