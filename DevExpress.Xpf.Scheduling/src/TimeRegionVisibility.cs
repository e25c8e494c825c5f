/*
 * Whether a time region shows: always or never, Always zero.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum TimeRegionVisibility {
		Always,
		Never
	}
}
