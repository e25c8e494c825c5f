/*
 * Repeats the single-container layout settings, each prefixed ItemContainer, for a panel that is
 * also a container panel and a scroll panel.
 */
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ISingleItemContainersPanel : IItemsContainersPanelBase, IItemsScrollPanel {
		Orientation ItemContainerOrientation { get; set; }
		double ItemContainerCellsCount { get; set; }
		double ItemContainerCellMinSize { get; set; }
		bool ItemContainerCellsAutoSize { get; set; }
		double ItemContainerPositionInCells { get; set; }
		double ItemContainerScrollOffset { get; set; }
	}
}
