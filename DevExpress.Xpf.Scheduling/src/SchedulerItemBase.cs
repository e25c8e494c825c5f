/*
 * Holds the scheduling state of one scheduler item and keeps its parts consistent. These parts are
 * start and end with a derived duration and interval, the recurrence rule or a reference to a
 * pattern, and a single resource id mirrored by a resource id collection. BindCore links these
 * properties to the item's source object through the configured mappings and requires Init to have
 * supplied a time zone engine first. Change handlers link the properties to one another, and lock
 * flags and Locker objects stop them from re-entering while one property updates another.
 * Query-time helpers test whether the item belongs to a set of resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Xml;
namespace DevExpress.Xpf.Scheduling {
	public abstract class SchedulerItemBase : SourceObjectContainer {
		DevExpress.Mvvm.Native.IDataBinder<ExpandoDictionaryObject> customFieldsBinder;
		DateTime start;
		DateTime end;
		TimeSpan duration;
		DateTimeRange interval;
		string timeZoneId;
		IRecurrenceInfo recurrenceInfo;
		object recurrenceInfoId;
		int recurrenceIndex = -1;
		DateTime queryStart;
		DateTime queryEnd;
		DateTimeRange queryInterval;
		internal bool visible = true;
		internal DateTime filterTimeStamp;
		object resourceId;
		DXObservableCollection<object> resourceIds;
		bool hasEmptyResource = true;
		SchedulerControl scheduler;
		internal TimeZoneEngine timeZoneEngine;
		/// <summary>
		/// These values are supplied by subclasses and decide how dates are converted and whether
		/// one or several resource ids are bound.
		/// </summary>
		protected abstract DateTimeSavingMode DateTimeSavingMode { get; }
		protected abstract bool ResourceSharing { get; }
		protected abstract void UpdateSource(string boundProperty);
		internal abstract bool IsPattern { get; }
		internal abstract bool IsNormal { get; }
		internal abstract bool IsRegularOccurrence { get; }
		protected abstract DateTime CoerceStart(DateTime value);
		protected abstract DateTime CoerceEnd(DateTime value);
		internal SchedulerItemBaseMappings Mappings { get { return (SchedulerItemBaseMappings)base.Mappings; } }
		protected void BindCore<T>(IDataBinder<T> binder) where T : SchedulerItemBase {
			// Init must have run first; without a time zone engine the date and recurrence
			// bindings cannot convert values.
			if (timeZoneEngine == null)
				throw new InvalidOperationException();
			if (Mappings.Id != null)
				MappingsHelper.BindObject<T>((T)(object)this, binder, "Id", x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
			if (Mappings.TimeZoneId != null)
				MappingsHelper.BindTimeZoneId<T>((T)(object)this, binder, DateTimeSavingMode);
			if (Mappings.Start != null)
				MappingsHelper.BindDateTime<T>((T)(object)this, binder, "Start", x => x.Mappings.Start, x => x.Start, (x, v) => x.Start = v, DateTimeSavingMode);
			if (Mappings.End != null)
				MappingsHelper.BindDateTime<T>((T)(object)this, binder, "End", x => x.Mappings.End, x => x.End, (x, v) => x.End = v, DateTimeSavingMode);
			if (Mappings.RecurrenceInfo != null)
				MappingsHelper.BindRecurrenceInfo<T>((T)(object)this, binder, DateTimeSavingMode);
			if (Mappings.QueryStart != null)
				MappingsHelper.BindDateTime<T>((T)(object)this, binder, "QueryStart", x => x.Mappings.QueryStart, x => x.QueryStart, (x, v) => { }, DateTimeSavingMode);
			if (Mappings.QueryEnd != null)
				MappingsHelper.BindDateTime<T>((T)(object)this, binder, "QueryEnd", x => x.Mappings.QueryEnd, x => x.QueryEnd, (x, v) => { }, DateTimeSavingMode);
			if (Mappings.ResourceId != null) {
				// With resource sharing the whole ResourceIds collection is mapped; otherwise only
				// the single ResourceId is.
				if (ResourceSharing)
					MappingsHelper.BindItemResourceIds<T>((T)(object)this, binder);
				else
					MappingsHelper.BindItemResourceId<T>((T)(object)this, binder);
			}
			// Custom fields get their own binder, which UnBind disposes.
			customFieldsBinder = DataBinder.New(CustomFields, SourceObject, false, false);
			MappingsHelper.BindCustomFields<SchedulerItemBase>(this, customFieldsBinder, Mappings);
		}
		protected override void UnBind() {
			if (customFieldsBinder != null) {
				customFieldsBinder.Dispose();
				customFieldsBinder = null;
			}
			CustomFields.Clear();
		}
		protected SchedulerItemBase() : base(true) {
			// Capacity 1 matches the common single-resource case; the subscription keeps
			// ResourceId and the source in step with the collection.
			resourceIds = new DXObservableCollection<object>(1);
			ResourceIds.CollectionChanged += OnResourceIdsCollectionChanged;
		}
		internal virtual void Init(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			timeZoneEngine = scheduler.TimeZoneEngine;
		}
		internal virtual void UnInit() {
			scheduler = null;
		}
		protected SchedulerControl Scheduler { get { return scheduler; } }
		protected virtual bool IsItemBase { get { return true; } }
		public IRecurrenceInfo RecurrenceInfo {
			get { return recurrenceInfo; }
			set { this.SetProperty(ref recurrenceInfo, value, () => RecurrenceInfo, null, OnRecurrenceInfoChanged); }
		}
		internal virtual bool IsDeletedOccurrence { get { return false; } }
		internal virtual bool IsChangedOccurrence { get { return false; } }
		public DateTime Start {
			get { return start; }
			set { this.SetProperty(ref start, CoerceStart(value), () => Start, OnStartChanged); }
		}
		public DateTime End {
			get { return end; }
			set { this.SetProperty(ref end, CoerceEnd(value), () => End, OnEndChanged); }
		}
		public TimeSpan Duration {
			get { return duration; }
			private set { this.SetProperty(ref duration, value, () => Duration); }
		}
		public DateTimeRange Interval {
			get { return interval; }
			private set { this.SetProperty(ref interval, value, () => Interval); }
		}
		public string TimeZoneId {
			get { return timeZoneId; }
			set { this.SetProperty(ref timeZoneId, value, () => TimeZoneId); }
		}
		public object RecurrenceInfoId {
			get { return recurrenceInfoId; }
			protected internal set { this.SetProperty(ref recurrenceInfoId, value, () => RecurrenceInfoId); }
		}
		public int RecurrenceIndex {
			get { return recurrenceIndex; }
			protected internal set { this.SetProperty(ref recurrenceIndex, value, () => RecurrenceIndex); }
		}
		public DateTime QueryStart {
			get { return queryStart; }
			private set { this.SetProperty(ref queryStart, value, () => QueryStart); }
		}
		public DateTime QueryEnd {
			get { return queryEnd; }
			private set { this.SetProperty(ref queryEnd, value, () => QueryEnd); }
		}
		internal DateTimeRange QueryInterval {
			get { return queryInterval; }
			private set { this.SetProperty(ref queryInterval, value, () => QueryInterval); }
		}
		public object ResourceId {
			get { return resourceId; }
			set { this.SetProperty(ref resourceId, CoerceResourceId(value), () => ResourceId, OnResourceIdChanged); }
		}
		public DXObservableCollection<object> ResourceIds { get { return resourceIds; } }
		bool lockRecurrenceInfoPropertyChanged;
		bool lockOnResourceIdChanged;
		Locker updateIntervalLocker = new Locker();
		Locker startChangedLocker = new Locker();
		Locker endChangedLocker = new Locker();
		public event EventHandler ResourceIdsChanged;
		#region Property Invokers
		void OnResourceIdsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateHasEmptyResource();
			UpdateSource("ResourceIds");
			// The lock stops OnResourceIdChanged from writing back into the collection that is
			// being handled here.
			lockOnResourceIdChanged = true;
			ResourceId = ResourceIds.FirstOrDefault();
			lockOnResourceIdChanged = false;
			var handler = ResourceIdsChanged;
			if (handler != null)
				handler(this, e);
			// This check runs after the source, ResourceId and subscribers have been updated, so
			// the value is already in the collection when the exception is thrown.
			if (e.NewItems != null && e.NewItems.OfType<object>().Contains(EmptyResourceId.Id))
				throw new InvalidOperationException("The ResourceIds collection cannot contain the EmptyResourceId.Id value.");
		}
		void UpdateHasEmptyResource() {
			// An item with no resource ids counts as having the empty resource.
			hasEmptyResource = ResourceIds.Count == 0 || ResourceIds.Contains(EmptyResourceId.Id);
		}
		void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue) {
			// Passes false for both flags because the property setter has already stored the value
			// and raised the notification.
			SetRecurrenceInfoCore(recurrenceInfo, false, false);
		}
		void OnRecurrenceInfoPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (lockRecurrenceInfoPropertyChanged)
				return;
			// A change inside the rule is reported as a change of RecurrenceInfo, unless
			// AssignRecurrenceInfo is copying values in.
			RaisePropertyChanged("RecurrenceInfo", RecurrenceInfo);
		}
		void OnStartChanged() {
			if (startChangedLocker.IsLocked)
				return;
			// Keeps the duration fixed: with 9:00–10:00, moving Start to 11:00 sets End to 12:00.
			// The lock makes OnEndChanged skip its interval update, so the interval is computed
			// once, below.
			updateIntervalLocker.Lock();
			End = Start + Duration;
			updateIntervalLocker.Unlock();
			UpdateInterval();
		}
		void OnEndChanged() {
			if (endChangedLocker.IsLocked)
				return;
			// Moving only End changes the duration: with Start 11:00, an End of 12:30 gives 1:30.
			UpdateInterval();
		}
		object CoerceResourceId(object value) {
			// The empty resource marker is stored as null; the comparison checks reference
			// identity.
			if (value == EmptyResourceId.Id)
				return null;
			return value;
		}
		void OnResourceIdChanged() {
			if (lockOnResourceIdChanged)
				return;
			SyncCollectionOnSingleItemChanged(ResourceId, ResourceIds);
		}
		#endregion
		/// <summary>
		/// Brings items in line with value while touching as little as possible. Example: [A] and
		/// [B] gives items[0] = B; [A, B] and [C] clears, then adds C; null or empty clears.
		/// </summary>
		protected void SetCollectionProperty<T>(DXObservableCollection<T> items, IList<T> value) {
			if (value == null || value.Count == 0) {
				items.Clear();
				return;
			}
			if (value.Count > 1 || items.Count > 1) {
				items.Clear();
				items.AddRange(value);
			}
			if (items.Count == 0) {
				items.Add(value[0]);
				return;
			}
			if (object.Equals(items[0], value[0]))
				return;
			items[0] = value[0];
		}
		protected void UpdateInterval() {
			if (updateIntervalLocker.IsLocked)
				return;
			// Duration is derived from the new interval, so it always matches Start and End
			// outside locked sections.
			Interval = new DateTimeRange(Start, End);
			Duration = Interval.Duration;
		}
		protected void LockStartEndInterval() {
			// Locks all three so that Start and End can be assigned together without End being
			// recomputed from Duration; UnlockStartEndInterval must follow.
			updateIntervalLocker.Lock();
			startChangedLocker.Lock();
			endChangedLocker.Lock();
		}
		protected void UnlockStartEndInterval() {
			startChangedLocker.Unlock();
			endChangedLocker.Unlock();
			updateIntervalLocker.Unlock();
		}
		/// <summary>
		/// Makes the collection exactly [singleItem], or empty for null, and replaces the single
		/// element in place when only it differs.
		/// </summary>
		protected void SyncCollectionOnSingleItemChanged(object singleItem, IList collection) {
			if (singleItem == null) {
				collection.Clear();
				return;
			}
			if (collection.Count == 0) {
				collection.Add(singleItem);
				return;
			}
			if (collection.Count > 1) {
				collection.Clear();
				collection.Add(singleItem);
				return;
			}
			if (object.Equals(collection[0], singleItem)) return;
			collection[0] = singleItem;
		}
		protected void ClearRecurrenceInfo() {
			// RecurrenceInfoId and RecurrenceIndex are left as they are; only the rule object and
			// its subscription are dropped.
			if (recurrenceInfo != null) {
				recurrenceInfo.PropertyChanged -= OnRecurrenceInfoPropertyChanged;
				recurrenceInfo = null;
				RaisePropertyChanged("RecurrenceInfo", null);
			}
		}
		protected void OnTypeChanged() {
			if (!IsPattern) {
				ClearRecurrenceInfo();
				return;
			}
			// A newly made pattern defaults to every 1 day with no end date, starting at Start and
			// lasting Duration.
			IRecurrenceInfo ri = new RecurrenceInfo();
			ri.Type = RecurrenceType.Daily;
			ri.Range = RecurrenceRange.NoEndDate;
			ri.Periodicity = 1;
			ri.Start = Start;
			ri.Duration = Duration;
			SetRecurrenceInfoCore(ri);
		}
		/// <summary>
		/// Accepts a recurrence rule, a PatternReference or null, and any other value throws. The
		/// rule must also implement IInternalRecurrenceInfo because of the cast below.
		/// </summary>
		internal void SetRecurrenceInfoCore(object recurrenceInfo, bool checkEquality = true, bool raisePropertyChanged = true) {
			if (recurrenceInfo is IRecurrenceInfo) {
				IRecurrenceInfo ri = (IRecurrenceInfo)recurrenceInfo;
				if (checkEquality && RecurrenceInfoEqual(ri))
					return;
				if (this.recurrenceInfo != null)
					this.recurrenceInfo.PropertyChanged -= OnRecurrenceInfoPropertyChanged;
				IInternalRecurrenceInfo internalRecurrenceInfo = (IInternalRecurrenceInfo)ri;
				// The rule gets the item's time zone and engine before it is stored and subscribed
				// to, so its calculations use the item's zone.
				internalRecurrenceInfo.SetTimeZoneId(TimeZoneId);
				this.recurrenceInfo = ri;
				internalRecurrenceInfo.TimeZoneEngine = timeZoneEngine;
				this.recurrenceInfo.PropertyChanged += OnRecurrenceInfoPropertyChanged;
				RecurrenceInfoId = ri.Id;
				// A stored rule resets the index to -1, the same value as the field default.
				RecurrenceIndex = -1;
				if (raisePropertyChanged)
					RaisePropertyChanged("RecurrenceInfo", null);
			} else if (recurrenceInfo is PatternReference) {
				PatternReference reference = (PatternReference)recurrenceInfo;
				// A reference keeps only the pattern id and index; no rule object is held.
				RecurrenceInfoId = reference.Id;
				RecurrenceIndex = reference.RecurrenceIndex;
				this.recurrenceInfo = null;
				if (raisePropertyChanged)
					RaisePropertyChanged("RecurrenceInfo", null);
			} else if (recurrenceInfo == null) {
				RecurrenceInfoId = null;
				RecurrenceIndex = -1;
				this.recurrenceInfo = null;
				if (raisePropertyChanged)
					RaisePropertyChanged("RecurrenceInfo", null);
			} else
				throw new InvalidOperationException();
		}
		#region internals
		internal bool RecurrenceInfoEqual(IRecurrenceInfo ri) {
			// Equality depends on the rule type's Equals; two distinct instances are equal only if
			// that type says so.
			return object.Equals(RecurrenceInfo, ri);
		}
		internal void AssignRecurrenceInfoFromPattern(SchedulerItemBase pattern) {
			if (pattern == null) {
				recurrenceInfo = null;
				return;
			}
			// Shares the pattern's rule instance directly, with no subscription and no change
			// notification.
			recurrenceInfo = pattern.RecurrenceInfo;
		}
		internal void AssignRecurrenceInfo(IRecurrenceInfo editRecurrenceInfo) {
			// Copies values into the existing rule object; RecurrenceInfo must already be non-null
			// unless it is the same instance.
			if (RecurrenceInfo == editRecurrenceInfo)
				return;
			// The lock turns the per-property notifications raised during Assign into the single
			// notification below.
			this.lockRecurrenceInfoPropertyChanged = true;
			RecurrenceInfo.Assign(editRecurrenceInfo);
			this.lockRecurrenceInfoPropertyChanged = false;
			RaisePropertyChanged("RecurrenceInfo", RecurrenceInfo);
		}
		internal void SetResourceIds(IList<object> value) {
			if (value == null) {
				resourceIds.Clear();
				return;
			}
			if (ResourcesEqual(value))
				return;
			// The empty resource marker is filtered out before storing, matching the rule enforced
			// by the collection handler.
			SetCollectionProperty(resourceIds, value.Where(x => x != EmptyResourceId.Id).ToList());
		}
		internal bool ResourcesEqual(IEnumerable<object> resourceIds) {
			// The comparison ignores order and duplicates: [A, A, B] equals a current [B, A].
			List<object> distinctResourceIds = resourceIds.Distinct().ToList();
			// An empty input or one that contains the marker matches any item that has the empty
			// resource, for example a current empty collection.
			bool hasEmptyResourceInResources = !distinctResourceIds.Any() || distinctResourceIds.Contains(EmptyResourceId.Id);
			if (hasEmptyResourceInResources && HasEmptyResource())
				return true;
			List<object> distinctCurrentResourceIds = ResourceIds.Distinct().ToList();
			if (distinctCurrentResourceIds.Count != distinctResourceIds.Count)
				return false;
			return distinctResourceIds.All(x => distinctCurrentResourceIds.Contains(x));
		}
		internal void SetQueryTime(DateTimeRange interval) {
			QueryStart = interval.Start;
			QueryEnd = interval.End;
			QueryInterval = interval;
		}
		internal bool HasAtLeastOneResource(IEnumerable<object> resourceIds, bool checkEmptyResource = true) {
			// When checkEmptyResource is false, an item without resources matches only if the
			// queried ids contain null or the marker.
			if (checkEmptyResource && hasEmptyResource)
				return true;
			foreach (var resourceId in resourceIds) {
				if (resourceId == null || resourceId == EmptyResourceId.Id)
					return true;
				if (ResourceIds.Contains(resourceId))
					return true;
			}
			return false;
		}
		#endregion
		public bool HasEmptyResource() {
			return hasEmptyResource;
		}
		public bool HasResource(object resourceId) {
			// A null or empty-marker query matches every item, and so does an item that has the
			// empty resource.
			if (resourceId == null || resourceId == EmptyResourceId.Id)
				return true;
			if (hasEmptyResource)
				return true;
			return ResourceIds.Contains(resourceId);
		}
		public void SetPatternReference(object recurrenceInfoId, int recurrenceIndex) {
			// Goes through the equality check and raises RecurrenceInfo, while dropping any stored
			// rule object.
			SetRecurrenceInfoCore(new PatternReference(recurrenceInfoId, recurrenceIndex));
		}
	}
}
