/*
 * Declares settable layout properties for a scrollable panel: orientation, cell count and sizing,
 * position in cells, scroll offset and child visibility.
 */
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ISingleItemContainerPanel : IItemsScrollPanel {
		Orientation Orientation { get; set; }
		double CellsCount { get; set; }
		double CellMinSize { get; set; }
		bool CellsAutoSize { get; set; }
		double PositionInCells { get; set; }
		double ScrollOffset { get; set; }
		bool IsChildVisible { get; set; }
	}
}
