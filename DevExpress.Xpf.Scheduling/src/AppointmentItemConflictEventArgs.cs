/*
 * Carries an appointment, its clone and the appointments it conflicts with to a conflict handler,
 * along with an interval that only internal code sets.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemConflictEventArgs : AppointmentItemEventArgs {
		readonly AppointmentItem clone;
		readonly IList<AppointmentItem> conflicts;
		TimeInterval interval = TimeInterval.Empty;
		public AppointmentItemConflictEventArgs(AppointmentItem apt, AppointmentItem clone, IEnumerable<AppointmentItem> conflicts)
			: base(apt) {
			if(clone == null)
				Exceptions.ThrowArgumentException("clone", clone);
			if(conflicts == null)
				Exceptions.ThrowArgumentException("conflicts", conflicts);
			this.clone = clone;
			// The input sequence is copied into a new list, so handlers can edit Conflicts without
			// touching the caller's enumerable.
			this.conflicts = conflicts.ToList();
		}
		public AppointmentItem AppointmentClone { get { return clone; } }
		/// <summary>
		/// The setter keeps a copy made with Clone(false), not the caller's instance. The interval
		/// starts as TimeInterval.Empty.
		/// </summary>
		public TimeInterval Interval { get { return interval; } internal set { interval = value.Clone(false); } }
		public IList<AppointmentItem> Conflicts { get { return conflicts; } }
		public void RemoveConflictsWithDifferentResource(IList<AppointmentItem> conflicts, object resourceId) {
			// Walks backwards so that RemoveAt does not shift items not yet visited. It edits the
			// list passed in, which need not be Conflicts.
			for(int i = conflicts.Count - 1; i >= 0; i--){
				if(!conflicts[i].HasResource(resourceId))
					conflicts.RemoveAt(i);
			}
		}
	}
}
