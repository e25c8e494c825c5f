/*
 * Lets callers toggle an object's visibility flag and request invalidation.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	internal interface ISupportDataVirtualization {
		bool IsVisible { get; set; }
		void Invalidate();
	}
}
