/*
 * Lists header content orientations: default, horizontal or vertical.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public enum HeaderContentOrientation {
		Default,
		Horizontal,
		Vertical
	}
}
