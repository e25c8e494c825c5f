/*
 * Handler signature receiving the sender and an AppointmentWindowShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentWindowShowingEventHandler(object sender, AppointmentWindowShowingEventArgs e);
}
