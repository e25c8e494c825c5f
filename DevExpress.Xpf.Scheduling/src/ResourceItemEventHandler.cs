/*
 * Handler signature for events carrying a resource item with sender.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ResourceItemEventHandler(object sender, ResourceItemEventArgs e);
}
