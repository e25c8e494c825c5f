/*
 * Handler signature receiving the sender and a CompleteAppointmentDragDropEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CompleteAppointmentDragDropEventHandler(object sender, CompleteAppointmentDragDropEventArgs e);
}
