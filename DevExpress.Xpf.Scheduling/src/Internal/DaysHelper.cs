/*
 * Builds, shifts, filters and tests lists of calendar dates for a scheduler's visible days. Each
 * builder and shifter returns a new list and leaves its input unchanged. Shifts move a window one
 * day at a time or by its whole span, and they stop at DateTime.MinValue and DateTime.MaxValue.
 * Week helpers find a week start from a chosen first day of the week and pad ranges to whole
 * weeks. Work-day helpers test each DayOfWeek against a WeekDays flag set. The methods share no
 * state, and most are built on the private Append and Create helpers at the end.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class DaysHelper {
		/// <summary>
		/// Returns null for a null or empty list and an unchanged copy when the last day is
		/// DateTime.MaxValue.Date. Otherwise the first day is dropped and the day after the last is
		/// appended, so {Mon, Tue, Wed} becomes {Tue, Wed, Thu}.
		/// </summary>
		internal static IEnumerable<DateTime> TryShiftToNextDay(IEnumerable<DateTime> oldDays) {
			if(CheckEmptyDays(oldDays))
				return null;
			if(!CheckValidLastDay(oldDays))
				return new ObservableCollection<DateTime>(oldDays);
			return new ObservableCollection<DateTime>(TryShiftToNextDayCore(oldDays));
		}
		/// <summary>
		/// Slides by one day at least once, then keeps sliding until the window holds a work day or
		/// reaches DateTime.MaxValue.Date. WeekDays.None would never match, so it gets a single
		/// slide. With Mon–Fri work days, {Fri} slides to {Sat}, then {Sun}, then stops at {Mon}.
		/// </summary>
		internal static IEnumerable<DateTime> TryShiftToNextWorkDay(IEnumerable<DateTime> oldDays, WeekDays workDays) {
			if(CheckEmptyDays(oldDays))
				return null;
			if(!CheckValidLastDay(oldDays))
				return new ObservableCollection<DateTime>(oldDays);
			if(workDays == WeekDays.None)
				return new ObservableCollection<DateTime>(TryShiftToNextDayCore(oldDays));
			IEnumerable<DateTime> result = oldDays;
			do result = new ObservableCollection<DateTime>(TryShiftToNextDayCore(result));
			while(CheckValidLastDay(result) && !CheckValidWorkDays(result, workDays));
			return result;
		}
		/// <summary>
		/// Mirror of TryShiftToNextDay: it prepends the day before the first and drops the last
		/// day. The list is returned unchanged when the first day is DateTime.MinValue.Date.
		/// </summary>
		internal static IEnumerable<DateTime> TryShiftToPrevDay(IEnumerable<DateTime> oldDays) {
			if(CheckEmptyDays(oldDays))
				return null;
			if(!CheckValidFirstDay(oldDays))
				return new ObservableCollection<DateTime>(oldDays);
			return new ObservableCollection<DateTime>(TryShiftToPrevDayCore(oldDays));
		}
		/// <summary>
		/// Mirror of TryShiftToNextWorkDay that slides backward. It stops when the window holds a
		/// work day or the first day reaches DateTime.MinValue.Date.
		/// </summary>
		internal static IEnumerable<DateTime> TryShiftToPrevWorkDay(IEnumerable<DateTime> oldDays, WeekDays workDays) {
			if(CheckEmptyDays(oldDays))
				return null;
			if(!CheckValidFirstDay(oldDays))
				return new ObservableCollection<DateTime>(oldDays);
			if(workDays == WeekDays.None)
				return new ObservableCollection<DateTime>(TryShiftToPrevDayCore(oldDays));
			IEnumerable<DateTime> result = oldDays;
			do result = new ObservableCollection<DateTime>(TryShiftToPrevDayCore(result));
			while(CheckValidFirstDay(result) && !CheckValidWorkDays(result, workDays));
			return result;
		}
		/// <summary>
		/// The range end is exclusive, so subtracting one tick before taking .Date leaves out a day
		/// that the range only touches at midnight. For Jan 1 00:00–Jan 3 00:00, rangeEnd is Jan 2,
		/// and a date such as Jan 2 10:00 also falls outside.
		/// </summary>
		internal static IList<DateTime> CreateValidDatesByDayRange(IEnumerable<DateTime> dates, DateTimeRange dayRange) {
			var rangeStart = dayRange.Start.Date;
			var rangeEnd = dayRange.End.AddTicks(-1).Date;
			List<DateTime> result = new List<DateTime>();
			foreach(var date in dates)
				if((date >= rangeStart) && (date <= rangeEnd))
					result.Add(date);
			return result;
		}
		/// <summary>
		/// Throws on an empty list. If the first and last entries span more days than the list
		/// holds, the gaps are filled, so {1st, 4th} becomes {1st, 2nd, 3rd, 4th}. Otherwise the
		/// same list instance is returned.
		/// </summary>
		internal static IList<DateTime> CreateContinuousDays(IList<DateTime> dates) {
			var start = dates[0];
			var end = dates[dates.Count - 1];
			var days = (end - start).Days + 1;
			if(dates.Count < days) {
				var result = new List<DateTime>();
				for(int i = 0; i < days; i++)
					result.Add(start.AddDays(i));
				return result;
			}
			return dates;
		}
		/// <summary>
		/// Copies at most firstItemCount leading items. A count of zero or less yields an empty
		/// list.
		/// </summary>
		internal static IList<DateTime> CreateFirstDays(IList<DateTime> days, int firstItemCount) {
			var count = Math.Min(days.Count, firstItemCount);
			List<DateTime> firstDays = new List<DateTime>();
			for(int i = 0; i < count; i++)
				firstDays.Add(days[i]);
			return firstDays;
		}
		/// <summary>
		/// True when each day is exactly one day after the one before it; zero or one item counts
		/// as continuous. {1, 2, 4} fails at 4.
		/// </summary>
		internal static bool IsContinuousDays(IEnumerable<DateTime> days) {
			var count = days.Count();
			if(count <= 1)
				return true;
			var firstDay = days.First();
			days = days.Skip(1);
			foreach(var day in days) {
				if(day != firstDay.AddDays(1))
					return false;
				firstDay = day;
				days = days.Skip(1);
			}
			return true;
		}
		internal const int DaysInWeek = 7;
		internal static bool IsWorkDay(this DayOfWeek day, WeekDays workDays) {
			return workDays.HasFlag(DateTimeHelper.ToWeekDays(day));
		}
		/// <summary>
		/// Returns null for an empty or invalid range instead of building a list.
		/// </summary>
		internal static List<DateTime> TryCreateDays(DateTimeRange range) {
			return range.IsEmpty || !range.IsValid ? null : DateTimeHelper.CreateRoundedDateList(range.Start, range.End);
		}
		/// <summary>
		/// Each range adds its start date and every later date strictly before its End date. So
		/// 10:00 on Jan 1 to Jan 3 00:00 gives Jan 1 and Jan 2, and a range within one day gives
		/// just its start date. A range is skipped entirely when its start date is already present.
		/// The MaxValue check stops AddDays from overflowing.
		/// </summary>
		internal static ObservableCollection<DateTime> CreateDays(IEnumerable<DateTimeRange> ranges) {
			var days = new ObservableCollection<DateTime>();
			foreach(var range in ranges) {
				var date = range.Start.Date;
				if(!days.Contains(date)) {
					days.Add(date);
					while(date != DateTime.MaxValue.Date) {
						date = date.AddDays(1);
						if(date >= range.End.Date)
							break;
						days.Add(date);
					}
				}
			}
			return days;
		}
		internal static ObservableCollection<DateTime> CreateDays(this TimeIntervalCollection ranges) {
			return CreateDays(ranges.Select(i => DateTimeRangeHelper.ToDateTimeRange(i)));
		}
		/// <summary>
		/// Shifts every day forward by the inclusive span from first to last, so Mon–Fri becomes
		/// Sat–Wed. Days that would pass DateTime.MaxValue are dropped.
		/// </summary>
		internal static ObservableCollection<DateTime> CreateNextDays(IEnumerable<DateTime> oldDays) {
			var baseDaysCount = GetDaysDuration(oldDays);
			var shiftedSpan = TimeSpan.FromDays(baseDaysCount);
			var validOldDays = oldDays.Where(d => DateTime.MaxValue - d >= shiftedSpan);
			return CreateShiftedDaysCore(validOldDays, baseDaysCount);
		}
		/// <summary>
		/// The span is negative here. Days closer to DateTime.MinValue than that span are dropped
		/// before shifting back.
		/// </summary>
		internal static ObservableCollection<DateTime> CreatePrevDays(IEnumerable<DateTime> oldDays) {
			var baseDaysCount = -GetDaysDuration(oldDays);
			var shiftedSpan = TimeSpan.FromDays(baseDaysCount);
			var validOldDays = oldDays.Where(d => DateTime.MinValue - d <= shiftedSpan);
			return CreateShiftedDaysCore(validOldDays, baseDaysCount);
		}
		/// <summary>
		/// Keeps the day count while moving the window to newStart. A jump of at least the window's
		/// span gives a fresh run of days. A smaller forward move keeps old days on or after
		/// newStart and appends days after them, so {1..5} to 3 gives {3..7}. A smaller backward
		/// move prepends days from newStart and trims the tail, so {5..9} to 3 gives {3,4} plus
		/// {5,6,7}.
		/// </summary>
		internal static ObservableCollection<DateTime> CreateShiftedDays(IEnumerable<DateTime> oldDays, DateTime newStart) {
			var oldStart = oldDays.First();
			if(oldStart == newStart)
				return new ObservableCollection<DateTime>(oldDays);
			var distance = (newStart - oldStart).Days;
			var duration = GetDaysDuration(oldDays);
			var count = oldDays.Count();
			if(Math.Abs(distance) >= duration)
				return CreateContinuousDays(newStart, count);
			var result = new ObservableCollection<DateTime>();
			if(distance > 0) {
				AppendLargerDays(result, oldDays, newStart);
				var lastAppendedDaysCount = result.Count;
				AppendContinuousDays(result, lastAppendedDaysCount == 0 ? newStart : result[lastAppendedDaysCount - 1].AddDays(1), count - lastAppendedDaysCount);
			} else {
				var reappendedDaysCount = ((-distance) % duration);
				AppendContinuousDays(result, newStart, reappendedDaysCount);
				AppendDays(result, oldDays.Take(count - reappendedDaysCount));
			}
			return result;
		}
		/// <summary>
		/// Starts from start's date and always adds at least that one day, even for a count of zero
		/// or less.
		/// </summary>
		internal static ObservableCollection<DateTime> CreateContinuousDays(DateTime start, int count) {
			var result = new ObservableCollection<DateTime>();
			AppendContinuousDays(result, start.Date, count);
			return result;
		}
		internal static ObservableCollection<DateTime> CopyFrom(IEnumerable<DateTime> source) {
			var result = new ObservableCollection<DateTime>();
			AppendDays(result, source);
			return result;
		}
		/// <summary>
		/// Returns null for zero days. Otherwise it starts at the week start on or before start and
		/// pads the count to whole weeks, so 30 days give 35.
		/// </summary>
		internal static IList<DateTime> CreateMonthDays(DateTime start, int dayCount, DayOfWeek firstDayOfWeek) {
			return dayCount == 0 ? null :
				TryCreateDays(CreateWeekRange(CreateWeekStart(start, firstDayOfWeek), dayCount));
		}
		/// <summary>
		/// Keeps only days whose weekday is in workDays, in their original order.
		/// </summary>
		internal static IList<DateTime> RemoveMonthWeekendDays(IList<DateTime> days, WeekDays workDays) {
			var result = new List<DateTime>();
			foreach(var day in days) {
				if(IsWorkDay(day.DayOfWeek, workDays))
					result.Add(day);
			}
			return result;
		}
		/// <summary>
		/// Moves the start back to its week start and rounds the end up to midnight, then pads to
		/// whole weeks. With Monday first, Wed 10:00–Fri 12:00 gives Mon to Sat 00:00, five days,
		/// padded to seven.
		/// </summary>
		internal static DateTimeRange CreateWeekRange(DateTimeRange range, DayOfWeek firstDayOfWeek) {
			var weekStart = CreateWeekStart(range.Start, firstDayOfWeek);
			var weekEnd = CreateDayRoundedEnd(range.End);
			return CreateWeekRange(weekStart, (weekEnd - weekStart).Days);
		}
		/// <summary>
		/// Subtracts the days elapsed since firstDayOfWeek; with Monday first, a Thursday moves
		/// back three days. ValidWeekStart then keeps a full week representable.
		/// </summary>
		internal static DateTime CreateWeekStart(this DateTime date, DayOfWeek firstDayOfWeek) {
			if(date.DayOfWeek != firstDayOfWeek)
				return ValidWeekStart(date.Date - CreateWeekOffset(date, firstDayOfWeek));
			return ValidWeekStart(date.Date);
		}
		/// <summary>
		/// Searches outward from date, checking the day i days ahead before the day i days back,
		/// for i from 0 to 6, within date's own week only. With Monday first and Mon–Fri work days,
		/// Saturday yields Friday. Returns null when the week holds no work day.
		/// </summary>
		internal static DateTime? FindNearestWorkDay(DateTime date, DayOfWeek firstDayOfWeek, WeekDays workDays) {
			var weekStart = CreateWeekStart(date, firstDayOfWeek);
			var nextWeekStart = weekStart.AddDays(DaysInWeek);
			for(int i = 0; i < DaysInWeek; i++) {
				var nextDay = date.AddDays(i);
				if(nextDay < nextWeekStart && IsWorkDay(nextDay.DayOfWeek, workDays))
					return nextDay;
				var prevDay = date.AddDays(-i);
				if(prevDay >= weekStart && IsWorkDay(prevDay.DayOfWeek, workDays))
					return prevDay;
			}
			return null;
		}
		/// <summary>
		/// Needs a positive multiple of seven days. Each block of seven must start on
		/// firstDayOfWeek, and its last entry must be exactly six days after its first; only those
		/// two entries per block are compared.
		/// </summary>
		internal static bool IsWholeWeekDays(IEnumerable<DateTime> days, DayOfWeek firstDayOfWeek) {
			var count = days.Count();
			if(count == 0 || count % DaysInWeek != 0)
				return false;
			var weeksCount = count / DaysInWeek;
			var weekSpan = TimeSpan.FromDays(6);
			for(int i = 0; i < weeksCount; i++) {
				var firstWeekDays = days.Take(DaysInWeek);
				var weekStart = firstWeekDays.First();
				if(weekStart.DayOfWeek != firstDayOfWeek || firstWeekDays.Last() - weekStart != weekSpan)
					return false;
				days = days.Skip(DaysInWeek);
			}
			return true;
		}
		/// <summary>
		/// Dates in the same week give TimeSpan.Zero.
		/// </summary>
		internal static TimeSpan CreateWeekOffset(DateTime newStart, DateTime oldStart, DayOfWeek firstDayOfWeek) {
			return CreateWeekStart(newStart, firstDayOfWeek) - CreateWeekStart(oldStart, firstDayOfWeek);
		}
		/// <summary>
		/// Callers check the MaxValue boundary first, so adding one day to the last entry cannot
		/// overflow.
		/// </summary>
		internal static IEnumerable<DateTime> TryShiftToNextDayCore(IEnumerable<DateTime> oldDays) {
			return GetSkippedDays(oldDays, 1).Concat(CreateShiftedDays(oldDays.Last(), 1));
		}
		internal static IEnumerable<DateTime> TryShiftToPrevDayCore(IEnumerable<DateTime> oldDays) {
			return CreateShiftedDays(oldDays.First(), -1).Concat(GetReducedDays(oldDays, 1));
		}
		/// <summary>
		/// Returns every item except the last.
		/// </summary>
		internal static IEnumerable<DateTime> GetReducedDays(IEnumerable<DateTime> days, int count) {
			return days.Take(days.Count() - 1);
		}
		internal static IEnumerable<DateTime> GetSkippedDays(IEnumerable<DateTime> days, int count) {
			return days.Skip(count);
		}
		/// <summary>
		/// Floors the start and ceils the end, widening the range to whole units of the time scale.
		/// </summary>
		internal static DateTimeRange CreateRoundedRange(ITimeScale baseTimeScale, DateTimeRange range) {
			return new DateTimeRange(
				baseTimeScale.Floor(range.Start),
				baseTimeScale.Ceil(range.End)
			);
		}
		internal static DateTimeRange CreateRoundedRange(ITimeScale baseTimeScale, DateTime start) {
			start = baseTimeScale.Floor(start);
			return new DateTimeRange(start, start + baseTimeScale.GetDuration());
		}
		/// <summary>
		/// Moves start forward and end back, up to six days each, keeping the time of day, until
		/// each lands on a work day. With Mon–Fri work days, Sat to the next Sun becomes Mon to
		/// Fri. Returns null if a scan finds no work day, if stepping would cross a DateTime limit,
		/// or if the trimmed start is after the trimmed end.
		/// </summary>
		internal static DateTimeRange? RemoveFirstAndLastWeekendDays(DateTime start, DateTime end, WeekDays workDays) {
			DateTime? newStart = null;
			for(int i = 0; i < 7; i++) {
				var offset = TimeSpan.FromDays(i);
				if((DateTime.MaxValue - start) < offset)
					return null;
				var currentStart = start + offset;
				if(IsWorkDay(currentStart.DayOfWeek, workDays)) {
					newStart = currentStart;
					break;
				}
			}
			if(newStart.HasValue) {
				for(int i = 0; i < 7; i++) {
					var offset = TimeSpan.FromDays(i);
					if((end - DateTime.MinValue) < offset)
						return null;
					var currentEnd = end - offset;
					if(IsWorkDay(currentEnd.DayOfWeek, workDays)) {
						var startValue = newStart.Value;
						return startValue <= currentEnd
							? new DateTimeRange(startValue, currentEnd)
							: new DateTimeRange?();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Turns an exclusive end into its last included tick. DateTime.MinValue is returned
		/// unchanged because subtracting a tick from it would throw.
		/// </summary>
		internal static DateTime GetActualEnd(DateTime end) {
			return end == DateTime.MinValue ? end : end.AddTicks(-1);
		}
		/// <summary>
		/// The order of the checks matters: cells longer than a day count as work time even with no
		/// work times given. Shorter cells must fit entirely inside one work range on the cell's
		/// start date. With 9:00–18:00, a 10:00–10:30 cell is work time and 17:30–18:30 is not.
		/// </summary>
		internal static bool IsWorkTime(IList<TimeSpanRange> workTimes, TimeInterval cellInterval) {
			var duration = cellInterval.Duration;
			if(duration > TimeSpan.FromDays(1))
				return true;
			if(workTimes == null || workTimes.Count == 1 && workTimes[0].IsZero)
				return false;
			if(duration == TimeSpan.FromDays(1))
				return true;
			var start = cellInterval.Start;
			var end = cellInterval.End;
			var date = start.Date;
			foreach(var workTime in workTimes) {
				if(start >= date + workTime.Start && end <= date + workTime.End)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Rounds up to the next midnight unless end is already midnight. Within a day of
		/// DateTime.MaxValue it returns MaxValue instead, avoiding overflow.
		/// </summary>
		static DateTime CreateDayRoundedEnd(DateTime end) {
			if(end > DateTime.MaxValue - TimeSpan.FromDays(1))
				return DateTime.MaxValue;
			var rounded = end.Date;
			return rounded == end ? rounded : rounded.AddDays(1);
		}
		static ObservableCollection<DateTime> CreateShiftedDaysCore(IEnumerable<DateTime> source, int shiftedDays) {
			var result = new ObservableCollection<DateTime>();
			foreach(var day in source)
				result.Add(day.AddDays(shiftedDays));
			return result;
		}
		/// <summary>
		/// Always adds start, then up to count - 1 following days. It stops early rather than step
		/// past DateTime.MaxValue.
		/// </summary>
		static void AppendContinuousDays(ObservableCollection<DateTime> target, DateTime start, int count) {
			var value = start;
			target.Add(value);
			for(int i = 1; i < count; i++) {
				if((DateTime.MaxValue - value) < TimeSpan.FromDays(1))
					return;
				value = value.AddDays(1);
				target.Add(value);
			}
		}
		/// <summary>
		/// Adds the source days on or after value, keeping their order.
		/// </summary>
		static void AppendLargerDays(ObservableCollection<DateTime> target, IEnumerable<DateTime> source, DateTime value) {
			foreach(var day in source)
				if(day >= value)
					target.Add(day);
		}
		static void AppendDays(ObservableCollection<DateTime> target, IEnumerable<DateTime> source) {
			foreach(var day in source)
				target.Add(day);
		}
		/// <summary>
		/// Inclusive day count from the first entry to the last, so Mon..Fri gives 5. TimeSpan.Days
		/// truncates, so times of day can lower it.
		/// </summary>
		static int GetDaysDuration(IEnumerable<DateTime> days) {
			return (days.Last() - days.First()).Days + 1;
		}
		static IEnumerable<DateTime> CreateShiftedDays(DateTime start, int days) {
			return start.AddDays(days).Yield();
		}
		static bool CheckValidWorkDays(IEnumerable<DateTime> days, WeekDays workDays) {
			foreach(var day in days)
				if(IsWorkDay(day.DayOfWeek, workDays))
					return true;
			return false;
		}
		static bool CheckEmptyDays(IEnumerable<DateTime> days) {
			return days == null || days.Count() < 1;
		}
		/// <summary>
		/// False once the last day is DateTime.MaxValue.Date, where no later day can be added.
		/// </summary>
		static bool CheckValidLastDay(IEnumerable<DateTime> days) {
			return days.Last() != DateTime.MaxValue.Date;
		}
		static bool CheckValidFirstDay(IEnumerable<DateTime> days) {
			return days.First() != DateTime.MinValue.Date;
		}
		/// <summary>
		/// When less than a week remains before DateTime.MaxValue, the start moves back one week so
		/// the week's end stays representable.
		/// </summary>
		static DateTime ValidWeekStart(DateTime date) {
			var weekSpan = DateTimeHelper.WeekSpan;
			var rounded = date.Date;
			return DateTime.MaxValue - date < weekSpan ? rounded - weekSpan : rounded;
		}
		/// <summary>
		/// Counts the days since firstDayOfWeek, from 0 to 6; a Sunday with Monday first gives (0 +
		/// 7 - 1) % 7 = 6. If date is too close to DateTime.MinValue to subtract that much, days -
		/// 7 is used instead, which moves forward.
		/// </summary>
		static TimeSpan CreateWeekOffset(DateTime date, DayOfWeek firstDayOfWeek) {
			var days = ((int)date.DayOfWeek + DaysInWeek - (int)firstDayOfWeek) % DaysInWeek;
			var offset = TimeSpan.FromDays(days);
			if(date.Ticks < offset.Ticks)
				offset = TimeSpan.FromDays(days - DaysInWeek);
			return offset;
		}
		/// <summary>
		/// Zero becomes one week, and other counts round up to a whole number of WeekSpan days;
		/// with a seven-day span, 30 becomes 35. If the end would pass DateTime.MaxValue, one week
		/// is removed from the offset. If the end is still not after the start, the start moves
		/// back a week.
		/// </summary>
		static DateTimeRange CreateWeekRange(DateTime startOfWeek, int daysCount) {
			var weekSpan = DateTimeHelper.WeekSpan;
			var weekDays = weekSpan.Days;
			if(daysCount == 0)
				daysCount = weekDays;
			else if(daysCount % weekDays != 0)
				daysCount = weekDays * (daysCount / weekDays + 1);
			var offset = TimeSpan.FromDays(daysCount);
			var invalidOffset = DateTime.MaxValue - startOfWeek - offset < TimeSpan.Zero;
			if(invalidOffset)
				offset -= weekSpan;
			var end = startOfWeek + offset;
			if(startOfWeek >= end)
				startOfWeek -= weekSpan;
			return new DateTimeRange(startOfWeek, end);
		}
	}
}
