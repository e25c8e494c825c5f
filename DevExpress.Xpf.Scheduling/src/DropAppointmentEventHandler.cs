/*
 * Handler signature receiving the sender and a DropAppointmentEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void DropAppointmentEventHandler(object sender, DropAppointmentEventArgs e);
}
