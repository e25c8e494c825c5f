/*
 * Handler signature receiving the sender and a QueryContinueAppointmentResizeEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void QueryContinueAppointmentResizeEventHandler(object sender, QueryContinueAppointmentResizeEventArgs e);
}
