/*
 * Handler signature for the event starting an appointment resize.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void StartAppointmentResizeEventHandler(object sender, StartAppointmentResizeEventArgs e);
}
