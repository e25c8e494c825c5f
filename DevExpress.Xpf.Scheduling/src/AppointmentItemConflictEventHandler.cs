/*
 * Handler signature receiving the sender and an AppointmentItemConflictEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentItemConflictEventHandler(object sender, AppointmentItemConflictEventArgs e);
}
