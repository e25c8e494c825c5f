/*
 * Adapts the shared export-synchronization algorithm to the WPF scheduler. The base class drives
 * the exchange, and these overrides take the appointments, time-zone engine, status types and
 * keep-data option from the InnerOutlookExporter given to the constructor.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Outlook.Native;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	[CLSCompliant(false)]
	public class OutlookExportSynchronizeManager : ExportSynchronizeManager {
		InnerOutlookExporter synchronizer;
		public OutlookExportSynchronizeManager(InnerOutlookExporter synchronizer)
			: base(synchronizer) {
			this.synchronizer = synchronizer;
		}
		/// <summary>
		/// Existing Outlook items are synchronized before new ones are created. Appointments with
		/// unsupported recurrences are reported only at the end, after every other step has run.
		/// </summary>
		protected internal override void PerformExchange() {
			PrepareSynchronization();
			CalcNotSuitableAppointments();
			SynchronizeOutlookAppointments();
			CreateNewOutlookAppointments();
			if (NotSuitableForExportAppointments.Count > 0)
				throw new Exception(string.Format("Export completed with {0} entries skipped due to recurrence rules not supported by MS Outlook.", NotSuitableForExportAppointments.Count));
		}
		protected internal override TimeZoneEngine GetTimeZoneEngine() {
			return synchronizer.Scheduler.TimeZoneEngine;
		}
		protected internal override AppointmentStatusType GetStatusTypeById(object id) {
			// An id with no matching status item falls back to the default status item's type.
			return (synchronizer.Scheduler.GetStatusItemById(id) ?? AppointmentStatusItem.Default).Type;
		}
		/// <summary>
		/// The exporter's appointments are cached first, then the base preparation runs.
		/// </summary>
		protected internal override void PrepareSynchronization() {
			synchronizer.CacheAppointments();
			base.PrepareSynchronization();
		}
		protected internal override IEnumerable<Appointment> GetAppointments() {
			return synchronizer.GetAppointments();
		}
		protected internal override bool CanDeleteOutlookAppointment(OutlookExchangeInfo info, _AppointmentItem olApt) {
			// When KeepOutlookData is true, no Outlook item is deleted, whatever the base rule
			// returns.
			return !synchronizer.KeepOutlookData && base.CanDeleteOutlookAppointment(info, olApt);
		}
	}
}
