/*
 * Container freshness: actual, dirty, layout context processed, or empty.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	public enum ContainerState {
		Actual,
		Dirty,
		LayoutContextProcessed,
		Empty
	}
}
