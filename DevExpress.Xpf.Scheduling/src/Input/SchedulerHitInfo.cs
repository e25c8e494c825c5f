/*
 * Collects scheduler hit information for a point by walking the WPF visual tree under that point.
 * BuildCore runs a point hit test over the whole scheduler, and the filter callback, called for
 * each visual, decides whether to descend into it and adds entries for elements tagged with a hit
 * test type. A time region decoration adds one entry per view model it reports at the point. Any
 * other tagged element adds one entry, whose view model is its DataContext or an empty interval.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.Panels;
using System.Collections.Generic;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	class SchedulerHitInfoBuilder : HitInfoBuilderBase {
		protected override void BuildCore(SchedulerControl scheduler, Point hitPoint, SchedulerHitInfoCollection hitInfoCollection) {
			// The filter does all the work; the result callback always continues, so every visual
			// under the point is visited.
			VisualTreeHelper.HitTest(scheduler, o => FilterCallback(o, scheduler, hitPoint, hitInfoCollection), r => HitTestResultBehavior.Continue, new PointHitTestParameters(hitPoint));
		}
		IList<ISelectableInterval> GetViewModels(FrameworkElement hitElement, Point hitPoint, SchedulerControl scheduler) {
			// Converts the point from scheduler coordinates to panel coordinates. The cast below
			// requires the element to be a TimeRegionDecorationPanelBase.
			Point ofDecorationPanel = scheduler.TranslatePoint(hitPoint, hitElement);
			return ((TimeRegionDecorationPanelBase)hitElement).GetHitViewModels(ofDecorationPanel);
		}
		protected virtual bool CheckValidHitPoint(FrameworkElement hitElement, SchedulerControl scheduler, Point hitPoint) {
			Point point = hitElement.TranslatePoint(new Point(), scheduler);
			double x = hitPoint.X - point.X;
			double y = hitPoint.Y - point.Y;
			// The bounds are half-open, so a point on the right or bottom edge counts as outside;
			// for example, a width of 100 accepts x from 0 up to but not including 100.
			return x >= 0 && y >= 0 && x < hitElement.ActualWidth && y < hitElement.ActualHeight;
		}
		protected HitTestFilterBehavior FilterCallback(DependencyObject target, SchedulerControl scheduler, Point hitPoint, SchedulerHitInfoCollection hitInfoCollection) {
			UIElement visualElement = target as UIElement;
			if (visualElement == null || visualElement.Visibility == Visibility.Collapsed) {
				return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
			}
			// During drag and drop, scroll bars are always descended into, ignoring their own
			// filter hint and hit test type.
			if (IsDragDropPerformed && visualElement is SchedulerScrollBar)
				return HitTestFilterBehavior.Continue;
			var filterHint = HitTestBehavior.GetHitTestFilterBehavior(visualElement) ?? HitTestFilterBehavior.Continue;
			if (filterHint == HitTestFilterBehavior.Stop || filterHint == HitTestFilterBehavior.ContinueSkipSelfAndChildren)
				return filterHint;
			var ht = HitTestBehavior.GetHitTestType(visualElement);
			if (ht == null)
				return filterHint;
			// Takes the visual itself if it is a FrameworkElement, otherwise its nearest
			// FrameworkElement ancestor.
			var element = (new[] { visualElement }).Concat(LayoutTreeHelper.GetVisualParents(visualElement)).OfType<FrameworkElement>().FirstOrDefault();
			Debug.Assert(element != null);
			if (ht.Value == SchedulerHitTestType.TimeRegion) {
				var viewModels = GetViewModels(element, hitPoint, scheduler);
				if (viewModels.Count == 0)
					return filterHint;
				foreach (var viewModel in viewModels)
					hitInfoCollection.Add(new SchedulerHitInfo(hitPoint, ht.Value, null, viewModel));
			}
			else {
				if (element == null || !CheckValidHitPoint(element, scheduler, hitPoint))
					return filterHint;
				var viewModel = element.With(v => v.DataContext)
					.As<ISelectableInterval>() ?? EmptySelectableInterval.Instance;
				hitInfoCollection.Add(new SchedulerHitInfo(hitPoint, ht.Value, element, viewModel));
			}
			return filterHint;
		}
	}
	class SchedulerHitInfo : ISchedulerHitInfo {
		internal const SchedulerHitTestType LayoutHitTestType = SchedulerHitTestType.Control | SchedulerHitTestType.Splitter | SchedulerHitTestType.NavigationButtons | SchedulerHitTestType.HyperlinkButtons;
		public SchedulerHitInfo(Point hitPoint, SchedulerHitTestType hitTestType, FrameworkElement element, ISelectableInterval viewModel) {
			HitPoint = hitPoint;
			HitTestType = hitTestType;
			Element = element;
			ViewModel = viewModel;
		}
		public Point HitPoint { get; private set; }
		public SchedulerHitTestType HitTestType { get; private set; }
		public FrameworkElement Element { get; private set; }
		public ISelectableInterval ViewModel { get; private set; }
	}
}
