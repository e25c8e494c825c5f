// Stand-in for the scheduler model's Outlook exchange (DevExpress.XtraScheduler.Outlook, .Outlook.Native,
// .Outlook.Interop; outside code that no registry serves), written from 014's callers (its Outlook importer, exporter
// and their synchronize managers). Outlook is a host program and is not here: this plain stand-in reaches no Outlook.
// A program hands in the calendar through SetCalendarProvider (its items as _AppointmentItem); without one a
// synchronization reports that no Outlook calendar can be opened. Over a provider the synchronizers do their work:
// items and appointments are matched by the Outlook entry id kept in the appointment's foreign id field; the export
// updates matched items, creates the missing ones and may delete the unmatched ones; the import replaces matched
// appointments, adds the new ones and may delete those that Outlook no longer holds. Times in Outlook are the
// machine's local time. Minutely and hourly series have no Outlook form and are left out of an export; single
// exceptions of a series are not exchanged.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.XtraScheduler.Outlook.Interop {
	public enum OlBusyStatus { olFree, olTentative, olBusy, olOutOfOffice, olWorkingElsewhere }

	/// <summary>An appointment item of an Outlook calendar.</summary>
	[CLSCompliant(false)]
	public interface _AppointmentItem {
		string EntryID { get; }
		string Subject { get; set; }
		string Body { get; set; }
		string Location { get; set; }
		DateTime Start { get; set; }
		DateTime End { get; set; }
		bool AllDayEvent { get; set; }
		OlBusyStatus BusyStatus { get; set; }
		/// <summary>The item's series; null for a single appointment.</summary>
		IRecurrenceInfo RecurrenceInfo { get; set; }
		void Save();
		void Delete();
	}
}

namespace DevExpress.XtraScheduler.Outlook {
	/// <summary>The calendar folders of an Outlook: their items, and new items made in them.</summary>
	[CLSCompliant(false)]
	public interface IOutlookCalendarProvider {
		IList<_AppointmentItem> GetCalendarItems(string calendarFolderName);
		_AppointmentItem CreateItem(string calendarFolderName);
	}

	public static class OutlookUtils {
		/// <summary>The id of one occurrence of the series of that entry id.</summary>
		public static string GetRecurrenceEntryId(string entryId, int recurrenceIndex) { return entryId + "/" + recurrenceIndex; }
	}

	[CLSCompliant(false)]
	public abstract class OutlookSynchronizer : AppointmentSynchronizer {
		public string CalendarFolderName { get; set; } = string.Empty;
		public string ForeignIdFieldName { get; set; } = "OutlookEntryID";
		internal IOutlookCalendarProvider Provider { get; private set; }
		public void SetCalendarProvider(IOutlookCalendarProvider provider) { Provider = provider; }
		/// <summary>The Outlook items of the calendar folder; throws where no calendar provider was handed in (no Outlook here).</summary>
		internal IList<_AppointmentItem> GetOutlookItems() {
			if(Provider == null) throw new InvalidOperationException("No Outlook calendar can be opened here: set a calendar provider first.");
			return Provider.GetCalendarItems(CalendarFolderName);
		}
		/// <summary>Runs the exchange manager's steps; a failure that no handler marks handled is thrown.</summary>
		protected void SynchronizeCore() {
			try { CreateExchangeManager().PerformExchange(); } catch(Exception e) { HandleException(e); }
		}
		protected internal abstract OutlookExchangeManager CreateExchangeManager();
		protected internal abstract void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt);
		internal string ForeignIdOf(Appointment apt) { return GetForeignId(apt); }
	}

	[CLSCompliant(false)]
	public abstract class OutlookExportSynchronizer : OutlookSynchronizer { }

	[CLSCompliant(false)]
	public abstract class OutlookImportSynchronizer : OutlookSynchronizer {
		protected internal override int CalculateSourceObjectCount() { return Provider == null ? 0 : GetOutlookItems().Count; }
	}
}

namespace DevExpress.XtraScheduler.Outlook.Native {
	/// <summary>An Outlook item seen by the export, with the appointment it was matched to (null for none).</summary>
	[CLSCompliant(false)]
	public class OutlookExchangeInfo {
		public OutlookExchangeInfo(_AppointmentItem outlookAppointment, Appointment appointment) { OutlookAppointment = outlookAppointment; Appointment = appointment; }
		public _AppointmentItem OutlookAppointment { get; }
		public Appointment Appointment { get; }
	}

	/// <summary>The appointments of the scheduler by the Outlook entry id each keeps.</summary>
	public class OutlookEntryIdBinder {
		readonly OutlookSynchronizer synchronizer;
		internal OutlookEntryIdBinder(OutlookSynchronizer synchronizer) { this.synchronizer = synchronizer; }
		public List<Appointment> Appointments { get; } = new List<Appointment>();
		public Dictionary<string, Appointment> EntryIdTable { get; } = new Dictionary<string, Appointment>();
		/// <summary>Fills the table anew; exceptions of a series are kept too where includeExceptions is true.</summary>
		public void CreateOutlookEntryIdTable(IEnumerable<Appointment> appointments, bool includeExceptions) {
			Appointments.Clear();
			EntryIdTable.Clear();
			foreach(Appointment apt in appointments.Where(a => includeExceptions || a.IsBase)) {
				Appointments.Add(apt);
				string entryId = synchronizer.ForeignIdOf(apt);
				if(!string.IsNullOrEmpty(entryId)) EntryIdTable[entryId] = apt;
			}
		}
	}

	[CLSCompliant(false)]
	public abstract class OutlookExchangeManager {
		protected OutlookExchangeManager(OutlookSynchronizer synchronizer) {
			Synchronizer = synchronizer;
			Binder = new OutlookEntryIdBinder(synchronizer);
		}
		public OutlookSynchronizer Synchronizer { get; }
		public OutlookEntryIdBinder Binder { get; }
		protected IList<_AppointmentItem> OutlookItems { get; private set; }
		protected internal abstract void PerformExchange();
		protected internal virtual TimeZoneEngine GetTimeZoneEngine() { return new TimeZoneEngine(); }
		protected internal virtual void PrepareSynchronization() { OutlookItems = Synchronizer.GetOutlookItems(); }
		protected DateTime FromOutlookTime(DateTime value) { return TimeZoneEngineBase.ConvertTime(value, TimeZoneInfo.Local, GetTimeZoneEngine().OperationTimeZone); }
		protected DateTime ToOutlookTime(DateTime value) { return TimeZoneEngineBase.ConvertTime(value, GetTimeZoneEngine().OperationTimeZone, TimeZoneInfo.Local); }
	}

	[CLSCompliant(false)]
	public abstract class ExportSynchronizeManager : OutlookExchangeManager {
		readonly HashSet<Appointment> matched = new HashSet<Appointment>();
		List<Appointment> appointments = new List<Appointment>();
		protected ExportSynchronizeManager(OutlookExportSynchronizer synchronizer) : base(synchronizer) { }
		/// <summary>The series that Outlook cannot hold (minutely and hourly ones), left out of the export.</summary>
		public AppointmentBaseCollection NotSuitableForExportAppointments { get; } = new AppointmentBaseCollection();
		protected internal virtual IEnumerable<Appointment> GetAppointments() { return Enumerable.Empty<Appointment>(); }
		protected internal virtual AppointmentStatusType GetStatusTypeById(object id) { return AppointmentStatusType.Busy; }
		protected internal virtual bool CanDeleteOutlookAppointment(OutlookExchangeInfo info, _AppointmentItem olApt) { return info.Appointment == null; }
		protected internal override void PrepareSynchronization() {
			base.PrepareSynchronization();
			appointments = GetAppointments().Where(a => a.IsBase).ToList();
			Binder.CreateOutlookEntryIdTable(appointments, false);
			matched.Clear();
			NotSuitableForExportAppointments.Clear();
		}
		protected void CalcNotSuitableAppointments() {
			NotSuitableForExportAppointments.AddRange(appointments.Where(a => a.Type == AppointmentType.Pattern
				&& (a.RecurrenceInfo.Type == RecurrenceType.Minutely || a.RecurrenceInfo.Type == RecurrenceType.Hourly)));
		}
		/// <summary>Updates the Outlook items matched to an appointment and deletes, where allowed, those matched to none.</summary>
		protected void SynchronizeOutlookAppointments() {
			foreach(_AppointmentItem olApt in OutlookItems.ToList()) {
				if(Synchronizer.IsTermination) return;
				Appointment apt;
				Binder.EntryIdTable.TryGetValue(olApt.EntryID ?? string.Empty, out apt);
				if(apt != null && NotSuitableForExportAppointments.Contains(apt)) continue;
				if(apt == null) {
					if(CanDeleteOutlookAppointment(new OutlookExchangeInfo(olApt, null), olApt) && !Synchronizer.RaiseSynchronizing(null, SynchronizeOperation.Delete))
						olApt.Delete();
					continue;
				}
				matched.Add(apt);
				if(Synchronizer.RaiseSynchronizing(apt, SynchronizeOperation.Replace)) continue;
				Write(apt, olApt);
			}
		}
		protected void CreateNewOutlookAppointments() {
			foreach(Appointment apt in appointments.Where(a => !matched.Contains(a) && !NotSuitableForExportAppointments.Contains(a))) {
				if(Synchronizer.IsTermination) return;
				if(Synchronizer.RaiseSynchronizing(apt, SynchronizeOperation.Create)) continue;
				Write(apt, Synchronizer.Provider.CreateItem(Synchronizer.CalendarFolderName));
			}
		}
		void Write(Appointment apt, _AppointmentItem olApt) {
			olApt.Subject = apt.Subject;
			olApt.Body = apt.Description;
			olApt.Location = apt.Location;
			olApt.AllDayEvent = apt.AllDay;
			olApt.Start = ToOutlookTime(apt.Start);
			olApt.End = ToOutlookTime(apt.End);
			olApt.BusyStatus = (OlBusyStatus)GetStatusTypeById(apt.StatusKey);
			olApt.RecurrenceInfo = apt.Type == AppointmentType.Pattern ? apt.RecurrenceInfo : null;
			olApt.Save();
			Synchronizer.SetAppointmentForeignId(apt, olApt);
			Synchronizer.RaiseSynchronized(apt);
		}
	}

	[CLSCompliant(false)]
	public abstract class ImportSynchronizeManager : OutlookExchangeManager {
		readonly HashSet<Appointment> synchronized = new HashSet<Appointment>();
		protected ImportSynchronizeManager(OutlookImportSynchronizer synchronizer) : base(synchronizer) { }
		protected internal virtual Appointment CreateAppointment(bool pattern) { return new AppointmentInstance(pattern ? AppointmentType.Pattern : AppointmentType.Normal); }
		protected internal virtual object GetStatusIdByType(AppointmentStatusType type) { return type; }
		protected internal virtual void PerformDeleteAppointment(Appointment apt) { }
		/// <summary>Stores an exception of an imported series; this stand-in's items carry none.</summary>
		protected virtual void AddExceptionToStorage(Appointment exception) { }
		protected internal virtual void CommitExchange(Appointment apt, _AppointmentItem olApt) { AfterExchange(apt, olApt); }
		protected void AfterExchange(Appointment apt, _AppointmentItem olApt) { Synchronizer.RaiseSynchronized(apt); }
		/// <summary>Adds an appointment for each new Outlook item and replaces the appointment matched to an item by a new one from it.</summary>
		protected void SynchronizeAppointments() {
			if(OutlookItems == null) base.PrepareSynchronization();
			foreach(_AppointmentItem olApt in OutlookItems) {
				if(Synchronizer.IsTermination) return;
				Appointment existing;
				Binder.EntryIdTable.TryGetValue(olApt.EntryID ?? string.Empty, out existing);
				if(existing != null) {
					synchronized.Add(existing);
					if(Synchronizer.RaiseSynchronizing(existing, SynchronizeOperation.Replace)) continue;
					PerformDeleteAppointment(existing);
				}
				Appointment apt = Read(olApt);
				if(existing == null && Synchronizer.RaiseSynchronizing(apt, SynchronizeOperation.Create)) continue;
				CommitExchange(apt, olApt);
			}
		}
		/// <summary>Deletes the appointments that no Outlook item matched, unless a handler cancels.</summary>
		protected internal virtual void DeleteNonSynchronizedAppointments() {
			foreach(Appointment apt in Binder.Appointments.Where(a => !synchronized.Contains(a)).ToList()) {
				if(Synchronizer.IsTermination) return;
				if(!Synchronizer.RaiseSynchronizing(apt, SynchronizeOperation.Delete)) PerformDeleteAppointment(apt);
			}
		}
		Appointment Read(_AppointmentItem olApt) {
			Appointment apt = CreateAppointment(olApt.RecurrenceInfo != null);
			apt.Subject = olApt.Subject;
			apt.Description = olApt.Body;
			apt.Location = olApt.Location;
			apt.AllDay = olApt.AllDayEvent;
			apt.Start = FromOutlookTime(olApt.Start);
			apt.End = FromOutlookTime(olApt.End);
			apt.StatusKey = GetStatusIdByType((AppointmentStatusType)olApt.BusyStatus);
			if(olApt.RecurrenceInfo != null) {
				apt.RecurrenceInfo.Assign(olApt.RecurrenceInfo);
				apt.RecurrenceInfo.Start = apt.Start;
			}
			Synchronizer.SetAppointmentForeignId(apt, olApt);
			return apt;
		}
	}
}
