/*
 * Serializable data holders for an appointment and its recurrence pattern. Both implement
 * ISerializable through SerializableItemDataHelper: the private constructor fills properties from
 * SerializationInfo, and GetObjectData writes them back. AppointmentItemData ends with non-null
 * ResourceIds, CustomFields and Reminders after either construction path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling {
	[Serializable]
	public sealed class AppointmentItemData : ISerializable {
		public AppointmentItemData() {
			ResourceIds = new List<object>();
			CustomFields = new Dictionary<string, object>();
			Reminders = new List<TimeSpan>();
		}
		/// <summary>
		/// Collections absent from the stream are replaced with empty ones, so readers need no null
		/// checks.
		/// </summary>
		AppointmentItemData(SerializationInfo info, StreamingContext context) {
			SerializableItemDataHelper.InitProperties(this, info);
			if(ResourceIds == null)
				ResourceIds = new List<object>();
			if(CustomFields == null)
				CustomFields = new Dictionary<string, object>();
			if(Reminders == null)
				Reminders = new List<TimeSpan>();
		}
		public object Id { get; set;}
		public AppointmentType Type { get; set;}
		public DateTime Start { get; set;}
		public DateTime End { get; set;}
		public bool AllDay { get; set;}
		public string Subject { get; set;}
		public string Location { get; set;}
		public string Description { get; set;}
		public object LabelId { get; set;}
		public object StatusId { get; set;}
		public string TimeZoneId { get; set;}
		/// <summary>
		/// Lists the ids of the resources the appointment is assigned to.
		/// </summary>
		public List<object> ResourceIds { get; set;}
		/// <summary>
		/// Holds extra named values stored alongside the standard fields, keyed by name.
		/// </summary>
		public Dictionary<string, object> CustomFields { get; set; }
		/// <summary>
		/// Reminder offsets; may be empty but is never null after construction.
		/// </summary>
		public List<TimeSpan> Reminders { get; set; }
		public RecurrenceInfoData RecurrenceData { get; set;}
		internal string Text { get; set; }
		/// <summary>
		/// Marked SecurityCritical because the runtime's serializer calls this explicit interface
		/// member.
		/// </summary>
		[SecurityCritical]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			SerializableItemDataHelper.GetAppointmentItemData(this, info);
		}
	}
	[Serializable]
	public sealed class RecurrenceInfoData : ISerializable {
		public RecurrenceInfoData() { }
		/// <summary>
		/// No null fallbacks are needed, since this type has no collection properties.
		/// </summary>
		RecurrenceInfoData(SerializationInfo info, StreamingContext context) {
			SerializableItemDataHelper.InitProperties(this, info);
		}
		public object Id { get; set;}
		public DayOfWeek FirstDayOfWeek { get; set;}
		public int DayNumber { get; set;}
		public WeekOfMonth WeekOfMonth { get; set;}
		public int Periodicity { get; set;}
		public int Month { get; set;}
		public int OccurrenceCount { get; set;}
		public RecurrenceRange Range { get; set;}
		public RecurrenceType Type { get; set;}
		public WeekDays WeekDays { get; set;}
		public bool AllDay { get; set;}
		public DateTime Start { get; set;}
		public DateTime End { get; set;}
		public TimeSpan Duration { get; set;}
		[SecurityCritical]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			SerializableItemDataHelper.GetRecurrenceInfoData(this, info);
		}
	}
}
