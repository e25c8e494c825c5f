/*
 * Holds the state of a prompt about deleting a recurring appointment: a message naming the
 * appointment's subject, and a bindable DeleteSeries flag that starts false.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Common;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DeleteOccurrenceWindowViewModel : BindableBase {
		AppointmentItem appointmentItem;
		SchedulerControl scheduler;
		public DeleteOccurrenceWindowViewModel(SchedulerControl scheduler, AppointmentItem appointmentItem) {
			this.scheduler = scheduler;
			this.appointmentItem = appointmentItem;
			// The localized template receives the appointment subject as its first format
			// argument.
			Message = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.DeleteOccurrenceWindow_DeleteRecurrentAppointmentMessage), appointmentItem.Subject);
			DeleteSeries = false;
		}
		public string Message { get; private set; }
		public bool DeleteSeries {
			get { return GetProperty(() => DeleteSeries); }
			set { SetProperty(() => DeleteSeries, value); }
		}
	}
}
