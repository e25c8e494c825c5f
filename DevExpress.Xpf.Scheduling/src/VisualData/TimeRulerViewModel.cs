/*
 * Builds the cells of a day view's time ruler. There is one cell per time-scale step across the
 * view's visible time of day, and each cell's start is converted from the view's time zone to the
 * ruler's. The ruler and the view are held through weak references and weak event handlers, so
 * this model doesn't keep them alive. Cells are rebuilt from the date of the first visible
 * interval whenever the scheduler's visible intervals or any ruler property change. Once the ruler
 * is collected, Calculate only clears the items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Utils;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimeRulerViewModel : NotifyPropertyChangedBase {
		IEnumerable<TimeRulerCellViewModel> items;
		TimeOfDayInterval interval;
		WeakReference view;
		WeakReference timeRuler;
		WeakEventHandler<TimeRulerViewModel, PropertyChangedEventArgs, PropertyChangedEventHandler> timerRulerPropertyChangedHandler;
		WeakEventHandler<TimeRulerViewModel, VisibleIntervalsChangedEventArgs, VisibleIntervalsChangedEventHandler> visibleIntervalsChangedHandler;
		DayViewBase View { get { return (DayViewBase)view.Target; } }
		public TimeRulerViewModel(TimeRuler timeRuler, DayViewBase view) {
			this.timeRuler = new WeakReference(timeRuler);
			this.view = new WeakReference(view);
			// With no visible interval, nothing is computed and neither handler is subscribed, so
			// Items stays null and this model never updates.
			if(View.InnerActualVisibleIntervals.Count == 0)
				return;
			Calculate(View.InnerActualVisibleIntervals[0].Start, View.ActualVisibleTime, View.TimeScale, TimeRuler.TimeZone);
			// Each weak handler takes the target, the method to forward to, and how to detach
			// itself from the source once the target is gone.
			timerRulerPropertyChangedHandler = new WeakEventHandler<TimeRulerViewModel, PropertyChangedEventArgs, PropertyChangedEventHandler>(this, (x, s, e) => x.OnTimeRulerPropertyChanged(s, e), wh => (o) => ((TimeRuler)o).PropertyChanged -= wh.Handler, wh => wh.OnEvent);
			visibleIntervalsChangedHandler = new WeakEventHandler<TimeRulerViewModel, VisibleIntervalsChangedEventArgs, VisibleIntervalsChangedEventHandler>(this, (x, s, e) => x.OnSchedulerVisibleIntervalsChanged(s, e), wh => (o) => ((SchedulerControl)o).VisibleIntervalsChanged -= wh.Handler, wh => wh.OnEvent);
			View.Scheduler.VisibleIntervalsChanged += visibleIntervalsChangedHandler.Handler;
			this.TimeRuler.PropertyChanged += timerRulerPropertyChangedHandler.Handler;
		}
		private void OnSchedulerVisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e) {
			if(View != null && TimeRuler != null && View.InnerActualVisibleIntervals != null && View.InnerActualVisibleIntervals.Count != 0) {
				Calculate(View.InnerActualVisibleIntervals[0].Start, View.ActualVisibleTime, View.TimeScale, TimeRuler.TimeZone);
			}
		}
		public IEnumerable<TimeRulerCellViewModel> Items {
			get { return items; }
			private set { SetProperty(ref items, value, "Items", null); }
		}
		public TimeOfDayInterval Interval {
			get { return interval; }
			private set { SetProperty(ref interval, value, "Interval", null); }
		}
		public TimeRuler TimeRuler { get { return (TimeRuler)timeRuler.Target; } }
		internal void Calculate(DateTime visibleStart, TimeSpanRange interval, TimeSpan timeScale, TimeZoneInfo timeZone) {
			if(TimeRuler == null) {
				Dispose();
				return;
			}
			// Items passes through null before the new list is set, so bindings see a reset and
			// then the fresh cells.
			Clear();
			Interval = interval.ToTimeOfDayInterval();
			var views = new List<TimeRulerCellViewModel>();
			DateTime date = visibleStart.Date;
			// Example: an interval of 8:00 to 10:00 with a 30-minute scale gives cells at 8:00,
			// 8:30, 9:00 and 9:30; the end itself is excluded. The scale must be positive for the
			// loop to end.
			for(TimeSpan t = interval.Start; t < interval.End; t += timeScale) {
				DateTime startDate = CalcActualDate(date, t, timeZone);
				TimeRulerCellViewModel timerRulerCell = new TimeRulerCellViewModel(this, startDate, timeScale);
				views.Add(timerRulerCell);
			}
			Items = views;
		}
		void Clear() {
			if(Items == null)
				return;
			Items = null;
		}
		DateTime CalcActualDate(DateTime baseDate, TimeSpan time, TimeZoneInfo timeZone) {
			// The time of day is added to the first visible date, then converted from the view's
			// zone to the ruler's zone.
			return TimeZoneEngineBase.ConvertTime(baseDate + time, View.TimeZone, timeZone);
		}
		void OnTimeRulerPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// The interval list is checked here, as in the visible-intervals handler.
			if(View != null && TimeRuler != null && View.InnerActualVisibleIntervals != null && View.InnerActualVisibleIntervals.Count != 0)
				Calculate(View.InnerActualVisibleIntervals[0].Start, View.ActualVisibleTime, View.TimeScale, TimeRuler.TimeZone);
		}
		void Dispose() {
			Clear();
			if(TimeRuler != null)
				TimeRuler.PropertyChanged -= OnTimeRulerPropertyChanged;
		}
	}
}
