/*
 * Keeps the scheduler's time region items in step with their source data and the scheduler. Each
 * item's changing, changed, custom field and resource events are routed through handlers that
 * decide whether the change touches a recurrence pattern (PatternController) or a plain interval
 * index (TreeController). Every such path ends by queueing a time region layout update. Type
 * changes run in two phases: OnItemTypeChanging sees the old type and may throw or detach state,
 * and OnItemTypeChanged sees the new type and re-registers it. A nested comparer orders items by
 * their pattern's position in the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling {
	public class TimeRegionItemCollection : SchedulerItemBaseCollection<TimeRegionItem> {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Tuple<string, string, DateTime, DateTime>[] CreateDefaultItemInfos() {
			// The names array is treated as pairs, but only its first half is read by index i. For
			// example, 6 names give 3 tuples using names 0 to 2, with one-hour spans starting 0, 1
			// and 2 hours from now.
			int pairsCount = DefaultBrushNames.TimeRegions.Length / 2;
			Tuple<string, string, DateTime, DateTime>[] res = new Tuple<string, string, DateTime, DateTime>[pairsCount];
			for (int i = 0; i < pairsCount; i++)
				res[i] = Tuple.Create(i.ToString(), DefaultBrushNames.TimeRegions[i], DateTime.Now.AddHours(i), DateTime.Now.AddHours(i + 1));
			return res;
		}
		private TimeRegionItemComparer Comparer { get; }
		public TimeRegionItemCollection(SchedulerControl scheduler)
			: base(scheduler) {
			// The comparer keeps a reference to this collection so it can look up patterns and
			// their positions while sorting.
			this.Comparer = new TimeRegionItemComparer(this);
			scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
		}
		void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// A change to either brush set can alter the resolved color of any item, so every item
			// is recolored.
			if (e.Property == SchedulerControl.DefaultBrushSetProperty || e.Property == SchedulerControl.BrushSetProperty)
				ForEach(x => ItemCollectionColorHelper.UpdateTimeRegionColor(Scheduler, x), false);
		}
		void ProcessNewItems(IEnumerable<TimeRegionItem> items) {
			// Base processing of added items takes a callback, which here gives each new item its
			// color.
			ProcessNewItemsCore(items, (x) => ItemCollectionColorHelper.UpdateTimeRegionColor(Scheduler, x));
		}
		void ProcessOldItems(IEnumerable<TimeRegionItem> items) {
			ProcessOldItemsCore(items);
		}
		protected override void Subscribe(TimeRegionItem item) {
			// Detaching first means a repeated Subscribe never attaches the same handler twice.
			// Removing a handler that was never added does nothing in C#.
			Unsubscribe(item);
			item.PropertyChanging += this.OnItemPropertyChanging;
			item.PropertyChanged += this.OnItemPropertyChanged;
			item.CustomFields.PropertyChanged += this.OnCustomFieldsChanged;
			item.ResourceIdsChanged += this.OnItemResourceIdsChanged;
		}
		protected override void Unsubscribe(TimeRegionItem item) {
			item.PropertyChanging -= this.OnItemPropertyChanging;
			item.PropertyChanged -= this.OnItemPropertyChanged;
			item.CustomFields.PropertyChanged -= this.OnCustomFieldsChanged;
			item.ResourceIdsChanged -= this.OnItemResourceIdsChanged;
		}
		void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e) {
			TimeRegionItem item = (TimeRegionItem)sender;
			// The cast expects the extended args that carry NewValue. Plain
			// PropertyChangingEventArgs would throw InvalidCastException here.
			NotifyPropertyChangedBase.PropertyChangingEventArgsEx newEventArgs = (NotifyPropertyChangedBase.PropertyChangingEventArgsEx)e;
			// Validation runs first for every property. On an Occurrence it assigns
			// ChangedOccurrence, which raises a nested "Type" change back through this handler
			// before the original property is stored.
			this.ValidateItemPropertyChanging(item, newEventArgs);
			if (e.PropertyName == "Type") {
				this.OnItemTypeChanging(item, (TimeRegionType)newEventArgs.NewValue);
				return;
			}
		}
		void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			TimeRegionItem item = (TimeRegionItem)sender;
			string propertyName = e.PropertyName;
			// The scheduler-level notification is raised for every property, before any
			// type-specific handling.
			Scheduler.RaiseItemPropertyChanged(new ItemPropertyChangedEventArgs(ItemType.TimeRegionItem, item, propertyName));
			NotifyPropertyChangedBase.PropertyChangedEventArgsEx newEventArgs = (NotifyPropertyChangedBase.PropertyChangedEventArgsEx)e;
			// Any property can affect the filter result, so visibility is rechecked for each
			// change.
			this.UpdateViewIfVisibilityChanged(item);
			if (propertyName == "Type") {
				this.OnItemTypeChanged(item, (TimeRegionType)newEventArgs.OldValue);
				return;
			}
			if (propertyName == "Interval") {
				this.OnItemIntervalChanged(item);
				return;
			}
			// Start and end changes are left to the "QueryInterval" notification, which carries
			// the old range that the index needs.
			if (propertyName == "QueryStart" || propertyName == "QueryEnd")
				return;
			if (propertyName == "QueryInterval") {
				this.OnItemQueryIntervalChanged(item, (DevExpress.Mvvm.DateTimeRange)newEventArgs.OldValue);
				return;
			}
			if (propertyName == "BrushName") {
				ItemCollectionColorHelper.UpdateTimeRegionColor(Scheduler, item);
				return;
			}
			// Any other property of a pattern can change its generated occurrences, so the pattern
			// is reloaded. For other types only the layout is refreshed.
			if (item.Type == TimeRegionType.Pattern) {
				if (newEventArgs.PropertyName == "RecurrenceInfoId") {
					this.OnItemRecurrenceIdChanged(item, newEventArgs.OldValue);
					return;
				}
				this.OnPatternItemPropertyChanged(item);
				return;
			}
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		void OnCustomFieldsChanged(object sender, PropertyChangedEventArgs e) {
			ExpandoDictionaryObject customFields = sender as ExpandoDictionaryObject;
			// The custom field dictionary's owner field leads back to the item whose fields
			// changed.
			TimeRegionItem item = customFields.owner as TimeRegionItem;
			UpdateViewIfVisibilityChanged(item);
		}
		void UpdateViewIfVisibilityChanged(TimeRegionItem item) {
			// The previous visibility is read before the stamp is cleared and the filter is run
			// again, so the comparison is against this call's result.
			bool oldVisibility = item.visible;
			item.filterTimeStamp = DateTime.MinValue;
			bool newVisibility = Scheduler.FilterTimeRegionItem(item);
			if (oldVisibility != newVisibility)
				Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		void ValidateItemPropertyChanging(TimeRegionItem item, NotifyPropertyChangedBase.PropertyChangingEventArgsEx e) {
			// Type changes are exempt. This also ends the recursion when the assignment below
			// raises its own "Type" change.
			if (e.PropertyName == "Type")
				return;
			if (item.Type == TimeRegionType.Occurrence) {
				item.Type = TimeRegionType.ChangedOccurrence;
			}
		}
		void OnItemTypeChanging(TimeRegionItem item, TimeRegionType newType) {
			// Runs before the new type is stored, so item.Type is still the old type. Normal may
			// only become Pattern, and Pattern may only become Normal. Moving from Normal, Pattern
			// or DeletedOccurrence to a disallowed target throws before the value changes.
			if (item.Type == TimeRegionType.Normal) {
				switch (newType) {
					default:
						return;
					case TimeRegionType.Pattern:
						return;
					case TimeRegionType.Occurrence:
						throw new InvalidOperationException("Normal appointments can only be converted to Pattern.");
					case TimeRegionType.ChangedOccurrence:
						throw new InvalidOperationException("Normal appointments can only be converted to Pattern.");
					case TimeRegionType.DeletedOccurrence:
						throw new InvalidOperationException("Normal appointments can only be converted to Pattern.");
				}
			} else if (item.Type == TimeRegionType.Pattern) {
				switch (newType) {
					default:
						return;
					case TimeRegionType.Normal:
						// When a pattern becomes Normal, all of its stored exceptions are removed
						// from the collection. They are materialized with ToList before Remove is
						// called on each one.
						PatternController.GetExceptions(item.RecurrenceInfoId).ToList().ForEach(x => Remove(x));
						return;
					case TimeRegionType.Occurrence:
						throw new InvalidOperationException("Pattern appointments can only be converted to Normal.");
					case TimeRegionType.ChangedOccurrence:
						throw new InvalidOperationException("Pattern appointments can only be converted to Normal.");
					case TimeRegionType.DeletedOccurrence:
						throw new InvalidOperationException("Pattern appointments can only be converted to Normal.");
					case TimeRegionType.Pattern:
						return;
				}
			} else if (item.Type == TimeRegionType.Occurrence) {
				// This switch has no default, so any target other than Normal or Pattern falls
				// through and is allowed.
				switch (newType) {
					case TimeRegionType.Normal:
						throw new InvalidOperationException("Cannot convert Occurrence appointments to Normal directly.\r\nYou can do the following:\r\noccurrence.Type = AppointmentType.DeletedOccurrence;\r\nvar newNormalApt = scheduler.CopyAppointment(occurrence);\r\nnewNormalApt.Type = AppointmentType.Normal;\r\nscheduler.AppointmentItems.Add(newNormalApt);");
					case TimeRegionType.Pattern:
						throw new InvalidOperationException("Cannot convert Occurrence appointments to Pattern directly.\r\nYou can do the following:\r\noccurrence.Type = AppointmentType.DeletedOccurrence;\r\nvar newPatternApt = scheduler.CopyAppointment(occurrence);\r\nnewPatternApt.Type = AppointmentType.Pattern;\r\nscheduler.AppointmentItems.Add(newPatternApt);");
				}
			} else if (item.Type == TimeRegionType.ChangedOccurrence) {
				switch (newType) {
					default:
						return;
					case TimeRegionType.Normal:
						throw new InvalidOperationException("Cannot convert ChangedOccurrence appointments to Normal directly.\r\nYou can do the following:\r\nchangedOccurrence.Type = AppointmentType.DeletedOccurrence;\r\nvar newNormalApt = scheduler.CopyAppointment(changedOccurrence);\r\nnewNormalApt.Type = AppointmentType.Normal;\r\nscheduler.AppointmentItems.Add(newNormalApt);");
					case TimeRegionType.Pattern:
						throw new InvalidOperationException("Cannot convert ChangedOccurrence appointments to Pattern directly.\r\nYou can do the following:\r\nchangedOccurrence.Type = AppointmentType.DeletedOccurrence;\r\nvar newPatternApt = scheduler.CopyAppointment(changedOccurrence);\r\nnewPatternApt.Type = AppointmentType.Pattern;\r\nscheduler.AppointmentItems.Add(newPatternApt);");
					case TimeRegionType.Occurrence:
						// Removing the item drops it from the stored exceptions. Subscribing again
						// keeps its handlers attached, so the upcoming "Type" changed event still
						// reaches OnItemTypeChanged, which reattaches it to the pattern.
						Remove(item);
						Subscribe(item);
						return;
					case TimeRegionType.DeletedOccurrence:
						// The exception entry is dropped now and registered again under the new
						// type in OnItemTypeChanged.
						PatternController.RemoveException(item.RecurrenceInfoId, item.RecurrenceIndex);
						return;
					case TimeRegionType.ChangedOccurrence:
						return;
				}
			} else if (item.Type == TimeRegionType.DeletedOccurrence) {
				switch (newType) {
					default:
						return;
					case TimeRegionType.Normal:
						throw new InvalidOperationException("DeletedOccurrence appointments can only be converted to Occurrence.");
					case TimeRegionType.Pattern:
						throw new InvalidOperationException("DeletedOccurrence appointments can only be converted to Occurrence.");
					case TimeRegionType.Occurrence:
						Remove(item);
						Subscribe(item);
						return;
					case TimeRegionType.ChangedOccurrence:
						PatternController.RemoveException(item.RecurrenceInfoId, item.RecurrenceIndex);
						return;
				}
			}
		}
		void OnItemTypeChanged(TimeRegionItem item, TimeRegionType oldType) {
			// The finally block queues the layout update on every path, including early returns
			// and thrown exceptions.
			try {
				if (oldType == TimeRegionType.Pattern) {
					TimeRegionType type = item.Type;
					if (type != TimeRegionType.Normal)
						return;

					// A former pattern is no longer a pattern registration; its exceptions were
					// already removed during the changing phase. It then gets a query interval
					// like a Normal item.
					PatternController.Remove(item.RecurrenceInfoId, false);
					UpdateItemQueryInterval(item);
					return;
				}
				if (oldType == TimeRegionType.Occurrence) {
					switch (item.Type) {
						case TimeRegionType.ChangedOccurrence:
							// A generated occurrence that becomes an exception is added to the
							// collection as a stored item. Its handlers are detached first.
							Unsubscribe(item);
							Add(item);
							return;
						case TimeRegionType.DeletedOccurrence:
							Unsubscribe(item);
							Add(item);
							return;
						default:
							return;
					}
				} else if (oldType == TimeRegionType.ChangedOccurrence) {
					switch (item.Type) {
						case TimeRegionType.Occurrence:
							// Before the item returns to being a plain occurrence, its values are
							// reset to what the pattern generates.
							RestorePropertiesOfException(item);
							PatternController.AttachOccurrence(item.RecurrenceInfoId, item.RecurrenceIndex, item);
							return;
						case TimeRegionType.DeletedOccurrence:
							PatternController.AddException(item.RecurrenceInfoId, item.RecurrenceIndex, item);
							return;
						default:
							return;
					}
				} else if (oldType == TimeRegionType.DeletedOccurrence) {
					switch (item.Type) {
						case TimeRegionType.Occurrence:
							RestorePropertiesOfException(item);
							PatternController.AttachOccurrence(item.RecurrenceInfoId, item.RecurrenceIndex, item);
							return;
						case TimeRegionType.ChangedOccurrence:
							PatternController.AddException(item.RecurrenceInfoId, item.RecurrenceIndex, item);
							return;
						default:
							return;
					}
				}
			}
			finally {
				Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
			}
		}
		void OnPatternItemPropertyChanged(TimeRegionItem item) {
			PatternController.Reload(item.RecurrenceInfoId);
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		void OnItemRecurrenceIdChanged(TimeRegionItem item, object oldValue) {
			// A null old id means no earlier pattern registration exists to remove.
			if (oldValue != null)
				PatternController.Remove(oldValue, false);
			PatternController.Add(item.RecurrenceInfoId, item);
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		void OnItemResourceIdsChanged(object sender, EventArgs e) {
			TimeRegionItem item = (TimeRegionItem)sender;
			// Editing the resources of a generated occurrence turns it into a changed occurrence,
			// as other edits do through ValidateItemPropertyChanging.
			if (item.Type == TimeRegionType.Occurrence) {
				item.Type = TimeRegionType.ChangedOccurrence;
			}
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		void OnItemIntervalChanged(TimeRegionItem item) {
			if (item.Type == TimeRegionType.Pattern) {
				OnPatternItemPropertyChanged(item);
				return;
			}
			UpdateItemQueryInterval(item);
		}
		void OnItemQueryIntervalChanged(TimeRegionItem item, DevExpress.Mvvm.DateTimeRange oldValue) {
			if (item.Type == TimeRegionType.Normal || item.Type == TimeRegionType.Pattern) {
				// Normal and Pattern items are indexed by query interval. The old range is needed
				// to find and remove the stale entry before re-adding under the new one.
				TreeController.Remove(oldValue, item);
				TreeController.Add(item.QueryInterval, item);
			} else if (item.Type == TimeRegionType.ChangedOccurrence || item.Type == TimeRegionType.DeletedOccurrence) {
				// Exceptions are keyed by pattern id and recurrence index, so they are
				// re-registered to pick up the new interval.
				PatternController.RemoveException(item.RecurrenceInfoId, item.RecurrenceIndex);
				PatternController.AddException(item.RecurrenceInfoId, item.RecurrenceIndex, item);
			}
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		TimeRegionItem CreateTimeRegion(object sourceObject) {
			TimeRegionItem item = new TimeRegionItem();
			item.Init(Scheduler);
			item.Bind(sourceObject, Mappings);
			return item;
		}
		/// <summary>
		/// Rebuilds an exception from its pattern. Handlers are detached while values are written.
		/// Otherwise each assignment on an Occurrence would go through ValidateItemPropertyChanging
		/// and turn it back into ChangedOccurrence.
		/// </summary>
		void RestorePropertiesOfException(TimeRegionItem item, bool subscribe = true) {
			TimeRegionItem pattern = PatternController.GetPattern(item.RecurrenceInfoId);
			// Without a pattern there is nothing to restore from, so the item is left unchanged.
			if (pattern == null)
				return;
			DateTime start = PatternController.GetOccurrenceStart(item.RecurrenceInfoId, item.RecurrenceIndex);
			TimeRegionItem occurrence = CreateOccurrence(pattern, item.RecurrenceIndex, start);
			if (subscribe)
				Unsubscribe(item);
			item.Start = start;
			// For example, an occurrence starting at 9:00 of a two-hour pattern ends at 11:00.
			item.End = start + pattern.Duration;
			item.TimeZoneId = occurrence.TimeZoneId;
			TimeRegionItem.CopyProperties(occurrence, item, false, false, false);
			item.AssignRecurrenceInfoFromPattern(pattern);
			if (subscribe)
				Subscribe(item);
		}
		protected override TimeRegionItem CreateItemCore(object sourceObject) {
			return CreateTimeRegion(sourceObject);
		}
		protected override void OnCollectionClearing() {
			// Handlers are detached from every item and both controllers are emptied before the
			// base clear runs.
			foreach (TimeRegionItem current in this)
				Unsubscribe(current);
			PatternController.Clear(true);
			TreeController.Clear();
			base.OnCollectionClearing();
		}
		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			// Listeners are told about the change before old and new items are processed. The
			// layout update is queued last.
			base.OnCollectionChanged(e);
			Scheduler.RaiseItemsCollectionChanged(new ItemsCollectionChangedEventArgs(ItemType.TimeRegionItem, e, this));
			if (e.OldItems != null)
				ProcessOldItems(e.OldItems.OfType<TimeRegionItem>());
			if (e.NewItems != null)
				ProcessNewItems(e.NewItems.OfType<TimeRegionItem>());
			Scheduler.QueueApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
		}
		protected override TimeRegionItem CopyItemCore(TimeRegionItem source, DateTime start, DateTime end) {
			// A copy gets its own fresh source object and is marked as a generated occurrence
			// before it receives the source's range and properties.
			TimeRegionItem item = CreateTimeRegion(CreateSourceObjectCore());
			item.Type = TimeRegionType.Occurrence;
			item.Start = start;
			item.End = end;
			item.TimeZoneId = source.TimeZoneId;
			TimeRegionItem.CopyProperties(source, item, false, false, false);
			return item;
		}
		internal void SortItems(List<TimeRegionItem> items) {
			items.Sort(Comparer);
		}
		protected internal override Func<TimeRegionItem, bool> GetFilter() {
			return new Func<TimeRegionItem, bool>(Scheduler.FilterTimeRegionItem);
		}
		public class TimeRegionItemComparer : IComparer<TimeRegionItem> {
			TimeRegionItemCollection owner;
			public TimeRegionItemComparer(TimeRegionItemCollection owner) {
				this.owner = owner;
			}
			public int Compare(TimeRegionItem x, TimeRegionItem y) {
				// Occurrences are ranked through their pattern. Items of the same pattern are
				// ordered by date range; otherwise the pattern's position in the collection
				// decides. For example, an occurrence of a pattern at index 2 sorts before a
				// Normal item at index 5.
				TimeRegionItem xPattern = x.IsOccurrence ? owner.PatternController.GetPattern(x.RecurrenceInfoId) : x;
				TimeRegionItem yPattern = y.IsOccurrence ? owner.PatternController.GetPattern(y.RecurrenceInfoId) : y;
				if (xPattern == yPattern)
					return DateTimeRangeHelper.Sort(x, y);
				int xIndex = owner.IndexOf(xPattern);
				int yIndex = owner.IndexOf(yPattern);
				if (xIndex < yIndex)
					return -1;
				else if (xIndex > yIndex)
					return 1;
				else
					return 0;
			}
		}
	}
}
