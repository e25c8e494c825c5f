/*
 * Draws one row of date headers for a single time scale across the visible range. Measure hides
 * every header, splits the range into scale intervals, reuses or creates one header per interval
 * and works out its pixel position from the scale controller's time per pixel. The resulting
 * rectangles are kept for arrange, which gives every header the height of the tallest one. Changes
 * to TimeScale or VisibleRange trigger a new measure.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.UI;
	using DevExpress.Mvvm.UI.Interactivity;
	using DevExpress.Mvvm.UI.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.XtraScheduler;
	using DevExpress.Xpf.Scheduling.VisualData;
	using System.Windows.Media;
	public class TimeScaleRulerPanel: Panel {
		public static readonly DependencyProperty TimeScaleProperty;
		public static readonly DependencyProperty ViewProperty;
		public static readonly DependencyProperty VisibleRangeProperty;
		static TimeScaleRulerPanel() {
			var dProp = DependencyPropertyRegistrator<TimeScaleRulerPanel>.New()
				.Register(x => x.TimeScale, out TimeScaleProperty, default(ITimeScale), (d, e) => d.InvalidateMeasure())
				.Register(x => x.View, out ViewProperty, default(DevExpress.Xpf.Scheduling.ViewBase))
				.Register(x => x.VisibleRange, out VisibleRangeProperty, default(DateTimeRange), (d, e) => d.VisibleRangeChanged(e))
			;
		}
		/// <summary>
		/// Zero when the view, its timeline view or a ScheduleViewTimeScaleController is missing.
		/// </summary>
		private TimeSpan TimeSpanPerPixel { get { return (View?.TimelineView?.ScaleController as ScheduleViewTimeScaleController)?.TimeSpanPerPixel ?? TimeSpan.Zero; } }
		/// <summary>
		/// Pool of hidden headers that are still in Children. Headers are reused from it, and none
		/// is ever removed from the panel.
		/// </summary>
		List<DateHeaderControl> headersCache = new List<DateHeaderControl>();
		public DateTimeRange VisibleRange {
			get { return (DateTimeRange)GetValue(VisibleRangeProperty); }
			set { SetValue(VisibleRangeProperty, value); }
		}
		public DevExpress.Xpf.Scheduling.ViewBase View {
			get { return (DevExpress.Xpf.Scheduling.ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		public ITimeScale TimeScale {
			get { return (ITimeScale)GetValue(TimeScaleProperty); }
			set { SetValue(TimeScaleProperty, value); }
		}
		void SetDataContext(object dc, FrameworkElement child) {
			if(child is System.Windows.Controls.ContentPresenter) {
				((System.Windows.Controls.ContentPresenter)child).Content = dc;
				return;
			}
			if(child is System.Windows.Controls.ContentControl) {
				((System.Windows.Controls.ContentControl)child).DataContext = dc;
				((System.Windows.Controls.ContentControl)child).Content = dc;
				return;
			}
			child.DataContext = dc;
		}
		/// <summary>
		/// Takes the oldest pooled header and shows it again, or creates one and adds it to
		/// Children. In both cases it binds a new view model for the range.
		/// </summary>
		DateHeaderControl GetOrCreateItem(DateTimeRange range) {
			DateHeaderControl header = null;
			if(headersCache.Count > 0) {
				header = headersCache[0];
				headersCache.RemoveAt(0);
				header.Visibility = Visibility.Visible;
			}
			else {
				header = new DateHeaderControl();
				Children.Add(header);
			}
			SetDataContext(new TimelineDateHeaderViewModel(View.Scheduler, range, ResourceItemEmpty.Resource, TimeScale.GetDisplayTexts(range)), header);
			return header;
		}
		/// <summary>
		/// Pools only a header that is visible and bound, so a header already cleared is not added
		/// twice.
		/// </summary>
		void ClearItem(DateHeaderControl header) {
			if(header.Visibility == Visibility.Visible && header.DataContext != null) {
				headersCache.Add(header);
				header.Visibility = Visibility.Hidden;
				header.DataContext = null;
			}
		}
		public void VisibleRangeChanged(DependencyPropertyChangedEventArgs e) {
			InvalidateMeasure();
		}
		ScheduleViewTimeScaleController ScaleController {
			get {
				return (View?.TimelineView?.ScaleController as ScheduleViewTimeScaleController);
			}
		}
		Dictionary<DateHeaderControl, Rect> rects = new Dictionary<DateHeaderControl, Rect>();
		protected override Size MeasureOverride(Size availableSize) {
			foreach(var child in Children) {
				ClearItem(child as DateHeaderControl);
			}
			rects.Clear();
			maxItemHeight = 0.0d;
			// Without a controller, or when this scale is hidden, the panel takes zero height and
			// shows no headers.
			if(ScaleController == null || !ScaleController.GetIsTimeScaleVisible(TimeScale)) {
				return new Size(availableSize.Width, 0);
			}
			ScaleController.UpdateTimeSpanPerPixelIfNeeded(availableSize.Width);
			// Every header offset is measured from this fixed start, which is the scheduler's
			// start when the visible range is empty.
			DateTime lastRangeStart = VisibleRange.IsEmpty ? View.Scheduler.Start : VisibleRange.Start;
			foreach(DateTimeRange range in this.CalculateTimeScaleRanges(this.TimeScale, this.VisibleRange)) {
				double beforeWidth = WorkTimeHelper.CalcRangeWidth(new DateTimeRange(lastRangeStart, range.Start), TimeSpanPerPixel, false, false, View.Scheduler);
				double width = WorkTimeHelper.CalcRangeWidth(range, TimeSpanPerPixel, false, false, View.Scheduler);
				DateHeaderControl item = GetOrCreateItem(range);
				// A negative offset means the interval began before the visible start. Its width
				// is cut by the hidden part, for example -30 and 100 give 70. Only a header
				// starting at or before the origin gets a left border.
				item.ShowLeftBorder = beforeWidth <= 0;
				if(beforeWidth < 0) {
					width = Math.Min(availableSize.Width, width + beforeWidth);
				}
				else {
					// A header that would run past the right edge is cut to fit. For example, an
					// offset of 450, a width of 100 and an available width of 500 give 50.
					width = Math.Max(0, Math.Min(width, availableSize.Width - beforeWidth));
				}
				beforeWidth = Math.Max(0, beforeWidth).RoundToDpi();
				width = Math.Max(0, width);
				item.Measure(new Size(width, availableSize.Height));
				// The start and end are snapped to pixels separately, so neighbouring headers that
				// share a boundary time share the same edge.
				rects[item] = new Rect(new Point(beforeWidth, 0), new Point((beforeWidth + width).RoundToDpi(), item.DesiredSize.Height));
				maxItemHeight = Math.Max(item.DesiredSize.Height, maxItemHeight);
			}
			return new Size(availableSize.Width, maxItemHeight);
		}
		double maxItemHeight = 0.0d;
		protected override Size ArrangeOverride(Size finalSize) {
			foreach(var item in rects.Keys) {
				var rect = rects[item];
				// Every header is stretched to the tallest header's height so the row lines up.
				rect.Height = maxItemHeight;
				item.Arrange(rect);
			}
			return finalSize;
		}
		/// <summary>
		/// Starts with the scale interval that contains range.Start and steps from each interval's
		/// end to the next. It yields intervals while they end within the range or contain its end,
		/// and stops at DateTime.MaxValue. It throws on a null scale or an invalid range, and
		/// yields nothing for an empty one.
		/// </summary>
		IEnumerable<DateTimeRange> CalculateTimeScaleRanges(ITimeScale timescale, DateTimeRange range) {
			if(timescale == null)
				throw new ArgumentNullException(nameof(timescale));
			if(!range.IsValid)
				throw new ArgumentException(nameof(range));
			if(range.IsEmpty)
				yield break;
			DateTimeRange currentRange = timescale.GetTimeRange(range.Start);
			while(currentRange.End <= range.End || currentRange.Contains(range.End, false)) {
				yield return currentRange;
				if(currentRange.End == DateTime.MaxValue)
					break;
				currentRange = timescale.GetTimeRange(currentRange.End);
			}
		}
	}
}
