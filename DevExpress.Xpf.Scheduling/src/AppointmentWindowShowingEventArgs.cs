/*
 * Event data for the dialogs tied to one appointment: the editing window and its recurrence
 * window. Each class supplies a default window type, taken from OptionsWindows or a built-in
 * fallback and created by reflection, plus a default view model. The shared WindowShowingEventArgs
 * base wires the two together. The recurrence dialog can reuse the editing dialog's view model, so
 * both edit the same data.
 */
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public abstract class AppointmentWindowShowingBaseEventArgs<T> : WindowShowingEventArgs<T> where T : Mvvm.BindableBase {
		readonly AppointmentItem appointment;
		protected AppointmentWindowShowingBaseEventArgs(RoutedEvent routedEvent, SchedulerControl scheduler, AppointmentItem appointment) : base(routedEvent, scheduler) {
			this.appointment = appointment;
		}
		public AppointmentItem Appointment { get { return appointment; } }
	}
	public class AppointmentWindowShowingEventArgs : AppointmentWindowShowingBaseEventArgs<AppointmentWindowViewModel> {
		public AppointmentWindowShowingEventArgs(SchedulerControl scheduler, AppointmentItem appointment) 
			: base(SchedulerControl.AppointmentWindowShowingEvent, scheduler, appointment) { }
		protected override Window CreateDefaultWindow() {
			// A custom type from OptionsWindows wins over the built-in window. The cast throws if
			// that type is not a Window.
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.AppointmentWindowType ?? typeof(Visual.AppointmentWindow));
		}
		protected override AppointmentWindowViewModel CreateDefaultViewModel() {
			return WindowsBehavior.CreateAppointmentWindowViewModel(Appointment);
		}
	}
	public class RecurrenceWindowShowingEventArgs : AppointmentWindowShowingBaseEventArgs<VisualData.RecurrenceWindowViewModel> {
		readonly Window appointmentWindow;
		/// <summary>
		/// Set only by the internal constructor. When present, it is reused instead of building or
		/// looking up a view model.
		/// </summary>
		readonly AppointmentWindowViewModel ownerVM;
		public RecurrenceWindowShowingEventArgs(SchedulerControl scheduler, AppointmentItem appointment, Window appointmentWindow)
			: base(SchedulerControl.RecurrenceWindowShowingEvent, scheduler, appointment) {
			this.appointmentWindow = appointmentWindow;
		}
		internal RecurrenceWindowShowingEventArgs(SchedulerControl scheduler, AppointmentItem appointment, Window appointmentWindow, AppointmentWindowViewModel ownerVM)
			: base(SchedulerControl.RecurrenceWindowShowingEvent, scheduler, appointment) {
			this.appointmentWindow = appointmentWindow;
			this.ownerVM = ownerVM;
		}
		/// <summary>
		/// The recurrence dialog is owned by the appointment window when one was given, and
		/// otherwise by the scheduler's window.
		/// </summary>
		internal override Window WindowOwner { get { return appointmentWindow != null ? appointmentWindow : base.WindowOwner; } }
		protected override Window CreateDefaultWindow() {
			return (Window)XtraScheduler.Utils.ReflectionUtils.CreateInstance(OptionsWindows.RecurrenceWindowType ?? typeof(Visual.RecurrenceWindow));
		}
		protected override VisualData.RecurrenceWindowViewModel CreateDefaultViewModel() {
			// Order of preference: the owner view model first, then a fresh one when there is no
			// appointment window, then the appointment window's DataContext. That DataContext must
			// be an AppointmentWindowViewModel, or the cast throws.
			AppointmentWindowViewModel viewModel = ownerVM ??
				(appointmentWindow == null
				? WindowsBehavior.CreateAppointmentWindowViewModel(Appointment)
				: (AppointmentWindowViewModel)appointmentWindow.DataContext);
			// The last argument tells the new view model whether it was handed an owner view
			// model.
			return new VisualData.RecurrenceWindowViewModel(viewModel, VisualData.RecurrenceWindowViewModel.AvailableRecurrenceTypesByDefault, ownerVM != null);
		}
	}
}
