// Stand-in for the scheduler model's appointments and resources (DevExpress.XtraScheduler, outside code that no
// registry serves), written from 014's callers (its converter between its items and the engine's, the Outlook and
// iCalendar exchange): an appointment holds its interval, texts, keys, resources, custom fields and reminders; a
// pattern holds its recurrence rule and makes its exceptions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public interface Appointment {
		object Id { get; }
		AppointmentType Type { get; }
		/// <summary>True for a changed or deleted occurrence of a pattern.</summary>
		bool IsException { get; }
		/// <summary>True for an appointment that stands by itself: a normal one or a pattern.</summary>
		bool IsBase { get; }
		DateTime Start { get; set; }
		DateTime End { get; set; }
		TimeSpan Duration { get; set; }
		bool AllDay { get; set; }
		string Subject { get; set; }
		string Location { get; set; }
		string Description { get; set; }
		object LabelKey { get; set; }
		object StatusKey { get; set; }
		string TimeZoneId { get; set; }
		AppointmentResourceIdCollection ResourceIds { get; }
		CustomFieldCollection CustomFields { get; }
		ReminderCollection Reminders { get; }
		IRecurrenceInfo RecurrenceInfo { get; }
		int RecurrenceIndex { get; }
		IRecurrenceChain RecurrenceChain { get; }
		Reminder CreateNewReminder();
	}

	public interface IRecurrenceChain {
		Appointment Pattern { get; }
		/// <summary>Makes the exception (a changed or deleted occurrence) of the pattern at the occurrence index.</summary>
		Appointment CreateException(AppointmentType type, int recurrenceIndex);
	}

	public interface Resource {
		object Id { get; }
		string Caption { get; set; }
		string ColorValue { get; set; }
		bool Visible { get; set; }
	}

	public class ResourceBase : Resource {
		public static readonly Resource Empty = new ResourceBase(EmptyResourceId.Id, string.Empty);
		public static bool IsEmptyResourceId(object id) { return id == null || id is EmptyResourceId; }
		public ResourceBase(object id, string caption) { Id = id; Caption = caption; Visible = true; }
		public object Id { get; }
		public string Caption { get; set; }
		public string ColorValue { get; set; }
		public bool Visible { get; set; }
	}

	/// <summary>The id of "no resource".</summary>
	public sealed class EmptyResourceId {
		public static readonly EmptyResourceId Id = new EmptyResourceId();
		EmptyResourceId() { }
		public override string ToString() { return "EmptyResourceId"; }
	}
	public class ResourceBaseCollection : List<Resource> { }
	public class AppointmentBaseCollection : List<Appointment> { }
	public class AppointmentResourceIdCollection : ObservableCollection<object> {
		public void AddRange(IEnumerable<object> ids) { foreach(object id in ids) Add(id); }
	}


	public class Reminder {
		readonly Appointment appointment;
		internal Reminder(Appointment appointment) { this.appointment = appointment; TimeBeforeStart = TimeSpan.FromMinutes(15); }
		/// <summary>How long before the appointment's start the reminder goes off; setting it moves the alert time.</summary>
		public TimeSpan TimeBeforeStart {
			get { return appointment.Start - AlertTime; }
			set { AlertTime = appointment.Start - value; }
		}
		public DateTime AlertTime { get; set; }
	}
	public class ReminderCollection : Collection<Reminder> { }
}

namespace DevExpress.XtraScheduler.Native {
	public class CustomField {
		public CustomField() { }
		public CustomField(string name, object value) { Name = name; Value = value; }
		public string Name { get; set; }
		public object Value { get; set; }
	}
	public class CustomFieldCollection : Collection<CustomField> {
		/// <summary>The value of the field of that name (null where there is none); setting adds the field where it is missing.</summary>
		public object this[string name] {
			get { foreach(CustomField field in this) if(field.Name == name) return field.Value; return null; }
			set {
				foreach(CustomField field in this) if(field.Name == name) { field.Value = value; return; }
				Add(new CustomField(name, value));
			}
		}
	}

	public interface IInternalAppointment {
		object RecurrenceInfoId { get; set; }
		void SetRecurrenceIndex(int index);
	}
}

namespace DevExpress.XtraScheduler.Internal.Implementations {
	public class AppointmentInstance : Appointment, IInternalAppointment, IRecurrenceChain {
		DateTime start, end;
		RecurrenceInfo recurrenceInfo;
		int recurrenceIndex = -1;
		readonly AppointmentInstance pattern;

		public AppointmentInstance(AppointmentType type) : this(type, DateTime.Today, TimeSpan.Zero, string.Empty) { }
		public AppointmentInstance(AppointmentType type, DateTime start, TimeSpan duration, string subject) {
			Type = type;
			this.start = start;
			end = start + duration;
			Subject = subject;
			Id = Guid.NewGuid();
		}
		AppointmentInstance(AppointmentInstance pattern, AppointmentType type, int recurrenceIndex)
			: this(type, pattern.Start, pattern.Duration, pattern.Subject) {
			this.pattern = pattern;
			RecurrenceInfoId = pattern.RecurrenceInfo.Id;
			this.recurrenceIndex = recurrenceIndex;
			if(recurrenceIndex >= 0) {
				DateTime occurrenceStart = OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo).CalcOccurrenceStartTime(recurrenceIndex);
				if(occurrenceStart != DateTime.MaxValue) { start = occurrenceStart; end = occurrenceStart + pattern.Duration; }
			}
		}

		public object Id { get; }
		public AppointmentType Type { get; }
		public bool IsException { get { return Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; } }
		public bool IsBase { get { return Type == AppointmentType.Normal || Type == AppointmentType.Pattern; } }
		public TimeZoneEngine TimeZoneEngine { get; set; }
		public DateTime Start { get { return start; } set { TimeSpan d = Duration; start = value; end = value + d; } }
		public DateTime End { get { return end; } set { end = value < start ? start : value; } }
		public TimeSpan Duration { get { return end - start; } set { end = start + value; } }
		public bool AllDay { get; set; }
		public string Subject { get; set; }
		public string Location { get; set; }
		public string Description { get; set; }
		public object LabelKey { get; set; }
		public object StatusKey { get; set; }
		public string TimeZoneId { get; set; }
		public AppointmentResourceIdCollection ResourceIds { get; } = new AppointmentResourceIdCollection();
		public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
		public ReminderCollection Reminders { get; } = new ReminderCollection();
		/// <summary>The pattern's own rule; a pattern's rule starts with the pattern.</summary>
		public IRecurrenceInfo RecurrenceInfo {
			get {
				if(pattern != null) return pattern.RecurrenceInfo;
				if(recurrenceInfo == null && Type == AppointmentType.Pattern) recurrenceInfo = new RecurrenceInfo { Start = start };
				return recurrenceInfo;
			}
		}
		public object RecurrenceInfoId { get; set; }
		public int RecurrenceIndex { get { return recurrenceIndex; } }
		public void SetRecurrenceIndex(int index) { recurrenceIndex = index; }
		public IRecurrenceChain RecurrenceChain { get { return Type == AppointmentType.Pattern ? this : pattern; } }
		public AppointmentInstance InnerAppointment { get { return this; } }
		/// <summary>Stops the resource ids from reporting their changes to the appointment; this model keeps no such handler.</summary>
		public void UnsubscribeResourceIdsEvents() { }
		public Reminder CreateNewReminder() { return new Reminder(this); }

		Appointment IRecurrenceChain.Pattern { get { return pattern ?? this; } }
		Appointment IRecurrenceChain.CreateException(AppointmentType type, int recurrenceIndex) {
			if(type != AppointmentType.ChangedOccurrence && type != AppointmentType.DeletedOccurrence)
				throw new ArgumentException("An exception is a changed or deleted occurrence.", nameof(type));
			return new AppointmentInstance(pattern ?? this, type, recurrenceIndex);
		}
	}
}
