/*
 * Defines the strategy contract for TimelineView and implements it on top of a
 * TimeScaleController. Change notifications from the view funnel into UpdateScaleController. When
 * the view is active, it recomputes the scales from the scheduler's Start and the view's
 * IntervalCount, and can then refresh the view's visible intervals. Full visible-interval updates
 * also queue VisibleIntervalsChanged on the view. Zooming moves each enabled scale to its
 * neighbour in the controller's ActualScales. Changes to scale enablement and to headers are
 * merged into a single dispatcher callback.
 */
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Scheduling {
	abstract class TimelineViewStrategyBase {
		public TimelineViewStrategyBase(TimelineView view) {
			View = view;
		}
		protected TimelineView View { get; private set; }
		public abstract ITimeScaleController ScaleController { get; }
		public abstract bool CanZoomIn();
		public abstract bool CanZoomOut();
		public abstract void ZoomIn();
		public abstract void ZoomOut();
		public abstract DateTimeRange CreateDefaultSelectedInterval();
		public abstract void OnTimeScalesCollectionChanged();
		public abstract void OnStartChanged(DateTime start);
		public abstract void OnIsActiveChanged();
		public abstract void NavigateCore(DateTime newStart, bool forward);
		public abstract void MakeAppointmentVisible(AppointmentItem appointment);
		public abstract void CalculateVisibleIntervals(DateTime start, TimeIntervalCollection result);
		public abstract IViewVisualData CreateVisualData();
		/// <summary>
		/// The default runs the action right away; overrides may run it later or not at all.
		/// </summary>
		public virtual void AfterStartChanged(Action defaultAction) {
			if(defaultAction != null)
				defaultAction();
		}
		public virtual void OnIntervalCountChanged() {
		}
		public virtual void OnWorkDaysChanged() {
		}
		public virtual void OnWorkTimeChanged() {
		}
		public virtual void OnScaleIsEnabledChanged() {
		}
		public virtual void OnScaleShowHeadersChanged() {
		}
	}
	class TimelineStrategy : TimelineViewStrategyBase {
		readonly TimeScaleController timelineScaleController;
		/// <summary>
		/// This is non-null while a deferred update is queued, and it blocks further queuing until
		/// that update runs.
		/// </summary>
		DispatcherOperation updateScaleControllerOperation;
		public TimelineStrategy(TimelineView view) : base(view) {
			timelineScaleController = CreateTimelineScaleController(view);
		}
		/// <summary>
		/// This is called from the constructor, so an override runs before any derived constructor
		/// body. The scales are read lazily from view.TimeScales, and CreateDefaultScales supplies
		/// the fallback.
		/// </summary>
		public virtual TimeScaleController CreateTimelineScaleController(TimelineView view) {
			return new TimeScaleController(() => view.TimeScales, () => TimeScaleCollection.CreateDefaultScales());
		}
		public override ITimeScaleController ScaleController { get { return timelineScaleController; } }
		public override IViewVisualData CreateVisualData() {
			return new TimelineViewVisualData(View);
		}
		public override void MakeAppointmentVisible(AppointmentItem appointment) {
			// Start changes only when the appointment does not intersect the visible interval as
			// judged by IntersectsWithExcludingBoundsEx; the scheduler then starts at the
			// appointment's start.
			if(!View.InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.ToTimeInterval()))
				View.Scheduler.Start = appointment.Start;
		}
		public override void CalculateVisibleIntervals(DateTime start, TimeIntervalCollection result) {
			// The intervals are taken from the controller's main scale, so the controller must be
			// updated before this is called.
			foreach(var item in ScaleController.GetMainScaleIntervalInfos())
				result.Add(new TimeInterval(item.Interval.Start, item.Interval.End));
		}
		public override void OnScaleIsEnabledChanged() {
			BeginUpdateScaleController();
		}
		public override void OnScaleShowHeadersChanged() {
			BeginUpdateScaleController();
		}
		public override void OnStartChanged(DateTime start) {
			UpdateScaleController(false, false);
			// The controller's Start, which can differ from the requested start, is written back
			// to the scheduler inside StartChangedLocker.DoLockedAction.
			View.Scheduler.StartChangedLocker.DoLockedAction(() => View.Scheduler.Start = ScaleController.Start);
		}
		public override void OnIsActiveChanged() {
			UpdateVisibleIntervals();
		}
		public override void OnIntervalCountChanged() {
			UpdateVisibleIntervals();
		}
		public override void OnWorkDaysChanged() {
			UpdateScaleController(false, updateVisibleIntervals: true);
		}
		public override void OnWorkTimeChanged() {
			UpdateScaleController(false, updateVisibleIntervals: true);
		}
		public override void NavigateCore(DateTime newStart, bool forward) {
			// With a limit interval, the new start is coerced by a shift of IntervalCount forward
			// or of negative IntervalCount backward.
			View.Scheduler.Start = !View.HasLimitInterval ?  newStart : LimitIntervalHelper.CoerceTimelineStartOnShift(View, newStart, forward ? View.IntervalCount : -View.IntervalCount);
		}
		public override bool CanZoomIn() {
			IList<ITimeScale> scales = timelineScaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = timelineScaleController.ActualScales.ToList();
			return CanZoomInCore(scales, actualScales);
		}
		public override bool CanZoomOut() {
			IList<ITimeScale> scales = timelineScaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = timelineScaleController.ActualScales.ToList();
			return CanZoomOutCore(scales, actualScales);
		}
		/// <summary>
		/// Each enabled scale is disabled, and the next scale in ActualScales is enabled with the
		/// same ShowHeaders.
		/// </summary>
		public override void ZoomIn() {
			IList<ITimeScale> scales = timelineScaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = timelineScaleController.ActualScales.ToList();
			if(!CanZoomInCore(scales, actualScales)) return;
			int count = scales.Count;
			// The loop runs from the last scale backwards. With A and B enabled, B moves to C and
			// then A moves to B, leaving B and C enabled. A forward order would disable B again
			// and leave only C.
			for(int i = count - 1; i >= 0; i--) {
				int index = actualScales.IndexOf((TimeScaleBase)scales[i]);
				TimeScaleBase source = actualScales[index];
				source.IsEnabled = false;
				TimeScaleBase target = actualScales[index + 1];
				target.ShowHeaders = source.ShowHeaders;
				target.IsEnabled = true;
			}
		}
		public override void ZoomOut() {
			IList<ITimeScale> scales = timelineScaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = timelineScaleController.ActualScales.ToList();
			if(!CanZoomOutCore(scales, actualScales)) return;
			int count = scales.Count;
			// This mirrors ZoomIn toward earlier scales, so it runs forwards. With B and C
			// enabled, B moves to A and then C moves to B, leaving A and B enabled.
			for(int i = 0; i < count; i++) {
				int index = actualScales.IndexOf((TimeScaleBase)scales[i]);
				TimeScaleBase source = actualScales[index];
				source.IsEnabled = false;
				TimeScaleBase target = actualScales[index - 1];
				target.ShowHeaders = source.ShowHeaders;
				target.IsEnabled = true;
			}
		}
		public override DateTimeRange CreateDefaultSelectedInterval() {
			TimeScaleInfo scale = timelineScaleController.MainScaleInfo;
			if(scale == null) return DateTimeRange.Empty;
			// First() needs the main scale to have at least one interval info.
			TimeScaleIntervalInfo item = scale.IntervalInfos.First();
			return new DateTimeRange(item.Start, item.End);
		}
		public override void OnTimeScalesCollectionChanged() {
			UpdateVisibleIntervals();
		}
		bool CanZoomInCore(IList<ITimeScale> availableScales, IList<TimeScaleBase> actualScales) {
			// Zooming in needs the last enabled scale to be in ActualScales and not to be its
			// final entry. The available list must not be empty.
			int index = actualScales.IndexOf((TimeScaleBase)availableScales[availableScales.Count - 1]);
			if(index < 0) return false;
			return index < (actualScales.Count - 1);
		}
		bool CanZoomOutCore(IList<ITimeScale> availableScales, IList<TimeScaleBase> actualScales) {
			// Zooming out needs the first enabled scale to sit after index 0; a result of -1 for a
			// scale that is not found also gives false.
			int index = actualScales.IndexOf((TimeScaleBase)availableScales[0]);
			return index > 0;
		}
		void BeginUpdateScaleController() {
			if(updateScaleControllerOperation != null) return;
			updateScaleControllerOperation = View.Dispatcher.BeginInvoke((Action)(() => {
				// The forced update runs first, and the field is cleared afterwards so that later
				// changes can queue a new update.
				UpdateVisibleIntervals(true);
				updateScaleControllerOperation = null;
			}));
		}
		void UpdateVisibleIntervals(bool force = false) {
			UpdateScaleController(force, true);
			View.QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
		}
		void UpdateScaleController(bool force, bool updateVisibleIntervals = true) {
			// Inactive views skip the update; OnIsActiveChanged triggers it again once the view
			// becomes active.
			if(!View.IsActive) return;
			DateTime start = View.Scheduler.Start;
			timelineScaleController.Update(start, View.IntervalCount, force);
			if(updateVisibleIntervals)
				View.UpdateVisibleIntervals(start);
		}
	}
}
