/*
 * Reports the scheduler's new visible intervals, along with the days they cover as computed by
 * DaysHelper.CreateDays once at construction.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	public class VisibleIntervalsChangedEventArgs : EventArgs {
		readonly IEnumerable<DateTimeRange> visibleIntervals;
		readonly IEnumerable<DateTime> visibleDates;
		/// <summary>
		/// Leaves both sequences null. It is for subclasses only.
		/// </summary>
		protected VisibleIntervalsChangedEventArgs() { }
		public VisibleIntervalsChangedEventArgs(IEnumerable<DateTimeRange> visibleIntervals) {
			// A null sequence is rejected before DaysHelper ever sees it.
			if(visibleIntervals == null)
				Exceptions.ThrowArgumentException("visibleIntervals", visibleIntervals);
			this.visibleIntervals = visibleIntervals;
			visibleDates = DaysHelper.CreateDays(visibleIntervals);
		}
		public IEnumerable<DateTimeRange> VisibleIntervals {
			get { return visibleIntervals; }
		}
		public IEnumerable<DateTime> VisibleDates {
			get { return visibleDates; }
		}
	}
}
