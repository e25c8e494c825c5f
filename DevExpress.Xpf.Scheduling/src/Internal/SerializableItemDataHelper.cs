/*
 * Moves scheduler appointments and their recurrence info to and from serializable data objects.
 * The CreateAppointmentData overloads copy an appointment into AppointmentItemData and add
 * recurrence data only for a pattern. CopyPropertiesWithoutType copies the other way onto an
 * existing AppointmentItem and leaves its Id and Type alone. InitProperties and GetObjectData move
 * every public property through a SerializationInfo by property name. Values pass through
 * CoerceValue, which replaces a value whose type is not serializable with null and traces a
 * warning, so that field is lost instead of stopping the copy.
 */
using System.Runtime.Serialization;
using System.Reflection;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm.Native;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class SerializableItemDataHelper {
		/// <summary>
		/// The data gets actualType instead of the source's own Type, and recurrence data is added
		/// only when actualType is Pattern.
		/// </summary>
		public static AppointmentItemData CreateAppointmentData(AppointmentItem source, AppointmentType actualType, string text) {
			AppointmentItemData data = new AppointmentItemData();
			CopyProperties(source, data, actualType);
			data.Text = text;
			return data;
		}
		public static AppointmentItemData CreateAppointmentData(AppointmentItem source) {
			AppointmentItemData data = new AppointmentItemData();
			CopyProperties(source, data, source.Type);
			return data;
		}
		public static RecurrenceInfoData CreateRecurrenceInfoData(IRecurrenceInfo source) {
			RecurrenceInfoData data = new RecurrenceInfoData();
			CopyProperties(source, data);
			return data;
		}
		public static void InitProperties(ISerializable obj, SerializationInfo info) {
			// Each public property is read by its name and type, so every property has to be
			// present in info for GetValue to succeed.
			obj.GetType().GetProperties().ForEach(x => x.SetValue(obj, info.GetValue(x.Name, x.PropertyType)));
		}
		public static void GetAppointmentItemData(AppointmentItemData data, SerializationInfo info) {
			// The "appointment" and "recurrency" strings only go into the warning text of
			// CoerceValue.
			GetObjectData(data, info, "appointment");
		}
		public static void GetRecurrenceInfoData(RecurrenceInfoData data, SerializationInfo info) {
			GetObjectData(data, info, "recurrency");
		}
		/// <summary>
		/// Label and status ids still pass through CoerceValue. Resource ids, custom fields and
		/// reminders are merged into the target's current values: custom field keys are overwritten
		/// and reminders are appended.
		/// </summary>
		public static void CopyPropertiesWithoutType(AppointmentItemData source, AppointmentItem target) {
			target.Start = source.Start;
			target.End = source.End;
			target.AllDay = source.AllDay;
			target.Subject = source.Subject;
			target.Location = source.Location;
			target.Description = source.Description;
			target.LabelId = CoerceValue(source.LabelId, "LabelId", "appointment");
			target.StatusId = CoerceValue(source.StatusId, "StatusId", "appointment");
			target.TimeZoneId = source.TimeZoneId;
			CopyResourceIds(source, target);
			CopyCustomFields(source, target);
			CopyReminders(source, target);
		}
		static void CopyProperties(AppointmentItem source, AppointmentItemData target, AppointmentType type) {
			target.Id = CoerceValue(source.Id, "Id", "appointment");
			target.Type = type;
			target.Start = source.Start;
			target.End = source.End;
			target.AllDay = source.AllDay;
			target.Subject = source.Subject;
			target.Location = source.Location;
			target.Description = source.Description;
			target.LabelId = CoerceValue(source.LabelId, "LabelId", "appointment");
			target.StatusId = CoerceValue(source.StatusId, "StatusId", "appointment");
			target.TimeZoneId = source.TimeZoneId;
			CopyResourceIds(source, target);
			CopyCustomFields(source, target);
			CopyReminders(source, target);
			// Only a pattern carries the recurrence rule, so other types get no RecurrenceData.
			if(type == AppointmentType.Pattern)
				target.RecurrenceData = CreateRecurrenceInfoData(source.RecurrenceInfo);
		}
		static void CopyProperties(IRecurrenceInfo source, RecurrenceInfoData target) {
			target.Id = CoerceValue(source.Id, "Id", "recurrence info");
			target.FirstDayOfWeek = source.FirstDayOfWeek;
			target.DayNumber = source.DayNumber;
			target.WeekOfMonth = source.WeekOfMonth;
			target.Periodicity = source.Periodicity;
			target.Month = source.Month;
			target.OccurrenceCount = source.OccurrenceCount;
			target.Range = source.Range;
			target.Type = source.Type;
			target.WeekDays = source.WeekDays;
			target.AllDay = source.AllDay;
			target.Start = source.Start;
			target.End = source.End;
			target.Duration = source.Duration;
		}
		static void CopyResourceIds(AppointmentItemData source, AppointmentItem target) {
			if(source.ResourceIds != null)
				target.SetResourceIds(source.ResourceIds);
		}
		static void CopyCustomFields(AppointmentItemData source, AppointmentItem target) {
			if(source.CustomFields != null)
				source.CustomFields.Keys.ForEach(x => target.CustomFields[x] = source.CustomFields[x]);
		}
		static void CopyReminders(AppointmentItemData source, AppointmentItem target) {
			// Each stored lead time becomes a new ReminderItem.
			if(source.Reminders != null)
				source.Reminders.ForEach(x => target.Reminders.Add(new ReminderItem(x)));
		}
		static void CopyResourceIds(AppointmentItem source, AppointmentItemData target) {
			// Entries equal to EmptyResourceId.Id are left out; the rest pass through CoerceValue.
			target.ResourceIds = new List<object>();
			target.ResourceIds.AddRange(source.ResourceIds
				.Where(x => x != EmptyResourceId.Id)
				.Select(y => CoerceValue(y, "ResourceIds", "appointment")));
		}
		static void CopyCustomFields(AppointmentItem source, AppointmentItemData target) {
			target.CustomFields = new Dictionary<string, object>();
			source.CustomFields.Properties.ForEach(x => target.CustomFields[x] = CoerceValue(source.CustomFields[x], x, "appointment"));
		}
		static void CopyReminders(AppointmentItem source, AppointmentItemData target) {
			target.Reminders = new List<TimeSpan>();
			// Only each reminder's TimeBeforeStart is stored, not its alert time.
			source.Reminders.ForEach(x => target.Reminders.Add(x.TimeBeforeStart), false);
		}
		static void GetObjectData(ISerializable obj, SerializationInfo info, string errorPropertyName) {
			obj.GetType().GetProperties().ForEach(x => info.AddValue(x.Name, CoerceValue(x.GetValue(obj), x.Name, errorPropertyName)));
		}
		static object CoerceValue(object value, string propertyName, string errorPropertyName) {
			// Null passes through unchanged. For a value whose runtime type is not marked
			// serializable, a warning naming the property and type is traced and null is stored
			// instead.
			if(value == null || value.GetType().IsSerializable)
				return value;
			Trace.TraceWarning(string.Format("Serialization error: the " + errorPropertyName + "'s {0} property of the {1} type should be serializable.", propertyName, value.GetType().ToString()));
			return null;
		}
	}
}
