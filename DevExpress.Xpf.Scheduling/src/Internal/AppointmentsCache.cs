/*
 * Caches appointments per date range, loading each range once through the function passed to the
 * constructor and keeping it until Remove, UpdateIntervals or Clear drops it. Each cached range is
 * held in a nested ByResourcesCache. On the first resource-filtered query, that cache splits its
 * items into a shared list (items with an empty resource) and per-resource lists. Temporary items
 * are kept apart from the ranges and are not added to any range cache. They are merged into each
 * query result whose range and resources they match, and results are returned as new lists sorted
 * with DateTimeRangeHelper.Sort.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;


namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentsCache {
		/// <summary>
		/// Loader for one range, called by GetCache only on a miss; the returned list is kept by
		/// reference as that range's list of all items.
		/// </summary>
		private readonly Func<DateTimeRange, List<AppointmentItem>> @get;
		private readonly Dictionary<DateTimeRange, ByResourcesCache> cache = new Dictionary<DateTimeRange, ByResourcesCache>();
		private readonly List<AppointmentItem> temporaryItems = new List<AppointmentItem>();
		public AppointmentsCache(Func<DateTimeRange, List<AppointmentItem>> get) {
			this.@get = get;
		}
		public void AddTemporaryItem(AppointmentItem item) {
			temporaryItems.Add(item);
		}
		public void RemoveTemporaryItem(AppointmentItem item) {
			temporaryItems.Remove(item);
		}
		public void Remove(DateTimeRange interval) {
			cache.Remove(interval);
		}
		public void Clear() {
			cache.Clear();
			temporaryItems.Clear();
		}
		/// <summary>
		/// Keeps only the cached ranges found in intervals, matched by the ranges' equality. Keys
		/// are collected first because removing from a Dictionary while enumerating its Keys
		/// throws. Temporary items are not touched.
		/// </summary>
		public void UpdateIntervals(IList<DateTimeRange> intervals) {
			var keysToRemove = new List<DateTimeRange>();
			foreach(var key in cache.Keys) {
				if(!intervals.Contains(key))
					keysToRemove.Add(key);
			}
			keysToRemove.ForEach(x => Remove(x));
		}
		public List<AppointmentItem> GetAppointments(DateTimeRange interval) {
			var result = GetCache(interval).GetAppointments();
			AddTemporaryItemsIfNeeded(result, interval, null);
			return result;
		}
		public List<AppointmentItem> GetAppointments(DateTimeRange interval, object resourceId) {
			var result = GetCache(interval).GetAppointments(resourceId);
			// The single id is wrapped in a list so temporary items go through the same
			// HasAtLeastOneResource check as in the multi-resource overload.
			AddTemporaryItemsIfNeeded(result, interval, new List<object> { resourceId });
			return result;
		}
		public List<AppointmentItem> GetAppointments(DateTimeRange interval, IEnumerable<object> resourceIds) {
			var result = GetCache(interval).GetAppointments(resourceIds);
			AddTemporaryItemsIfNeeded(result, interval, new List<object>(resourceIds));
			return result;
		}
		public List<AppointmentItem> GetAppointments(IEnumerable<DateTimeRange> intervals, object resourceId) {
			// A HashSet gathers items from all ranges, so an appointment that falls in several
			// ranges appears once before the resource filter runs.
			var appointments = new HashSet<AppointmentItem>();
			foreach(var interval in intervals)
				GetCache(interval).GetAppointments(resourceId).ForEach(x => appointments.Add(x));
			var result = new List<AppointmentItem>(appointments.Where(x => x.HasResource(resourceId)));
			// Temporary items are added after the filter; the per-range cache query does not
			// include them.
			foreach(var item in temporaryItems)
				if(item.HasResource(resourceId) && intervals.Any(x => DateTimeRangeHelper.HasItem(x, item)))
					result.Add(item);
			result.Sort(DateTimeRangeHelper.Sort);
			return result;
		}
		public List<AppointmentItem> GetAppointments(IEnumerable<DateTimeRange> intervals, List<object> resourceIds) {
			var appointments = new HashSet<AppointmentItem>();
			foreach(var interval in intervals)
				GetCache(interval).GetAppointments().ForEach(x => appointments.Add(x));
			// Unlike the single-resource overload, this reads every item of each range and filters
			// afterwards, so the ranges' per-resource split is not built by this call.
			var result = new List<AppointmentItem>(appointments.Where(x => x.HasAtLeastOneResource(resourceIds, true)));
			foreach(var item in temporaryItems)
				if(item.HasAtLeastOneResource(resourceIds, true) && intervals.Any(x => DateTimeRangeHelper.HasItem(x, item)))
					result.Add(item);
			result.Sort(DateTimeRangeHelper.Sort);
			return result;
		}
		public bool HasAnyAppointment(DateTimeRange interval) {
			return GetCache(interval).HasAppointments() ||
				temporaryItems.Any(x => DateTimeRangeHelper.HasItem(interval, x));
		}
		public bool HasAnyAppointment(DateTimeRange interval, object resourceId) {
			return GetCache(interval).HasAppointments(resourceId) ||
				temporaryItems.Any(x => x.HasResource(resourceId) && DateTimeRangeHelper.HasItem(interval, x));
		}
		/// <summary>
		/// Returns on the first range with a match; an empty sequence of intervals gives false.
		/// </summary>
		public bool HasAnyAppointment(IEnumerable<DateTimeRange> intervals, object resourceId) {
			foreach(var interval in intervals)
				if(HasAnyAppointment(interval, resourceId))
					return true;
			return false;
		}
		/// <summary>
		/// Appends temporary items that lie in interval and match resourceIds, where callers pass
		/// null when no resource filter applies. The list is sorted again only if something was
		/// added, since the range result arrives already sorted.
		/// </summary>
		void AddTemporaryItemsIfNeeded(List<AppointmentItem> items, DateTimeRange interval, List<object> resourceIds) {
			bool hasChanges = false;
			foreach(var item in temporaryItems)
				if(item.HasAtLeastOneResource(resourceIds, true) && DateTimeRangeHelper.HasItem(interval, item)) {
					items.Add(item);
					hasChanges = true;
				}
			if(hasChanges)
				items.Sort(DateTimeRangeHelper.Sort);
		}
		/// <summary>
		/// First request for a range calls the loader and stores the wrapper under that exact key.
		/// Later requests for the same range reuse it, even if the source data has changed, until
		/// the key is removed.
		/// </summary>
		ByResourcesCache GetCache(DateTimeRange interval) {
			ByResourcesCache result;
			if(!cache.TryGetValue(interval, out result)) {
				var items = @get(interval);
				result = new ByResourcesCache(items);
				cache[interval] = result;
			}
			return result;
		}
		/// <summary>
		/// Holds one range's items. isSorted records whether shared and byResources have been
		/// filled from all; the split is built lazily and then kept in step by Add and Remove.
		/// </summary>
		class ByResourcesCache {
			readonly List<AppointmentItem> all;
			readonly List<AppointmentItem> shared;
			readonly Dictionary<object, List<AppointmentItem>> byResources;
			bool isSorted;
			public ByResourcesCache() {
				this.all = new List<AppointmentItem>(1);
				this.shared = new List<AppointmentItem>();
				this.byResources = new Dictionary<object, List<AppointmentItem>>();
			}
			public ByResourcesCache(List<AppointmentItem> items) {
				this.all = items;
				this.shared = new List<AppointmentItem>();
				this.byResources = new Dictionary<object, List<AppointmentItem>>();
			}
			public int Count {
				get { return all.Count; }
			}
			/// <summary>
			/// Once the split exists, a new item is also filed into shared or its resource lists;
			/// before that, the next SortIfNeeded picks it up from all.
			/// </summary>
			public void Add(AppointmentItem item) {
				all.Add(item);

				if(isSorted)
					SortOut(item);
			}
			/// <summary>
			/// An item found in shared is in no resource list, so the search ends there; otherwise
			/// it is removed from every resource list. Emptying the range resets isSorted so the
			/// split is rebuilt on the next filtered query.
			/// </summary>
			public void Remove(AppointmentItem item) {
				if(!all.Remove(item))
					return;
				if(isSorted) {

					if(shared.Remove(item))
						return;
					foreach(var list in byResources.Values)
						list.Remove(item);
				}
				if(Count == 0)
					isSorted = false;
			}
			public List<AppointmentItem> GetAppointments() {
				var result = new List<AppointmentItem>(all);
				result.Sort(DateTimeRangeHelper.Sort);
				return result;
			}
			public List<AppointmentItem> GetAppointments(object resourceId) {
				// A null or empty-resource id means no filter, so every item is returned and the
				// split is not built.
				if(IsResourceIdEmpty(resourceId))
					return GetAppointments();
				SortIfNeeded();
				// Shared items belong to every resource, so they are part of each resource's
				// result.
				var result = new List<AppointmentItem>(shared);
				result.AddRange(GetCache(resourceId));
				result.Sort(DateTimeRangeHelper.Sort);
				return result;
			}
			public List<AppointmentItem> GetAppointments(IEnumerable<object> resourceIds) {
				SortIfNeeded();
				// The HashSet drops duplicates of items filed under more than one of the requested
				// resources before the shared items are added.
				var items = new HashSet<AppointmentItem>();
				foreach(var resourceId in resourceIds)
					GetCache(resourceId).ForEach(x => items.Add(x));
				var result = new List<AppointmentItem>(shared);
				result.AddRange(items);
				result.Sort(DateTimeRangeHelper.Sort);
				return result;
			}
			public bool HasAppointments() {
				return all.Count > 0;
			}
			public bool HasAppointments(object resourceId) {
				if(IsResourceIdEmpty(resourceId))
					return all.Count > 0;
				SortIfNeeded();
				// Any shared item counts as an appointment for every resource.
				if(shared.Count > 0)
					return true;
				return GetCache(resourceId).Count > 0;
			}
			private bool IsResourceIdEmpty(object resourceId) {
				// The cast makes this a reference comparison with ResourceItemEmpty.Id, not a call
				// to Equals.
				return resourceId == null || resourceId == (object)ResourceItemEmpty.Id;
			}
			private void SortIfNeeded() {
				if(!isSorted) {
					SortOut();
					isSorted = true;
				}
			}
			private void SortOut() {
				foreach(var item in all) {
					SortOut(item);
				}
			}
			/// <summary>
			/// An item with an empty resource goes only to shared; otherwise it is added to the
			/// list of each of its ResourceIds, so an item with several resources sits in several
			/// lists.
			/// </summary>
			private void SortOut(AppointmentItem item) {
				if(item.HasEmptyResource()) {
					shared.Add(item);
					return;
				}
				foreach(var resourceId in item.ResourceIds)
					GetCache(resourceId).Add(item);
			}
			/// <summary>
			/// An unknown resource gets an empty list that is stored, so even a lookup for a
			/// resource with no items adds a key to byResources.
			/// </summary>
			private List<AppointmentItem> GetCache(object key) {
				List<AppointmentItem> result;
				if(!byResources.TryGetValue(key, out result)) {
					result = new List<AppointmentItem>(1);
					byResources[key] = result;
				}
				return result;
			}
		}
	}
}
