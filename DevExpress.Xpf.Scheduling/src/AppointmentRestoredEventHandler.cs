/*
 * Handler signature for the appointment-restored notification, receiving sender and
 * AppointmentRestoredEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentRestoredEventHandler(object sender, AppointmentRestoredEventArgs e);
}
