/*
 * Time region snapping to cells; Default aliases Auto, the zero value.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum TimeRegionSnapToCellsMode {
		Auto,
		Always,
		Never,
		Default = Auto
	}
}
