using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Work days and work hours of a scheduler (its WorkDays and WorkTime; without a scheduler every day and hour
	/// counts), and the width a time range takes on a time scale when only work days or work hours are shown.
	/// </summary>
	internal static class WorkTimeHelper {
		internal static bool IsWorkDay(DateTime date, SchedulerControl scheduler) {
			return scheduler == null || DaysHelper.IsWorkDay(date.DayOfWeek, scheduler.WorkDays);
		}
		/// <summary>True when the range lies on a work day and within the work hours.</summary>
		internal static bool IsWorkTimeRange(DateTimeRange range, SchedulerControl scheduler) {
			if(scheduler == null) return true;
			if(!IsWorkDay(range.Start, scheduler)) return false;
			TimeSpanRange workTime = scheduler.WorkTime;
			TimeSpan start = range.Start - range.Start.Date;
			TimeSpan end = start + range.Duration;
			return start >= workTime.Start && end <= workTime.End;
		}
		/// <summary>
		/// Pixels of range at scaleUnit per pixel; showWorkTimeOnly leaves out the days that are not work days and
		/// showWorkHoursOnly the hours outside the work time.
		/// </summary>
		internal static double CalcRangeWidth(DateTimeRange range, TimeSpan scaleUnit, bool showWorkTimeOnly, bool showWorkHoursOnly, SchedulerControl scheduler) {
			if(scaleUnit <= TimeSpan.Zero) return 0;
			if(!showWorkTimeOnly && !showWorkHoursOnly || scheduler == null)
				return range.Duration.Ticks / (double)scaleUnit.Ticks;
			TimeSpan shown = TimeSpan.Zero;
			for(DateTime day = range.Start.Date; day < range.End; day = day.AddDays(1)) {
				if(showWorkTimeOnly && !IsWorkDay(day, scheduler)) {
					if(day == DateTime.MaxValue.Date) break;
					continue;
				}
				DateTimeRange part = new DateTimeRange(day, DateTimeHelper.AddTimeSpanWithoutOverfull(day, TimeSpan.FromDays(1)));
				if(showWorkHoursOnly)
					part = new DateTimeRange(day + scheduler.WorkTime.Start, day + scheduler.WorkTime.End);
				if(part.IntersectsWith(range))
					shown += part.Intersect(range).Duration;
				if(day == DateTime.MaxValue.Date) break;
			}
			return shown.Ticks / (double)scaleUnit.Ticks;
		}
	}
}
