/*
 * Holds the state of a prompt about editing an appointment occurrence: the scheduler, the
 * appointment, and a bindable EditSeries flag that starts at its default value, false.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class EditOccurrenceWindowViewModel : BindableBase {
		AppointmentItem appointmentItem;
		SchedulerControl scheduler;
		public EditOccurrenceWindowViewModel(SchedulerControl scheduler, AppointmentItem appointmentItem) {
			this.scheduler = scheduler;
			this.appointmentItem = appointmentItem;
		}
		public bool EditSeries {
			get { return GetProperty(() => EditSeries); }
			set { SetProperty(() => EditSeries, value); }
		}
	}
}
