/*
 * Handler signature receiving the sender and a CommitAppointmentResizeEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CommitAppointmentResizeEventHandler(object sender, CommitAppointmentResizeEventArgs e);
}
