/*
 * Time region kinds: normal, pattern, occurrence, changed or deleted occurrence.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum TimeRegionType {
		Normal,
		Pattern,
		Occurrence,
		ChangedOccurrence,
		DeletedOccurrence
	}
}
