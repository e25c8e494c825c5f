/*
 * Builds an editor's resource list from the scheduler's resource items, wrapping each one in a
 * BrushedResourceItem. When ShowEmptyResource is true, the empty resource is placed first. A reset
 * rebuilds the whole list. Incremental adds and removes move their positions up by one, so the
 * leading empty entry stays at index 0.
 */
using System.Collections;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentResourceItemObservableCollection : ItemObservableCollection {
		bool showEmptyResource = true;
		public bool ShowEmptyResource {
			get { return showEmptyResource; }
			set {
				bool oldValue = showEmptyResource;
				bool newValue = value;
				if (oldValue == newValue)
					return;
				showEmptyResource = newValue;
				// Rebuilding right away makes the empty entry appear or vanish as soon as the flag
				// flips.
				OnReset();
			}
		}
		protected override IEnumerable ItemsSource { get { return Scheduler.ResourceItems; } }
		protected override void OnReset() {
			Clear();

			// Until a scheduler supplies Source, the list stays empty after Clear.
			if (Source == null || Selector == null)
				return;

			if(showEmptyResource) {
				// This entry takes index 0, so CalculateStartingIndex adds one to each source
				// position, e.g. a removal at source index 0 removes list index 1.
				Add(Selector(ResourceItemEmpty.Resource));
			}

			foreach(var resourceItem in Source)
				Add(Selector(resourceItem));
		}
		protected override void OnRemove(int p, IList list) {
			int startingIndex = CalculateStartingIndex(p);
			base.OnRemove(startingIndex, list);
		}
		protected override void OnAdd(int p, IList list) {
			int startingIndex = CalculateStartingIndex(p);
			base.OnAdd(startingIndex, list);
		}
		protected override object ItemsSelector(object parameter) {
			var item = parameter as ResourceItem;
			return new BrushedResourceItem(item);
		}
		/// <summary>
		/// Indexes outside 0 to Count become 0. When the empty entry is shown, 1 is added, so
		/// source index 2 becomes 3.
		/// </summary>
		private int CalculateStartingIndex(int p) {
			int startetIndex = (p >= 0 && p <= Count) ? p : 0;
			return showEmptyResource ? ++startetIndex : startetIndex;
		}
	}
}
