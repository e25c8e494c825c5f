/*
 * Handler signature receiving the sender and a DragAppointmentOverEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void DragAppointmentOverEventHandler(object sender, DragAppointmentOverEventArgs e);
}
