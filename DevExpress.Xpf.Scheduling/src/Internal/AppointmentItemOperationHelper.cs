/*
 * Decides whether a SchedulerControl permits creating, resizing, in-place editing, copying,
 * editing, deleting or dragging appointment items, and works out which appointments conflict with
 * edited or copied ones. Each per-item check starts from the scheduler's matching Allow flag
 * combined with CheckValidRange on the item's interval. When the scheduler reports a custom
 * handler for that operation, this default goes into event args, the event is raised, and the
 * handler's final Allow is returned. Conflict checks build a candidate set from the scheduler's
 * items, then either let an event pick the conflicts or, when conflicts are disallowed, take every
 * intersected appointment, and finally keep only items that pass the scheduler filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class AppointmentItemOperationHelper {
		/// <summary>
		/// A null scheduler yields false. In a SchedulerViewBase view the current selection is
		/// range-checked; an empty selection yields false, and for all-day creation the selection
		/// is passed through a TimeInterval with the all-day flag before the check. Other views
		/// skip the range check and consult only the create flag or event.
		/// </summary>
		public static bool CanCreateAppointment(SchedulerControl scheduler, bool allDay, bool isRecurrent) {
			if (scheduler == null)
				return false;
			if (scheduler.ActiveView is SchedulerViewBase) {
				DateTimeRange interval = scheduler.SelectedInterval;
				if (interval.IsEmpty)
					return false;
				if (allDay)
					interval = interval.ToTimeInterval(allDay).ToDateTimeRange();
				return CanCreateAppointment(scheduler, interval, isRecurrent);
			}
			return CanCreateAppointment(scheduler, isRecurrent);
		}
		/// <summary>
		/// Range validity and create permission come first. Recurrence is then refused only when
		/// the item collection is bound, its mappings lack recurrence support and the new item is
		/// recurrent; an unbound collection never blocks it.
		/// </summary>
		public static bool CanCreateAppointment(SchedulerControl scheduler, DateTimeRange interval, bool isRecurrent) {
			if (scheduler == null || !scheduler.CheckValidRange(interval) || !CanCreateAppointment(scheduler, isRecurrent))
				return false;
			return !scheduler.AppointmentItems.IsBound || scheduler.DataSource.AppointmentMappings.SupportsRecurrence || !isRecurrent;
		}
		/// <summary>
		/// Resizing first requires edit permission, so an edit handler can veto a resize, and the
		/// resize event is raised only for items that already passed the edit check.
		/// </summary>
		public static bool CanResizeAppointment(SchedulerControl scheduler, AppointmentItem appointment) {
			if (!CanEditAppointment(scheduler, appointment))
				return false;
			if (scheduler.HasCustomAllowAppointmentResizeEvent) {
				var e = new AppointmentItemOperationEventArgs(appointment);
				e.Allow = scheduler.AllowAppointmentResize && scheduler.CheckValidRange(appointment.Interval);
				scheduler.RaiseCustomAllowAppointmentResize(e);
				return e.Allow;
			}
			return scheduler.AllowAppointmentResize && scheduler.CheckValidRange(appointment.Interval);
		}
		/// <summary>
		/// Unlike the create checks, there is no null guard here, so the scheduler must be
		/// non-null.
		/// </summary>
		public static bool CanInplaceEditorShow(SchedulerControl scheduler, AppointmentItem appointment) {
			if (scheduler.HasCustomAllowInplaceEditorEvent) {
				var e = new AppointmentItemOperationEventArgs(appointment);
				e.Allow = scheduler.AllowInplaceEditor && scheduler.CheckValidRange(appointment.Interval);
				scheduler.RaiseCustomAllowInplaceEditor(e);
				return e.Allow;
			}
			return scheduler.AllowInplaceEditor && scheduler.CheckValidRange(appointment.Interval);
		}
		/// <summary>
		/// Shares CanCopyAppointmentFromEvent with CanCopyAppointments, so single and batch copies
		/// see the same event arguments.
		/// </summary>
		public static bool CanCopyAppointment(SchedulerControl scheduler, AppointmentItem appointment) {
			if (scheduler.HasCustomAllowAppointmentCopyEvent)
				return CanCopyAppointmentFromEvent(scheduler, appointment);
			return scheduler.AllowAppointmentCopy && scheduler.CheckValidRange(appointment.Interval);
		}
		public static bool CanEditAppointment(SchedulerControl scheduler, AppointmentItem appointment) {
			if (scheduler.HasCustomAllowAppointmentEditEvent)
				return CanEditAppointmentFromEvent(scheduler, appointment);
			return scheduler.AllowAppointmentEdit && scheduler.CheckValidRange(appointment.Interval);
		}
		public static bool CanDeleteAppointment(SchedulerControl scheduler, AppointmentItem appointment) {
			if (scheduler.HasCustomAllowAppointmentDeleteEvent)
				return CanDeleteAppointmentFromEvent(scheduler, appointment);
			return scheduler.AllowAppointmentDelete && scheduler.CheckValidRange(appointment.Interval);
		}
		/// <summary>
		/// Has no batch counterpart; the event, when present, always receives the flag-and-range
		/// default.
		/// </summary>
		public static bool CanDragAppointmentBetweenResources(SchedulerControl scheduler, AppointmentItem appointment) {
			if (scheduler.HasCustomAllowAppointmentDragBetweenResourcesEvent) {
				var e = new AppointmentItemOperationEventArgs(appointment);
				e.Allow = scheduler.AllowAppointmentDragBetweenResources && scheduler.CheckValidRange(appointment.Interval);
				scheduler.RaiseCustomAllowAppointmentDragBetweenResources(e);
				return e.Allow;
			}
			return scheduler.AllowAppointmentDragBetweenResources && scheduler.CheckValidRange(appointment.Interval);
		}
		/// <summary>
		/// An empty list gives false, not true. On the event path the event is raised once per item
		/// in order and stops at the first refusal, so later items never reach the handler. Without
		/// a handler, a false copy flag fails on the first item.
		/// </summary>
		public static bool CanCopyAppointments(SchedulerControl scheduler, IList<AppointmentItem> appointments) {
			var count = appointments.Count;
			if (count == 0)
				return false;
			if (scheduler.HasCustomAllowAppointmentCopyEvent) {
				for (int i = 0; i < count; i++) {
					if (!CanCopyAppointmentFromEvent(scheduler, appointments[i]))
						return false;
				}
				return true;
			}
			for (int i = 0; i < count; i++) {
				if (!scheduler.AllowAppointmentCopy || !scheduler.CheckValidRange(appointments[i].Interval))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Same shape as CanCopyAppointments, using the edit flag and edit event: empty gives
		/// false, and the first refusal ends the loop.
		/// </summary>
		public static bool CanEditAppointments(SchedulerControl scheduler, IList<AppointmentItem> appointments) {
			var count = appointments.Count;
			if (count == 0)
				return false;
			if (scheduler.HasCustomAllowAppointmentEditEvent) {
				for (int i = 0; i < count; i++) {
					if (!CanEditAppointmentFromEvent(scheduler, appointments[i]))
						return false;
				}
				return true;
			}
			for (int i = 0; i < count; i++) {
				if (!scheduler.AllowAppointmentEdit || !scheduler.CheckValidRange(appointments[i].Interval))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Same shape as the copy and edit batches, using the delete flag and delete event.
		/// </summary>
		public static bool CanDeleteAppointments(SchedulerControl scheduler, IList<AppointmentItem> appointments) {
			var count = appointments.Count;
			if (count == 0)
				return false;
			if (scheduler.HasCustomAllowAppointmentDeleteEvent) {
				for (int i = 0; i < count; i++) {
					if (!CanDeleteAppointmentFromEvent(scheduler, appointments[i]))
						return false;
				}
				return true;
			}
			for (int i = 0; i < count; i++) {
				if (!scheduler.AllowAppointmentDelete || !scheduler.CheckValidRange(appointments[i].Interval))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Same shape as the other batches, using the drag flag and drag event; drags between
		/// resources are checked separately.
		/// </summary>
		public static bool CanDragAppointments(SchedulerControl scheduler, IList<AppointmentItem> appointments) {
			var count = appointments.Count;
			if (count == 0)
				return false;
			if (scheduler.HasCustomAllowAppointmentDragEvent) {
				for (int i = 0; i < count; i++) {
					if (!CanDragAppointmentFromEvent(scheduler, appointments[i]))
						return false;
				}
				return true;
			}
			for (int i = 0; i < count; i++) {
				if (!scheduler.AllowAppointmentDrag || !scheduler.CheckValidRange(appointments[i].Interval))
					return false;
			}
			return true;
		}
		public static bool IsRecurrenceSupported(SchedulerControl scheduler) {
			// Recurrence is available whenever the item collection is unbound, or, when it is
			// bound, if the data source mappings support it.
			return !scheduler.AppointmentItems.IsBound || scheduler.DataSource.AppointmentMappings.SupportsRecurrence;
		}
		/// <summary>
		/// Occurrences are filtered through their pattern, so hiding a pattern also hides its
		/// occurrences; other items are filtered directly. With a conflicts handler, the
		/// intersected appointments are computed and the handler's Conflicts list is used. Without
		/// one, conflicts stay empty unless the scheduler disallows conflicts, in which case every
		/// intersected appointment counts. The filter result is copied into a new list.
		/// </summary>
		public static IList<AppointmentItem> CalculateConflicts(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem cloneItem, List<AppointmentItem> appointments = null, bool isNew = false) {
			Func<AppointmentItem, bool> filter = (x) => x.Type == AppointmentType.Occurrence ? scheduler.FilterAppointmentItem(scheduler.GetPattern(x)) : scheduler.FilterAppointmentItem(x);
			IList<AppointmentItem> conflicts;
			if (scheduler.HasCustomAllowAppointmentConflictsEvent) {
				var intersectedAppointments = IntersectionHelper.CreateIntersectedAppointments(scheduler, sourceItem, cloneItem, appointments, isNew);
				conflicts = CalculateConflictsFromEvent(scheduler, sourceItem, cloneItem, intersectedAppointments);
			}
			else {
				conflicts = CreateEmptyConflicts();
				if (!scheduler.AllowAppointmentConflicts) {
					var intersectedAppointments = IntersectionHelper.CreateIntersectedAppointments(scheduler, sourceItem, cloneItem, appointments, isNew);
					conflicts = intersectedAppointments;
				}
			}
			return conflicts.Where(filter).ToList();
		}
		/// <summary>
		/// The create event receives only the recurrence flag, not an interval, so range checks
		/// stay with the public overloads.
		/// </summary>
		static bool CanCreateAppointment(SchedulerControl scheduler, bool isRecurrent) {
			if (scheduler.HasCustomAllowAppointmentCreateEvent) {
				var e = new NewAppointmentItemOperationEventArgs(isRecurrent);
				e.Allow = scheduler.AllowAppointmentCreate;
				scheduler.RaiseCustomAllowAppointmentCreate(e);
				return e.Allow;
			}
			return scheduler.AllowAppointmentCreate;
		}
		static bool CanCopyAppointmentFromEvent(SchedulerControl scheduler, AppointmentItem appointment) {
			var e = new AppointmentItemOperationEventArgs(appointment);
			e.Allow = scheduler.AllowAppointmentCopy && scheduler.CheckValidRange(appointment.Interval);
			scheduler.RaiseCustomAllowAppointmentCopy(e);
			return e.Allow;
		}
		static bool CanEditAppointmentFromEvent(SchedulerControl scheduler, AppointmentItem appointment) {
			var e = new AppointmentItemOperationEventArgs(appointment);
			e.Allow = scheduler.AllowAppointmentEdit && scheduler.CheckValidRange(appointment.Interval);
			scheduler.RaiseCustomAllowAppointmentEdit(e);
			return e.Allow;
		}
		static bool CanDeleteAppointmentFromEvent(SchedulerControl scheduler, AppointmentItem appointment) {
			var e = new AppointmentItemOperationEventArgs(appointment);
			e.Allow = scheduler.AllowAppointmentDelete && scheduler.CheckValidRange(appointment.Interval);
			scheduler.RaiseCustomAllowAppointmentDelete(e);
			return e.Allow;
		}
		static bool CanDragAppointmentFromEvent(SchedulerControl scheduler, AppointmentItem appointment) {
			var e = new AppointmentItemOperationEventArgs(appointment);
			e.Allow = scheduler.AllowAppointmentDrag && scheduler.CheckValidRange(appointment.Interval);
			scheduler.RaiseCustomAllowAppointmentDrag(e);
			return e.Allow;
		}
		/// <summary>
		/// The handler sees the intersected candidates and an interval derived from the clone, and
		/// whatever it leaves in Conflicts becomes the result.
		/// </summary>
		static IList<AppointmentItem> CalculateConflictsFromEvent(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem cloneItem, List<AppointmentItem> intersectedAppointments) {
			AppointmentItemConflictEventArgs e = new AppointmentItemConflictEventArgs(sourceItem, cloneItem, intersectedAppointments);
			e.Interval = CreateAppointmentItemConflictInterval(cloneItem);
			scheduler.RaiseAppointmentItemConflictsEvent(e);
			return e.Conflicts;
		}
		static IList<AppointmentItem> CreateEmptyConflicts() {
			return new List<AppointmentItem>();
		}
		/// <summary>
		/// A pattern is measured by its QueryInterval rather than its own Interval, so conflicts
		/// are sought across the span its series covers.
		/// </summary>
		static TimeInterval CreateAppointmentItemConflictInterval(AppointmentItem appointment) {
			DateTimeRange range = appointment.Type == AppointmentType.Pattern ? appointment.QueryInterval : appointment.Interval;
			return range.ToTimeInterval(appointment.AllDay);
		}
		/// <summary>
		/// The three collections are parallel by position: the i-th conflict list belongs to the
		/// i-th appointment. For example, appointments A, B, C with B canceled give index 1, so
		/// conflict lists 0 and 2 are returned.
		/// </summary>
		public static IEnumerable<IList<AppointmentItem>> GetActualConflicts(IReadOnlyList<AppointmentItem> appointments, IList<AppointmentItem> canceledAppointments, IReadOnlyList<IList<AppointmentItem>> conflictedAppointments) {
			var canceledIndexes = appointments.Select((x, i) => canceledAppointments.Contains(x) ? i : -1).Where(x => x >= 0);
			return conflictedAppointments.Where((x, i) => !canceledIndexes.Contains(i)).ToList();
		}
		/// <summary>
		/// sourceApts and editApts are parallel lists, and each canceled edit item is removed from
		/// both at the same position. Indexes are sorted and removed from the highest down so
		/// earlier positions stay valid. For example, edit items A, B, C, D with D and B canceled
		/// give indexes 1 and 3; position 3 is removed first, then 1.
		/// </summary>
		public static void FilterActualAppointments(IList<AppointmentItem> sourceApts, IList<AppointmentItem> editApts, IList<AppointmentItem> canceledEditApts) {
			var indexes = canceledEditApts.Select(x => editApts.IndexOf(x)).Where(x => x >= 0).OrderBy(x => x).ToList();
			for (int i = indexes.Count - 1; i >= 0; i--) {
				sourceApts.RemoveAt(indexes[i]);
				editApts.RemoveAt(indexes[i]);
			}
		}
		/// <summary>
		/// The edited items double as the additional check set, so each edited item is also checked
		/// against the other edited items.
		/// </summary>
		public static List<IList<AppointmentItem>> CalcConflicts(SchedulerControl scheduler, IEnumerable<AppointmentItem> sourceAppointments, IEnumerable<AppointmentItem> editAppointments, bool isNew = false) {
			return CalcConflicts(scheduler, sourceAppointments, editAppointments, editAppointments, isNew);
		}
		/// <summary>
		/// Wraps one pair in arrays and returns its single conflict list.
		/// </summary>
		public static IList<AppointmentItem> CalcConflicts(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem editItem, List<AppointmentItem> additionCheckItems, bool isNew = false) {
			return CalcConflicts(scheduler, new AppointmentItem[] { sourceItem }, new AppointmentItem[] { editItem }, additionCheckItems, isNew)[0];
		}
		/// <summary>
		/// Non-null sources are gathered together with the exceptions of any pattern, so a moved
		/// series is not compared against its own exceptions.
		/// </summary>
		static List<IList<AppointmentItem>> CalcConflicts(SchedulerControl scheduler, IEnumerable<AppointmentItem> sourceAppointments, IEnumerable<AppointmentItem> editAppointments, IEnumerable<AppointmentItem> additionCheckItems, bool isNew = false) {
			List<AppointmentItem> sourceApts = new List<AppointmentItem>();
			var notNullSourceApts = sourceAppointments.Where(x => x != null);
			foreach (AppointmentItem sourceAppointment in notNullSourceApts) {
				sourceApts.Add(sourceAppointment);
				if (sourceAppointment.Type == AppointmentType.Pattern) {
					sourceApts.AddRange(scheduler.GetExceptions(sourceAppointment));
				}
			}
			// For a new item or a copy the original stays in place, so nothing is excluded;
			// otherwise the sources and their exceptions are removed so an item cannot conflict
			// with its old self.
			List<AppointmentItem> appointments = isNew
				? scheduler.AppointmentItems.ToList()
				: scheduler.AppointmentItems.Except(sourceApts).ToList();
			List<IList<AppointmentItem>> allConflicts = new List<IList<AppointmentItem>>();
			// Pairs are matched by position, so sourceAppointments must be at least as long as
			// editAppointments. Null sources are skipped only when building the exclusion set, not
			// here.
			for (int i = 0; i < editAppointments.Count(); i++) {
				AppointmentItem sourceAppointment = sourceAppointments.ElementAt(i);
				AppointmentItem editAppointment = editAppointments.ElementAt(i);
				// Candidates are the remaining items plus the additional check items, excluding
				// the current edit item itself. Union drops duplicates, and deleted occurrences
				// are left out.
				IList<AppointmentItem> currentAppointments2 = new List<AppointmentItem>(appointments.Union(additionCheckItems.Except(new AppointmentItem[] { editAppointment })).Where(a => !a.IsDeletedOccurrence));
				allConflicts.Add(CalculateConflicts(scheduler, sourceAppointment, editAppointment, currentAppointments2.ToList(), isNew));
			}
			return allConflicts;
		}
		/// <summary>
		/// True only when every pair's conflict list is empty; the sources are treated as existing
		/// edits, not new items.
		/// </summary>
		public static bool AreConflictsResolved(SchedulerControl scheduler, IEnumerable<AppointmentItem> sourceAppointments, IEnumerable<AppointmentItem> editAppointments) {
			var allConflicts = CalcConflicts(scheduler, sourceAppointments, editAppointments, false);
			return !allConflicts.Any(x => x.Any());
		}
		public static bool AreConflictsResolved(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem editItem, List<AppointmentItem> additionCheckItems, bool copy) {
			// A copy leaves its original in place, so the original is kept in the checked set;
			// otherwise the pair is checked the same way as an edit.
			var allConflicts = CalcConflicts(scheduler, new AppointmentItem[] { sourceItem }, new AppointmentItem[] { editItem }, additionCheckItems, copy);
			return !allConflicts.Any(x => x.Any());
		}
		/// <summary>
		/// Through the batch overload, the clone becomes its own additional check item and is then
		/// excluded, so only the scheduler's other items are compared.
		/// </summary>
		public static bool AreConflictsResolved(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem cloneItem) {
			return AreConflictsResolved(scheduler, new AppointmentItem[] { sourceItem }, new AppointmentItem[] { cloneItem });
		}
	}
}
