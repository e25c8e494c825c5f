/*
 * Handler signature raised before a resource tree row's context menu shows.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ResourceTreeRowContextMenuShowingEventHandler(object sender, ResourceTreeRowContextMenuShowingEventArgs e);
}
