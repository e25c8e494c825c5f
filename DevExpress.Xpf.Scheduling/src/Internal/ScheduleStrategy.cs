/*
 * Drives a timeline view in which a scrollable viewport sits inside a wider visible interval.
 * Zoom, scrolling, navigation, width changes and activation all funnel into
 * UpdateViewportInterval. That method derives a new visible interval, picks the visible time
 * scales through a RequestTimeScaleRulers event and refreshes the scale controller's interval
 * count. When any of these changed, it snaps Scheduler.Start to the base scale, rebuilds cells and
 * raises change notifications. The scale controller holds the time-per-pixel and interval count
 * used here. While the strategy writes Scheduler.Start itself, startLocker is held, so
 * OnStartChanged and AfterStartChanged ignore that write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ScheduleStrategy : TimelineViewStrategyBase {
		readonly ScheduleViewTimeScaleController scheduleScaleController;

		/// <summary>
		/// Zoom and Initial make the controller recompute time per pixel. Navigation keeps the
		/// visible duration and anchors it at Scheduler.Start. Initial also forces an update when
		/// the viewport is unchanged.
		/// </summary>
		internal enum ViewportUpdateAction { Zoom, Navigation, Initial, Scroll, SizeChanged }
		Locker startLocker = new Locker();
		public override IViewVisualData CreateVisualData() {
			return new ScheduleViewVisualData(View);
		}
		public override ITimeScaleController ScaleController {
			get { return scheduleScaleController; }
		}
		public ScheduleStrategy(TimelineView view) 
			: base(view) {
			// CreateScheduleScaleController is virtual and called here, so an override runs before
			// any derived constructor body.
			scheduleScaleController = CreateScheduleScaleController(view);
		}
		public virtual ScheduleViewTimeScaleController CreateScheduleScaleController(TimelineView view) {
			return new ScheduleViewTimeScaleController(view);
		}
		internal TimeSpan TimeSpanPerPixel {
			get { return scheduleScaleController.TimeSpanPerPixel; }
		}
		internal ScheduleViewVisualData ScheduleVisualData {
			get { return View.VisualData as ScheduleViewVisualData; }
		}
		public override void MakeAppointmentVisible(AppointmentItem appointment) {
			if (View.ViewportInterval.Contains(appointment.Interval))
				return;
			// A viewport longer than the appointment is scrolled so that it starts at the
			// appointment. Otherwise the view zooms to the appointment interval, passed through
			// Modify with the sign pattern ZoomOut uses.
			if (View.ViewportInterval.Duration > appointment.Interval.Duration)
				UpdateViewportInterval(new DateTimeRange(appointment.Start, View.ViewportInterval.Duration), ViewportUpdateAction.Scroll);
			else
				UpdateViewportInterval(appointment.Interval.Modify(-0.25, 0.25), ViewportUpdateAction.Zoom);
		}
		/// <summary>
		/// Chains IntervalCount consecutive base-scale ranges, each starting where the previous one
		/// ended. Nothing is added when there is no base scale.
		/// </summary>
		public override void CalculateVisibleIntervals(DateTime start, TimeIntervalCollection result) {
			var timeScale = View.GetBaseTimeScale();
			if (timeScale != null) {
				var currentStart = start;
				for (int i = 0; i < ScaleController.IntervalCount; i++) {
					var range = timeScale.GetTimeRange(currentStart);
					result.Add(new TimeInterval(range.Start, range.End));
					currentStart = range.End;
				}
			}
		}
		/// <summary>
		/// Keeps the viewport inside [start, start + visible duration]. Example: visible duration
		/// 10 days, viewport days 20–22, start day 5: the first check fails, 22 &gt; 15, so the
		/// viewport becomes days 13–15.
		/// </summary>
		public override void OnStartChanged(DateTime start) {
			if (startLocker.IsLocked)
				return;
			var newViewportInterval = View.ViewportInterval;
			if (View.ViewportInterval.Start < start)
				newViewportInterval = new DateTimeRange(start, View.ViewportInterval.Duration);
			// This test uses the original viewport end, not the range possibly set just above.
			if (View.ViewportInterval.End > start.Add(View.VisibleInterval.Duration)) {
				var newValue = start.Add(View.VisibleInterval.Duration);
				newViewportInterval = new DateTimeRange(newValue.Subtract(View.ViewportInterval.Duration), View.ViewportInterval.Duration);
			}
			if (View.ViewportInterval != newViewportInterval)
				UpdateViewportInterval(newViewportInterval, ViewportUpdateAction.Navigation);
		}
		public override void AfterStartChanged(Action defaultAction) {
			// Skipped while the strategy itself is assigning Scheduler.Start.
			if (!startLocker.IsLocked && defaultAction != null)
				defaultAction();
		}
		public override void OnIsActiveChanged() {
			// Initial forces the full update even if the computed viewport equals the current one.
			UpdateViewportInterval(CalculateInitialViewport(), ViewportUpdateAction.Initial);
		}
		public override void NavigateCore(DateTime newStart, bool forward) {
			// With a limit interval, the helper coerces the new start, shifting by IntervalCount
			// with the sign of the direction.
			View.Scheduler.Start = View.HasLimitInterval ? LimitIntervalHelper.CoerceScheduleStartOnShift(View, newStart, forward ? ScaleController.IntervalCount : -ScaleController.IntervalCount) : newStart;
		}
		public override bool CanZoomIn() {
			// Allowed while the viewport spans more than twice the shortest scale. With a 1-hour
			// shortest scale, a 3-hour viewport can zoom in and a 2-hour one cannot.
			return View.ViewportInterval.Duration.Divide(View.TimeScales.MinBy(x => x.GetDuration()).GetDuration()) > 2;
		}
		public override bool CanZoomOut() {
			// Allowed while the viewport is shorter than twice the longest scale's duration.
			return View.ViewportInterval.Duration.Divide(View.TimeScales.MaxBy(x => x.GetDuration()).GetDuration()) < 2;
		}
		public override void ZoomIn() {
			if (!CanZoomIn())
				return;
			// Refreshes the pointer position the hit-info builder records, so the zoom is anchored
			// at the pointer.
			View.Scheduler.MouseHandler.RecalculateCurrentHitInfos();
			var hitPointNormalized = (View.HitInfoBuilder as ScheduleViewHitInfoBuilder).LastHitPointRelativeToViewControlNormalized;
			// The two Modify arguments always total 0.2 in magnitude and are split by pointer X.
			// Example: X = 0.25 gives 0.05 and -0.15, so the end edge moves more than the start.
			UpdateViewportInterval(View.ViewportInterval.Modify(0.1 * hitPointNormalized.X * 2, -0.1 * (1 - hitPointNormalized.X) * 2), ViewportUpdateAction.Zoom);
		}
		public override void ZoomOut() {
			if (!CanZoomOut())
				return;
			View.Scheduler.MouseHandler.RecalculateCurrentHitInfos();
			var hitPointNormalized = (View.HitInfoBuilder as ScheduleViewHitInfoBuilder).LastHitPointRelativeToViewControlNormalized;
			var newInterval = View.ViewportInterval.Modify(-0.1 * hitPointNormalized.X * 2, 0.1 * (1 - hitPointNormalized.X) * 2);
			// Unlike ZoomIn, the widened range is coerced into the limit interval.
			UpdateViewportInterval(LimitIntervalHelper.CoerceRangeByLimitIntervalIfNeeded(View, newInterval, false), ViewportUpdateAction.Zoom);
		}
		public override DateTimeRange CreateDefaultSelectedInterval() {
			return DateTimeRange.Empty;
		}
		public override void OnTimeScalesCollectionChanged() {
			var timeScalesVisibilityChanged = UpdateTimeScalesVisibility(TimeSpanPerPixel, View.ViewportInterval, View.VisibleInterval);
			// UpdateIntervalCount sits left of the || so it runs even when scale visibility
			// already changed.
			if (scheduleScaleController.UpdateIntervalCount(View.VisibleInterval) || timeScalesVisibilityChanged)
				UpdateVisibleIntervals();
		}
		internal void OnViewWidthChanged(double width) {
			// A zero time per pixel means no width has been measured yet.
			if (TimeSpanPerPixel == TimeSpan.Zero)
				return;
			// Duration the viewport would need to keep the current time per pixel at the new
			// width.
			var duration = TimeSpanPerPixel.MultiplyExact(width);
			if (!TimeSpansAreClose(View.ViewportInterval.Duration, duration, TimeSpan.FromMilliseconds(10))) {
				var newViewportInterval = new DateTimeRange(View.ViewportInterval.Start, duration);
				var coercedViewportInterval = LimitIntervalHelper.CoerceRangeByLimitIntervalIfNeeded(View.TimelineView, newViewportInterval, false);
				// If the limit interval prevents the resize, the viewport stays and time per pixel
				// is rescaled instead. Example: 1 min/px at 600 px asks for 10 h; with the range
				// capped at the current 8 h, the scale becomes 8 h / 600 = 48 s per pixel.
				if (TimeSpansAreClose(View.ViewportInterval.Duration, coercedViewportInterval.Duration, TimeSpan.FromMilliseconds(10))) {
					scheduleScaleController.TimeSpanPerPixel = View.ViewportInterval.Duration.MultiplyExact(1 / width);
					UpdateTimeScalesVisibility(TimeSpanPerPixel, View.ViewportInterval, View.VisibleInterval);
					if (scheduleScaleController.UpdateIntervalCount(View.VisibleInterval))
						UpdateVisibleIntervals();
				}
				else {
					UpdateViewportInterval(coercedViewportInterval, ViewportUpdateAction.SizeChanged);
				}
			}
		}
		/// <summary>
		/// True when the absolute difference is strictly below e. Equal spans count as close for
		/// any positive e.
		/// </summary>
		bool TimeSpansAreClose(TimeSpan a, TimeSpan b, TimeSpan e) {
			if ((a == b) || (a > b))
				return (a - b < e);
			return (b - a < e);
		}
		internal void UpdateViewportInterval(DateTimeRange newViewportInterval, ViewportUpdateAction updateType) {
			// Repeated requests for the current viewport are ignored, except the initial one.
			if (newViewportInterval == View.ViewportInterval && updateType != ViewportUpdateAction.Initial)
				return;
			scheduleScaleController.NeedToUpdateTimeSpanPerPixel = updateType == ViewportUpdateAction.Zoom || updateType == ViewportUpdateAction.Initial;
			var newVisibleInterval = updateType == ViewportUpdateAction.Navigation ? new DateTimeRange(View.Scheduler.Start, View.VisibleInterval.Duration) : CalculateVisibleInterval(newViewportInterval);
			// Scale visibility is recomputed only for Zoom and Initial, using time per pixel
			// projected from the old and new viewport durations.
			var timeScalesVisibilityChanged = scheduleScaleController.NeedToUpdateTimeSpanPerPixel && UpdateTimeScalesVisibility(CalculateNextTimeSpanPerPixel(View.ViewportInterval, newViewportInterval), newViewportInterval, newVisibleInterval);
			// Runs after the scales may have changed, so the count uses the new main scale.
			var intervalCountChanged = scheduleScaleController.UpdateIntervalCount(newVisibleInterval);
			if (newVisibleInterval != View.VisibleInterval || timeScalesVisibilityChanged || intervalCountChanged) {
				// The new start is floored to a base-scale boundary.
				var newStart = View.GetBaseTimeScale().Floor(newVisibleInterval.Start);
				// Locked so that OnStartChanged does not treat this write as navigation.
				startLocker.DoLockedAction(() => View.Scheduler.Start = newStart);
				View.UpdateVisibleIntervals(newStart);
				ScheduleVisualData.CreateCells(SchedulerChangeActions.RaiseVisibleIntervalsChanged);
				ScheduleVisualData.UpdateCellSelection(SchedulerChangeActions.UpdateCellSelection);
				ScheduleVisualData.UpdateButtons(SchedulerChangeActions.UpdateNavigationButtons);
				View.Scheduler.RaiseVisibleIntervalsChanged();
				View.Scheduler.RaiseAppointmentsUpdated();
			}
			// Assigned last because CalculateNextTimeSpanPerPixel above still needs the old
			// viewport.
			View.ViewportInterval = newViewportInterval;
			ScheduleVisualData?.UpdateScrollInfo();
		}
		void UpdateVisibleIntervals() {
			// Rebuilds the intervals from the controller's start and queues the change.
			View.UpdateVisibleIntervals(scheduleScaleController.Start);
			View.QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
		}
		DateTimeRange CalculateInitialViewport() {
			// With no visible interval, the initial viewport is built from Scheduler.Start if set,
			// or spans one day either side of now. Otherwise it is derived from the current
			// visible interval.
			if (View.VisibleInterval.IsEmpty) {
				if (View.Scheduler.Start != DateTime.MinValue)
					return new DateTimeRange(View.Scheduler.Start, TimeSpan.FromDays(4)).Modify(0.25, -0.25);
				return new DateTimeRange(DateTime.Now.Subtract(TimeSpan.FromDays(1)), DateTime.Now.Add(TimeSpan.FromDays(1)));
			}
			return View.VisibleInterval.Modify(0.25, -0.25);
		}
		/// <summary>
		/// The visible interval is rebuilt only when the viewport exceeds 99% of it or shrinks
		/// below 20% (if non-zero). A rebuilt interval has twice the viewport's duration and starts
		/// half a viewport earlier, clamped at DateTime.MinValue. Example: a 5-day viewport from
		/// day 10 inside a 5-day visible interval gives days 7.5–17.5.
		/// </summary>
		DateTimeRange CalculateVisibleInterval(DateTimeRange viewportInterval) {
			var newVisibleInterval = View.VisibleInterval;
			var duration = viewportInterval.Duration;
			if (View.VisibleInterval.Duration == TimeSpan.Zero) {
				newVisibleInterval = new DateTimeRange(View.Scheduler.Start, duration.MultiplyExact(2));
			}
			else if (duration > View.VisibleInterval.Duration.MultiplyExact(0.99) || (duration != TimeSpan.Zero && duration < View.VisibleInterval.Duration.MultiplyExact(0.2))) {
				var start = viewportInterval.Start > DateTime.MinValue.Add(duration.MultiplyExact(0.5))
					? viewportInterval.Start.Subtract(duration.MultiplyExact(0.5))
					: DateTime.MinValue;
				var end = DateTime.MaxValue;
				// Near DateTime.MaxValue the range is pinned so that it ends exactly there.
				if ((end.Subtract(duration.MultiplyExact(2))) < start) {
					end = DateTime.MaxValue;
					start = end.Subtract(duration.MultiplyExact(2));
				}
				newVisibleInterval = new DateTimeRange(start, duration.MultiplyExact(2));
			}
			// These shifts guarantee that the visible interval covers the viewport before limit
			// coercion.
			if (newVisibleInterval.Start > viewportInterval.Start)
				newVisibleInterval = newVisibleInterval.ShiftBackward(newVisibleInterval.Start - viewportInterval.Start);
			if (newVisibleInterval.End < viewportInterval.End)
				newVisibleInterval = newVisibleInterval.ShiftForward(viewportInterval.End - newVisibleInterval.End);
			newVisibleInterval = LimitIntervalHelper.CoerceRangeByLimitIntervalIfNeeded(View, newVisibleInterval, true);
			return newVisibleInterval;
		}
		/// <summary>
		/// Scales time per pixel by the ratio of the new and old durations: 1 min/px with a
		/// viewport going from 10 h to 5 h gives 30 s/px. The value is unchanged without visual
		/// data or with an empty range.
		/// </summary>
		TimeSpan CalculateNextTimeSpanPerPixel(DateTimeRange oldViewport, DateTimeRange newViewport) {
			var newValue = TimeSpanPerPixel;
			if (ScheduleVisualData != null && !oldViewport.IsEmpty && !newViewport.IsEmpty)
				newValue = TimeSpanPerPixel.MultiplyExact(newViewport.Duration.Divide(oldViewport.Duration));
			return newValue;
		}
		bool UpdateTimeScalesVisibility(TimeSpan timeSpanPerPixel, DateTimeRange viewportInterval, DateTimeRange visibleInterval) {
			if (visibleInterval.IsEmpty && viewportInterval.IsEmpty)
				return false;
			var oldMain = View.GetBaseTimeScale();
			// Handlers of the event may edit args.VisibleTimeScales. The controller adopts that
			// edited list, and the result reports whether the base scale changed.
			var args = new RequestTimeScaleRulersEventArgs(GetVisibleTimeScales(timeSpanPerPixel, viewportInterval, visibleInterval, View.TimeScales, 50),
				View.TimeScales.Cast<ITimeScale>().ToList(), timeSpanPerPixel);
			View.RaiseRequestTimeScaleRulers(args);
			scheduleScaleController.SetVisibleScales(args.VisibleTimeScales);
			return oldMain != View.GetBaseTimeScale();
		}
		/// <summary>
		/// Takes enabled scales from shortest to longest, keeping up to two whose header items
		/// exceed minHeaderItemWidth pixels. Example: at 1 min/px, an hour is 60 px and kept, while
		/// 30 minutes is 30 px and rejected. With unknown time per pixel, a scale qualifies if the
		/// viewport, or the visible interval when the viewport is empty, holds fewer than 25 of its
		/// items.
		/// </summary>
		protected virtual IList<ITimeScale> GetVisibleTimeScales(TimeSpan timeSpanPerPixel, DateTimeRange viewportInterval, DateTimeRange visibleInterval, IEnumerable<ITimeScale> scalesSource, double minHeaderItemWidth = 50) {
			var allScales = scalesSource.Cast<ITimeScale>().Where(x => x.IsEnabled).OrderBy(x => x.GetDuration()).ToList();
			if (allScales.Count == 0)
				return new List<ITimeScale>();
			var result = allScales.Where(x => {
				if (timeSpanPerPixel == TimeSpan.Zero)
					return (viewportInterval.IsEmpty ? visibleInterval : viewportInterval).Duration.Divide(x.GetDuration()) < 25;
				return x.GetDuration().Divide(timeSpanPerPixel) > minHeaderItemWidth;
			}).Take(2).ToList();
			if (result.Count > 0)
				return result;
			// Fallbacks: with unknown time per pixel, the longest scale if the span exceeds it and
			// the shortest otherwise; with known time per pixel, the longest.
			if (timeSpanPerPixel == TimeSpan.Zero) {
				return (viewportInterval.IsEmpty ? visibleInterval : viewportInterval).Duration > allScales[allScales.Count - 1].GetDuration()
					? new List<ITimeScale>() { allScales[allScales.Count - 1] }
					: new List<ITimeScale>() { allScales[0] };
			}
			return new List<ITimeScale>() { allScales[allScales.Count - 1] };
		}
	}
}
