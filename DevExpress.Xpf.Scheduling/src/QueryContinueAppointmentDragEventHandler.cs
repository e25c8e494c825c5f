/*
 * Handler signature receiving the sender and a QueryContinueAppointmentDragEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void QueryContinueAppointmentDragEventHandler(object sender, QueryContinueAppointmentDragEventArgs e);
}
