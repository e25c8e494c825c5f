/*
 * Event data for the go-to-date dialog. It carries the starting date into a new view model that is
 * built together with the scheduler.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling {
	public class GotoDateWindowShowingEventArgs : WindowShowingEventArgs<GotoDateWindowViewModel> {
		readonly DateTime date;
		public GotoDateWindowShowingEventArgs(SchedulerControl scheduler, DateTime date) : base(SchedulerControl.GotoDateWindowShowingEvent, scheduler) {
			this.date = date;
		}
		public DateTime Date { get { return date; } }
		protected override Window CreateDefaultWindow() {
			// Uses GotoDateWindowType from OptionsWindows when it is set, and the built-in window
			// otherwise.
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(this.OptionsWindows.GotoDateWindowType ?? typeof(Visual.GotoDateWindow));
		}
		protected override GotoDateWindowViewModel CreateDefaultViewModel() {
			// Reads the stored date field, which is the same value Date returns.
			return new GotoDateWindowViewModel(Scheduler, date);
		}
	}
}
