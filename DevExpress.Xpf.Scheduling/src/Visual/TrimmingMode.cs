/*
 * Lists trimming modes: none, or by opacity.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public enum TrimmingMode  {
		None,
		Opacity
	}
}
