/*
 * Handler signature receiving the sender and a PopupMenuShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}
