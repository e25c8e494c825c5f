/*
 * Finds, for a date, the enclosing hour, day, week, month, quarter, year or fixed-length unit as a
 * start and end. Spans are added through DateTimeHelper, and month additions are clamped to
 * DateTime.MaxValue at the top of the calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>The interval of each time scale (hour, day, week, month, quarter, year, fixed span) that holds a date.</summary>
	internal static class TimeScaleImplementor {
		static DateTime Add(DateTime date, TimeSpan span) { return DateTimeHelper.AddTimeSpanWithoutOverfull(date, span); }
		static DateTime AddMonths(DateTime date, int months) {
			// Counts the months left before the end of DateTime.MaxValue's year. For December of
			// that year none remain, so adding one month yields MaxValue instead of an
			// out-of-range AddMonths.
			return (DateTime.MaxValue.Year - date.Year) * 12 + 12 - date.Month < months ? DateTime.MaxValue : date.AddMonths(months);
		}
		internal static DateTimeRange Hour_GetTimeRange(DateTime date) {
			DateTime start = date.Date.AddHours(date.Hour);
			return new DateTimeRange(start, Add(start, DateTimeHelper.HourSpan));
		}
		internal static DateTimeRange Day_GetTimeRange(DateTime date) {
			return new DateTimeRange(date.Date, Add(date.Date, DateTimeHelper.DaySpan));
		}
		internal static DateTimeRange Week_GetTimeRange(DateTime date, DayOfWeek firstDayOfWeek) {
			// Days back to the week's first day. A Wednesday with Monday first gives 2; a Sunday
			// with Monday first gives (0 - 1 + 7) % 7 = 6.
			int back = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
			// A week that would start before DateTime.MinValue starts at MinValue.
			DateTime start = (date.Date - DateTime.MinValue).TotalDays < back ? DateTime.MinValue : date.Date.AddDays(-back);
			return new DateTimeRange(start, Add(start, DateTimeHelper.WeekSpan));
		}
		internal static DateTimeRange Month_GetTimeRange(DateTime date) {
			DateTime start = new DateTime(date.Year, date.Month, 1);
			return new DateTimeRange(start, AddMonths(start, 1));
		}
		internal static DateTimeRange Quarter_GetTimeRange(DateTime date) {
			// The first month of the quarter. May gives (5 - 1) / 3 * 3 + 1 = 4, which is April.
			DateTime start = new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
			return new DateTimeRange(start, AddMonths(start, 3));
		}
		internal static DateTimeRange Year_GetTimeRange(DateTime date) {
			DateTime start = new DateTime(date.Year, 1, 1);
			return new DateTimeRange(start, AddMonths(start, 12));
		}
		/// <summary>The span of length scale, counted from midnight, that holds the date.</summary>
		internal static DateTimeRange Fixed_GetTimeRange(DateTime date, TimeSpan scale) {
			DateTime start = DateTimeHelper.Floor(date, scale);
			return new DateTimeRange(start, Add(start, scale));
		}
		/// <summary>Each format filled with the quarter's number and its start.</summary>
		internal static IEnumerable<string> Quarter_GetDisplayTexts(DateTimeRange range, IEnumerable<string> formats) {
			// August gives (8 - 1) / 3 + 1 = 3. In each format, {0} is the quarter number and {1}
			// the range start; null formats yield an empty list.
			int quarter = (range.Start.Month - 1) / 3 + 1;
			return (formats ?? Enumerable.Empty<string>()).Select(x => string.Format(x, quarter, range.Start)).ToList();
		}
	}
}
