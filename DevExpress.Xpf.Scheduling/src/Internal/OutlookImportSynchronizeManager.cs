/*
 * Drives an Outlook import into a SchedulerControl through an InnerOutlookImporter.
 * PerformExchange runs three steps in order: cache the scheduler's existing appointments and build
 * the Outlook entry-id table from them, synchronize appointments, then delete the ones that were
 * not synchronized unless KeepSchedulerData is set. Created appointments and exceptions are
 * registered with the importer, which adds them to the scheduler, and deletions go through
 * UnRegisterAppointment. The time zone engine and status ids come from the scheduler.
 */
using System;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
    [CLSCompliant(false)]
    public class OutlookImportSynchronizeManager : ImportSynchronizeManager {
        readonly InnerOutlookImporter synchronizer;
        public OutlookImportSynchronizeManager(InnerOutlookImporter synchronizer)
            : base(synchronizer) {
            this.synchronizer = synchronizer;
        }
        protected internal override TimeZoneEngine GetTimeZoneEngine() {
            return synchronizer.Scheduler.TimeZoneEngine;
        }
        protected internal override Appointment CreateAppointment(bool pattern) {
            // The pattern flag selects AppointmentType.Pattern, otherwise Normal.
            return XtraItemConverter.CreateXtraAppointment(synchronizer.Scheduler, pattern ? AppointmentType.Pattern : AppointmentType.Normal);
        }
        protected internal override void PerformExchange() {
            // The entry-id table is built from the freshly cached appointments, so this step
            // precedes synchronization.
            PrepareSynchronization();
            SynchronizeAppointments();
            DeleteNonSynchronizedAppointments();
        }
        protected internal override void CommitExchange(Appointment apt, _AppointmentItem olApt) {
            // Registration comes first, so the scheduler item and map entry exist when
            // AfterExchange runs.
            synchronizer.RegisterAppointment(apt);
            AfterExchange(apt, olApt);
        }
        protected internal override void PrepareSynchronization() {
            synchronizer.CacheExistingAppointments();
            Binder.CreateOutlookEntryIdTable(synchronizer.GetAppointments(), false);
        }
        protected internal override object GetStatusIdByType(AppointmentStatusType type) {
            var status = synchronizer.Scheduler.StatusItems.FirstOrDefault(x => x.Type == type);
            // The first status item of the requested type; with none, the default status id.
            return (status ?? AppointmentStatusItem.Default).Id;
        }
        protected internal override void PerformDeleteAppointment(Appointment apt) {
            synchronizer.UnRegisterAppointment(apt);
        }
        protected internal override void DeleteNonSynchronizedAppointments() {
            // With KeepSchedulerData at its default of true, no deletion happens.
            if (!(Synchronizer as InnerOutlookImporter).KeepSchedulerData)
                base.DeleteNonSynchronizedAppointments();
        }
        protected override void AddExceptionToStorage(Appointment exception) {
            synchronizer.RegisterAppointment(exception);
        }
    }
}
