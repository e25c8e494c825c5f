/*
 * Handler signature receiving the sender and a MoreButtonClickEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void MoreButtonClickEventHandler(object sender, MoreButtonClickEventArgs e);
}
