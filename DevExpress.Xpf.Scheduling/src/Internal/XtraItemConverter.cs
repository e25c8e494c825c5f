/*
 * Converts scheduling data in both directions between the WPF item types (AppointmentItem,
 * ResourceItem, label and status items) and the core scheduler model (Appointment, Resource, label
 * and status interfaces). In the core direction, new appointment instances are built per
 * appointment type. Pattern exceptions are rebuilt through the recurrence chain, and label and
 * status ids are resolved against the scheduler's collections. In the item direction, results come
 * from scheduler.CreateAppointmentItem and are linked back to their pattern by recurrence id and
 * index. The empty-resource sentinels map onto each other, and two small classes carry label and
 * status data to the core model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	static class XtraItemConverter {
		#region Xtra item converter
		/// <summary>
		/// Only Id, Type and Brush are copied; Color, DisplayName and MenuCaption keep their
		/// default values.
		/// </summary>
		public static XtraAppointmentStatus CreateXtraStatus(AppointmentStatusItem source) {
			var s = new XtraAppointmentStatus();
			s.Id = source.Id;
			s.Type = source.Type;
			s.Brush = source.Brush;
			return s;
		}
		public static XtraAppointmentLabel CreateXtraLabel(AppointmentLabelItem source) {
			var l = new XtraAppointmentLabel();
			l.Id = source.Id;
			// The label's color is stored twice: once as an ARGB integer and once as the color's
			// string form.
			l.ColorValue = source.Color.ToArgb();
			l.NamedColorValue = source.Color.ToString();
			return l;
		}
		public static ResourceBaseCollection CreateXtraResourceCollection(IEnumerable<ResourceItem> source, bool setColor) {
			var target = new ResourceBaseCollection();
			target.AddRange(source.Select(r => CreateXtraResource(r, setColor)).ToList());
			return target;
		}
		public static Resource CreateXtraResource(ResourceItem source, bool setColor) {
			// The check is a reference comparison with the empty-resource sentinel, and
			// CreateResource maps the core sentinel back, so empty resources survive a round trip.
			if (source == ResourceItemEmpty.Resource)
				return ResourceBase.Empty;
			var target = new ResourceBase(source.Id, source.Caption);
			if (setColor) {
				// When setColor is false, ColorValue is left as the constructor sets it.
				target.ColorValue = source.Color.ToString();
			}
			target.Visible = source.Visible;
			return target;
		}
		public static AppointmentInstance CreateXtraAppointment(SchedulerControl scheduler, AppointmentType type) {
			var target = new AppointmentInstance(type);
			target.TimeZoneEngine = scheduler.TimeZoneEngine;
			// The key is the Id of the first label item, or of the default label when the
			// scheduler has none; the status key below follows the same rule.
			target.LabelKey = CreateXtraLabel(scheduler.LabelItems.FirstOrDefault() ?? AppointmentLabelItem.Default).Id;
			target.StatusKey = CreateXtraStatus(scheduler.StatusItems.FirstOrDefault() ?? AppointmentStatusItem.Default).Id;
			var dataSource = scheduler.DataSource;
			if (dataSource == null)
				return target;
			var customFieldMappings = dataSource.AppointmentMappings.CustomFieldMappings;
			if (customFieldMappings == null)
				return target;
			var count = customFieldMappings.Count;
			for (int i = 0; i < count; i++) {
				// Only the names of the mapped custom fields are added, with no values, one per
				// mapping.
				target.CustomFields.Add(new CustomField { Name = customFieldMappings[i].Name });
			}
			return target;
		}
		public static void CreateXtraAppointments(SchedulerControl scheduler, IEnumerable<AppointmentItem> source, IList<Appointment> target) {
			CreateXtraAppointments(scheduler, source, (t, s) => target.Add(t));
		}
		public static void CreateXtraAppointments(SchedulerControl scheduler, IEnumerable<AppointmentItem> source, Dictionary<Appointment, AppointmentItem> target) {
			// Each created core appointment is mapped to its source item. Deleted-occurrence
			// exceptions created from a pattern are mapped to the pattern's item.
			CreateXtraAppointments(scheduler, source, (t, s) => target.Add(t, s));
		}
		static void CreateXtraAppointments(SchedulerControl scheduler, IEnumerable<AppointmentItem> sourceAppointments, Action<Appointment, AppointmentItem> add) {
			foreach (AppointmentItem source in sourceAppointments) {
				AppointmentType sourceType = source.Type;
				// Items of type DeletedOccurrence, or any type not handled here, produce nothing
				// directly; deleted occurrences are recreated from their pattern's exceptions
				// instead.
				if (sourceType == AppointmentType.Normal || sourceType == AppointmentType.Occurrence) {
					var target = new AppointmentInstance(sourceType, source.Start, source.Duration, source.Subject);
					CopyAppointmentBaseProperties(scheduler, source, target);
					target.ResourceIds.AddRange(source.ResourceIds);
					add(target, source);
				}
				else if (sourceType == AppointmentType.Pattern) {
					var target = new AppointmentInstance(sourceType, source.Start, source.Duration, source.Subject);
					CopyAppointmentBaseProperties(scheduler, source, target);
					target.RecurrenceInfo.Assign(source.RecurrenceInfo, true);
					target.ResourceIds.AddRange(source.ResourceIds);
					add(target, source);
					// Only deleted occurrences are recreated here, at their recurrence index;
					// changed occurrences arrive in the source sequence as their own items.
					var exceptions = scheduler.GetExceptions(source).Where(e => e.Type == AppointmentType.DeletedOccurrence);
					foreach (var item in exceptions) {
						add(target.RecurrenceChain.CreateException(AppointmentType.DeletedOccurrence, item.RecurrenceIndex), source);
					}
				}
				else if (sourceType == AppointmentType.ChangedOccurrence) {
					var target = new AppointmentInstance(sourceType, source.Start, source.Duration, source.Subject);
					CopyAppointmentBaseProperties(scheduler, source, target);
					target.InnerAppointment.UnsubscribeResourceIdsEvents();
					target.ResourceIds.AddRange(source.ResourceIds);
					// The changed occurrence is tied to its pattern through the pattern's
					// recurrence id and its own recurrence index.
					target.RecurrenceInfoId = source.RecurrenceInfoId;
					target.SetRecurrenceIndex(source.RecurrenceIndex);
					add(target, source);
				}
			}
		}
		#endregion
		public static IList<ResourceItem> CreateResourceCollection(IEnumerable<Resource> sourceResources) {
			var target = new List<ResourceItem>();
			target.AddRange(sourceResources.Select(r => CreateResource(r)));
			return target;
		}
		public static ResourceItem CreateResource(Resource source) {
			if (source == ResourceBase.Empty)
				return ResourceItemEmpty.Resource;
			var target = new ResourceItem();
			target.Id = source.Id;
			target.Caption = source.Caption;
			// A null or empty ColorValue gives an all-zero ARGB color; otherwise the string is
			// parsed by ColorConverter, and a string it cannot parse makes the conversion throw.
			target.Color = string.IsNullOrEmpty(source.ColorValue) ? ColorExtensions.FromArgb(0) : (Color)ColorConverter.ConvertFromString(source.ColorValue);
			target.Visible = source.Visible;
			return target;
		}
		public static AppointmentItem CreateAppointment(SchedulerControl scheduler, Appointment source) {
			AppointmentItem result = scheduler.CreateAppointmentItem();
			result.Type = source.Type;
			CopyAppointmentBaseProperties(source, result);
			if (result.Type == AppointmentType.Pattern) {
				// A pattern gets its recurrence info. Deleted and changed occurrences get a
				// reference to their pattern by recurrence id and index, read through
				// IInternalAppointment.
				result.SetRecurrenceInfo(source.RecurrenceInfo);
			} else if (result.Type == AppointmentType.DeletedOccurrence || result.Type == AppointmentType.ChangedOccurrence) {
				result.SetPatternReference(((IInternalAppointment)source).RecurrenceInfoId, source.RecurrenceIndex);
			}
			return result;
		}
		/// <summary>
		/// Start, duration and subject are set by the AppointmentInstance constructor, so they are
		/// not copied here. Custom fields and reminders are cleared first, so the target ends with
		/// exactly the source's set.
		/// </summary>
		static void CopyAppointmentBaseProperties(SchedulerControl scheduler, AppointmentItem source, Appointment target) {
			target.AllDay = source.AllDay;
			target.Location = source.Location;
			target.Description = source.Description;
			target.TimeZoneId = source.TimeZoneId;
			var labelItem = scheduler.GetLabelItemById(source.LabelId);
			// An id that the scheduler does not know falls back to the default label; the status
			// below is handled the same way.
			target.LabelKey = labelItem == null ? AppointmentLabelItem.Default.Id : labelItem.Id;
			var statusItem = scheduler.GetStatusItemById(source.StatusId);
			target.StatusKey = statusItem == null ? AppointmentStatusItem.Default.Id : statusItem.Id;
			target.CustomFields.Clear();
			var customFieldProperties = source.CustomFields.Properties;
			foreach (string p in customFieldProperties) {
				target.CustomFields.Add(new CustomField(p, source.CustomFields[p]));
			}
			target.Reminders.Clear();
			var sourceReminders = source.Reminders;
			foreach (ReminderItem s in sourceReminders) {
				// Reminders are created through the target appointment, then given the source's
				// alert time and lead time.
				Reminder t = target.CreateNewReminder();
				t.AlertTime = s.AlertTime;
				t.TimeBeforeStart = s.TimeBeforeStart;
				target.Reminders.Add(t);
			}
		}
		/// <summary>
		/// Unlike the other direction, this copies Start, End and Subject, and it does not clear
		/// anything. Custom fields are written by name, overwriting same-named entries, and
		/// reminders are appended.
		/// </summary>
		static void CopyAppointmentBaseProperties(Appointment source, AppointmentItem target) {
			target.Start = source.Start;
			target.End = source.End;
			target.AllDay = source.AllDay;
			target.Subject = source.Subject;
			target.Location = source.Location;
			target.Description = source.Description;
			// Label and status keys are copied as they are, without checking them against the
			// scheduler's collections.
			target.LabelId = source.LabelKey;
			target.StatusId = source.StatusKey;
			target.TimeZoneId = source.TimeZoneId;
			target.SetResourceIds(source.ResourceIds);
			foreach (CustomField field in source.CustomFields) {
				target.CustomFields[field.Name] = field.Value;
			}
			foreach (Reminder sourceReminder in source.Reminders) {
				var target_Reminder = new ReminderItem();
				target_Reminder.AlertTime = sourceReminder.AlertTime;
				target_Reminder.TimeBeforeStart = sourceReminder.TimeBeforeStart;
				target.Reminders.Add(target_Reminder);
			}
		}
		#region Xtra classes
		/// <summary>
		/// A plain data holder for the core model; Dispose does nothing, and the same holds for
		/// XtraAppointmentLabel.
		/// </summary>
		public class XtraAppointmentStatus : IAppointmentStatus {
			public object Id { get; set; }
			public AppointmentStatusType Type { get; set; }
			public System.Drawing.Color Color { get; set; }
			public System.Windows.Media.Brush Brush { get; set; }
			public string DisplayName { get; set; }
			public string MenuCaption { get; set; }
			public void Dispose() {
			}
		}
		public class XtraAppointmentLabel : IAppointmentLabel {
			public object Id { get; set; }
			public int ColorValue { get; set; }
			public string NamedColorValue { get; set; }
			public string DisplayName { get; set; }
			public string MenuCaption { get; set; }
			public void Dispose() {
			}
		}
		#endregion
	}
}
