/*
 * Lists brush stretch directions; NoStretch is an alias equal to None.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public enum TimeRegionBrushStretchDirection {
		None,
		NoStretch = None,
		Vertical,
		Horizontal,
		Both
	}
}
