/*
 * Handler signature for the appointment-editing notification, receiving sender and
 * AppointmentEditingEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentEditingEventHandler(object sender, AppointmentEditingEventArgs e);
}
