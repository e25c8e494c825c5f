/*
 * Handler signature receiving the sender and a CompleteAppointmentResizeEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CompleteAppointmentResizeEventHandler(object sender, CompleteAppointmentResizeEventArgs e);
}
