/*
 * Walks the ranges of an ITimeScale, whose GetTimeRange returns the range that contains a date and
 * whether that range is working. GetNextTimeRange and GetPrevTimeRange step to neighbouring
 * ranges, skipping non-working ones and those the predicate rejects. Floor and Ceil snap a date to
 * the edges of working ranges. The remaining helpers build on these to count intervals, turn a
 * width into an end date, and widen a range.
 */
using System;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public static class TimeScaleExtensions {
		/// <summary>
		/// Counts the working ranges from the floored start up to the ceiled end. Example on an
		/// all-working hourly scale, 9:30 to 11:15: Floor gives 9:00 and Ceil gives 12:00, so the
		/// count is 3.
		/// </summary>
		public static int GetIntervalCount(this ITimeScale scale, DateTimeRange range) {
			DateTime curr = scale.Floor(range.Start);
			DateTime end = scale.Ceil(range.End);
			int count = 0;
			while(curr < end) {
				curr = GetNextTimeRange(scale, curr).Start;
				count++;
			}
			return count;
		}
		/// <summary>
		/// Converts the width into a duration equal to scaleUnit times actualWidth. If the start's
		/// range is non-working, counting begins at the start of the next working range rather than
		/// at the start date. Example on an hourly scale, start 9:30, unit 1 hour, width 2: the
		/// first piece is 30 minutes, then 10-11 and 11-12 bring the total to 2h30. The 30-minute
		/// overshoot is subtracted, giving 11:30.
		/// </summary>
		public static DateTime CalculateEndDate(this ITimeScale scale, DateTime start, TimeSpan scaleUnit, double actualWidth) {
			TimeSpan duration = scaleUnit.MultiplyExact(actualWidth);
			bool isWorking;
			DateTimeRange rangeToSubstructFrom = new DateTimeRange(start, scale.GetTimeRange(start, out isWorking).End);
			if(!isWorking) {
				rangeToSubstructFrom = GetNextTimeRange(scale, start);
			}
			if(duration < rangeToSubstructFrom.Duration) {
				return rangeToSubstructFrom.Start.Add(duration);
			}
			var dur = rangeToSubstructFrom.Duration;
			while(dur < duration) {
				isWorking = false;
				while(!isWorking) {
					rangeToSubstructFrom = scale.GetTimeRange(rangeToSubstructFrom.End, out isWorking);
				}
				dur += rangeToSubstructFrom.Duration;
			}
			var diff = duration - dur;
			return rangeToSubstructFrom.End.Add(diff);
		}
		public static DateTimeRange GetTimeRangeScaled(this ITimeScale scale, DateTime date, TimeSpan scaleUnit, double minRangeWidth = 20, bool showWorkTimeOnly = false, bool showWorkHoursOnly = false) {
			bool isWorking;
			var workingRange = scale.GetTimeRange(date, out isWorking);
			var range = isWorking ? workingRange : GetNextTimeRange(scale, date);
			double width = WorkTimeHelper.CalcRangeWidth(range, scaleUnit, showWorkTimeOnly, showWorkHoursOnly, ((TimeScaleBase)scale).Scheduler);
			while(width < minRangeWidth) {
				// Stepping from one tick before the current end makes GetNextTimeRange return the
				// range that follows the current one. This happens only while the width is still
				// below minRangeWidth. The cast requires a TimeScaleBase.
				var nextRange = GetNextTimeRange(scale, range.End.AddTicks(-1));
				range = new DateTimeRange(range.Start, nextRange.End);
				width = WorkTimeHelper.CalcRangeWidth(range, scaleUnit, showWorkTimeOnly, showWorkHoursOnly, ((TimeScaleBase)scale).Scheduler);
			}
			return range;
		}
		public static DateTimeRange GetTimeRange(this ITimeScale scale, DateTime date) {
			bool isWorking;
			return scale.GetTimeRange(date, out isWorking);
		}
		public static TimeSpan GetDuration(this ITimeScale scale) {
			// This is the length of the first range on the scale, which stands for every range
			// only on a uniform scale.
			return scale.GetTimeRange(DateTime.MinValue).Duration;
		}
		public static DateTimeRange GetPrevTimeRange(this ITimeScale scale, DateTime date) {
			return scale.GetPrevTimeRange(date, _ => true);
		}
		public static DateTimeRange GetPrevTimeRange(this ITimeScale scale, DateTime date, Func<DateTimeRange, bool> predicate) {
			bool isWorking;
			var currentRange = scale.GetTimeRange(date, out isWorking);
			// The MinValue checks stop before AddTicks(-1) could go below the smallest DateTime.
			// If the walk reaches MinValue, it returns that first range even when it is
			// non-working.
			if(currentRange.Start == DateTime.MinValue)
				return currentRange;
			currentRange = scale.GetTimeRange(currentRange.Start.AddTicks(-1), out isWorking);
			if(currentRange.Start == DateTime.MinValue)
				return currentRange;
			isWorking = isWorking && predicate(currentRange);
			var current = currentRange.Start.AddTicks(-1);
			while(!isWorking && current > DateTime.MinValue) {
				currentRange = scale.GetTimeRange(current, out isWorking);
				isWorking = isWorking && predicate(currentRange);
				if(currentRange.Start == DateTime.MinValue)
					break;
				current = currentRange.Start.AddTicks(-1);
			}
			return currentRange;
		}
		public static DateTimeRange GetNextTimeRange(this ITimeScale scale, DateTime date) {
			return scale.GetNextTimeRange(date, _ => true);
		}
		public static DateTimeRange GetNextTimeRange(this ITimeScale scale, DateTime date, Func<DateTimeRange, bool> predicate) {
			bool isWorking;
			var currentRange = scale.GetTimeRange(date, out isWorking);
			// Returns the first working range after the date's range that the predicate accepts.
			// If the date's range already ends at MaxValue, that range is returned as is.
			if(currentRange.End == DateTime.MaxValue)
				return currentRange;
			currentRange = scale.GetTimeRange(currentRange.End, out isWorking);
			isWorking = isWorking && predicate(currentRange);
			var current = currentRange.End;
			while(!isWorking && current < DateTime.MaxValue) {
				currentRange = scale.GetTimeRange(current, out isWorking);
				isWorking = isWorking && predicate(currentRange);
				current = currentRange.End;
			}
			return currentRange;
		}
		/// <summary>
		/// Returns the start of the date's range if it is working; otherwise it walks back to the
		/// nearest earlier working range and returns its start. If no working range is found, the
		/// result is MinValue.
		/// </summary>
		public static DateTime Floor(this ITimeScale scale, DateTime date) {
			bool isWorking = false;
			var result = DateTime.MinValue;
			var current = date;
			while(!isWorking && current > DateTime.MinValue) {
				var range = scale.GetTimeRange(current, out isWorking);
				result = range.Start;
				if(range.Start > DateTime.MinValue)
					current = range.Start.AddTicks(-1);
			}
			return result;
		}
		/// <summary>
		/// Returns the date unchanged when it is exactly the start of a working range. Otherwise it
		/// jumps from range end to range end until it lands on the start of a working range.
		/// </summary>
		public static DateTime Ceil(this ITimeScale scale, DateTime date) {
			bool isWorking = false;
			var current = date;
			while(!isWorking && current < DateTime.MaxValue) {
				var range = scale.GetTimeRange(current, out isWorking);
				if(isWorking && current == range.Start)
					return current;
				if(range.End <= DateTime.MaxValue)
					current = range.End;
			}
			return current;
		}
	}
}
