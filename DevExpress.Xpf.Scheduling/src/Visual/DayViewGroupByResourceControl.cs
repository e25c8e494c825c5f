/*
 * Lays out a day view grouped by resource. The cell width depends on the scheduler's actual group
 * type, so only resource grouping accounts for separators and resources per page.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class DayViewGroupByResourceControl : DayViewControlBase {
		static DayViewGroupByResourceControl() {
			DependencyPropertyRegistrator<DayViewGroupByResourceControl>.New()
				.OverrideDefaultStyleKey();
		}
		protected override double CalculateCellWidth() {
			double width = ScrollAreaWidth;
			// Example: width 1000, separator 5, 2 resources, 3 days gives (1000 − 5) / 2 / 3 ≈
			// 165.83. Any other group type simply splits the width across the days, giving 1000 /
			// 3.
			if(View.Scheduler.ActualGroupType == XtraScheduler.SchedulerGroupType.Resource) {
				width -= View.GroupSeparatorSize * (View.ResourcesPerPage - 1);
				return width / View.ResourcesPerPage / VisualData.DayCount;
			} else {
				return width / VisualData.DayCount;
			}
		}
	}
}
