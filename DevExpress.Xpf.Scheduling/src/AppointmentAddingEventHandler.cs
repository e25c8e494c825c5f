/*
 * Handler signature for the appointment-adding notification: sender plus
 * AppointmentAddingEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentAddingEventHandler(object sender, AppointmentAddingEventArgs e);
}
