/*
 * Handler signature for the appointment-removing notification, receiving sender and
 * AppointmentRemovingEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentRemovingEventHandler(object sender, AppointmentRemovingEventArgs e);
}
