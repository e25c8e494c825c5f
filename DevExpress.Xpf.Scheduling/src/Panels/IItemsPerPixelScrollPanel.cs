/*
 * Converts a pixel scroll offset into an offset counted in items.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsPerPixelScrollPanel {
		double GetItemsOffsetFromPxOffset(double px);
	}
}
