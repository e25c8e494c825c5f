namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Layout used by the timeline view.
	/// </summary>
	public enum TimelineViewMode {
		Legacy,
		Standard
	}
}
