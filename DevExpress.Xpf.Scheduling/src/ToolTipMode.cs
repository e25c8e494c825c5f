/*
 * How tooltips appear: not at all, as tooltip, or flyout.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ToolTipMode {
		None,
		ToolTip,
		Flyout
	}
}
