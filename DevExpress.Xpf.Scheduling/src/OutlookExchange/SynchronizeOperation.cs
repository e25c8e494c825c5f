/*
 * Operation a synchronization applies to an item: create, replace or delete.
 */
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	public enum SynchronizeOperation {
		Create,
		Replace,
		Delete
	}
}
