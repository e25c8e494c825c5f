/*
 * Handler signature receiving the sender and an ExchangeExceptionEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ExchangeExceptionEventHandler(object sender, ExchangeExceptionEventArgs e);
}
