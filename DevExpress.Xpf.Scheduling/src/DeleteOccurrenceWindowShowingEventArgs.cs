/*
 * Event data for the two dialogs shown for an occurrence of a recurring appointment: one for
 * deleting and one for editing. Each picks a window type from OptionsWindows, falls back to a
 * built-in window, and builds its view model from the scheduler and the appointment.
 */
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling {
	public class DeleteOccurrenceWindowShowingEventArgs : AppointmentWindowShowingBaseEventArgs<DeleteOccurrenceWindowViewModel> {
		public DeleteOccurrenceWindowShowingEventArgs(SchedulerControl scheduler, AppointmentItem appointment)
			: base(SchedulerControl.DeleteOccurrenceWindowShowingEvent, scheduler, appointment) { }
		protected override Window CreateDefaultWindow() {
			// A configured type must derive from Window, or the cast throws.
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.DeleteOccurrenceWindowType ?? typeof(Visual.DeleteOccurrenceWindow));
		}
		protected override DeleteOccurrenceWindowViewModel CreateDefaultViewModel() {
			// Unlike the appointment editing dialog, this view model receives the scheduler along
			// with the appointment.
			return new DeleteOccurrenceWindowViewModel(Scheduler, Appointment);
		}
	}
	public class EditOccurrenceWindowShowingEventArgs : AppointmentWindowShowingBaseEventArgs<EditOccurrenceWindowViewModel> {
		public EditOccurrenceWindowShowingEventArgs(SchedulerControl scheduler, AppointmentItem appointment)
			: base(SchedulerControl.EditOccurrenceWindowShowingEvent, scheduler, appointment) { }
		protected override Window CreateDefaultWindow() {
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.EditOccurrenceWindowType ?? typeof(Visual.EditOccurrenceWindow));
		}
		protected override EditOccurrenceWindowViewModel CreateDefaultViewModel() {
			// Built the same way as the delete view model, from the scheduler and the appointment.
			return new EditOccurrenceWindowViewModel(Scheduler, Appointment);
		}
	}
}
