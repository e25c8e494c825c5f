/*
 * Wraps a resource item and exposes its Brush, read from the item on each access.
 */
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class BrushedResourceItem {
		public Brush Brush { get { return ResourceItem.Brush; } }
		public ResourceItem ResourceItem { get; }
		public BrushedResourceItem(ResourceItem resourceItem) {
			ResourceItem = resourceItem;
		}
	}
}
