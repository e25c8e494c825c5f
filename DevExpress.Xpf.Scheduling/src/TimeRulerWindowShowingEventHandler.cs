/*
 * Handler signature raised before the time ruler window is shown.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void TimeRulerWindowShowingEventHandler(object sender, TimeRulerWindowShowingEventArgs e);
}
