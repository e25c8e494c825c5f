/*
 * Handler signature for the event raised when visible intervals change.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void VisibleIntervalsChangedEventHandler(object sender, VisibleIntervalsChangedEventArgs e);
}
