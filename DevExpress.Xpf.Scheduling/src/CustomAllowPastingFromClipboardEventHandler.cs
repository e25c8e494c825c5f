/*
 * Handler signature receiving the sender and a CustomAllowPastingFromClipboardEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CustomAllowPastingFromClipboardEventHandler(object sender, CustomAllowPastingFromClipboardEventArgs e);
}
