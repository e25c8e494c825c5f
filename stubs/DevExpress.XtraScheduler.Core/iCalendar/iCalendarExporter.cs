// Stand-in for the scheduler model's iCalendar exporter (DevExpress.XtraScheduler.iCalendar; outside code that no
// registry serves), written from 014's caller (InnerICalendarExporter): writes the appointments as one RFC 5545
// calendar, a VEVENT each with its UID (the foreign id), times in UTC (all-day ones as dates), texts, RRULE, busy
// status, resources, custom fields (X-<CustomPropertyIdentifier>-<name>) and reminders (VALARM); a pattern's deleted
// occurrences become EXDATEs and its changed ones VEVENTs of the same UID with a RECURRENCE-ID.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar {
	/// <summary>
	/// Appointments are written here as one calendar, with one VEVENT per appointment and times in
	/// UTC. In this stub, every status id gives Busy, no label is ever found, and a pattern's
	/// exceptions are written only by an override of ExportPatternExceptions. The library's
	/// exporter writes a series' exceptions itself.
	/// </summary>
	public class iCalendarExporter : AppointmentExporter {
		TimeZoneEngine timeZoneEngine;
		iCalendarComponent calendar;

		public string CustomPropertyIdentifier { get; set; } = "SCHEDULER";
		public string ProductIdentifier { get; set; } = "-//Scheduler//iCalendar Exporter//EN";
		/// <summary>The appointments to write: normal ones and patterns (exceptions are written with their pattern).</summary>
		public AppointmentBaseCollection Appointments { get; } = new AppointmentBaseCollection();
		public event iCalendarStructureCreatedEventHandler CalendarStructureCreated;

		protected void Initialize(TimeZoneEngine timeZoneEngine) { this.timeZoneEngine = timeZoneEngine; }
		TimeZoneEngine Engine { get { return timeZoneEngine ?? (timeZoneEngine = new TimeZoneEngine()); } }

		public void Export(string path) {
			using(var stream = File.Create(path)) Export(stream);
		}
		public virtual void Export(Stream stream) {
			ResetTermination();
			ExportCore(stream);
		}
		/// <summary>Builds the calendar (an appointment a handler cancels, or whose export fails and is handled, is left out), then writes it.</summary>
		protected void ExportCore(Stream stream) {
			iCalendarContainer calendars = CreateCalendarContainer();
			calendar = new iCalendarComponent("VCALENDAR");
			calendar.AddText("PRODID", ProductIdentifier);
			calendar.AddText("VERSION", "2.0");
			calendars.Add(calendar);
			foreach(Appointment apt in Appointments) {
				if(IsTermination) break;
				try {
					if(RaiseExporting(apt)) continue;
					VEvent ev = CreateEvent(apt, GetForeignId(apt));
					calendar.Components.Add(ev);
					if(apt.Type == AppointmentType.Pattern) ExportPatternExceptions(apt, ev);
					RaiseExported(apt);
				} catch(Exception e) { HandleException(e); }
			}
			CalendarStructureCreated?.Invoke(this, new iCalendarStructureCreatedEventArgs(calendars));
			using(var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true)) calendars.Write(writer);
		}

		protected internal override int CalculateSourceObjectCount() { return Appointments.Count; }
		protected internal virtual iCalendarContainer CreateCalendarContainer() { return new iCalendarContainer(); }
		protected internal virtual AppointmentStatusType GetStatusTypeById(object statusId) { return AppointmentStatusType.Busy; }
		protected internal virtual IAppointmentLabel GetLabelByIndex(int index) { return null; }
		/// <summary>Writes the exceptions of the pattern; the appointments list holds none, so the caller that knows them overrides this.</summary>
		protected internal virtual void ExportPatternExceptions(Appointment pattern, VEvent vPattern) { }

		protected void ExportPatternDeletedOccurrence(Appointment pattern, Appointment exception, VEvent vPattern) {
			if(RaiseExporting(exception)) return;
			vPattern.AddProperty(DateProperty("EXDATE", OccurrenceStart(pattern, exception), pattern.AllDay));
			RaiseExported(exception);
		}
		protected void ExportPatternChangedOccurrence(Appointment pattern, Appointment exception, VEvent vPattern) {
			if(RaiseExporting(exception)) return;
			VEvent ev = CreateEvent(exception, vPattern.UniqueIdentifier?.Value);
			ev.AddProperty(DateProperty("RECURRENCE-ID", OccurrenceStart(pattern, exception), pattern.AllDay));
			calendar.Components.Add(ev);
			RaiseExported(exception);
		}
		static DateTime OccurrenceStart(Appointment pattern, Appointment exception) {
			return OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo).CalcOccurrenceStartTime(exception.RecurrenceIndex);
		}

		VEvent CreateEvent(Appointment apt, string uid) {
			var ev = new VEvent();
			ev.AddText("UID", uid ?? Guid.NewGuid().ToString());
			ev.AddProperty(new iCalendarPropertyBase("DTSTAMP", null, iCalendarText.FormatUtc(DateTime.UtcNow)));
			ev.AddProperty(DateProperty("DTSTART", apt.Start, apt.AllDay));
			ev.AddProperty(DateProperty("DTEND", apt.AllDay && apt.End == apt.Start ? apt.Start.AddDays(1) : apt.End, apt.AllDay));
			ev.AddText("SUMMARY", apt.Subject);
			ev.AddText("DESCRIPTION", apt.Description);
			ev.AddText("LOCATION", apt.Location);
			if(apt.Type == AppointmentType.Pattern) {
				IRecurrenceInfo info = apt.RecurrenceInfo;
				string until = apt.AllDay ? iCalendarText.FormatDate(info.End) : iCalendarText.FormatUtc(ToUtc(info.End.Date.AddDays(1).AddSeconds(-1)));
				ev.AddProperty(new RecurrenceRuleProperty(null, VRecurrenceRule.Format(info, until)));
			}
			AppointmentStatusType status = GetStatusTypeById(apt.StatusKey);
			ev.AddProperty(new iCalendarPropertyBase("TRANSP", null, status == AppointmentStatusType.Free ? "TRANSPARENT" : "OPAQUE"));
			ev.AddProperty(new iCalendarPropertyBase("X-MICROSOFT-CDO-BUSYSTATUS", null, status == AppointmentStatusType.OutOfOffice ? "OOF" : status.ToString().ToUpperInvariant()));
			string[] resources = apt.ResourceIds.Where(id => !ResourceBase.IsEmptyResourceId(id)).Select(id => iCalendarText.Escape(Convert.ToString(id, CultureInfo.InvariantCulture))).ToArray();
			if(resources.Length > 0) ev.AddProperty(new iCalendarPropertyBase("RESOURCES", null, string.Join(",", resources)));
			foreach(CustomField field in apt.CustomFields.Where(f => f.Value != null && !string.IsNullOrEmpty(f.Name)))
				ev.AddText("X-" + CustomPropertyIdentifier + "-" + field.Name, Convert.ToString(field.Value, CultureInfo.InvariantCulture));
			foreach(Reminder reminder in apt.Reminders) {
				var alarm = new iCalendarComponent("VALARM");
				alarm.AddText("ACTION", "DISPLAY");
				alarm.AddText("DESCRIPTION", apt.Subject ?? "Reminder");
				alarm.AddProperty(new iCalendarPropertyBase("TRIGGER", null, FormatDuration(-reminder.TimeBeforeStart)));
				ev.Components.Add(alarm);
			}
			return ev;
		}
		iCalendarPropertyBase DateProperty(string name, DateTime value, bool allDay) {
			if(!allDay) return new iCalendarPropertyBase(name, null, iCalendarText.FormatUtc(ToUtc(value)));
			var parameters = new iCalendarParameterCollection { { "VALUE", "DATE" } };
			return new iCalendarPropertyBase(name, parameters, iCalendarText.FormatDate(value));
		}
		DateTime ToUtc(DateTime operationTime) {
			return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(operationTime, DateTimeKind.Unspecified), Engine.OperationTimeZone);
		}
		static string FormatDuration(TimeSpan value) {
			string sign = value < TimeSpan.Zero ? "-" : string.Empty;
			TimeSpan length = value.Duration();
			var text = new StringBuilder(sign + "P");
			if(length.Days > 0) text.Append(length.Days).Append('D');
			if(length.Days == 0 || length.Hours > 0 || length.Minutes > 0 || length.Seconds > 0) {
				text.Append('T');
				if(length.Hours > 0) text.Append(length.Hours).Append('H');
				if(length.Minutes > 0 || length.Hours == 0 && length.Seconds == 0) text.Append(length.Minutes).Append('M');
				if(length.Seconds > 0) text.Append(length.Seconds).Append('S');
			}
			return text.ToString();
		}
	}
}
