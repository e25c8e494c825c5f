using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Keeps navigation and selection inside the scheduler's limit interval: a day is valid when it intersects the
	/// limit; starts are held on its first or last day; day sets and ranges are moved (or cut) to fit in it; a shift
	/// that would show nothing of the limit is refused (null).
	/// </summary>
	internal static class LimitIntervalHelper {
		static bool IsValidDay(DateTimeRange limit, DateTime day) {
			DateTime start = day.Date;
			DateTime end = start == DateTime.MaxValue.Date ? DateTime.MaxValue : start.AddDays(1);
			return new DateTimeRange(start, end).IntersectsWith(limit);
		}
		static DateTime FirstDay(DateTimeRange limit) { return limit.Start.Date; }
		static DateTime LastDay(DateTimeRange limit) { return (limit.End > limit.Start ? limit.End.AddTicks(-1) : limit.End).Date; }
		static DateTime CoerceDate(DateTimeRange limit, DateTime date) {
			if(date < limit.Start) return limit.Start.Date;
			if(date >= limit.End && limit.End > limit.Start) return LastDay(limit);
			return date;
		}

		internal static bool CheckValidDays(DateTimeRange limit, IEnumerable<DateTime> days) {
			return days != null && days.All(x => IsValidDay(limit, x));
		}
		internal static bool CheckValidDaysByStartDay(DateTimeRange limit, IEnumerable<DateTime> days) {
			return days != null && days.Any() && IsValidDay(limit, days.First());
		}
		/// <summary>
		/// The start held in the limit. A day view's start leaves room for its day count, and the days shown from it
		/// are kept in the view's limitIntervalCoercedDays, which its start change shows.
		/// </summary>
		internal static DateTime CoerceStart(ViewBase view, DateTime date) {
			if(view is DayView dayView)
				return CoerceDayStart(view.Scheduler.LimitInterval, dayView.DayCount, dayView.Days, date, out dayView.limitIntervalCoercedDays);
			return CoerceDate(view.Scheduler.LimitInterval, date);
		}
		internal static DateTime CoerceScheduleStartOnShift(SchedulerViewBase view, DateTime newStart, int intervalCount) {
			return CoerceStart(view, newStart);
		}
		internal static DateTime CoerceTimelineStartOnShift(TimelineView view, DateTime newStart, int intervalCount) {
			return CoerceStart(view, newStart);
		}
		/// <summary>The coerced start, with the base time scale's range that holds it (cut to the limit).</summary>
		internal static DateTime CoerceTimelineStart(TimelineView view, DateTime date, out DateTimeRange interval) {
			DateTime start = CoerceStart(view, date);
			bool visible;
			interval = view.GetBaseTimeScale().GetTimeRange(start, out visible);
			DateTimeRange limit = view.Scheduler.LimitInterval;
			if(interval.IntersectsWith(limit))
				interval = interval.Intersect(limit);
			return start;
		}
		/// <summary>The range cut to the limit; one wholly outside becomes a range of its length at the nearest edge.</summary>
		internal static DateTimeRange CoerceSelectedInterval(SchedulerViewBase view, DateTimeRange range) {
			return CoerceRange(view.Scheduler.LimitInterval, range, true);
		}
		/// <summary>
		/// Without a limit the range as given. With one, clip cuts the range to the limit; else it is moved inside
		/// the limit with its length (cut when longer than the limit).
		/// </summary>
		internal static DateTimeRange CoerceRangeByLimitIntervalIfNeeded(SchedulerViewBase view, DateTimeRange range, bool clip) {
			return view.HasLimitInterval ? CoerceRange(view.Scheduler.LimitInterval, range, clip) : range;
		}
		static DateTimeRange CoerceRange(DateTimeRange limit, DateTimeRange range, bool clip) {
			if(limit.Contains(range)) return range;
			if(range.Duration >= limit.Duration) return limit;
			if(clip && range.IntersectsWith(limit)) return range.Intersect(limit);
			if(range.Start < limit.Start) return new DateTimeRange(limit.Start, range.Duration);
			return new DateTimeRange(limit.End - range.Duration, limit.End);
		}
		/// <summary>The current selection's length placed at start, inside the limit.</summary>
		internal static DateTimeRange CreateShiftedSelectedInterval(SchedulerViewBase view, DateTime start) {
			DateTimeRange selected = view.Scheduler.SelectedInterval;
			TimeSpan duration = selected.IsEmpty ? view.GetBaseTimeScale().GetTimeRange(start, out _).Duration : selected.Duration;
			return CoerceSelectedInterval(view, new DateTimeRange(start, DateTimeHelperAdd(start, duration)));
		}
		/// <summary>One base time scale unit at start; a start at midnight takes the time of day of the selection.</summary>
		internal static DateTimeRange CreateDayViewBasedTodayRange(DateTimeRange selected, TimeSpan duration, DateTime start) {
			if(start.TimeOfDay == TimeSpan.Zero && !selected.IsEmpty && selected.Duration < TimeSpan.FromDays(1))
				start = start.Add(selected.Start.TimeOfDay);
			return new DateTimeRange(start, DateTimeHelperAdd(start, duration));
		}
		/// <summary>The days moved by one offset so that they fit in the limit (as many as it holds).</summary>
		internal static IEnumerable<DateTime> CoerceDays(DateTimeRange limit, DateTime start, IEnumerable<DateTime> days) {
			List<DateTime> list = days.Select(x => x.Date).ToList();
			if(list.Count == 0) return list;
			TimeSpan offset = CoerceDate(limit, start).Date - list[0];
			return FitDays(limit, list.Select(x => x + offset).ToList());
		}
		/// <summary>The new days fitted into the limit; null when that leaves the days as they were or none fits.</summary>
		internal static IEnumerable<DateTime> CoerceDaysOnShift(DateTimeRange limit, IEnumerable<DateTime> oldDays, IEnumerable<DateTime> newDays) {
			List<DateTime> result = FitDays(limit, newDays.Select(x => x.Date).ToList());
			if(result.Count == 0 || (oldDays != null && result.SequenceEqual(oldDays.Select(x => x.Date))))
				return null;
			return result;
		}
		static List<DateTime> FitDays(DateTimeRange limit, List<DateTime> days) {
			if(days.Count == 0) return days;
			DateTime first = FirstDay(limit), last = LastDay(limit);
			if(days[0] < first)
				days = days.Select(x => x + (first - days[0])).ToList();
			else if(days[days.Count - 1] > last)
				days = days.Select(x => x - (days[days.Count - 1] - last)).ToList();
			return days.Where(x => IsValidDay(limit, x)).ToList();
		}
		/// <summary>A start for dayCount days from date that fits in the limit; availableDays are those days.</summary>
		internal static DateTime CoerceDayStart(DateTimeRange limit, int dayCount, IEnumerable<DateTime> days, DateTime date, out IEnumerable<DateTime> availableDays) {
			int count = Math.Max(1, dayCount);
			DateTime first = FirstDay(limit), last = LastDay(limit);
			DateTime start = date.Date;
			if(start.AddDays(count - 1) > last) start = last.AddDays(1 - count);
			if(start < first) start = first;
			availableDays = Enumerable.Range(0, count).Select(x => start.AddDays(x)).Where(x => IsValidDay(limit, x)).ToList();
			return start + date.TimeOfDay;
		}
		/// <summary>The scheduler start moved by shiftedWeeks; null when the weeks shown then miss the limit.</summary>
		internal static DateTime? CreateWeekStartOnShift(DateTimeRange limit, DayOfWeek firstDayOfWeek, DateTime visibleStart, DateTime start, int weekCount, int shiftedWeeks) {
			DateTime newVisibleStart = visibleStart.AddDays(7 * shiftedWeeks);
			DateTimeRange shown = new DateTimeRange(newVisibleStart, newVisibleStart.AddDays(7 * Math.Max(1, weekCount)));
			if(!shown.IntersectsWith(limit)) return null;
			return CoerceDate(limit, start.AddDays(7 * shiftedWeeks));
		}
		/// <summary>As CreateWeekStartOnShift, where the week shown must hold a work day inside the limit.</summary>
		internal static DateTime? CreateWorkWeekStartOnShift(DateTimeRange limit, WeekDays workDays, DayOfWeek firstDayOfWeek, DateTime visibleStart, DateTime start, int weekCount, int shiftedWeeks) {
			DateTime newVisibleStart = visibleStart.AddDays(7 * shiftedWeeks);
			bool hasWorkDay = Enumerable.Range(0, 7 * Math.Max(1, weekCount)).Select(x => newVisibleStart.AddDays(x))
				.Any(x => DaysHelper.IsWorkDay(x.DayOfWeek, workDays) && IsValidDay(limit, x));
			if(!hasWorkDay) return null;
			return CoerceDate(limit, start.AddDays(7 * shiftedWeeks));
		}
		/// <summary>The scheduler start moved by shiftedMonths; null when the months shown then miss the limit.</summary>
		internal static DateTime? CreateMonthStartOnShift(DateTimeRange limit, DayOfWeek firstDayOfWeek, DateTime visibleStart, DateTime visibleEnd, DateTime start, int shiftedMonths) {
			DateTime newStart = start.AddMonths(shiftedMonths);
			WeekIntervalCollection weeks = new WeekIntervalCollection { FirstDayOfWeek = firstDayOfWeek };
			DateTime monthStart = new DateTime(newStart.Year, newStart.Month, 1);
			DateTimeRange shown = new DateTimeRange(weeks.RoundToStart(new TimeInterval(monthStart, TimeSpan.Zero)),
				weeks.RoundToEnd(new TimeInterval(monthStart, monthStart.AddMonths(1))));
			if(!shown.IntersectsWith(limit)) return null;
			return CoerceDate(limit, newStart);
		}
		static DateTime DateTimeHelperAdd(DateTime date, TimeSpan span) {
			return XtraScheduler.Native.DateTimeHelper.AddTimeSpanWithoutOverfull(date, span);
		}
	}
}
