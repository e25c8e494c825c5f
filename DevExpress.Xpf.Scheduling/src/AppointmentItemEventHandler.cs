/*
 * Handler signature receiving the sender and an AppointmentItemEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentItemEventHandler(object sender, AppointmentItemEventArgs e);
}
