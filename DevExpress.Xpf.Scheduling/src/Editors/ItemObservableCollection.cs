/*
 * Base for editor item lists that mirror one of the scheduler's collections. Assigning Scheduler
 * sets the converter's Source to the subclass's ItemsSource. Each source item passes through
 * ItemsSelector, which returns it unchanged unless a subclass overrides it.
 */
using System.Collections;
using DevExpress.Xpf.Bars.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class ItemObservableCollection : ObservableCollectionConverter<object, object> {
		protected abstract IEnumerable ItemsSource { get; }
		protected ItemObservableCollection() {
			// The lambda routes the converter's Selector through the virtual method so subclasses
			// can change the projection.
			Selector = x => ItemsSelector(x);
		}

		SchedulerControl scheduler;
		public SchedulerControl Scheduler {
			get { return scheduler; }
			set {
				SchedulerControl oldValue = scheduler;
				SchedulerControl newValue = value;
				if (oldValue == newValue)
					return;
				scheduler = newValue;
				// ItemsSource is read only when a scheduler exists, because subclass getters
				// dereference Scheduler.
				Source = scheduler == null ? null : ItemsSource;
			}
		}

		protected virtual object ItemsSelector(object parameter) {
			return parameter;
		}
	}
}
