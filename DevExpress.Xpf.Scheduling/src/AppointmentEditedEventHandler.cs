/*
 * Handler signature for the appointment-edited notification, receiving sender and
 * AppointmentEditedEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentEditedEventHandler(object sender, AppointmentEditedEventArgs e);
}
