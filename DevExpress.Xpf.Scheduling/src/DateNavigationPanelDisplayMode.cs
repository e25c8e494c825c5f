/*
 * Two display modes for the date navigation panel: Day and Month.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum DateNavigationPanelDisplayMode {
		Day,
		Month
	}
}
