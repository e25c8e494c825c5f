/*
 * Handler signature receiving the sender and a CustomWorkTimeEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CustomWorkTimeEventHandler(object sender, CustomWorkTimeEventArgs e);
}
