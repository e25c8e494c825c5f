/*
 * Keeps the scheduler's appointment status items filled, colored and observed. After the scheduler
 * reports Initialized, an unbound, empty collection receives the default statuses with localized
 * captions. Every add or remove is reported to the scheduler. Added items get their color
 * recomputed and their PropertyChanged forwarded to the scheduler, and removed items are detached.
 * Changes to the scheduler's brush set properties recolor the items.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Windows;
	using DevExpress.Xpf.Scheduling.Common;
	using DevExpress.Xpf.Scheduling.Internal;

	public class AppointmentStatusItemCollection : SchedulerBoundCollectionBase<AppointmentStatusItem> {
		public AppointmentStatusItemCollection(SchedulerControl scheduler)
			: base(scheduler) {
			scheduler.Initialized += OnInitialized;
			scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
		}
		/// <summary>
		/// Runs only after the scheduler is initialized. Defaults are added only if no binding
		/// supplied items and nothing was added by hand; otherwise the collection is left as it is.
		/// </summary>
		void OnInitialized(object sender, EventArgs e) {
			if (IsBound || Count != 0) return;
			foreach (DefaultItemsGenerator.DefaultStatusItemInfo status in DefaultItemsGenerator.CreateStatuses()) {
				this.Add(new AppointmentStatusItem {
					Id = status.Id,
					Type = status.Type,
					Caption = SchedulerLocalizer.GetString(status.Caption),
					BrushName = status.BrushName
				});
			}
		}
		void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (e.Property == SchedulerControl.DefaultBrushSetProperty || e.Property == SchedulerControl.BrushSetProperty) {
				ForEach((x) => {
					ItemCollectionColorHelper.UpdateStatusColor(Scheduler, x);
				}, false);
			}
		}
		protected override AppointmentStatusItem CreateItemCore(object sourceObject) {
			AppointmentStatusItem item = new AppointmentStatusItem();
			item.Bind(sourceObject, Mappings);
			return item;
		}
		/// <summary>
		/// The DataSource can supply the source object through its CreateSourceObject event. With
		/// no DataSource, or when no handler sets an instance, the base creation is used.
		/// </summary>
		protected override object CreateSourceObjectCore() {
			DataSource dataSource = Scheduler.DataSource;
			if (dataSource == null)
				return base.CreateSourceObjectCore();
			CreateSourceObjectEventArgs deps = new CreateSourceObjectEventArgs(ItemType.StatusItem);
			dataSource.RaiseCreateSourceObject(deps);
			return deps.Instance ?? base.CreateSourceObjectCore();
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			base.OnCollectionChanged(e);
			Scheduler.RaiseItemsCollectionChanged(new ItemsCollectionChangedEventArgs(ItemType.StatusItem, e, this));
			// Removed items are detached first, so their later property changes no longer reach
			// the scheduler.
			if (e.OldItems != null)
				foreach (AppointmentStatusItem item in e.OldItems)
					Unsubscribe(item);
			if (e.NewItems != null) {
				int newStartingIndex = e.NewStartingIndex;
				foreach (AppointmentStatusItem item in e.NewItems) {
					ItemCollectionColorHelper.UpdateStatusColor(Scheduler, item);
					Subscribe(item);
					newStartingIndex++;
				}
			}
		}
		void Subscribe(AppointmentStatusItem item) {
			item.PropertyChanged += OnItemPropertyChanged;
		}
		void Unsubscribe(AppointmentStatusItem item) {
			item.PropertyChanged -= OnItemPropertyChanged;
		}
		void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			var item = (AppointmentStatusItem)sender;
			string propName = e.PropertyName;
			Scheduler.RaiseItemPropertyChanged(new ItemPropertyChangedEventArgs(ItemType.StatusItem, (SourceObjectContainer)sender, e.PropertyName));
			// Only a BrushName change needs a recolor. Every property change has already been
			// reported to the scheduler above.
			if (propName == "BrushName")
				ItemCollectionColorHelper.UpdateStatusColor(Scheduler, item);
		}
	}
}
