/*
 * An item list that mirrors the scheduler's status items, each passed through unchanged.
 */
using System.Collections;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentStatusItemObservableCollection : ItemObservableCollection {
		protected override IEnumerable ItemsSource { get { return Scheduler.StatusItems; } }
	}
}
