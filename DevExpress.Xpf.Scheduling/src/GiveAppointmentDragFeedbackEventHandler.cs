/*
 * Handler signature receiving the sender and a GiveAppointmentDragFeedbackEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void GiveAppointmentDragFeedbackEventHandler(object sender, GiveAppointmentDragFeedbackEventArgs e);
}
