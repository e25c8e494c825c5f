/*
 * Holds the single theme key for the resource tree template.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum ResourceTreeThemeKeys {
		Template
	}
}
