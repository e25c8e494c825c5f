/*
 * Resize phase: start, continue or commit, Start being zero.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ResizeState {
		Start,
		Continue,
		Commit
	}
}
