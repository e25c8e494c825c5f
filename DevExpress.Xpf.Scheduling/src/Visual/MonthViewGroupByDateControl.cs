/*
 * Sizes month-view cells for the group-by-date layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class MonthViewGroupByDateControl : MonthViewControlBase {
		static MonthViewGroupByDateControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<MonthViewGroupByDateControl>.New()
				.OverrideDefaultStyleKey();
		}
		protected override double CalculateCellHeight() {
			double res = ScrollAreaHeight;
			// Example: height 600, 3 resources, separator 2 and 4 weeks give (600 - 4) / 3 / 4,
			// about 49.7 per cell.
			res -= (View.ResourcesPerPage - 1) * View.GroupSeparatorSize;
			return res / View.ResourcesPerPage / View.WeekCount;
		}
	}
}
