/*
 * Converts between TimeSpanRange and XtraScheduler's TimeOfDayInterval by copying Start and End,
 * so time-of-day ranges pass between both APIs.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
    internal static class TimeSpanRangeHelper {
        public static TimeOfDayInterval ToTimeOfDayInterval(this TimeSpanRange x) {
            return new TimeOfDayInterval(x.Start, x.End);
        }
        public static TimeSpanRange ToTimeSpanRange(this TimeOfDayInterval x) {
            return new TimeSpanRange(x.Start, x.End);
        }
    }
}
