/*
 * Outlook export synchronizer whose source is a SchedulerControl's appointment items.
 * CacheAppointments fills a map from XtraScheduler Appointment to the AppointmentItem it came from
 * through XtraItemConverter; GetAppointments and FindAppointmentItem read that map, so
 * CacheAppointments has to run before either or they dereference a null map. The Outlook foreign
 * id lives in each appointment's CustomFields under ForeignIdFieldName. CreateExchangeManager
 * hands this instance to an OutlookExportSynchronizeManager.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;
using DevExpress.Xpf.Scheduling.OutlookExchange;

namespace DevExpress.Xpf.Scheduling.Internal {
    [CLSCompliant(false)]
    public class InnerOutlookExporter : OutlookExportSynchronizer {
        readonly SchedulerControl scheduler;
        Dictionary<Appointment, AppointmentItem> cache;
        /// <summary>
        /// Defaults to true and is exposed through KeepOutlookData.
        /// </summary>
        bool keepOutlookData = true;

        public InnerOutlookExporter(SchedulerControl scheduler) {
            this.scheduler = scheduler;
        }
        public bool KeepOutlookData {
            get { return keepOutlookData; }
            set { keepOutlookData = value; }
        }
        internal SchedulerControl Scheduler { get { return scheduler; } }
        protected internal override int CalculateSourceObjectCount() {
            return scheduler.AppointmentItems.Count;
        }
        protected override object GetAppointmentForeignIdCore(Appointment apt) {
            return apt.CustomFields[ForeignIdFieldName];
        }
        protected internal override void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt) {
            if(olApt == null || apt == null)
                return;
            string entryId = olApt.EntryID;
            // For an exception of a recurring series the stored id is built from the Outlook
            // EntryID together with the appointment's RecurrenceIndex.
            if(apt.IsException)
                entryId = OutlookUtils.GetRecurrenceEntryId(entryId, apt.RecurrenceIndex);
            apt.CustomFields[ForeignIdFieldName] = entryId;
        }
        internal void CacheAppointments() {
            // A fresh map on each call, so entries from an earlier call are dropped.
            cache = new Dictionary<Appointment, AppointmentItem>();
            XtraItemConverter.CreateXtraAppointments(scheduler, scheduler.AppointmentItems, cache);
        }
        internal IEnumerable<Appointment> GetAppointments() {
            return cache.Keys;
        }
        public override void Synchronize() {
            ResetTermination();
            SynchronizeCore();
        }
        protected internal override OutlookExchangeManager CreateExchangeManager() {
            return new OutlookExportSynchronizeManager(this);
        }
        internal AppointmentItem FindAppointmentItem(Appointment appointment) {
            AppointmentItem task;
            // Null for any appointment not produced by the latest CacheAppointments.
            if (!cache.TryGetValue(appointment, out task))
                return null;
            return task;
        }
    }
}
