/*
 * Read-only contract exposing a date-time range, its resource and selection state.
 */
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public interface ISelectableInterval {
		DateTimeRange Interval { get; }
		ResourceItem Resource { get; }
		bool IsSelected { get; }
	}
}
