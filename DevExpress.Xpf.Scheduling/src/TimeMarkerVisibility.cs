namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// When a day view shows its current-time marker: always, never, or only while today is among the visible days.
	/// </summary>
	public enum TimeMarkerVisibility {
		Always,
		TodayView,
		Never
	}
}
