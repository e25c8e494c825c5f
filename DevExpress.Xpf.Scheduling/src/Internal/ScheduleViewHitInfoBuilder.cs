/*
 * During hit testing, each visible ViewControlBase under the point stores the hit point normalized
 * to that control's size, with X running from 0 at the left edge to 1 at the right.
 * ScheduleStrategy reads this as its zoom anchor. Every target still goes through the base
 * FilterCallback, and when several controls are hit the last one visited wins.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ScheduleViewHitInfoBuilder : SchedulerHitInfoBuilder {
		public Point LastHitPointRelativeToViewControlNormalized { get; private set; }
		protected override void BuildCore(SchedulerControl scheduler, Point hitPoint, SchedulerHitInfoCollection hitInfoCollection) {
			VisualTreeHelper.HitTest(scheduler, (target) => {
				if (target is ViewControlBase && (target as FrameworkElement).Visibility == Visibility.Visible) {
					var container = target as UIElement;
					// The sequence begins with the control itself, which the cast above treats as
					// a FrameworkElement, so content is that control.
					var content = new[] { container }.Concat(container.GetVisualParents()).OfType<FrameworkElement>().FirstOrDefault();
					Point relativePoint = content.TranslatePoint(default(Point), scheduler);
					double horizontalDistance = hitPoint.X - relativePoint.X;
					double verticalDistance = hitPoint.Y - relativePoint.Y;
					LastHitPointRelativeToViewControlNormalized = new Point(horizontalDistance / content.ActualWidth, verticalDistance / content.ActualHeight);
				}
				return FilterCallback(target, scheduler, hitPoint, hitInfoCollection);
			}, (rs) => HitTestResultBehavior.Continue, new PointHitTestParameters(hitPoint));
		}
	}
}
