/*
 * Lays out a month view grouped by resource, splitting the scroll area height evenly across the
 * weeks; for example, 600 / 6 weeks = 100 per row.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class MonthViewGroupByResourceControl : MonthViewControlBase {
		static MonthViewGroupByResourceControl() {
			DependencyPropertyRegistrator<MonthViewGroupByResourceControl>.New()
				.OverrideDefaultStyleKey();
		}
		protected override double CalculateCellHeight() {
			double height = ScrollAreaHeight;
			return height / View.WeekCount;
		}
	}
}
