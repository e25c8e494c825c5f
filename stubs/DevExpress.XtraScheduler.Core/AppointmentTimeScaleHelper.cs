// Stand-in for the scheduler's scale snapping and time ruler formats (DevExpress.XtraScheduler.Drawing, outside code
// that no registry serves), written from 014's callers: an interval widened to whole cells of a fixed-interval scale;
// the hour, minute and AM/PM parts of the current culture's short time pattern.
using System;
using System.Globalization;

namespace DevExpress.XtraScheduler.Drawing {
	public static class AppointmentTimeScaleHelper {
		/// <summary>The start moved back and the end moved on to the nearest cell bounds, cells counted from midnight.</summary>
		public static TimeInterval SnapToScale(TimeInterval interval, TimeScale scale) {
			TimeScaleFixedInterval fixedScale = scale as TimeScaleFixedInterval;
			if(fixedScale == null || fixedScale.Value <= TimeSpan.Zero) return interval.Clone();
			long cell = fixedScale.Value.Ticks;
			DateTime start = interval.Start.Date.AddTicks(interval.Start.TimeOfDay.Ticks / cell * cell);
			long endTicks = interval.End.TimeOfDay.Ticks;
			DateTime end = interval.End.Date.AddTicks((endTicks + cell - 1) / cell * cell);
			return new TimeInterval(start, end < start ? start : end);
		}
	}

	public class TimeFormatInfo {
		public string HourOnlyFormat { get; private set; } = "%H";
		public string MinutesOnlyFormat { get { return "mm"; } }
		public string TimeDesignatorOnlyFormat { get { return "tt"; } }
		/// <summary>Takes the hour part (12 or 24 hour, one or two digits) from the current culture's short time pattern.</summary>
		public void Initialize() {
			string pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			HourOnlyFormat = pattern.Contains("HH") ? "HH" : pattern.Contains("H") ? "%H" : pattern.Contains("hh") ? "hh" : "%h";
		}
	}
}
