/*
 * Handler signature for the scheduler's pasting-from-clipboard event with its args.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void SchedulerPastingFromClipboardEventHandler(object sender, SchedulerPastingFromClipboardEventArgs e);
}
