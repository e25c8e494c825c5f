/*
 * Handler signature for the appointment-removed notification, receiving sender and
 * AppointmentRemovedEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentRemovedEventHandler(object sender, AppointmentRemovedEventArgs e);
}
