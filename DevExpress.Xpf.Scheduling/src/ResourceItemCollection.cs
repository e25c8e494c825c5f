/*
 * Maintains the scheduler's resource items and a read-only, ordered view of the items whose
 * Visible flag is set. Each collection change is reported to the scheduler and mirrored into the
 * visible list. It then drives subscription: new items get their color and brush schema applied
 * and their PropertyChanged observed, and removed items are detached. Item property changes are
 * forwarded to the scheduler and can recolor the item, queue a redraw, or add or remove it from
 * the visible list. Changes to the scheduler's color, brush set and brush schema properties
 * refresh the items.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using DevExpress.Mvvm.Native;
	using DevExpress.Xpf.Scheduling.Internal;

	public class ResourceItemCollection : SchedulerBoundCollectionBase<ResourceItem> {
		public ResourceItemCollection(SchedulerControl scheduler)
			: base(scheduler) {
			scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
			VisibleResourcesCore = new DXObservableCollection<ResourceItem>();
			VisibleResources = new DXReadOnlyObservableCollection<ResourceItem>(VisibleResourcesCore);
		}
		/// <summary>
		/// Read-only view over VisibleResourcesCore. Edits go through the private list, which is
		/// kept ordered by each item's index.
		/// </summary>
		internal DXReadOnlyObservableCollection<ResourceItem> VisibleResources { get; private set; }
		DXObservableCollection<ResourceItem> VisibleResourcesCore { get; set; }
		#region Methods
		protected override ResourceItem CreateItemCore(object sourceObject) {
			ResourceItem item = new ResourceItem();
			item.Bind(sourceObject, Mappings);
			return item;
		}
		protected override object CreateSourceObjectCore() {
			DataSource dataSource = Scheduler.DataSource;
			if (dataSource == null)
				return base.CreateSourceObjectCore();
			CreateSourceObjectEventArgs deps = new CreateSourceObjectEventArgs(ItemType.ResourceItem);
			dataSource.RaiseCreateSourceObject(deps);
			return deps.Instance ?? base.CreateSourceObjectCore();
		}
		/// <summary>
		/// A reset event carries no OldItems, so handlers are removed here, while the items can
		/// still be enumerated and before the base clears the list.
		/// </summary>
		protected override void OnCollectionClearing() {
			foreach (ResourceItem item in this)
				Unsubscribe(item);
			base.OnCollectionClearing();
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			base.OnCollectionChanged(e);
			Scheduler.RaiseItemsCollectionChanged(new ItemsCollectionChangedEventArgs(ItemType.ResourceItem, e, this));
			// The visible list is synced before subscriptions change. For a Move, the moved item
			// is looked up by its new position in this collection.
			SyncVisibleResources(e);
			if (e.OldItems != null)
				ProcessOldItems(e.OldItems.OfType<ResourceItem>());
			if (e.NewItems != null)
				ProcessNewItems(e.NewItems.OfType<ResourceItem>(), e.NewStartingIndex);
		}
		#endregion
		void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (e.Property == SchedulerControl.ResourceColorsProperty || e.Property == SchedulerControl.DefaultResourceColorsProperty
					|| e.Property == SchedulerControl.DefaultBrushSetProperty || e.Property == SchedulerControl.BrushSetProperty) {
				ForEach(x => ItemCollectionColorHelper.UpdateResourceColor(Scheduler, x), false);
			}
			if (e.Property == SchedulerControl.ResourceBrushSchemasProperty || e.Property == SchedulerControl.DefaultResourceBrushSchemasProperty) {
				ForEach(x => ItemCollectionColorHelper.UpdateResourceBrushSchema(Scheduler, x), false);
			}
		}
		void ProcessNewItems(IEnumerable<ResourceItem> items, int newStartingIndex) {
			foreach (ResourceItem item in items) {
				ItemCollectionColorHelper.UpdateResourceColor(Scheduler, item);
				ItemCollectionColorHelper.UpdateResourceBrushSchema(Scheduler, item);
				Subscribe(item);
				newStartingIndex++;
			}
		}
		void ProcessOldItems(IEnumerable<ResourceItem> items) {
			foreach (ResourceItem item in items)
				Unsubscribe(item);
		}
		void Subscribe(ResourceItem item) {
			item.PropertyChanged += OnItemPropertyChanged;
		}
		void Unsubscribe(ResourceItem item) {
			item.PropertyChanged -= OnItemPropertyChanged;
		}
		#region Event handlers
		void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			ResourceItem item = (ResourceItem)sender;
			string propName = e.PropertyName;
			Scheduler.RaiseItemPropertyChanged(new ItemPropertyChangedEventArgs(ItemType.ResourceItem, item, propName));
			if (propName == "BrushName")
				ItemCollectionColorHelper.UpdateResourceColor(Scheduler, item);
			// A direct Brush change affects rendering, so the scheduler queues visual data
			// recreation and a visible-intervals notification.
			if (propName == "Brush")
				Scheduler.QueueApplyChanges(SchedulerChangeActions.RecreateVisualData | SchedulerChangeActions.RaiseVisibleIntervalsChanged);
			// A visibility toggle inserts the item at its ordered slot or drops it from the
			// visible list.
			if (propName == "Visible") {
				if (item.Visible)
					AddVisibleResource(item);
				else
					RemoveVisibleResource(item);
			}
		}
		#endregion
		#region Visible Resource Sync
		void SyncVisibleResources(NotifyCollectionChangedEventArgs e) {
			if (e.Action == NotifyCollectionChangedAction.Add) {
				AddRangeVisibleResource(e.NewItems.OfType<ResourceItem>().Where(x => x.Visible));
				return;
			}
			if (e.Action == NotifyCollectionChangedAction.Remove) {
				foreach (ResourceItem item in e.OldItems)
					if (item.Visible)
						RemoveVisibleResource(item);
				return;
			}
			// Of the four old/new visibility combinations, both hidden leaves the visible list
			// unchanged. When both are visible, the new item takes the old item's slot.
			if (e.Action == NotifyCollectionChangedAction.Replace) {
				ResourceItem oldItem = (ResourceItem)e.OldItems[0];
				ResourceItem newItem = (ResourceItem)e.NewItems[0];
				if (oldItem.Visible && newItem.Visible)
					ReplaceVisibleResource(oldItem, newItem);
				else if (oldItem.Visible && !newItem.Visible)
					RemoveVisibleResource(oldItem);
				else if (newItem.Visible)
					AddVisibleResource(newItem);
				return;
			}
			if (e.Action == NotifyCollectionChangedAction.Move) {
				ResourceItem item = this[e.NewStartingIndex];
				if (item.Visible)
					MoveVisibleResource(item);
			}
			if (e.Action == NotifyCollectionChangedAction.Reset)
				ClearVisibleResources();
		}
		void AddVisibleResource(ResourceItem item) {
			int insertIndex = FindIndexVisibleResource(item);
			VisibleResourcesCore.Insert(insertIndex, item);
		}
		/// <summary>
		/// All new visible items go in as one block at the slot found for the first of them. When
		/// none is visible, the list is left alone.
		/// </summary>
		void AddRangeVisibleResource(IEnumerable<ResourceItem> items) {
			var first = items.FirstOrDefault();
			if (first == null)
				return;
			int insertIndex = FindIndexVisibleResource(first);
			VisibleResourcesCore.InsertRange(insertIndex, items);
		}
		void RemoveVisibleResource(ResourceItem item) {
			VisibleResourcesCore.Remove(item);
		}
		void ReplaceVisibleResource(ResourceItem oldItem, ResourceItem newItem) {
			VisibleResourcesCore[VisibleResourcesCore.IndexOf(oldItem)] = newItem;
		}
		void MoveVisibleResource(ResourceItem item) {
			int moveFromIndex = VisibleResourcesCore.IndexOf(item);
			// The target is computed while the item is still in the list, so an index past the
			// item's own slot is shifted back by one to match the list after removal.
			int moveToIndex = FindIndexVisibleResource(item);
			// Example: the item sits at 0 in a visible list of 3 and no other visible item has a
			// larger index. The search returns 3, which becomes 2, the last slot.
			if (moveToIndex > moveFromIndex)
				moveToIndex--;
			VisibleResourcesCore.Move(moveFromIndex, moveToIndex);
		}
		void ClearVisibleResources() {
			VisibleResourcesCore.Clear();
		}
		int FindIndexVisibleResource(ResourceItem item) {
			// Returns the position of the first visible item with a larger index, or the end of
			// the list if there is none. Example: visible indexes 0, 2, 5 and an item with index 3
			// give 2, inserting before 5. An item with index 7 gives 3, appending.
			int findIndex = VisibleResourcesCore.FindIndex(x => x.index > item.index);
			if (findIndex >= 0)
				return findIndex;
			return VisibleResourcesCore.Count;
		}
		#endregion
	}
}
