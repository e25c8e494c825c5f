/*
 * Handler signature receiving the sender and a FilterAppointmentEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void FilterAppointmentEventHandler(object sender, FilterAppointmentEventArgs e);
}
