/*
 * Handler signature receiving the sender and an AppointmentItemOperationEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void AppointmentItemOperationEventHandler(object sender, AppointmentItemOperationEventArgs e);
}
