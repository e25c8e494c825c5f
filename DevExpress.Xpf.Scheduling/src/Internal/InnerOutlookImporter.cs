/*
 * Outlook import synchronizer that writes into a SchedulerControl's AppointmentItems. A map from
 * XtraScheduler Appointment to scheduler AppointmentItem is created once and refilled by
 * CacheExistingAppointments; RegisterAppointment converts an incoming Appointment, adds the result
 * to the scheduler and records the pair, while UnRegisterAppointment removes both. Keeping the
 * scheduler collection and the map in step lets later lookups and deletions find the scheduler
 * item behind an Appointment. OutlookImportSynchronizeManager drives these calls and reads
 * KeepSchedulerData.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
    [CLSCompliant(false)]
    public class InnerOutlookImporter : OutlookImportSynchronizer {
        readonly SchedulerControl scheduler;
        readonly Dictionary<Appointment, AppointmentItem> cache;
        /// <summary>
        /// Defaults to true; when false the import manager deletes scheduler appointments that were
        /// not synchronized.
        /// </summary>
        bool keepSchedulerData = true;

        public InnerOutlookImporter(SchedulerControl scheduler) {
            this.scheduler = scheduler;
            cache = new Dictionary<Appointment, AppointmentItem>();
        }
        public bool KeepSchedulerData {
            get { return keepSchedulerData; }
            set { keepSchedulerData = value; }
        }
        internal SchedulerControl Scheduler { get { return scheduler; } }
        public override void Synchronize() {
            ResetTermination();
            SynchronizeCore();
        }
        protected override object GetAppointmentForeignIdCore(Appointment apt) {
            return apt.CustomFields[ForeignIdFieldName];
        }
        protected internal override void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt) {
            if(olApt == null || apt == null)
                return;
            string entryId = olApt.EntryID;
            // For an exception of a recurring series the stored id combines the Outlook EntryID
            // with the RecurrenceIndex.
            if(apt.IsException)
                entryId = OutlookUtils.GetRecurrenceEntryId(entryId, apt.RecurrenceIndex);
            apt.CustomFields[ForeignIdFieldName] = entryId;
        }
        internal IEnumerable<Appointment> GetAppointments() {
            return cache.Keys;
        }
        internal void CacheExistingAppointments() {
            // The map is readonly, so it is cleared and refilled instead of replaced.
            cache.Clear();
            XtraItemConverter.CreateXtraAppointments(scheduler, scheduler.AppointmentItems, cache);
        }
        internal void RegisterAppointment(Appointment xtraAppointment) {
            var appointment = XtraItemConverter.CreateAppointment(scheduler, xtraAppointment);
            scheduler.AppointmentItems.Add(appointment);
            // Dictionary.Add throws for an Appointment already in the map; by then the converted
            // item has been added to AppointmentItems.
            cache.Add(xtraAppointment, appointment);
        }
        internal void UnRegisterAppointment(Appointment source) {
            var appointment = FindAppointmentItem(source);
            // An appointment missing from the map is ignored.
            if(appointment == null) return;
            scheduler.AppointmentItems.Remove(appointment);
            cache.Remove(source);
        }
        protected internal override OutlookExchangeManager CreateExchangeManager() {
            return new OutlookImportSynchronizeManager(this);
        }
        internal AppointmentItem FindAppointmentItem(Appointment appointment) {
            AppointmentItem task;
            if(!cache.TryGetValue(appointment, out task))
                return null;
            return task;
        }
    }
}
