// Stand-in for the scheduler model's date helpers (DevExpress.XtraScheduler.Native, outside code that no registry
// serves), written from 014's callers: spans, clamped arithmetic, rounding to slots, week days.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Native {
	public static class DateTimeHelper {
		public static readonly TimeSpan MinuteSpan = TimeSpan.FromMinutes(1);
		public static readonly TimeSpan FifteenMinutesSpan = TimeSpan.FromMinutes(15);
		public static readonly TimeSpan HourSpan = TimeSpan.FromHours(1);
		public static readonly TimeSpan DaySpan = TimeSpan.FromDays(1);
		public static readonly TimeSpan WeekSpan = TimeSpan.FromDays(7);

		public static DateTime Min(DateTime a, DateTime b) { return a < b ? a : b; }
		public static DateTime Max(DateTime a, DateTime b) { return a > b ? a : b; }
		public static TimeSpan Min(TimeSpan a, TimeSpan b) { return a < b ? a : b; }
		public static TimeSpan Max(TimeSpan a, TimeSpan b) { return a > b ? a : b; }

		/// <summary>date + span, held at DateTime.MaxValue/MinValue instead of overflowing.</summary>
		public static DateTime AddTimeSpanWithoutOverfull(DateTime date, TimeSpan span) {
			if(span > TimeSpan.Zero && DateTime.MaxValue - date < span) return DateTime.MaxValue;
			if(span < TimeSpan.Zero && date - DateTime.MinValue < span.Negate()) return DateTime.MinValue;
			return date + span;
		}
		public static DateTime SubTimeSpanWithoutOverfull(DateTime date, TimeSpan span) {
			return span == TimeSpan.MinValue ? DateTime.MinValue : AddTimeSpanWithoutOverfull(date, span.Negate());
		}

		/// <summary>The start of the slot of length span that holds date; slots count from the day's start.</summary>
		public static DateTime Floor(DateTime date, TimeSpan span) { return Floor(date, span, date.Date); }
		/// <summary>The start of the slot of length span that holds date; slots count from origin.</summary>
		public static DateTime Floor(DateTime date, TimeSpan span, DateTime origin) {
			if(span <= TimeSpan.Zero) return date;
			long slots = (date - origin).Ticks / span.Ticks;
			if(date < origin && (date - origin).Ticks % span.Ticks != 0) slots--;
			return origin.AddTicks(slots * span.Ticks);
		}
		public static DateTime Ceil(DateTime date, TimeSpan span) { return Ceil(date, span, TimeSpan.Zero); }
		/// <summary>The end of the slot of length span that holds date; slots count from the day's start plus dayOffset.</summary>
		public static DateTime Ceil(DateTime date, TimeSpan span, TimeSpan dayOffset) {
			DateTime floor = Floor(date, span, date.Date + dayOffset);
			return floor == date ? date : AddTimeSpanWithoutOverfull(floor, span);
		}

		/// <summary>Every day from start's day up to end (exclusive when end falls on a day's start).</summary>
		public static List<DateTime> CreateRoundedDateList(DateTime start, DateTime end) {
			List<DateTime> result = new List<DateTime>();
			for(DateTime day = start.Date; day < end || day == start.Date; day = day.AddDays(1)) {
				result.Add(day);
				if(day == DateTime.MaxValue.Date) break;
			}
			return result;
		}
		/// <summary>The week of the month a day falls in; the fifth is the last.</summary>
		public static WeekOfMonth GetWeekOfMonth(DateTime date) {
			int week = (date.Day - 1) / 7 + 1;
			return week >= 5 ? WeekOfMonth.Last : (WeekOfMonth)week;
		}
		public static bool IsHourStartBoundary(TimeInterval interval) { return interval.Start.TimeOfDay.Ticks % TimeSpan.TicksPerHour == 0; }
		public static bool IsHourEndBoundary(TimeInterval interval) { return interval.End.TimeOfDay.Ticks % TimeSpan.TicksPerHour == 0; }
		public static WeekDays ToWeekDays(this DayOfWeek dayOfWeek) { return (WeekDays)(1 << (int)dayOfWeek); }
	}
}

namespace DevExpress.XtraScheduler {
	/// <summary>Date arithmetic held at DateTime.MinValue/MaxValue instead of overflowing.</summary>
	public static class DateTimeExt {
		public static DateTime AddSafe(this DateTime date, TimeSpan span) { return Native.DateTimeHelper.AddTimeSpanWithoutOverfull(date, span); }
		public static DateTime AddMonthsSafe(this DateTime date, int months) {
			int index = date.Year * 12 + date.Month - 1 + months;
			if(index < 12) return DateTime.MinValue;
			if(index > 9999 * 12 + 11) return DateTime.MaxValue;
			return date.AddMonths(months);
		}
		public static DateTime AddYearsSafe(this DateTime date, int years) { return AddMonthsSafe(date, years * 12); }
	}
}
