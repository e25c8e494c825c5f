/*
 * Event data for the reminders dialog, whose default view model is built from the scheduler alone.
 */
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling {
	public class RemindersWindowShowingEventArgs : WindowShowingEventArgs<RemindersWindowViewModel> {
		public RemindersWindowShowingEventArgs(SchedulerControl scheduler) 
			: base(SchedulerControl.RemindersWindowShowingEvent, scheduler) { }
		/// <summary>
		/// Read from the scheduler on each access rather than captured at construction.
		/// </summary>
		public ObservableCollection<TriggeredReminder> TriggeredReminders {
			get { return Scheduler.TriggeredReminders; }
		}
		protected override Window CreateDefaultWindow() {
			// A RemindersWindowType set in OptionsWindows replaces the built-in window.
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.RemindersWindowType ?? typeof(Visual.RemindersWindow));
		}
		protected override RemindersWindowViewModel CreateDefaultViewModel() {
			return new RemindersWindowViewModel(Scheduler);
		}
	}
}
