/*
 * Holds hit info results in the order they were added; outside code can only enumerate them, while
 * adding, indexing and searching are internal.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	#region SchedulerHitInfoCollection
	public class SchedulerHitInfoCollection : IEnumerable<ISchedulerHitInfo> {
		readonly List<ISchedulerHitInfo> items = new List<ISchedulerHitInfo>();
		internal ISchedulerHitInfo this[int index] { get { return items[index]; } }
		internal int Count { get { return items.Count; } }
		internal ISchedulerHitInfo FindHitInfo(SchedulerHitTestType types) {
			int count = Count;
			for (int i = 0; i < count; i++) {
				ISchedulerHitInfo info = items[i];
				// Types are flags, so an item matches when it shares any bit with the requested
				// set. The first match in insertion order wins, and the method returns null if
				// none matches.
				if ((info.HitTestType & types) != 0)
					return info;
			}
			return null;
		}
		internal void Add(ISchedulerHitInfo info) {
			items.Add(info);
		}
		#region IEnumerable<ISchedulerHitInfo> Members
		IEnumerator<ISchedulerHitInfo> IEnumerable<ISchedulerHitInfo>.GetEnumerator() {
			return items.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}
		#endregion
	}
	#endregion
}
