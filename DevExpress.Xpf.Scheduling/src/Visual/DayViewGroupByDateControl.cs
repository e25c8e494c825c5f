/*
 * Lays out a day view grouped by date, where each day column holds one cell per resource on the
 * page. Separators are subtracted once between days before the remaining width is split.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class DayViewGroupByDateControl : DayViewControlBase {
		static DayViewGroupByDateControl() {
			DependencyPropertyRegistrator<DayViewGroupByDateControl>.New()
				.OverrideDefaultStyleKey();
		}
		/// <summary>
		/// Example: width 1000, separator 5, 3 days, 2 resources per page gives (1000 − 5 × 2) / 2
		/// / 3 = 165 per cell.
		/// </summary>
		protected override double CalculateCellWidth() {
			double width = ScrollAreaWidth;
			width -= View.GroupSeparatorSize * (VisualData.DayCount - 1);
			return width / View.ResourcesPerPage / VisualData.DayCount;
		}
		/// <summary>
		/// Clamps the reported offset so it never passes ExtentWidth − ViewportWidth, the furthest
		/// position the viewport can scroll to.
		/// </summary>
		protected override double GetActualHorizontalScrollOffset(ScrollChangedEventArgs e) {
			if(e.HorizontalOffset > e.ExtentWidth - e.ViewportWidth)
				return e.ExtentWidth - e.ViewportWidth;
			return e.HorizontalOffset;
		}
	}
}
