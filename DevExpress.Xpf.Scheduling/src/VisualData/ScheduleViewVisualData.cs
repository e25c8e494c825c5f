namespace DevExpress.Xpf.Scheduling.VisualData {
	/// <summary>
	/// Visual data of a timeline view shown as a schedule (a scrolling viewport): the timeline's data, decorated
	/// with the schedule's decoration info, and scrolled by its viewport.
	/// </summary>
	public class ScheduleViewVisualData : TimelineViewVisualData {
		public ScheduleViewVisualData(TimelineView view)
			: base(view) {
			DecorationInfo = new ScheduleViewDecorationInfo(this);
		}
		/// <summary>
		/// The horizontal scroll state in parts of the loaded (visible) interval: the extent is 1, the viewport the
		/// part the viewport shows, the offset where the viewport starts in it.
		/// </summary>
		internal void UpdateScrollInfo() {
			TimelineView view = (TimelineView)View;
			Mvvm.DateTimeRange visible = view.VisibleInterval;
			Mvvm.DateTimeRange viewport = view.ViewportInterval;
			if(visible.IsEmpty) return;
			double length = visible.Duration.Ticks;
			HorizontalScrollExtent = 1d;
			HorizontalScrollViewport = viewport.Duration.Ticks / length;
			HorizontalScrollOffset = (viewport.Start - visible.Start).Ticks / length;
		}
	}
}
