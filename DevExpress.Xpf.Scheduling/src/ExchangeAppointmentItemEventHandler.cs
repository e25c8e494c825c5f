/*
 * Handler signature receiving the sender and an ExchangeAppointmentItemEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ExchangeAppointmentItemEventHandler(object sender, ExchangeAppointmentItemEventArgs e);
}
