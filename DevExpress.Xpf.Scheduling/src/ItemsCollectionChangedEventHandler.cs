/*
 * Handler signature receiving the sender and an ItemsCollectionChangedEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ItemsCollectionChangedEventHandler(object sender, ItemsCollectionChangedEventArgs e);
}
