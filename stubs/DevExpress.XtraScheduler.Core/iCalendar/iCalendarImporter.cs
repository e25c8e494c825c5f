// Stand-in for the scheduler model's iCalendar importer (DevExpress.XtraScheduler.iCalendar; outside code that no
// registry serves), written from 014's callers (InnerICalendarImporter and its pattern exception creator and binder):
// reads RFC 5545 text into calendars, and makes an appointment of each VEVENT: its texts, times (UTC and TZID times
// brought into the scheduler's operation time zone), all-day dates, recurrence rule, status, resources, custom fields
// (X-<CustomPropertyIdentifier>-<name>) and reminders (VALARM). EXDATEs become deleted occurrences of their pattern and
// events with a RECURRENCE-ID changed ones, once the pattern of that UID is imported.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar {
	public class iCalendarStructureCreatedEventArgs : EventArgs {
		public iCalendarStructureCreatedEventArgs(iCalendarContainer calendars) { Calendars = calendars; }
		public iCalendarContainer Calendars { get; }
	}
	public delegate void iCalendarStructureCreatedEventHandler(object sender, iCalendarStructureCreatedEventArgs e);

	/// <summary>The zone that a TZID named; a handler may give another to convert with.</summary>
	public class TimeZoneCustomizationEventArgs : EventArgs {
		public TimeZoneCustomizationEventArgs(TimeZoneInfo timeZone) { TimeZone = timeZone; }
		public TimeZoneInfo TimeZone { get; set; }
	}
	public delegate void CustomizeConvertedTimeZoneHandler(object sender, TimeZoneCustomizationEventArgs e);

	public class iCalendarAppointmentImportingEventArgs : AppointmentImportingEventArgs {
		public iCalendarAppointmentImportingEventArgs(Appointment appointment, VEvent vEvent) : base(appointment) { VEvent = vEvent; }
		public VEvent VEvent { get; }
	}

	public class iCalendarImporter : AppointmentImporter {
		TimeZoneEngine timeZoneEngine;
		PatternExceptionBinder binder;
		PatternExceptionCreator exceptionCreator;

		public string CustomPropertyIdentifier { get; set; } = "SCHEDULER";
		public Encoding Encoding { get; set; } = Encoding.UTF8;
		public event iCalendarStructureCreatedEventHandler CalendarStructureCreated;
		public event CustomizeConvertedTimeZoneHandler CustomizeConvertedTimeZone;

		protected void Initialize(TimeZoneEngine timeZoneEngine) { this.timeZoneEngine = timeZoneEngine; }
		TimeZoneEngine Engine { get { return timeZoneEngine ?? (timeZoneEngine = new TimeZoneEngine()); } }
		protected internal PatternExceptionBinder Binder {
			get {
				if(binder == null) { binder = CreatePatternExceptionBinder(); binder.Importer = this; }
				return binder;
			}
		}

		public void Import(string path) {
			using(var stream = File.OpenRead(path)) Import(stream);
		}
		public virtual void Import(Stream stream) {
			ResetTermination();
			ImportCore(stream);
		}
		protected void ImportCore(Stream stream) {
			iCalendarContainer calendars = CreateCalendarContainer();
			using(var reader = new StreamReader(stream, Encoding, true, 4096, true)) calendars.Read(reader);
			CalendarStructureCreated?.Invoke(this, new iCalendarStructureCreatedEventArgs(calendars));
			ProcessCalendars(calendars);
		}
		/// <summary>Imports the events of calendars already read; changed occurrences whose pattern never came are imported as plain appointments.</summary>
		public void ProcessCalendars(iCalendarContainer calendars) {
			List<VEvent> events = calendars.Events.ToList();
			SetSourceObjectCount(events.Count);
			binder = null;
			foreach(VEvent ev in events) {
				if(IsTermination) return;
				try { DoImportEvent(ev); } catch(Exception e) { HandleException(e); }
			}
			foreach(VEvent ev in Binder.TakeUnboundChangedOccurrences()) {
				if(IsTermination) return;
				try { ImportEvent(PrepareAppointment(ev, AppointmentType.Normal), ev); } catch(Exception e) { HandleException(e); }
			}
		}

		protected internal virtual iCalendarContainer CreateCalendarContainer() { return new iCalendarContainer(); }
		protected virtual PatternExceptionCreator CreatePatternExceptionCreator() { return new PatternExceptionCreator(); }
		protected internal virtual PatternExceptionBinder CreatePatternExceptionBinder() { return new PatternExceptionBinder(); }
		protected virtual Appointment CreateAppointmentInstance(AppointmentType type) { return new AppointmentInstance(type); }
		/// <summary>
		/// This stub offers no resources, so ReadResourceIds always falls back to the empty
		/// resource's id; the DevExpress importer looks RESOURCES names up among the resources of
		/// the scheduler storage it imports into.
		/// </summary>
		protected virtual IEnumerable<Resource> GetResources() { return Enumerable.Empty<Resource>(); }
		/// <summary>
		/// This stub finds no status for any type, so FillAppointment never sets StatusKey; the
		/// DevExpress importer takes the status from its scheduler storage.
		/// </summary>
		protected virtual IAppointmentStatus GetStatusByType(AppointmentStatusType statusType) { return null; }
		protected virtual void SetAppointmentResourceIds(Appointment apt, AppointmentResourceIdCollection resourceIds) {
			apt.ResourceIds.Clear();
			apt.ResourceIds.AddRange(resourceIds);
		}
		/// <summary>Changed occurrences wait in the binder for their pattern; others are imported at once.</summary>
		protected virtual void DoImportEvent(VEvent ev) {
			if(ev.IsChangedOccurrence) {
				Binder.RegisterChangedOccurrence(ev);
				return;
			}
			ImportEvent(PrepareAppointment(ev, ev.IsPattern ? AppointmentType.Pattern : AppointmentType.Normal), ev);
		}
		protected Appointment PrepareAppointment(VEvent ev, AppointmentType type) {
			Appointment apt = CreateAppointmentInstance(type);
			FillAppointment(apt, ev);
			return apt;
		}
		/// <summary>Raises the importing event and, for what no handler cancelled, the foreign id (the event's UID); then commits it.</summary>
		protected void ImportEvent(Appointment apt, VEvent ev) {
			if(RaiseImporting(new iCalendarAppointmentImportingEventArgs(apt, ev))) return;
			RaiseGetAppointmentForeignId(new ExchangeAppointmentEventArgs(apt) { Id = ev.UniqueIdentifier?.Value });
			CommitImport(apt, ev);
		}
		/// <summary>
		/// This stub stores nothing here: it only registers a pattern with the binder and raises
		/// the imported event, whereas the DevExpress importer adds each imported appointment to
		/// the scheduler storage it was created with.
		/// </summary>
		protected internal virtual void CommitImport(Appointment apt, VEvent ev) {
			if(apt.Type == AppointmentType.Pattern) Binder.RegisterAppointmentPattern(ev, apt);
			AfterImport(apt, ev);
		}
		protected void AfterImport(Appointment apt, VEvent ev) { RaiseImported(apt); }
		/// <summary>Stores an exception that the binder linked to its pattern; the storage is the caller's.</summary>
		protected internal virtual void ImportDeletedOccurrenceCore(Appointment exception) { }

		/// <summary>Imports an exception of a pattern: raises importing for it and, unless cancelled, hands it to the binder.</summary>
		internal void ImportException(Appointment pattern, Appointment exception, VEvent ev) {
			if(RaiseImporting(new iCalendarAppointmentImportingEventArgs(exception, ev))) return;
			Binder.RegisterException(pattern, exception);
			RaiseImported(exception);
		}
		internal PatternExceptionCreator ExceptionCreator { get { return exceptionCreator ?? (exceptionCreator = CreatePatternExceptionCreator()); } }

		internal void FillAppointment(Appointment apt, VEvent ev) {
			apt.Subject = ev.GetText("SUMMARY") ?? string.Empty;
			apt.Description = ev.GetText("DESCRIPTION");
			apt.Location = ev.GetText("LOCATION");
			iCalendarPropertyBase dtStart = ev.GetProperty("DTSTART");
			if(dtStart == null) throw new FormatException("The event " + ev.UniqueIdentifier?.Value + " has no DTSTART.");
			bool allDay = IsDate(dtStart);
			DateTime start = ToOperationTime(dtStart, dtStart.RawValue);
			iCalendarPropertyBase dtEnd = ev.GetProperty("DTEND"), duration = ev.GetProperty("DURATION");
			DateTime end = dtEnd != null ? ToOperationTime(dtEnd, dtEnd.RawValue)
				: duration != null ? start + ParseDuration(duration.RawValue) : allDay ? start.AddDays(1) : start;
			apt.AllDay = allDay;
			apt.Start = start;
			apt.End = end;
			if(apt.Type == AppointmentType.Pattern) {
				VRecurrenceRule rule = ev.RecurrenceRule;
				IRecurrenceInfo info = apt.RecurrenceInfo;
				info.Start = start;
				info.Duration = end - start;
				info.AllDay = allDay;
				DateTime until = rule.UntilParam == null ? start : ToOperationTime(rule.UntilParam.Value, null);
				rule.AssignTo(info, until.Date);
			}
			AppointmentStatusType? statusType = ReadStatusType(ev);
			IAppointmentStatus status = statusType == null ? null : GetStatusByType(statusType.Value);
			if(status != null) apt.StatusKey = status.Id;
			SetAppointmentResourceIds(apt, ReadResourceIds(ev));
			string prefix = "X-" + CustomPropertyIdentifier + "-";
			foreach(iCalendarPropertyBase property in ev.Properties.Where(p => p.Name.StartsWith(prefix.ToUpperInvariant(), StringComparison.Ordinal))) {
				string name = property.Name.Substring(prefix.Length);
				CustomField field = apt.CustomFields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
				if(field != null) field.Value = property.Text;
				else apt.CustomFields.Add(new CustomField(name, property.Text));
			}
			apt.Reminders.Clear();
			foreach(iCalendarComponent alarm in ev.Components.Where(c => c.Name == "VALARM")) {
				string trigger = alarm.GetProperty("TRIGGER")?.RawValue;
				if(trigger == null || !trigger.TrimStart('-', '+').StartsWith("P", StringComparison.OrdinalIgnoreCase)) continue;
				Reminder reminder = apt.CreateNewReminder();
				reminder.TimeBeforeStart = -ParseDuration(trigger);
				apt.Reminders.Add(reminder);
			}
		}
		/// <summary>The busy status the event states (X-MICROSOFT-CDO-BUSYSTATUS, else a transparent event is free); null where it states none.</summary>
		static AppointmentStatusType? ReadStatusType(VEvent ev) {
			string busy = ev.GetText("X-MICROSOFT-CDO-BUSYSTATUS");
			AppointmentStatusType type;
			if(busy != null && Enum.TryParse(busy == "OOF" ? "OutOfOffice" : busy, true, out type)) return type;
			if(string.Equals(ev.GetText("TRANSP"), "TRANSPARENT", StringComparison.OrdinalIgnoreCase)) return AppointmentStatusType.Free;
			return null;
		}
		/// <summary>The ids of the resources named in RESOURCES (by caption or id); the empty resource's id where none is known.</summary>
		AppointmentResourceIdCollection ReadResourceIds(VEvent ev) {
			var ids = new AppointmentResourceIdCollection();
			List<Resource> resources = GetResources().ToList();
			foreach(iCalendarPropertyBase property in ev.GetProperties("RESOURCES"))
				foreach(string name in SplitList(property.RawValue)) {
					Resource resource = resources.FirstOrDefault(r => r.Caption == name) ?? resources.FirstOrDefault(r => Convert.ToString(r.Id, CultureInfo.InvariantCulture) == name);
					if(resource != null && !ids.Contains(resource.Id)) ids.Add(resource.Id);
				}
			if(ids.Count == 0) ids.Add(ResourceEmpty.Id);
			return ids;
		}
		/// <summary>The items of a comma-separated TEXT list, escapes undone.</summary>
		internal static IEnumerable<string> SplitList(string raw) {
			var item = new StringBuilder();
			for(int i = 0; i < raw.Length; i++) {
				if(raw[i] == '\\' && i + 1 < raw.Length) { item.Append(raw[i]).Append(raw[++i]); continue; }
				if(raw[i] == ',') { yield return iCalendarText.Unescape(item.ToString()); item.Clear(); continue; }
				item.Append(raw[i]);
			}
			if(item.Length > 0) yield return iCalendarText.Unescape(item.ToString());
		}

		static bool IsDate(iCalendarPropertyBase property) {
			return string.Equals(property.GetParameter("VALUE"), "DATE", StringComparison.OrdinalIgnoreCase) || property.RawValue.Trim().Length == 8;
		}
		/// <summary>The property's date in operation time: UTC and TZID times converted, dates and floating times as written.</summary>
		internal DateTime ToOperationTime(iCalendarPropertyBase property, string value) {
			DateTime? parsed = iCalendarText.ParseDateTime(value);
			if(parsed == null) throw new FormatException("Not a date: " + value);
			return IsDate(property) ? parsed.Value : ToOperationTime(parsed.Value, property.GetParameter("TZID"));
		}
		DateTime ToOperationTime(DateTime value, string timeZoneId) {
			if(value.Kind == DateTimeKind.Utc) return TimeZoneInfo.ConvertTimeFromUtc(value, Engine.OperationTimeZone);
			if(string.IsNullOrEmpty(timeZoneId)) return value;
			var args = new TimeZoneCustomizationEventArgs(TimeZoneEngineBase.FindSystemTimeZoneById(timeZoneId.Trim('/')));
			CustomizeConvertedTimeZone?.Invoke(this, args);
			return args.TimeZone == null ? value : TimeZoneEngineBase.ConvertTime(value, args.TimeZone, Engine.OperationTimeZone);
		}
		/// <summary>An RFC 5545 duration: [+|-]P[nW][nD][T[nH][nM][nS]].</summary>
		internal static TimeSpan ParseDuration(string text) {
			text = text.Trim().ToUpperInvariant();
			bool negative = text.StartsWith("-", StringComparison.Ordinal);
			text = text.TrimStart('-', '+');
			if(!text.StartsWith("P", StringComparison.Ordinal)) throw new FormatException("Not a duration: " + text);
			TimeSpan result = TimeSpan.Zero;
			int number = 0;
			bool time = false;
			foreach(char c in text.Substring(1)) {
				if(char.IsDigit(c)) { number = number * 10 + (c - '0'); continue; }
				switch(c) {
					case 'T': time = true; break;
					case 'W': result += TimeSpan.FromDays(7 * number); break;
					case 'D': result += TimeSpan.FromDays(number); break;
					case 'H': result += TimeSpan.FromHours(number); break;
					case 'M': result += time ? TimeSpan.FromMinutes(number) : throw new FormatException("Months are no duration: " + text); break;
					case 'S': result += TimeSpan.FromSeconds(number); break;
					default: throw new FormatException("Not a duration: " + text);
				}
				number = 0;
			}
			return negative ? -result : result;
		}
		/// <summary>The occurrence index of the pattern that starts at the moment; -1 where none does.</summary>
		internal static int FindOccurrenceIndex(Appointment pattern, DateTime start) {
			return OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo).FindFirstOccurrenceIndex(new TimeInterval(start, start), TimeSpan.Zero);
		}
	}
}

namespace DevExpress.XtraScheduler.iCalendar.Native {
	/// <summary>Makes the exceptions of a pattern, through a pattern of the caller's make that holds the same rule.</summary>
	public class PatternExceptionCreator {
		protected virtual Appointment CreateAppointment() { return new AppointmentInstance(AppointmentType.Pattern); }
		internal Appointment CreateException(Appointment pattern, AppointmentType type, int recurrenceIndex) {
			Appointment holder = CreateAppointment();
			holder.Start = pattern.Start;
			holder.Duration = pattern.Duration;
			holder.Subject = pattern.Subject;
			holder.RecurrenceInfo.Assign(pattern.RecurrenceInfo, true);
			Appointment exception = holder.RecurrenceChain.CreateException(type, recurrenceIndex);
			exception.AllDay = pattern.AllDay;
			exception.LabelKey = pattern.LabelKey;
			exception.StatusKey = pattern.StatusKey;
			exception.ResourceIds.AddRange(pattern.ResourceIds);
			return exception;
		}
	}

	/// <summary>Joins the exceptions to their patterns by UID: the EXDATEs of a pattern and the changed occurrences that name it.</summary>
	public class PatternExceptionBinder {
		readonly Dictionary<string, List<VEvent>> changedOccurrences = new Dictionary<string, List<VEvent>>();
		internal iCalendarImporter Importer { get; set; }
		public Dictionary<string, Appointment> ImportedAppointmentPatterns { get; } = new Dictionary<string, Appointment>();

		public void RegisterChangedOccurrence(VEvent ev) {
			string uid = ev.UniqueIdentifier?.Value ?? string.Empty;
			Appointment pattern;
			if(ImportedAppointmentPatterns.TryGetValue(uid, out pattern)) { BindChangedOccurrence(pattern, ev); return; }
			List<VEvent> waiting;
			if(!changedOccurrences.TryGetValue(uid, out waiting)) changedOccurrences[uid] = waiting = new List<VEvent>();
			waiting.Add(ev);
		}
		public void RegisterAppointmentPattern(VEvent ev, Appointment pattern) {
			string uid = ev.UniqueIdentifier?.Value ?? string.Empty;
			ImportedAppointmentPatterns[uid] = pattern;
			foreach(iCalendarPropertyBase exDate in ev.GetProperties("EXDATE"))
				foreach(string value in exDate.RawValue.Split(',')) {
					int index = iCalendarImporter.FindOccurrenceIndex(pattern, Importer.ToOperationTime(exDate, value));
					if(index >= 0) Importer.ImportException(pattern, Importer.ExceptionCreator.CreateException(pattern, AppointmentType.DeletedOccurrence, index), ev);
				}
			List<VEvent> waiting;
			if(changedOccurrences.TryGetValue(uid, out waiting)) {
				changedOccurrences.Remove(uid);
				foreach(VEvent changed in waiting) BindChangedOccurrence(pattern, changed);
			}
		}
		void BindChangedOccurrence(Appointment pattern, VEvent ev) {
			iCalendarPropertyBase recurrenceId = ev.GetProperty("RECURRENCE-ID");
			int index = iCalendarImporter.FindOccurrenceIndex(pattern, Importer.ToOperationTime(recurrenceId, recurrenceId.RawValue));
			if(index < 0) return;
			Appointment exception = Importer.ExceptionCreator.CreateException(pattern, AppointmentType.ChangedOccurrence, index);
			Importer.FillAppointment(exception, ev);
			Importer.ImportException(pattern, exception, ev);
		}
		/// <summary>Links the exception to its pattern's rule.</summary>
		protected internal virtual void RegisterException(Appointment pattern, Appointment exception) {
			((IInternalAppointment)exception).RecurrenceInfoId = pattern.RecurrenceInfo.Id;
		}
		internal IEnumerable<VEvent> TakeUnboundChangedOccurrences() {
			List<VEvent> unbound = changedOccurrences.Values.SelectMany(v => v).ToList();
			changedOccurrences.Clear();
			return unbound;
		}
	}
}
