/*
 * Handler signature for the appointment-added notification: sender plus AppointmentAddedEventArgs.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentAddedEventHandler(object sender, AppointmentAddedEventArgs e);
}
