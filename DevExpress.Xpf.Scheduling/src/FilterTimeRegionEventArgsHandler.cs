/*
 * Handler signature receiving the sender and a FilterTimeRegionEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void FilterTimeRegionEventArgsHandler(object sender, FilterTimeRegionEventArgs e);
}
