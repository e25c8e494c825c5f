/*
 * Outcome chosen for a resize step: continue, commit or cancel.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ResizeAction {
		Continue,
		Commit,
		Cancel
	}
}
