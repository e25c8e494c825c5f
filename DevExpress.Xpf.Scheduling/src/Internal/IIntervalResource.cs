/*
 * Pairs a date-time interval with the resource item it belongs to.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IIntervalResource {
		DateTimeRange Interval { get; }
		ResourceItem Resource { get; }
	}
}
