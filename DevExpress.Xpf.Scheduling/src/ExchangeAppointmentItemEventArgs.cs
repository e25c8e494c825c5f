/*
 * Carries an appointment together with an Id that handlers read or set. The Id is initially null.
 */
namespace DevExpress.Xpf.Scheduling {
	public class ExchangeAppointmentItemEventArgs : AppointmentItemEventArgs {
		object id;
		public ExchangeAppointmentItemEventArgs(AppointmentItem apt) : base(apt) { }
		public object Id { get { return id; } set { id = value; } }
	}
}
