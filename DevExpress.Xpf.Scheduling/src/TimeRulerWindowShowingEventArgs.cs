/*
 * Event data for the dialog tied to a time ruler. It carries the ruler into a view model that also
 * receives the scheduler's actual time zone.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling {
	public class TimeRulerWindowShowingEventArgs : WindowShowingEventArgs<TimeRulerWindowViewModel> {
		readonly TimeRuler timeRuler;
		public TimeRulerWindowShowingEventArgs(SchedulerControl scheduler, TimeRuler timeRuler)
			: base(SchedulerControl.TimeRulerWindowShowingEvent, scheduler) {
			this.timeRuler = timeRuler;
		}
		public TimeRuler TimeRuler { get { return timeRuler; } }
		protected override Window CreateDefaultWindow() {
			// A TimeRulerWindowType set in OptionsWindows takes precedence over the built-in
			// window.
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.TimeRulerWindowType ?? typeof(Visual.TimeRulerWindow));
		}
		protected override TimeRulerWindowViewModel CreateDefaultViewModel() {
			// Scheduler.ActualTimeZone is read when the view model is created, not when the event
			// is constructed.
			return new TimeRulerWindowViewModel(TimeRuler, Scheduler.ActualTimeZone);
		}
	}
}
