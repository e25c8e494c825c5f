namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Layout used by the timeline view.
	/// </summary>
	public enum TimelineViewMode {
		Legacy,
		Standard,
		// The names the timeline view and its panels read: the timeline layout (TimelineStrategy) is the first,
		// the default; the schedule layout (ScheduleStrategy), laid out by days, the second.
		TimeLine = Legacy,
		Day = Standard
	}
}
