using DevExpress.Xpf.Scheduling.Drawing;
using DevExpress.Xpf.Scheduling.UICore;
using DevExpress.Xpf.Scheduling.UINotifications;
namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Signature for handlers of events that carry a single resource item.
	/// </summary>
	public delegate void ResourceItemEventHandler(object sender, ResourceItemEventArgs e);
}
