/*
 * Supplies border thicknesses, a complex-borders flag, and pens chosen by color index or by row
 * and column, plus the matching color index lookup.
 */
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.VisualData {
	interface IBordersDrawingProvider {
		bool HasComplexBorders { get; }
		double VerticalBorderThickness { get; }
		double HorizontalBorderThickness { get; }
		Pen GetPen(int colorIndex, bool isVertical);
		Pen GetPen(int row, int column, bool isVertical);
		int GetColorIndex(int row, int column, bool isVertical);
	}
}
