/*
 * Handler signature for the event starting an appointment drag.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void StartAppointmentDragEventHandler(object sender, StartAppointmentDragEventArgs e);
}
