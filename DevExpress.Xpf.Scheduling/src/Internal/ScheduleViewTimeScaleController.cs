/*
 * Holds the time scales chosen by ScheduleStrategy, along with the time per pixel and the visible
 * interval count. The shortest enabled visible scale serves as the main scale. Navigation and
 * interval enumeration step through that main scale's ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ScheduleViewTimeScaleController : ITimeScaleController {
		public TimelineView View { get; private set; }
		public TimeScaleCollection VisibleTimeScales { get; }  = new TimeScaleCollection();
		public ScheduleViewTimeScaleController(TimelineView view) {
			View = view;
		}
		public DateTimeRange GetNextTimeRange(DateTime start) {
			return GetMainTimeScale().GetNextTimeRange(start);
		}
		public DateTimeRange GetPrevTimeRange(DateTime start) {
			return GetMainTimeScale().GetPrevTimeRange(start);
		}
		public ITimeScale GetMainTimeScale() {
			return VisibleTimeScales.Where(x => x.IsEnabled).OrderBy(x => x.GetDuration()).FirstOrDefault();
		}
		public int IntervalCount { get; protected set; }
		public TimeSpan TimeSpanPerPixel { get; set; }
		public bool NeedToUpdateTimeSpanPerPixel { get; set; }
		/// <summary>
		/// The flag is consumed once. Example: a 10-hour viewport at 600 px gives 1 minute per
		/// pixel.
		/// </summary>
		public void UpdateTimeSpanPerPixelIfNeeded(double currentWidth) {
			if (NeedToUpdateTimeSpanPerPixel || TimeSpanPerPixel == TimeSpan.Zero) {
				NeedToUpdateTimeSpanPerPixel = false;
				TimeSpanPerPixel = View.ViewportInterval.Duration.MultiplyExact(1 / currentWidth);
			}
		}
		/// <summary>
		/// Returns true only when the count actually changed; with no main scale it returns false.
		/// </summary>
		public bool UpdateIntervalCount(DateTimeRange visibleInterval) {
			var newValue = GetMainTimeScale()?.GetIntervalCount(visibleInterval);
			if (newValue.HasValue && newValue.Value != IntervalCount) {
				IntervalCount = newValue.Value;
				return true;
			}
			return false;
		}
		public IEnumerable<ITimeScaleIntervalInfo> GetMainScaleIntervalInfos() {
			var mainScale = GetMainTimeScale();
			var result = new List<ITimeScaleIntervalInfo>();
			if (mainScale != null) {
				var start = View.VisibleInterval.IsEmpty 
					? View.Scheduler.Start : View.VisibleInterval.Start;
				// Starts from the range holding the tick before start, so the first added range is
				// the one following it. With a day scale and a midnight start, that first range is
				// the start day.
				var prevRange = mainScale.GetTimeRange(start > DateTime.MinValue ? start.AddTicks(-1) : DateTime.MinValue);
				while (prevRange.End < View.VisibleInterval.End) {
					prevRange = mainScale.GetNextTimeRange(prevRange.Start);
					result.Add(new TimeScaleIntervalInfoBase(prevRange));
				}
			}
			return result;
		}
		/// <summary>
		/// Steps the start through whole main-scale ranges, then extends over IntervalCount ranges.
		/// With count 3 on a day scale, moving +1 from Monday gives Tuesday through the end of
		/// Thursday.
		/// </summary>
		public DateTimeRange Move(int intervalCount, DateTime source) {
			if (intervalCount == 0)
				return View.VisibleInterval;
			var newStart = source;
			if (intervalCount > 0) {
				for (int i = 0; i < intervalCount; i++)
					newStart = GetNextTimeRange(newStart).Start;
			} else {
				for (int i = 0; i < -intervalCount; i++)
					newStart = GetPrevTimeRange(newStart).Start;
			}
			var newEnd = GetMainTimeScale().GetTimeRange(newStart);
			for (int i = 1; i < IntervalCount; i++)
				newEnd = GetNextTimeRange(newEnd.Start);
			return new DateTimeRange(newStart, newEnd.End);
		}
		public void SetVisibleScales(IList<ITimeScale> visibleScales) {
			// The list is replaced wholesale, and each item is cast with as to TimeScaleBase.
			VisibleTimeScales.Clear();
			foreach (var scale in visibleScales)
				VisibleTimeScales.Add(scale as TimeScaleBase);
		}
		public bool GetIsTimeScaleVisible(ITimeScale scale) {
			return scale != null && VisibleTimeScales.Contains(scale) && scale.ShowHeaders && scale.IsEnabled;
		}
		public DateTime Start {
			get {
				// Falls back to Scheduler.Start when the visible interval is empty or invalid.
				if (!View.VisibleInterval.IsEmpty && View.VisibleInterval.IsValid)
					return View.VisibleInterval.Start;
				return View.Scheduler.Start;
			}
		}
		public DateTime End {
			get { return View.VisibleInterval.End; }
		}
	}
}
