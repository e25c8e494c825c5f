// Stand-in for the scheduler model's exchange base (DevExpress.XtraScheduler.Exchange; outside code that no registry
// serves), written from 014's callers (its iCalendar importer and exporter, Outlook importer and exporter): what every
// importer, exporter and synchronizer shares: a stop request, the count of source objects, the error event that a
// handler may mark handled, and the id an appointment has in the other calendar.
using System;

namespace DevExpress.XtraScheduler.Exchange {
	public abstract class AppointmentExchanger {
		bool termination;
		int sourceObjectCount = -1;

		public bool IsTermination { get { return termination; } }
		/// <summary>Asks the running exchange to stop before its next appointment.</summary>
		public void Terminate() { termination = true; }
		protected void ResetTermination() { termination = false; }

		/// <summary>How many objects the source holds: as counted by the last run, else as the source holds now.</summary>
		public int SourceObjectCount {
			get { return sourceObjectCount >= 0 ? sourceObjectCount : CalculateSourceObjectCount(); }
		}
		protected void SetSourceObjectCount(int count) { sourceObjectCount = count; }
		protected internal virtual int CalculateSourceObjectCount() { return 0; }

		public event ExchangeExceptionEventHandler OnException;
		public event ExchangeAppointmentEventHandler GetAppointmentForeignId;

		/// <summary>Reports the failure; rethrows it unless a handler marked it handled.</summary>
		protected void HandleException(Exception exception) {
			var args = new ExchangeExceptionEventArgs(exception);
			OnException?.Invoke(this, args);
			if(!args.Handled) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception).Throw();
		}
		/// <summary>The appointment's id in the other calendar: the core id, as a handler may replace it.</summary>
		protected string GetForeignId(Appointment apt) {
			object core = GetAppointmentForeignIdCore(apt);
			var args = new ExchangeAppointmentEventArgs(apt) { Id = core };
			RaiseGetAppointmentForeignId(args);
			return args.Id?.ToString();
		}
		protected void RaiseGetAppointmentForeignId(ExchangeAppointmentEventArgs args) { GetAppointmentForeignId?.Invoke(this, args); }
		protected virtual object GetAppointmentForeignIdCore(Appointment apt) { return apt.Id; }
	}

	public abstract class AppointmentImporter : AppointmentExchanger {
		public event AppointmentImportingEventHandler AppointmentImporting;
		public event AppointmentImportedEventHandler AppointmentImported;
		/// <summary>True where a handler cancelled the import of the appointment.</summary>
		protected bool RaiseImporting(AppointmentImportingEventArgs args) { AppointmentImporting?.Invoke(this, args); return args.Cancel; }
		protected void RaiseImported(Appointment apt) { AppointmentImported?.Invoke(this, new AppointmentImportedEventArgs(apt)); }
	}

	public abstract class AppointmentExporter : AppointmentExchanger {
		public event AppointmentExportingEventHandler AppointmentExporting;
		public event AppointmentExportedEventHandler AppointmentExported;
		protected bool RaiseExporting(Appointment apt) {
			var args = new AppointmentExportingEventArgs(apt);
			AppointmentExporting?.Invoke(this, args);
			return args.Cancel;
		}
		protected void RaiseExported(Appointment apt) { AppointmentExported?.Invoke(this, new AppointmentExportedEventArgs(apt)); }
	}

	public abstract class AppointmentSynchronizer : AppointmentExchanger {
		public event AppointmentSynchronizingEventHandler AppointmentSynchronizing;
		public event AppointmentSynchronizedEventHandler AppointmentSynchronized;
		/// <summary>True where a handler cancelled the operation on the appointment.</summary>
		protected internal bool RaiseSynchronizing(Appointment apt, SynchronizeOperation operation) {
			var args = new AppointmentSynchronizingEventArgs(apt, operation);
			AppointmentSynchronizing?.Invoke(this, args);
			return args.Cancel;
		}
		protected internal void RaiseSynchronized(Appointment apt) { AppointmentSynchronized?.Invoke(this, new AppointmentSynchronizedEventArgs(apt)); }
		public abstract void Synchronize();
	}
}
