/*
 * Supports dragging and resizing appointments. It builds editable copies of appointments, compares
 * a copy with its source in three separate groups (core fields, time and resources), and writes
 * each group back on its own. It also turns pointer positions into times by linear interpolation
 * over an element's size. The `Has*Differences` and `Apply*Changes` methods pair up by group, so a
 * caller can test and apply each kind of edit independently.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class DragResizeAppointmentHelper {
		/// <summary>
		/// Returns null as soon as any source cannot be copied (a pattern or a deleted occurrence),
		/// and the partly built list is discarded. An empty source gives an empty list.
		/// </summary>
		public static List<AppointmentItem> CreateEditedAppointmentsCopy(SchedulerControl scheduler, IEnumerable<AppointmentItem> sourceAppointments) {
			List<AppointmentItem> result = new List<AppointmentItem>();
			foreach (AppointmentItem sourceAppointment in sourceAppointments) {
				AppointmentItem dragAppointment = CreateEditedAppointmentCopy(scheduler, sourceAppointment);
				if (dragAppointment != null)
					result.Add(dragAppointment);
				else
					return null;
			}
			return result;
		}
		public static AppointmentItem CreateEditedAppointmentCopy(SchedulerControl scheduler, AppointmentItem sourceItem) {
			AppointmentType sourceItemType = sourceItem.Type;
			// Patterns and deleted occurrences give no editable copy, and callers receive null.
			if (sourceItemType == AppointmentType.Pattern || sourceItemType == AppointmentType.DeletedOccurrence)
				return null;
			AppointmentItem result = CreateEditedAppointmentInstanceWithoutSourceObject(scheduler);
			AppointmentItem.CopyProperties(sourceItem, result, false, true, false, false);
			result.CopyReminders(sourceItem);
			// An occurrence copy keeps the source type and a link to its pattern and recurrence
			// index. If the scheduler returns no pattern, the type is left as the earlier copy
			// steps set it.
			if (sourceItemType != AppointmentType.Normal) {
				AppointmentItem sourceItemMaster = scheduler.GetPattern(sourceItem);
				if (sourceItemMaster != null) {
					result.Type = sourceItemType;
					result.SetPatternReference(sourceItemMaster, sourceItem.RecurrenceIndex);
				}
			}
			return result;
		}
		public static AppointmentItem CreateEditedAppointmentInstanceWithoutSourceObject(SchedulerControl scheduler) {
			AppointmentItem result = new AppointmentItem();
			result.Init(scheduler);
			return result;
		}
		/// <summary>
		/// A null sequence gives an empty list. The type is not copied, so each item keeps whatever
		/// type its initialization leaves.
		/// </summary>
		public static List<AppointmentItem> CreateEditedAppointmentsWithoutSourceObjectAndType(SchedulerControl scheduler, IEnumerable<AppointmentItemData> sourceData) {
			List<AppointmentItem> result = new List<AppointmentItem>();
			if (sourceData == null)
				return result;
			foreach (var sourceDataItem in sourceData) {
				AppointmentItem dragAppointment = CreateEditedAppointmentInstanceWithoutSourceObject(scheduler);
				SerializableItemDataHelper.CopyPropertiesWithoutType(sourceDataItem, dragAppointment);
				result.Add(dragAppointment);
			}
			return result;
		}
		/// <summary>
		/// A normal source or a resource change gives Normal. Otherwise the result is
		/// ChangedOccurrence; for example, isNormal false and hasResourcesDifferences false gives
		/// ChangedOccurrence.
		/// </summary>
		public static AppointmentType CreateEditedAppointmentType(bool isNormal, bool hasResourcesDifferences) {
			if (isNormal || hasResourcesDifferences)
				return AppointmentType.Normal;
			return AppointmentType.ChangedOccurrence;
		}
		/// <summary>
		/// Subject, Location and Description are strings, so `!=` compares their values. Label,
		/// status and custom fields go through null-aware helpers.
		/// </summary>
		public static bool HasCoreDifferences(AppointmentItem sourceItem, AppointmentItem editedItem) {
			return
				sourceItem.Subject != editedItem.Subject ||
				sourceItem.Location != editedItem.Location ||
				sourceItem.Description != editedItem.Description ||
				HasLabelDifferences(sourceItem, editedItem) ||
				HasStatusDifferences(sourceItem, editedItem) ||
				HasCustomFieldsDifferences(sourceItem, editedItem);
		}
		public static bool HasTimeDifferences(AppointmentItem sourceItem, AppointmentItem editedItem) {
			return
				sourceItem.Start != editedItem.Start ||
				sourceItem.End != editedItem.End ||
				sourceItem.AllDay != editedItem.AllDay;
		}
		/// <summary>
		/// When the source has no resource, the result counts as a change only if the edited item
		/// has one. Otherwise the comparison is order-sensitive: ids [1,2] against [2,1] count as
		/// different.
		/// </summary>
		public static bool HasResourcesDifferences(AppointmentItem sourceItem, AppointmentItem editedItem) {
			if (sourceItem.HasEmptyResource())
				return !editedItem.HasEmptyResource();
			return !sourceItem.ResourceIds.SequenceEqual(editedItem.ResourceIds);
		}
		/// <summary>
		/// Custom fields are only added or overwritten from the edited item. Keys that exist only
		/// on the source keep their values.
		/// </summary>
		public static void ApplyCoreChanges(AppointmentItem sourceItem, AppointmentItem editedItem) {
			sourceItem.Subject = editedItem.Subject;
			sourceItem.Location = editedItem.Location;
			sourceItem.Description = editedItem.Description;
			sourceItem.LabelId = editedItem.LabelId;
			sourceItem.StatusId = editedItem.StatusId;
			ExpandoDictionaryObject editedCustomFields = editedItem.CustomFields;
			foreach (string propName in editedCustomFields.Properties) {
				sourceItem.CustomFields[propName] = editedCustomFields[propName];
			}
		}
		public static void ApplyTimeChanges(AppointmentItem sourceItem, AppointmentItem editedItem) {
			sourceItem.AllDay = editedItem.AllDay;
			sourceItem.Start = editedItem.Start;
			sourceItem.End = editedItem.End;
		}
		public static void ApplyResourceChanges(AppointmentItem sourceItem, AppointmentItem editedItem) {
			sourceItem.SetResourceIds(editedItem.ResourceIds);
		}
		/// <summary>
		/// True when either axis moves strictly more than the system minimum drag distance. Moving
		/// exactly the minimum does not count.
		/// </summary>
		public static bool IsLeaveMinimumDragDistance(Point oldPoint, Point newPoint) {
			return Math.Abs(oldPoint.X - newPoint.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(oldPoint.Y - newPoint.Y) > SystemParameters.MinimumVerticalDragDistance;
		}
		/// <summary>
		/// The start check is skipped when the limit starts at DateTime.MinValue, because
		/// `AddTicks(-1)` would fall outside the DateTime range there. Otherwise the edited start
		/// must not be before the time-scale ceiling of the tick just before the limit start. The
		/// end must not pass the ceiling of the limit end.
		/// </summary>
		public static bool IsValidEditedRange(DateTimeRange limitInterval, ITimeScale timeScale, DateTimeRange editedRange) {
			return (limitInterval.Start < DateTime.MinValue.AddTicks(1) || editedRange.Start >= timeScale.Ceil(limitInterval.Start.AddTicks(-1))) &&
			  editedRange.End <= timeScale.Ceil(limitInterval.End);
		}
		/// <summary>
		/// With snapping, time is recalculated only when the hit moves to a cell with a different
		/// interval. Without snapping, it is recalculated whenever the coordinate along the
		/// handle's axis changes.
		/// </summary>
		public static bool CanRecalculateTime(ISchedulerHitInfo oldLayoutHitInfo, ISchedulerHitInfo newLayoutHitInfo, bool snapToCell, bool isHorizontalHandle) {
			if (snapToCell)
				return newLayoutHitInfo.ViewModel.Interval != oldLayoutHitInfo.ViewModel.Interval;
			return isHorizontalHandle ? newLayoutHitInfo.HitPoint.X != oldLayoutHitInfo.HitPoint.X : newLayoutHitInfo.HitPoint.Y != oldLayoutHitInfo.HitPoint.Y;
		}
		/// <summary>
		/// The point is translated into relativeTo's coordinates, and its Y then scales the
		/// duration by the fraction of the element's height.
		/// </summary>
		public static DateTime? CreateTimeFromVertical(DateTime start, TimeSpan duration, UIElement relativeFrom, UIElement relativeTo, Point absolutePoint) {
			Point relativePoint = GetRelativePoint(relativeFrom, relativeTo, absolutePoint);
			return CreateTimeCore(start.Ticks, duration.Ticks, relativePoint.Y, relativeTo.RenderSize.Height);
		}
		public static DateTime? CreateTimeFromHorizontal(DateTime start, TimeSpan duration, UIElement relativeFrom, UIElement relativeTo, Point absolutePoint) {
			Point relativePoint = GetRelativePoint(relativeFrom, relativeTo, absolutePoint);
			return CreateTimeCore(start.Ticks, duration.Ticks, relativePoint.X, relativeTo.RenderSize.Width);
		}
		/// <summary>
		/// A null source label counts as changed only when the edited label is set. Otherwise the
		/// ids are compared with Equals.
		/// </summary>
		static bool HasLabelDifferences(AppointmentItem sourceItem, AppointmentItem editedItem) {
			if (sourceItem.LabelId == null)
				return editedItem.LabelId != null;
			return !sourceItem.LabelId.Equals(editedItem.LabelId);
		}
		static bool HasStatusDifferences(AppointmentItem sourceItem, AppointmentItem editedItem) {
			if (sourceItem.StatusId == null)
				return editedItem.StatusId != null;
			return !sourceItem.StatusId.Equals(editedItem.StatusId);
		}
		/// <summary>
		/// Compares the enumerated custom field entries in order, so the same entries in a
		/// different order count as a difference.
		/// </summary>
		static bool HasCustomFieldsDifferences(AppointmentItem sourceAppointment, AppointmentItem dragAppointment) {
			if (sourceAppointment.CustomFields == null)
				return dragAppointment.CustomFields != null;
			return !sourceAppointment.CustomFields.SequenceEqual(dragAppointment.CustomFields);
		}
		static Point GetRelativePoint(UIElement from, UIElement to, Point point) {
			return from.TranslatePoint(point, to);
		}
		/// <summary>
		/// Linear interpolation, truncated toward zero. For example, start 0, one hour
		/// (36,000,000,000 ticks), position 50 of size 200 gives 9,000,000,000 ticks, which is 15
		/// minutes.
		/// </summary>
		static long CreateTicks(long start, long duration, double relativePosition, double size) {
			return start + (long)((duration * relativePosition) / size);
		}
		/// <summary>
		/// Positions that land outside the DateTime range, such as far before the element's origin,
		/// give null instead of throwing.
		/// </summary>
		static DateTime? CreateTimeCore(long start, long duration, double relativePosition, double size) {
			var newTick = CreateTicks(start, duration, relativePosition, size);
			if (DateTime.MinValue.Ticks <= newTick && newTick <= DateTime.MaxValue.Ticks)
				return new DateTime(newTick);
			return null;
		}
	}
}
