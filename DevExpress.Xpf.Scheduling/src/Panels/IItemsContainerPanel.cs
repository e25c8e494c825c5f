/*
 * A scrollable item list. It sets orientation, minimum item size, whether items may differ in
 * size, auto sizing with a maximum viewport, and scroll offset. It groups items by a count with
 * optional separators, and reports the actual item size read-only.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerPanel : IItemsScrollPanel, IScrollPanel {
		System.Windows.Controls.Orientation Orientation { get; set; }
		double ItemMinSize { get; set; }
		bool AllowDifferentItemSize { get; set; }
		bool AutoSize { get; set; }
		double AutoSizeMaxViewport { get; set; }
		double ScrollOffset { get; set; }
		double ItemActualSize { get; }
		int ItemsCountInGroup { get; set; }
		bool ShowGroupSeparators { get; set; }
		double GroupSeparatorSize { get; set; }
		System.Windows.DataTemplate GroupSeparatorTemplate { get; set; }
	}
}
