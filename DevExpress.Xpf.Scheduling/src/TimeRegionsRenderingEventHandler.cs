/*
 * Handler signature for the event raised while time regions render.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void TimeRegionsRenderingEventHandler(object sender, TimeRegionsRenderingEventArgs e);
}
