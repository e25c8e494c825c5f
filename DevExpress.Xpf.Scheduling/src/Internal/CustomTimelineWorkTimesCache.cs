/*
 * Builds timeline cache keys the same way as the day cache: only the start's date counts, so
 * intervals starting that day for one resource share a key.
 */
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Internal {
	class CustomTimelineWorkTimesCache : CustomWorkTimesCacheBase {
		protected override int CreateUniqueKey(DateTimeRange interval, ResourceItem resource) {
			object resourceId = resource.Id;
			if(resourceId != null)
				return interval.Start.Date.GetHashCode() ^ resourceId.GetHashCode();
			return interval.Start.Date.GetHashCode();
		}
	}
}
