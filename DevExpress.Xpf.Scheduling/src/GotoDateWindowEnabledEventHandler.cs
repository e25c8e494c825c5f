/*
 * Handler signature receiving the sender and a GotoDateWindowShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void GotoDateWindowShowingEventHandler(object sender, GotoDateWindowShowingEventArgs e);
}
