/*
 * Event data for appointment operations that handlers can veto through Allow. The subclass serves
 * appointments that do not exist yet.
 */
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemOperationEventArgs : AppointmentItemEventArgs {
		bool allow = true;
		public AppointmentItemOperationEventArgs(AppointmentItem apt) : base(apt) {
		}
		protected AppointmentItemOperationEventArgs() { }
		public bool Allow { get { return allow; } set { allow = value; } }
		/// <summary>
		/// Read from the appointment itself, so Appointment must be set.
		/// </summary>
		public virtual bool Recurring { get { return Appointment.IsRecurring; } }
	}
	public class NewAppointmentItemOperationEventArgs : AppointmentItemOperationEventArgs {
		bool recurring;
		public NewAppointmentItemOperationEventArgs() { }
		public NewAppointmentItemOperationEventArgs(bool recurring) {
			this.recurring = recurring;
		}
		/// <summary>
		/// No appointment is read here. The value comes from the constructor or from SetRecurring,
		/// and defaults to false.
		/// </summary>
		public override bool Recurring { get { return recurring; } }
		public void SetRecurring(bool recurring) {
			this.recurring = recurring;
		}
	}
}
