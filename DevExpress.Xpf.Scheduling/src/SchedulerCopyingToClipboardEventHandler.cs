/*
 * Handler signature for the scheduler's copying-to-clipboard event with its args.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void SchedulerCopyingToClipboardEventHandler(object sender, SchedulerCopyingToClipboardEventArgs e);
}
