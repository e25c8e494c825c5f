/*
 * Keeps two kinds of scheduler selection in step with the control: a selected cell range with its
 * resource, and a set of selected appointments. CellSelectionController coerces each requested
 * interval and resource through the active view and writes the results to the scheduler's
 * SelectedInterval, SelectedResource and SelectedResourceSource properties. While it writes, lock
 * flags make its own change handlers ignore the echo, and each real change queues an
 * UpdateCellSelection action. AppointmentItemSelectionController holds an observable list of
 * selected items, can bind it through converters to an external source list, and refreshes each
 * view model's IsSelected when the list changes. It can also save the selection as lookup links
 * and restore it after the items are rebuilt.
 */
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using System;
using System.Collections;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class CellSelectionController {
		/// <summary>
		/// Each of these three flags is raised while this controller writes the matching scheduler
		/// property, so the matching On...Changed handler returns early if it runs during that
		/// write.
		/// </summary>
		bool lockSelectedInterval;
		bool lockSelectedResource;
		bool lockSelectedResourceSource;
		bool allowMultiSelect;
		/// <summary>
		/// Raised only by FreezeSelectionWhileDo; while it is set, SetSelection returns true and
		/// ContinueSelection returns without changing anything.
		/// </summary>
		bool lockSelectionChanges;
		public CellSelectionController(SchedulerControl scheduler) {
			Scheduler = scheduler;
			allowMultiSelect = scheduler.AllowCellMultiSelect;
			// CoerceSelectionResource never returns null, so the empty resource item is a valid
			// starting value and SourceObject can always be read from the result.
			SelectedResource = ResourceItemEmpty.Resource;
		}
		protected SchedulerControl Scheduler { get; private set; }
		internal DateTimeRange SelectedInterval { get; set; }
		internal ResourceItem SelectedResource { get; private set; }
		/// <summary>
		/// Anchor for range extension; it is reset to the interval start whenever a new selection
		/// is set, not when ContinueSelection extends it.
		/// </summary>
		internal DateTime SelectionStart { get; private set; }
		internal bool AllowMultiSelect {
			get { return allowMultiSelect; }
			set {
				if (allowMultiSelect == value)
					return;
				allowMultiSelect = value;
			}
		}
		/// <summary>
		/// Coerces both values and compares them with the scheduler's current properties rather
		/// than the cached fields. It returns false only when nothing would change, and true both
		/// after writing and while selection is frozen.
		/// </summary>
		internal bool SetSelection(DateTimeRange interval, ResourceItem resource) {
			if (lockSelectionChanges)
				return true;
			DateTimeRange newInterval = CoerceSelectedInterval(interval);
			ResourceItem newResource = CoerceSelectionResource(resource);
			object newResourceSource = newResource.SourceObject;
			if (newInterval == Scheduler.SelectedInterval && newResource == Scheduler.SelectedResource && newResourceSource == Scheduler.SelectedResourceSource) return false;
			// Raise all locks before the three writes so that none of the change handlers
			// re-coerces or re-notifies in the middle; a single NotifyChanged follows instead.
			lockSelectedInterval = true;
			lockSelectedResource = true;
			lockSelectedResourceSource = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, newInterval);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, newResource);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, newResourceSource);
			SelectedInterval = newInterval;
			SelectedResource = newResource;
			SelectionStart = newInterval.Start;
			lockSelectedInterval = false;
			lockSelectedResource = false;
			lockSelectedResourceSource = false;
			NotifyChanged();
			return true;
		}
		/// <summary>
		/// Interval-only variant: the resource properties and the cached SelectedResource are left
		/// untouched.
		/// </summary>
		internal bool SetSelection(DateTimeRange interval) {
			if (lockSelectionChanges)
				return true;
			DateTimeRange newInterval = CoerceSelectedInterval(interval);
			if (newInterval == Scheduler.SelectedInterval) return false;
			SetSelectedIntervalCore(newInterval);
			SelectedInterval = newInterval;
			SelectionStart = newInterval.Start;
			NotifyChanged();
			return true;
		}
		/// <summary>
		/// Extends the selection from the anchor at SelectedInterval.Start. The cached
		/// SelectedInterval is not updated here, so repeated calls, as during a drag, keep
		/// extending from the same anchor.
		/// </summary>
		public virtual void ContinueSelection(DateTimeRange interval, bool treatAsCellRange = false) {
			if (lockSelectionChanges)
				return;
			if (!AllowMultiSelect) {
				SetSelection(interval);
				return;
			}
			// Normally the anchor is a 1-tick range that the view rounds up to its cell; with
			// treatAsCellRange the anchor gets the new interval's full duration instead.
			TimeSpan cellRoundingSeed = treatAsCellRange ? interval.Duration : TimeSpan.FromTicks(1);
			DateTimeRange roundedSelectionInterval = RoundSelectedInterval(SelectedInterval.Start, SelectedInterval.Start + cellRoundingSeed);
			var intersectedWithGreedy = DateTimeRangeHelper.IntersectWithoutBounds(roundedSelectionInterval, interval);
			DateTimeRange newUncoercedInterval;
			// Example with half-hour cells: anchor cell 10:00–10:30 and new interval 11:00–11:30
			// do not overlap, 11:00 ≥ 10:30, so the result is 10:00–11:30. A new interval of
			// 9:00–9:30 gives 9:00–10:30 instead.
			if (!intersectedWithGreedy.IsEmpty)
				newUncoercedInterval = interval.Union(roundedSelectionInterval);
			else {
				if (interval.Start >= roundedSelectionInterval.End)
					newUncoercedInterval = new DateTimeRange(roundedSelectionInterval.Start, interval.End);
				else
					newUncoercedInterval = new DateTimeRange(interval.Start, roundedSelectionInterval.End);
			}
			DateTimeRange newInterval = CoerceSelectedInterval(newUncoercedInterval);
			if (newInterval == Scheduler.SelectedInterval) return;
			SetSelectedIntervalCore(newInterval);
			NotifyChanged();
		}
		/// <summary>
		/// Writes both resource properties under their locks, so OnSelectedResourceChanged does not
		/// run its coercion for this write and the cached SelectedResource field is not assigned
		/// here.
		/// </summary>
		internal bool ChangeSelectedResource(ResourceItem resource) {
			resource = CoerceSelectionResource(resource);
			object resourceSource = resource.SourceObject;
			if (resource == Scheduler.SelectedResource && resourceSource == Scheduler.SelectedResourceSource) return false;
			lockSelectedResource = true;
			lockSelectedResourceSource = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, resource);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, resource.SourceObject);
			lockSelectedResource = false;
			lockSelectedResourceSource = false;
			NotifyChanged();
			return true;
		}
		/// <summary>
		/// Handles interval changes made outside this controller. When coercion alters the value,
		/// the coerced interval is written back to the scheduler and no notification is queued in
		/// this call.
		/// </summary>
		internal virtual void OnSelectedIntervalChanged(DateTimeRange oldValue, DateTimeRange newValue) {
			if (lockSelectedInterval)
				return;
			SelectedInterval = CoerceSelectedInterval(newValue);
			SelectionStart = SelectedInterval.Start;
			if (SelectedInterval != newValue) {
				Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, SelectedInterval);
				return;
			}
			NotifyChanged();
		}
		/// <summary>
		/// Same pattern as the interval handler. SelectedResourceSource is synced only once the
		/// resource has passed coercion unchanged, and under its own lock so
		/// OnSelectedResourceSourceChanged ignores that write.
		/// </summary>
		internal virtual void OnSelectedResourceChanged(ResourceItem oldValue, ResourceItem newValue) {
			if (lockSelectedResource)
				return;
			SelectedResource = CoerceSelectionResource(newValue);
			if (!object.Equals(SelectedResource, newValue)) {
				Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, SelectedResource);
				return;
			}
			lockSelectedResourceSource = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, SelectedResource.SourceObject);
			lockSelectedResourceSource = false;
			NotifyChanged();
		}
		/// <summary>
		/// Maps an externally set source object back to its ResourceItem and writes it to
		/// SelectedResource.
		/// </summary>
		internal virtual void OnSelectedResourceSourceChanged(object oldValue, object newValue) {
			if (!lockSelectedResourceSource)
				Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, Scheduler.GetResourceItemBySourceObject(newValue));
		}
		/// <summary>
		/// The flag is cleared in finally, so it is reset even if the action throws. Nested calls
		/// are not counted: the inner call clears the flag while the outer action is still running.
		/// </summary>
		internal void FreezeSelectionWhileDo(Action action) {
			this.lockSelectionChanges = true;
			try {
				action();
			} finally {
				this.lockSelectionChanges = false;
			}
		}
		internal void NotifyChanged() {
			Scheduler.QueueOrRunApplyChanges(SchedulerChangeActions.UpdateCellSelection);
		}
		/// <summary>
		/// Pipeline: an invalid interval becomes a 1-tick range at its start, then it is rounded by
		/// the view, clipped to the visible intervals when the view allows it, and replaced by the
		/// view's default when the result is empty. Finally it is limited by the view's limit
		/// interval, if the view has one.
		/// </summary>
		internal virtual DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
			if (Scheduler == null || Scheduler.ActiveView == null)
				return interval;
			if (!interval.IsValid)
				interval = new DateTimeRange(interval.Start, interval.Start.AddTicks(1));
			SchedulerViewBase view = Scheduler.ActiveView as SchedulerViewBase;
			if (view == null)
				return interval;
			DateTimeRange res = view.RoundSelectedInterval(interval);
			if (view.CanIntersectWithVisibleIntervals(res))
				res = view.IntersectWithVisibleIntervals(res);
			if (res.IsEmpty)
				res = view.CreateDefaultSelectedInterval();
			if (!view.HasLimitInterval)
				return res;
			return LimitIntervalHelper.CoerceSelectedInterval(view, res);
		}
		/// <summary>
		/// A visible resource is kept. Otherwise the search runs from the resource's position in
		/// ResourceItems to the first item with Visible set, and then backwards from just before
		/// that position. An unknown resource (index -1) starts at 0. Example: items A visible, B
		/// hidden, C hidden and a request for C: nothing visible from index 2 on, so the backward
		/// pass checks B and then returns A.
		/// </summary>
		internal virtual ResourceItem CoerceSelectionResource(ResourceItem resource) {
			if (Scheduler == null || Scheduler.ActiveView == null || resource == null)
				return ResourceItemEmpty.Resource;
			var visibleResources = Scheduler.VisibleResources;
			if (visibleResources.Contains(resource))
				return resource;
			if (visibleResources.Count > 0) {
				int resourceSelectedIndex = Scheduler.ResourceItems.IndexOf(resource);
				if (resourceSelectedIndex < 0)
					resourceSelectedIndex = 0;
				ResourceItem result = Scheduler.ResourceItems.Skip(resourceSelectedIndex).FirstOrDefault(x => x.Visible);
				if (result == null) {
					result = Scheduler.ResourceItems.Take(resourceSelectedIndex).Reverse().FirstOrDefault(x => x.Visible) ?? ResourceItemEmpty.Resource;
				}
				return result;
			}
			return ResourceItemEmpty.Resource;
		}
		/// <summary>
		/// Rounds through the active view when there is one, otherwise returns the raw range.
		/// </summary>
		protected virtual DateTimeRange RoundSelectedInterval(DateTime selectionStart, DateTime selectionEnd) {
			DateTimeRange result = new DateTimeRange(selectionStart, selectionEnd);
			if (Scheduler == null || Scheduler.ActiveView == null)
				return result;
			return Scheduler.ActiveView?.RoundSelectedInterval(result) ?? result;
		}
		/// <summary>
		/// Runs frozen, so SetSelection or ContinueSelection calls triggered by these writes are
		/// ignored. The interval lock stays up through ClearSelectedResource and NotifyChanged.
		/// </summary>
		internal void ClearSelection() {
			FreezeSelectionWhileDo(() => {
				lockSelectedInterval = true;
				Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, DateTimeRange.Empty);
				SelectedInterval = DateTimeRange.Empty;
				SelectionStart = DateTimeRange.Empty.Start;
				ClearSelectedResource();
				lockSelectedInterval = false;
				NotifyChanged();
			});
		}
		/// <summary>
		/// When grouping is active and the current resource is still visible, the resource
		/// selection is kept. Otherwise grouped views fall back to the first visible resource, and
		/// ungrouped views fall back to the empty resource with a null source. No resource locks
		/// are raised here, so the resource change handlers run for these writes.
		/// </summary>
		internal void ClearSelectedResource() {
			if (Scheduler.ActualGroupType != SchedulerGroupType.None && Scheduler.VisibleResources.Contains(SelectedResource) && SelectedResource.Visible)
				return;
			ResourceItem resource = ResourceItemEmpty.Resource;
			object sourceObject = null;
			if (Scheduler.ActualGroupType != SchedulerGroupType.None) {
				resource = Scheduler.VisibleResources.FirstOrDefault() ?? ResourceItemEmpty.Resource;
				sourceObject = resource.SourceObject;
			}
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, resource);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, sourceObject);
			SelectedResource = resource;
		}
		/// <summary>
		/// Writes only the scheduler property under the lock; callers update the cached
		/// SelectedInterval and SelectionStart themselves when they need to.
		/// </summary>
		internal virtual void SetSelectedIntervalCore(DateTimeRange value) {
			lockSelectedInterval = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, value);
			lockSelectedInterval = false;
		}
	}
	internal class AppointmentItemSelectionController {
		SchedulerControl scheduler;
		/// <summary>
		/// The live selection; its CollectionChanged handler pushes IsSelected to the view models.
		/// </summary>
		DXObservableCollection<AppointmentItem> selectedAppointments;
		IList selectedAppointmentsSource;
		bool allowAppointmentMultiSelect;
		IDisposable selectedAppointmentsBinding;
		/// <summary>
		/// Links captured by SaveSelectedAppointments and consumed, then cleared, by
		/// RestoreSelectedAppointments.
		/// </summary>
		List<AppointmentItemLink> savedSelection;
		/// <summary>
		/// The alternate selection that SwitchSelection swaps with the live one.
		/// </summary>
		List<AppointmentItem> cachedSelectedAppointments;
		#region AppointmentItemLink
		/// <summary>
		/// Remembers how to find an appointment again after its item is rebuilt, instead of holding
		/// the item itself. Occurrences are found by pattern id and recurrence index, and all other
		/// types by source object or Id.
		/// </summary>
		abstract class AppointmentItemLink {
			public abstract AppointmentItem GetAppointment(SchedulerControl scheduler);
			public static AppointmentItemLink Create(AppointmentItem apt) {
				if (apt.Type == AppointmentType.Occurrence)
					return new OccurrenceItemLink(apt);
				return new NormalAppointmentItemLink(apt);
			}
			public AppointmentItemLink(AppointmentItem item) {
			}
		}
		class OccurrenceItemLink : AppointmentItemLink {
			public OccurrenceItemLink(AppointmentItem apt)
				: base(apt) {
				RecurrenceIndex = apt.RecurrenceIndex;
				RecurrenceId = apt.RecurrenceInfoId;
			}
			int RecurrenceIndex { get; set; }
			object RecurrenceId { get; set; }
			/// <summary>
			/// Returns null when there is no DataSource or the pattern can no longer be found.
			/// </summary>
			public override AppointmentItem GetAppointment(SchedulerControl scheduler) {
				DataSource dataSource = scheduler.DataSource;
				if (dataSource == null) {
					return null;
				}
				AppointmentItem recurrencePattern = scheduler.GetPattern(RecurrenceId);
				if (recurrencePattern == null) return null;
				return scheduler.GetOccurrenceOrException(recurrencePattern, RecurrenceIndex);
			}
		}
		class NormalAppointmentItemLink : AppointmentItemLink {
			public NormalAppointmentItemLink(AppointmentItem apt)
				: base(apt) {
				Id = apt.Id;
				// A weak reference, so a saved selection does not keep the source object alive.
				SourceObject = new WeakReference(apt.SourceObject);
			}
			WeakReference SourceObject { get; set; }
			object Id { get; set; }
			/// <summary>
			/// Looks the item up by its source object first and falls back to Id when the object
			/// was collected or is no longer found.
			/// </summary>
			public override AppointmentItem GetAppointment(SchedulerControl scheduler) {
				if (scheduler == null)
					return null;
				AppointmentItem result = null;
				if (SourceObject.Target != null)
					result = scheduler.GetAppointmentItemBySourceObject(SourceObject.Target);
				if (result == null && Id != null)
					result = scheduler.GetAppointmentItemById(Id);
				return result;
			}
		}
		#endregion
		public AppointmentItemSelectionController(bool allowAppointmentMultiSelect, SchedulerControl control) {
			DevExpress.Utils.Guard.ArgumentNotNull(control, "control");
			this.allowAppointmentMultiSelect = allowAppointmentMultiSelect;
			scheduler = control;
			selectedAppointments = new DXObservableCollection<AppointmentItem>();
			selectedAppointments.CollectionChanged += OnSelectedAppointmentsChanged;
			cachedSelectedAppointments = new List<AppointmentItem>();
		}
		public bool AllowAppointmentMultiSelect {
			get { return allowAppointmentMultiSelect; }
			set {
				if(allowAppointmentMultiSelect == value)
					return;
				allowAppointmentMultiSelect = value;
				// Turning multi-select off trims the selection to its last item.
				ValidateMultiSelect();
			}
		}
		public DXObservableCollection<AppointmentItem> SelectedAppointments{get {return selectedAppointments;}}
		/// <summary>
		/// The old binding is disposed before rebinding, so two bindings never feed the same
		/// collection. Assigning the same reference does nothing.
		/// </summary>
		public IList SelectedAppointmentsSource {
			get { return selectedAppointmentsSource; }
			set {
				if (selectedAppointmentsSource == value)
					return;
				selectedAppointmentsSource = value;
				if (selectedAppointmentsBinding != null) {
					selectedAppointmentsBinding.Dispose();
					selectedAppointmentsBinding = null;
				}
				UpdateSelectionBinding();
			}
		}
		/// <summary>
		/// Binds only when a source list exists, no binding is active, and the scheduler has a
		/// DataSource or any appointment items. Otherwise nothing is bound, and a later call can
		/// create the binding.
		/// </summary>
		internal void UpdateSelectionBinding() {
			if (selectedAppointmentsSource == null)
				return;
			if (selectedAppointmentsBinding == null && (scheduler.DataSource != null || scheduler.AppointmentItems.Any())) {
				selectedAppointmentsBinding = selectedAppointments.Bind(
					ConvertToSelectedAppointmentItem,
					ConvertBackSelectedAppointmentItem,
					selectedAppointmentsSource,
					false,
					false);
			}
		}
		public void ClearSelection() {
			selectedAppointments.Clear();
		}
		/// <summary>
		/// Swaps the live selection with the cached one, so calling it twice restores the original.
		/// The handler is detached during the swap, so view model IsSelected flags are not
		/// refreshed by these changes.
		/// </summary>
		internal void SwitchSelection() {
			List<AppointmentItem> temp = new List<AppointmentItem>(cachedSelectedAppointments);
			cachedSelectedAppointments.Clear();
			cachedSelectedAppointments.AddRange(selectedAppointments);
			selectedAppointments.CollectionChanged -= OnSelectedAppointmentsChanged;
			selectedAppointments.Clear();
			selectedAppointments.AddRange(temp);
			selectedAppointments.CollectionChanged += OnSelectedAppointmentsChanged;
		}
		/// <summary>
		/// Replaces the selection wholesale, without checking multi-select mode or duplicates.
		/// </summary>
		internal void SelectAppointments(IEnumerable<AppointmentItem> appointments) {
			ClearSelection();
			selectedAppointments.AddRange(appointments);
		}
		internal void SelectSingleAppointment(AppointmentItem appointment) {
			ClearSelection();
			ContinueSelectionAppointment(appointment);
		}
		/// <summary>
		/// In single-select mode this replaces the selection. In multi-select mode nothing checks
		/// whether the item is already in the list, so a repeated call adds it twice.
		/// </summary>
		internal void ContinueSelectionAppointment(AppointmentItem appointment) {
			if (!AllowAppointmentMultiSelect)
				selectedAppointments.Clear();
			selectedAppointments.Add(appointment);
		}
		internal void RemoveAppointmentSelection(AppointmentItem appointment) {
			selectedAppointments.Remove(appointment);
		}
		/// <summary>
		/// Throws through ValidateAppointment when the appointment is null.
		/// </summary>
		internal bool IsAppointmentSelected(AppointmentItem appointment) {
			return IndexOfSelectedAppointment(appointment) >= 0;
		}
		internal void RemoveAppointmentsFromSelection(IEnumerable<AppointmentItem> appointments) {
			if (selectedAppointments.Count == 0)
				return;			
			foreach (AppointmentItem apt in appointments)
				RemoveAppointmentFromSelection(apt);
		}
		/// <summary>
		/// Walks backwards so RemoveAt keeps the remaining indexes valid. It removes the given
		/// pattern's occurrences and also every item of Pattern type, whatever its pattern.
		/// </summary>
		internal void RemovePatternOccurrences(AppointmentItem pattern) {
			for (int i = selectedAppointments.Count - 1; i >= 0; i--) {
				if (scheduler.GetPattern(selectedAppointments[i]) == pattern || selectedAppointments[i].Type == AppointmentType.Pattern)
					selectedAppointments.RemoveAt(i);
			}
		}
		internal void UpdateSelectedAppointmentsByResources(IList<ResourceItem> visibleResources) {
			// A single empty resource marks an ungrouped view, so no filtering is done. Items with
			// a null ResourceId are always kept.
			if (visibleResources.Count == 1 && visibleResources[0] == ResourceItemEmpty.Resource)
				return;
			var visibleIds = visibleResources.Select(r => r.Id);
			for (int i = selectedAppointments.Count - 1; i >= 0; i--) {
				object resourceId = selectedAppointments[i].ResourceId;
				if (resourceId != null &&  visibleResources.Count > 0 && !visibleIds.Contains(resourceId))
					selectedAppointments.RemoveAt(i);
			}
		}
		/// <summary>
		/// An appointment stays selected if it intersects any of the visible intervals.
		/// </summary>
		internal void UpdateSelectedAppointmentsByIntervals(TimeIntervalCollection visibleIntervals) {
			for (int i = selectedAppointments.Count - 1; i >= 0; i--) {
				bool needStillSelected = false;
				foreach (TimeInterval visibleInterval in visibleIntervals)
					if (visibleInterval.IntersectsWithExcludingBoundsEx(selectedAppointments[i].ToTimeInterval()))
						needStillSelected = true;
				if (!needStillSelected)
					selectedAppointments.RemoveAt(i);
			}
		}
		internal void UpdateSelectedAppointmentsByInterval(TimeInterval interval) {
			for (int i = selectedAppointments.Count - 1; i >= 0; i--) {
				if (!interval.IntersectsWithExcludingBoundsEx(selectedAppointments[i].ToTimeInterval()))
					selectedAppointments.RemoveAt(i);
			}
		}
		internal void SaveSelectedAppointments() {
			savedSelection = selectedAppointments.Select(x => AppointmentItemLink.Create(x)).ToList();
		}
		internal void RestoreSelectedAppointments() {
			if (savedSelection == null)
				return;
			// Links that no longer resolve are dropped, and links resolving to the same item are
			// merged by Distinct. Clearing savedSelection afterwards makes a second restore do
			// nothing.
			IEnumerable<AppointmentItem> restoredAppointments = savedSelection.Select(x => x.GetAppointment(scheduler)).Where(x => x != null).Distinct().ToList();
			SelectAppointments(restoredAppointments);
			savedSelection = null;
		}
		protected virtual IEnumerable<AppointmentViewModel> ObtainAllAppointmentViewModels() {
			if (scheduler.ActiveView == null || scheduler.ActiveView.VisualData == null)
				return Enumerable.Empty<AppointmentViewModel>();
			
			return scheduler.ActiveView.VisualData.AllAppointments;
		}
		/// <summary>
		/// Maps a source object to its existing item, or creates a new item for it when none
		/// exists.
		/// </summary>
		private AppointmentItem ConvertToSelectedAppointmentItem(object arg) {
			AppointmentItem res = scheduler.GetAppointmentItemBySourceObject(arg);
			if (res == null)
				res = scheduler.AppointmentItems.CreateAppointment(arg);			
			return res;
		}
		private object ConvertBackSelectedAppointmentItem(AppointmentItem arg) {
			return arg.SourceObject;
		}
		/// <summary>
		/// Recomputes IsSelected for every view model, not only the ones that changed.
		/// </summary>
		void OnSelectedAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e) {
			var visual = ObtainAllAppointmentViewModels();
			if (visual == null)
				return;
			foreach (var viewModel in visual)
				viewModel.IsSelected = IsAppointmentSelected(viewModel.Appointment);
		}
		/// <summary>
		/// Keeps only the last item. Example: with 3 items, indexes 1 and then 0 are removed,
		/// leaving the former index 2.
		/// </summary>
		void ValidateMultiSelect() {
			int count = selectedAppointments.Count;
			if (allowAppointmentMultiSelect || count <= 1)
				return;
			for(int i = count - 2; i >= 0; i--)				
				selectedAppointments.RemoveAt(i);
		}
		/// <summary>
		/// In a ListView, and for Normal or ChangedOccurrence items, lookup is by item. Occurrence
		/// and DeletedOccurrence items are matched by pattern and recurrence index instead of by
		/// item. Every other type, including Pattern, yields -1.
		/// </summary>
		int IndexOfSelectedAppointment(AppointmentItem appointment) {
			ValidateAppointment(appointment);
			if (scheduler.ActiveView is ListView)
				return selectedAppointments.IndexOf(appointment);
			if (appointment.Type == AppointmentType.Normal || appointment.Type == AppointmentType.ChangedOccurrence)
				return selectedAppointments.IndexOf(appointment);
			if (appointment.Type == AppointmentType.Occurrence || appointment.Type == AppointmentType.DeletedOccurrence)
				return IndexOfSelectedOccurrence(appointment);
			return -1;
		}
		int IndexOfSelectedOccurrence(AppointmentItem appointment) {
			AppointmentItem recurrencePattern = scheduler.GetPattern(appointment);
			if (recurrencePattern == null) return -1;
			int recurrenceIndex = appointment.RecurrenceIndex;
			for (int i = 0; i < selectedAppointments.Count; i++) {
				AppointmentItem selectedItem = selectedAppointments[i];
				if (IsTheSameOccurrence(recurrencePattern, recurrenceIndex, selectedItem))
					return i;
			}
			return -1;
		}
		bool IsTheSameOccurrence(AppointmentItem recurrencePattern, int recurrenceIndex, AppointmentItem occurrence) {
			return scheduler.GetPattern(occurrence) == recurrencePattern && occurrence.RecurrenceIndex == recurrenceIndex;
		}
		void ValidateAppointment(AppointmentItem appointment) {
			if (appointment == null)
				DevExpress.XtraScheduler.Native.Exceptions.ThrowArgumentException("appointment", appointment);
		}
		/// <summary>
		/// A Pattern item yields -1 here outside a ListView, so RemovePatternOccurrences is what
		/// removes it from the selection, along with its occurrences.
		/// </summary>
		void RemoveAppointmentFromSelection(AppointmentItem appointment) {
			int index = IndexOfSelectedAppointment(appointment);
			if (index != -1)
				selectedAppointments.RemoveAt(index);
			if (appointment.Type == AppointmentType.Pattern)
				RemovePatternOccurrences(appointment);
		}
	}
}
