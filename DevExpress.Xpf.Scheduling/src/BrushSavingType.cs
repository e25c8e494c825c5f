/*
 * Eight values naming the forms a brush can be saved in, Auto first.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum BrushSavingType {
		Auto,
		OleColor,
		ArgbColor,
		ColorString,
		ColorInstance,
		ImageBytes,
		ImageSource,
		Brush
	}
}
