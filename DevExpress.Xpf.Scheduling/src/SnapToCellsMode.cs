/*
 * Snapping to cells: automatic, always or never; Auto is zero.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum SnapToCellsMode {
		Auto,
		Always,
		Never
	}
}
