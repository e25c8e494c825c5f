/*
 * Handler signature for the appointment-restoring notification, receiving sender and
 * AppointmentRestoringEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentRestoringEventHandler(object sender, AppointmentRestoringEventArgs e);
}
