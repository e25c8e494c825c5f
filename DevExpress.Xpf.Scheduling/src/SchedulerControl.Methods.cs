/*
 * Provides the scheduler control's operations on its data: editing appointments as pairs of source
 * and edited copies, removing recurring items, querying appointments, time regions and recurrence
 * series, handling reminders, hit testing, the inplace editor, refresh, dialogs, printing and
 * change queueing. Most queries and actions are passed on to controllers of the appointment,
 * resource, label, status and time region collections, or to the windows and print helpers. An
 * edit runs in a fixed order: ids are copied, conflicts are found, the editing event may cancel or
 * filter, conflicts abort, stale exceptions are dropped, values are copied onto the sources, and
 * the edited event is raised. The template root is rebound to the mouse handler each time a
 * template is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Reporting;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Reporting;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl : SchedulerControlBase, DevExpress.XtraScheduler.Internal.ITimeZoneHost, IAppointmentFlyoutProvider {
		/// <summary>
		/// Returns true only when the internal overload applied the edit and returned a non-empty
		/// list. Passing null for the conflicts makes that overload compute them.
		/// </summary>
		public bool EditAppointments(IEnumerable<AppointmentItem> sourceAppointments, IEnumerable<AppointmentItem> editAppointments, bool showConflictsMessageBox = true) {
			return EditAppointments(sourceAppointments, editAppointments, null, showConflictsMessageBox).Any();
		}
		/// <summary>
		/// The two sequences are paired by position, so editAppts[i] is the new state of
		/// sourceAppts[i]. An empty list is returned on every path that applies nothing. Otherwise
		/// the same source instances are returned with the edited values copied in.
		/// </summary>
		protected internal List<AppointmentItem> EditAppointments(IEnumerable<AppointmentItem> sourceAppointments, IEnumerable<AppointmentItem> editAppointments, List<List<AppointmentItem>> currentConflicts, bool showConflictsMessageBox = true) {
			List<AppointmentItem> sourceAppts = sourceAppointments.ToList();
			List<AppointmentItem> editAppts = editAppointments.ToList();
			// Two empty inputs are a no-op rather than an error. A count mismatch throws, because
			// the pairing by index would break.
			if (!sourceAppts.Any() && !editAppts.Any()) return new List<AppointmentItem>();
			if (sourceAppts.Count != editAppts.Count)
				throw new InvalidOperationException();
			// Each edit copy takes the Id of its source, so a copy made with new AppointmentItem()
			// is still seen as the same appointment by conflict checks and handlers.
			for (int i = 0; i < sourceAppts.Count; i++) 
				editAppts[i].Id = sourceAppts[i].Id;
			List<IList<AppointmentItem>> conflicts;
			// Conflicts are calculated only when the caller did not already supply groups.
			// Supplied groups are cast element by element to the IList form that the event args
			// take.
			if (currentConflicts == null) 
				conflicts = AppointmentItemOperationHelper.CalcConflicts(this, sourceAppts, editAppts, false);
			else
				conflicts = currentConflicts.Select(x => (IList<AppointmentItem>)x).ToList();
			AppointmentEditingEventArgs editingArgs = new AppointmentEditingEventArgs(sourceAppts, editAppts, conflicts);
			// Handlers see the conflicts before anything is applied. Cancel stops the whole batch.
			RaiseAppointmentEditing(editingArgs);
			if (editingArgs.Cancel) return new List<AppointmentItem>();
			// Handlers can cancel single edits through CanceledEditAppointments. If no edit copies
			// remain after filtering, nothing is applied.
			AppointmentItemOperationHelper.FilterActualAppointments(sourceAppts, editAppts, editingArgs.CanceledEditAppointments);
			if (!editAppts.Any()) return new List<AppointmentItem>();
			// A single non-empty conflict group aborts the whole batch, not just the conflicting
			// pair. The message box appears only when the flag is set.
			if (conflicts.Any(x => x.Any())) {
				ShowMessageConflicts(showConflictsMessageBox);
				return new List<AppointmentItem>();
			}
			// This must run before CopyProperties: it compares each edit with its unchanged
			// source, and after copying the two would match.
			CheckAndRemoveExceptions(sourceAppts, editAppts);
			// Values are copied onto the source items so that the instances already in the
			// collection stay in place. The edit copies are then discarded.
			for (int i = 0; i < editAppts.Count(); i++)
				AppointmentItem.CopyProperties(editAppts[i], sourceAppts[i], true, true, true, true);
			AppointmentEditedEventArgs editedArgs = new AppointmentEditedEventArgs(sourceAppts);
			RaiseAppointmentEdited(editedArgs);
			return sourceAppts;
		}
		/// <summary>
		/// When an edited pattern changes its start, duration or recurrence rule, the exceptions
		/// tied to the old series are removed from AppointmentItems. The pattern edit is matched to
		/// the source at the same index.
		/// </summary>
		void CheckAndRemoveExceptions(List<AppointmentItem> sourceApts, List<AppointmentItem> editApts) {
			for (int i = 0; i < editApts.Count; i++) {
				AppointmentItem editApt = editApts[i];
				if (editApt.Type == AppointmentType.Pattern) {
					AppointmentItem sourceApt = sourceApts[i];
					if (editApt.Start != sourceApt.Start || editApt.Duration != sourceApt.Duration || !editApt.RecurrenceInfoEqual(sourceApt.RecurrenceInfo)) {
						IEnumerable<AppointmentItem> exceptions = GetExceptions(sourceApt);
						if (exceptions == null) continue;
						// The exceptions are copied into a list first, so the removals do not run
						// while the controller's sequence is still being enumerated.
						exceptions.ToList().ForEach(x => AppointmentItems.Remove(x));
					}
				}
			}
		}
		/// <summary>
		/// Builds an edit copy of each source, applies editAction to the copy, and sends the pairs
		/// through the full edit pipeline. The custom-field tracker of each copy is started before
		/// editAction and stopped after the pipeline, whether the edit was applied or not.
		/// </summary>
		internal bool EditAppointments(IEnumerable<AppointmentItem> sourceAppointments, Action<AppointmentItem> editAction) {
			List<AppointmentItem> editAppointments = sourceAppointments.Select(x => {
				AppointmentItem item = new AppointmentItem();
				AppointmentItem.CopyProperties(x, item, true, true, true, true);
				item.CustomFields.Tracker.Start();
				editAction(item);
				return item;
			}).ToList();
			bool result = EditAppointments(sourceAppointments, editAppointments, true);
			editAppointments.ForEach(x => x.CustomFields.Tracker.Stop());
			return result;
		}
		/// <summary>
		/// Shows the localized conflict message, with the application name as the caption, only
		/// when asked to.
		/// </summary>
		void ShowMessageConflicts(bool showConflictsMessageBox = true) {
			if (showConflictsMessageBox)
				MessageBoxService.Show(SchedulerLocalizer.GetString(SchedulerStringId.Msg_Conflict),
					XpfSchedulerUtils.GetApplicationName(),
					MessageBoxButton.OK, MessageBoxImage.Exclamation);
		}
		/// <summary>
		/// Returns true when a BeforeAppointmentItemDelete handler set Cancel.
		/// </summary>
		bool BeforeAppointmentItemDeleteCanceled(AppointmentItem appointment) {
			AppointmentItemCancelEventArgs args = new AppointmentItemCancelEventArgs(appointment);
			RaiseBeforeAppointmentItemDelete(args);
			return args.Cancel;
		}
		/// <summary>
		/// Builds the list of items to delete. A DeletedOccurrence in the input throws. Normal
		/// items are added directly. Patterns are added unless they are in excludePatterns. For
		/// each occurrence, the delete-occurrence window decides what happens: null (dismissed)
		/// removes nothing and excludes the pattern, true removes the whole series, and false
		/// removes only that occurrence and excludes the pattern.
		/// </summary>
		IEnumerable<AppointmentItem> CollectAppointmentsToRemove(IEnumerable<AppointmentItem> appointmentsToRemove) {
			List<AppointmentItem> excludePatterns = new List<AppointmentItem>();
			List<AppointmentItem> source = new List<AppointmentItem>();
			if (appointmentsToRemove.Any(x => x.Type == AppointmentType.DeletedOccurrence))
				throw new Exception();
			foreach (AppointmentItem item in appointmentsToRemove) {
				if (item.Type == AppointmentType.Normal) {
					source.Add(item);
				} else if (item.Type == AppointmentType.Pattern) {
					if (!excludePatterns.Contains(item))
						source.Add(item);
				} else if (item.Type == AppointmentType.Occurrence || item.Type == AppointmentType.ChangedOccurrence) {
					AppointmentItem pattern = GetPattern(item);
					// No prompt is needed when the series is already going to be removed or is
					// itself in the input.
					if (source.Contains(pattern) || appointmentsToRemove.Contains(pattern)) continue;
					bool? result = WindowsBehavior.ShowDeleteOccurrenceWindow(item);
					if (result == null ) {
						excludePatterns.Add(pattern);
					} else if (result == true) {
						source.Add(pattern);
					} else {
						source.Add(item);
						excludePatterns.Add(pattern);
					}
				}
			}
			return source;
		}
		protected virtual CellSelectionController CreateCellSelectionController() { return new CellSelectionController(this); }
		/// <summary>
		/// When every resource is visible, or visibleResourcesOnly is false, no predicate is
		/// passed. Otherwise the predicate is true for items that have none of the visible resource
		/// ids.
		/// </summary>
		public List<AppointmentItem> GetAppointments(DateTimeRange interval, bool visibleResourcesOnly = true) {
			if (!visibleResourcesOnly || ResourceItems.Count == ResourceItems.VisibleResources.Count)
				return appointmentItems.TreeController.GetItems(interval, true, true, null, ShowOnlyResourceAppointments);
			IList<object> visibleResourceIds = ResourceItems.VisibleResources.Select(x => x.Id).ToList();
			return appointmentItems.TreeController.GetItems(interval, true, true, x => !x.HasAtLeastOneResource(visibleResourceIds, true), ShowOnlyResourceAppointments);
		}
		public IEnumerable<AppointmentItem> GetAppointments(DateTimeRange interval, object resourceId) {
			// A null id or the empty resource's id queries without a resource predicate. Any other
			// id uses a predicate that is true for items lacking that resource.
			if(resourceId == null || resourceId == ResourceItemEmpty.Id)
				return appointmentItems.TreeController.GetItems(interval, true, true, null, ShowOnlyResourceAppointments);
			return appointmentItems.TreeController.GetItems(interval, true, true, x => !x.HasResource(resourceId), ShowOnlyResourceAppointments);
		}
		public IEnumerable<AppointmentItem> GetOccurrencesAndExceptions(AppointmentItem pattern, DateTimeRange interval) {
			return GetOccurrencesAndExceptions(pattern.RecurrenceInfoId, interval);
		}
		public IEnumerable<AppointmentItem> GetOccurrencesAndExceptions(object recurrenceInfoId, DateTimeRange interval) {
			return appointmentItems.PatternController.GetItems(recurrenceInfoId, interval);
		}
		public IEnumerable<AppointmentItem> GetExceptions(AppointmentItem pattern) {
			return GetExceptions(pattern.RecurrenceInfoId);
		}
		public IEnumerable<AppointmentItem> GetExceptions(object recurrenceInfoId) {
			return appointmentItems.PatternController.GetExceptions(recurrenceInfoId);
		}
		public AppointmentItem GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex) {
			return GetOccurrenceOrException(pattern.RecurrenceInfoId, recurrenceIndex);
		}
		public AppointmentItem GetOccurrenceOrException(object recurrenceInfoId, int recurrenceIndex) {
			return appointmentItems.PatternController.GetItem(recurrenceInfoId, recurrenceIndex);
		}
		/// <summary>
		/// A normal appointment has no pattern and gives null. A pattern is its own pattern.
		/// Occurrences and exceptions are looked up by their RecurrenceInfoId.
		/// </summary>
		public AppointmentItem GetPattern(AppointmentItem occurrenceOrException) {
			if(occurrenceOrException.Type ==  AppointmentType.Normal)
				return null;
			if (occurrenceOrException.Type == AppointmentType.Pattern)
				return occurrenceOrException;
			return GetPattern(occurrenceOrException.RecurrenceInfoId);
		}
		public AppointmentItem GetPattern(object recurrenceInfoId) {
			return AppointmentItems.PatternController.GetPattern(recurrenceInfoId);
		}
		/// <summary>
		/// Uses the same resource handling as GetAppointments, but on the time region tree, and
		/// sorts the result with SortItems before returning it.
		/// </summary>
		public IEnumerable<TimeRegionItem> GetTimeRegions(DateTimeRange interval, bool visibleResourcesOnly = true) {
			List<TimeRegionItem> timeRegions = null;
			if (!visibleResourcesOnly || ResourceItems.Count == ResourceItems.VisibleResources.Count) {
				timeRegions = timeRegionItems.TreeController.GetItems(interval, true, false, null, ShowOnlyResourceTimeRegions);
			} else {
				IList<object> visibleResourceIds = ResourceItems.VisibleResources.Select(x => x.Id).ToList();
				timeRegions = timeRegionItems.TreeController.GetItems(interval, true, false, x => !x.HasAtLeastOneResource(visibleResourceIds, true), ShowOnlyResourceTimeRegions);
			}
			timeRegionItems.SortItems(timeRegions);
			return timeRegions;
		}
		public IEnumerable<TimeRegionItem> GetTimeRegions(DateTimeRange interval, object resourceId) {
			List<TimeRegionItem> timeRegions = null;
			if (resourceId == null || resourceId == ResourceItemEmpty.Id) {
				timeRegions = timeRegionItems.TreeController.GetItems(interval, true, false, null, ShowOnlyResourceTimeRegions);
			} else {
				timeRegions = timeRegionItems.TreeController.GetItems(interval, true, false, x => !x.HasResource(resourceId), ShowOnlyResourceTimeRegions);
			}
			timeRegionItems.SortItems(timeRegions);
			return timeRegions;
		}
		/// <summary>
		/// Items of type DeletedOccurrence in the input are restored rather than removed. Normal
		/// regions are deleted. Patterns are deleted together with their exceptions. Occurrences
		/// and changed occurrences are only marked DeletedOccurrence. For example, {deleted
		/// occurrence A, normal B} restores A, removes B and returns true.
		/// </summary>
		public bool RemoveTimeRegions(IEnumerable<TimeRegionItem> timeRegions) {
			List<TimeRegionItem> regions = timeRegions.ToList();
			List<TimeRegionItem> restoreRegions = regions.Where(x => x.Type == TimeRegionType.DeletedOccurrence).ToList();
			regions = regions.Except(restoreRegions).ToList();
			// RestoreTimeRegions returns false for an empty list. That result is returned as-is
			// when no other regions remain.
			bool restoreResult = RestoreTimeRegions(restoreRegions);
			if (!regions.Any()) return restoreResult;
			foreach (TimeRegionItem region in regions) {
				if (region.Type == TimeRegionType.Normal) {
					TimeRegionItems.Remove(region);
				} else if (region.Type == TimeRegionType.Pattern) {
					// The exceptions are collected into a list before the pattern is removed, so
					// the removal loop works on a fixed set.
					List<TimeRegionItem> exceptions = TimeRegionItems.PatternController.GetExceptions(region.RecurrenceInfoId).ToList();
					TimeRegionItems.Remove(region);
					exceptions.ForEach(x => TimeRegionItems.Remove(x));
				} else if(region.Type == TimeRegionType.Occurrence || region.Type == TimeRegionType.ChangedOccurrence) {
					region.Type = TimeRegionType.DeletedOccurrence;
				}
			}
			return true;
		}
		/// <summary>
		/// Validation runs before the empty check, so any type other than ChangedOccurrence or
		/// DeletedOccurrence throws. Both types are reset to plain Occurrence. An empty input
		/// returns false.
		/// </summary>
		public bool RestoreTimeRegions(IEnumerable<TimeRegionItem> timeRegions) {
			List<TimeRegionItem> regions = timeRegions.ToList();
			if (regions.Any(x => x.Type != TimeRegionType.ChangedOccurrence && x.Type != TimeRegionType.DeletedOccurrence))
				throw new InvalidOperationException();
			if (!regions.Any()) return false;
			foreach (TimeRegionItem region in regions) {
				region.Type = TimeRegionType.Occurrence;
			}
			return true;
		}
		public bool RemoveTimeRegion(TimeRegionItem region) {
			return RemoveTimeRegions(new TimeRegionItem[] { region });
		}
		public bool RestoreTimeRegion(TimeRegionItem region) {
			return RestoreTimeRegions(new TimeRegionItem[] { region });
		}
		public AppointmentItem GetAppointmentItemBySourceObject(object source) {
			return appointmentItems.GetBySourceObject(source);
		}
		public ResourceItem GetResourceItemBySourceObject(object source) {
			return resourceItems.GetBySourceObject(source);
		}
		public AppointmentLabelItem GetLabelItemBySourceObject(object source) {
			return labelItems.GetBySourceObject(source);
		}
		public AppointmentStatusItem GetStatusItemBySourceObject(object source) {
			return statusItems.GetBySourceObject(source);
		}
		public AppointmentItem GetAppointmentItemById(object id) {
			return appointmentItems.GetById(id);
		}
		public ResourceItem GetResourceItemById(object id) {
			return resourceItems.GetById(id);
		}
		public AppointmentLabelItem GetLabelItemById(object id) {
			return labelItems.GetById(id);
		}
		public AppointmentStatusItem GetStatusItemById(object id) {
			return statusItems.GetById(id);
		}
		public TimeRegionItem GetTimeRegionItemById(object id) {
			return timeRegionItems.GetById(id);
		}
		public void CheckTriggeredReminders() {
			appointmentItems.RemindersController.Update();
		}
		public void DismissReminders(AppointmentItem appointment) {
			// The reminders are copied to a list before dismissing, so the appointment's reminder
			// collection is not enumerated while it is changed.
			appointment.Reminders.ToList().ForEach(x => DismissReminder(x));
		}
		public void DismissReminders(IEnumerable<ReminderItem> reminders) {
			appointmentItems.RemindersController.Dismiss(reminders);
		}
		public void DismissReminder(ReminderItem reminder) {
			appointmentItems.RemindersController.Dismiss(reminder);
		}
		public void SnoozeReminder(ReminderItem reminder, TimeSpan value) {
			appointmentItems.RemindersController.Snooze(reminder, value);
		}
		public void SnoozeReminders(IEnumerable<ReminderItem> reminders, TimeSpan value) {
			appointmentItems.RemindersController.Snooze(reminders, value);
		}
		/// <summary>
		/// The old root is unsubscribed before the template part is fetched again. Without this,
		/// re-applying a template would leave mouse handlers on the old root. Do skips the call
		/// when the root is null.
		/// </summary>
		public override void OnApplyTemplate() { 
			schedulerRoot.Do(x => UnsubscribeMouseEvents(x));
			base.OnApplyTemplate();
			schedulerRoot = (FrameworkElement)GetTemplateChild(PART_Root);
			schedulerRoot.Do(x => SubscribeMouseEvents(x));
		}
		/// <summary>
		/// Attaches the mouse handler and the enter/leave forwarding to the root.
		/// UnsubscribeMouseEvents reverses exactly these three steps.
		/// </summary>
		void SubscribeMouseEvents(UIElement layer) { 
			MouseHandler.SubscribeMouseEvents(layer);
			layer.MouseLeave += this.OnSchedulerMouseLeave;
			layer.MouseEnter += this.OnSchedulerMouseEnter;
		}
		void UnsubscribeMouseEvents(UIElement layer) {
			MouseHandler.UnsubscribeMouseEvents(layer);
			layer.MouseLeave -= this.OnSchedulerMouseLeave;
			layer.MouseEnter -= this.OnSchedulerMouseEnter;
		}
		void OnSchedulerMouseEnter(object sender, MouseEventArgs e) {
			// Forwards to the control's own OnMouseEnter only when a MouseHandler exists. The
			// leave handler below does the same for leaving.
			MouseHandler.Do(x => this.OnMouseEnter(e));
		}
		void OnSchedulerMouseLeave(object sender, MouseEventArgs e) {
			MouseHandler.Do(x => this.OnMouseLeave(e));
		}
		/// <summary>
		/// Returns the first hit that is not a time region. Returns null when there is no active
		/// view or no such hit.
		/// </summary>
		public ISchedulerHitInfo CalcHitInfo(Point hitPoint) {
			var hitInfos = CalcHitInfos(hitPoint);
			if (hitInfos == null) return null;
			return hitInfos.FirstOrDefault(x => x.HitTestType != SchedulerHitTestType.TimeRegion);
		}
		public IEnumerable<ISchedulerHitInfo> CalcHitInfos(Point hitPoint) {
			if (ActiveView != null)
				return ActiveView.HitInfoBuilder.Build(this, hitPoint);
			return null;
		}
		/// <summary>
		/// Returns null for a multi-selection, for no view, and for agenda or list views. One
		/// selected appointment opens the editor on it. If not, a single selected container with a
		/// single selected cell opens the editor on that cell. Anything else starts a new
		/// appointment.
		/// </summary>
		public virtual AppointmentInplaceEditorViewModel ShowInplaceEditor() {
			if (SelectedAppointments.Count > 1 || ActiveView == null || ActiveView.Type == ViewType.AgendaView || ActiveView.Type == ViewType.ListView)
				return null;
			var viewVisualData = ActiveView?.VisualData as ViewVisualData;
			if (viewVisualData == null)
				return null;
			if (SelectedAppointments.Count == 1) {
				InplaceEditorController.ShowOnExistingAppointment(SelectedAppointments[0]);
				return InplaceEditorController.InplaceEditorViewModel;
			}
			var containers = viewVisualData.TryGetSelectedContainers();
			if (containers == null)
				return null;
			if (containers.IsSingle()) {
				var selectedInterval = containers.First().GetSingleSelectedCell();
				if (selectedInterval != null) {
					InplaceEditorController.ShowOnCell(selectedInterval);
					return InplaceEditorController.InplaceEditorViewModel;
				}
			}
			InplaceEditorController.ShowOnNewAppointment();
			return InplaceEditorController.InplaceEditorViewModel;
		}
		public void RefreshData() {
			RefreshData(RefreshDataKind.All);
		}
		/// <summary>
		/// Each flag set in kind refreshes one collection, in this order: statuses, labels,
		/// resources, appointments, time regions. RefreshDataKind.All refreshes all five.
		/// </summary>
		public void RefreshData(RefreshDataKind kind) {
			if (kind.HasFlag(RefreshDataKind.Statuses))
				statusItems.Refresh();
			if (kind.HasFlag(RefreshDataKind.Labels))
				labelItems.Refresh();
			if (kind.HasFlag(RefreshDataKind.Resources))
				ResourceItems.Refresh();
			if (kind.HasFlag(RefreshDataKind.Appointments))
				appointmentItems.Refresh();
			if (kind.HasFlag(RefreshDataKind.TimeRegions))
				timeRegionItems.Refresh();
		}
		public void ShowNewAppointmentWindow(bool allDay, bool recurring) {
			WindowsBehavior.ShowNewAppointmentWindow(allDay, recurring);
		}
		public void ShowAppointmentWindow(AppointmentItem appointment, bool showRecurrenceWindow) {
			WindowsBehavior.ShowAppointmentWindow(appointment, showRecurrenceWindow);
		}
		public void ShowRecurrenceWindow(AppointmentItem appointment) {
			// GetPattern gives null for a normal appointment, so the window then opens on the
			// appointment itself.
			WindowsBehavior.ShowRecurrenceWindow(null, GetPattern(appointment) ?? appointment);
		}
		public void ShowGotoDateWindow(DateTime date) {
			WindowsBehavior.ShowGotoDateWindow(date);
		}
		/// <summary>
		/// Only agenda views and SchedulerViewBase views can navigate. Other view types are
		/// ignored.
		/// </summary>
		internal void GoToDate(DateTime date) {
			if (ActiveView == null || ActiveView.Scheduler==null) return;
			(ActiveView as AgendaView)?.GoToDate(date);
			(ActiveView as SchedulerViewBase)?.GoToDate(date);
		}
		public void ShowCustomizeTimeRulerWindow(TimeRuler timeRuler) {
			WindowsBehavior.ShowCustomizeTimeRulerWindow(timeRuler);
		}
		public void ShowRemindersWindow() {
			WindowsBehavior.ShowRemindersWindow();
		}
		public ISchedulerReport CreateEmptyReport() {
			return SchedulerPrintHelper.CreateEmptyReport(this);
		}
		public ISchedulerReport CreateReport(ReportTemplate reportTemplate) {
			return SchedulerPrintHelper.CreateReport(this, reportTemplate);
		}
		public void Print(ReportTemplate reportTemplate) {
			SchedulerPrintHelper.Print(this, reportTemplate);
		}
		public void PrintDirect(ReportTemplate reportTemplate, string printerName = null) {
			SchedulerPrintHelper.PrintDirect(this, reportTemplate, printerName);
		}
		public void ShowPrintPreview(ReportTemplate reportTemplate, string title = null, bool dialog = false, bool ribbon = true) {
			SchedulerPrintHelper.ShowPrintPreview(this, null, reportTemplate, title, dialog, ribbon);
		}
		public void ShowPrintPreview(FrameworkElement owner, ReportTemplate reportTemplate, string title = null, bool dialog = false, bool ribbon = true) {
			SchedulerPrintHelper.ShowPrintPreview(this, owner, reportTemplate, title, dialog, ribbon);
		}
		public void MakeAppointmentVisible(AppointmentItem appointment) {
			ActiveView?.MakeAppointmentVisible(appointment);
		}
		internal bool CheckValidAppointmentVisibleResources(AppointmentItem appointment) {
			return appointment.HasAtLeastOneResource(ResourceItems.VisibleResources.Select(r => r.Id), !ShowOnlyResourceAppointments);
		}
		internal bool CheckValidTimeRegionVisibleResources(TimeRegionItem timeRegions) {
			return timeRegions.HasAtLeastOneResource(ResourceItems.VisibleResources.Select(r => r.Id), !ShowOnlyResourceTimeRegions);
		}
		/// <summary>
		/// Without a custom limit, every range is accepted. With one, the limit and the value must
		/// both be non-empty and valid, and they must intersect.
		/// </summary>
		internal bool CheckValidRange(DateTimeRange value) {
			if (IsCustomLimitInterval)
				return !LimitInterval.IsEmpty && LimitInterval.IsValid && !value.IsEmpty && value.IsValid && value.IntersectsWith(LimitInterval, false);
			return true;
		}
		internal DateTime GetClientTime() {
			// Converts DateTimeNow from the local time zone into the scheduler's operation time.
			return TimeZoneEngine.ToOperationTime(DateTimeNow, TimeZoneEngine.Local.Id);
		}
		internal bool IsMouseCapturing { get { return isMouseCapturing; } }
		/// <summary>
		/// isMouseCapturing is true only during the CaptureMouse call. A nested call made while
		/// capture is taking effect returns early instead of capturing again.
		/// </summary>
		internal void SchedulerRootCaptureMouse() {
			if (isMouseCapturing)
				return;
			isMouseCapturing = true;
			schedulerRoot.CaptureMouse();
			isMouseCapturing = false;
		}
		internal void SchedulerRootReleaseMouseCapture() {
			schedulerRoot.ReleaseMouseCapture();
		}
		internal void QueueApplyChanges(SchedulerChangeActions changeActions) {
			// Changes are dropped while queueLocker is set, while there is no active view, or
			// before the control is initialized. QueueOrRunApplyChanges uses the same guards.
			if (!queueLocker && ActiveView != null && this.IsInitialized)
				ActionQueue.EnqueueChangeActions(changeActions);
		}
		internal void QueueOrRunApplyChanges(SchedulerChangeActions changeActions) {
			if (!queueLocker && ActiveView != null && this.IsInitialized)
				ActionQueue.EnqueueOrRunChangeActions(changeActions);
		}
	}
}
