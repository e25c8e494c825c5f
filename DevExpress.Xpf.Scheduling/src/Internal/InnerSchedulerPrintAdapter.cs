/*
 * Supplies the XtraScheduler print engine with data read from a SchedulerControl: resources,
 * appointments, statuses, label colors, work time, time intervals and the time zone. Each Core
 * override falls back to the base implementation when no scheduler is attached, which is the case
 * after Dispose or SetSourceObject(null). Status brushes are drawn by WpfStatusBrushAdapter, and
 * GetHeaderCaptionFormatProvider supplies null.
 */
using System;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraScheduler.Services.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler;
using System.Windows.Media;
using System.Collections.Generic;
using DevExpress.Xpf.Utils;
using DevExpress.Utils;
using System.Linq;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class InnerSchedulerPrintAdapter : SchedulerPrintAdapter {
        SchedulerControl scheduler;

        public InnerSchedulerPrintAdapter(SchedulerControl scheduler, ISchedulerPrintAdapterPropertiesBase properties) : base(properties) {
            this.scheduler = scheduler;
        }
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            // After disposal the Core overrides use the base implementations.
            scheduler = null;
        }
        /// <summary>
        /// Null detaches, a SchedulerControl replaces the current one, and any other object throws
        /// through ThrowArgumentException with the previous scheduler kept.
        /// </summary>
        public override void SetSourceObject(object sourceObject) {
            if(sourceObject == null) {
                this.scheduler = null;
                return;
            }
            var scheduler = sourceObject as SchedulerControl;
            if(scheduler != null) {
                this.scheduler = scheduler;
                return;
            }
            DevExpress.XtraScheduler.Native.Exceptions.ThrowArgumentException("sourceObject", sourceObject);
        }
        internal override HeaderCaptionFormatProviderBase GetHeaderCaptionFormatProvider() {
            return null;
        }
        internal override void RunCreatingDocument(Action<bool> createDocumentMethod, bool methodParam) {
            // Document creation runs inside
            // SchedulerPrintHelper.DisableErrorsInPaintApiTraceWhileDoing with methodParam passed
            // on unchanged.
            Reporting.SchedulerPrintHelper.DisableErrorsInPaintApiTraceWhileDoing(() => createDocumentMethod(methodParam));
        }
        protected override ISchedulerColorSchemaCollection<SchedulerColorSchemaBase> GetResourceColorSchemasCore() {
            if(scheduler == null) return base.GetResourceColorSchemasCore();
            var result = new SchedulerColorSchemaCollectionBase<SchedulerColorSchemaBase>();
            result.Clear();
            foreach(var schema in scheduler.ResourceBrushSchemas)
                result.Add(new SchedulerColorSchemaBase(schema.BaseColor.HasValue ? schema.BaseColor.Value.ToArgb() : System.Drawing.Color.White.ToArgb()));
            return result;
        }
        protected override ResourceBaseCollection GetResourcesCore() {
            if(scheduler != null)
                return XtraItemConverter.CreateXtraResourceCollection(scheduler.VisibleResources, false);
            return base.GetResourcesCore();
        }
        protected override AppointmentBaseCollection GetAppointmentsCore(TimeInterval timeInterval, ResourceBaseCollection resources) {
            if(scheduler == null)
                return base.GetAppointmentsCore(timeInterval, resources);
            var resourceIds = resources.Select(x => x.Id).ToList();
            IEnumerable<AppointmentItem> appointments;
            // When the only requested resource is the empty resource, every appointment in the
            // interval is taken; otherwise an appointment is kept when HasAtLeastOneResource
            // matches it against the requested ids.
            if(resourceIds.SequenceEqual(new EmptyResourceId[] { ResourceItemEmpty.Id })) {
                appointments = scheduler.GetAppointments(timeInterval.ToDateTimeRange(), true).ToList();
            } else { 
                appointments = scheduler.GetAppointments(timeInterval.ToDateTimeRange(), false).Where(apt => apt.HasAtLeastOneResource(resourceIds, true)).ToList();
            }
            // Capacity is preset from the already materialized list, so the collection is sized
            // once before conversion.
            var result = new AppointmentBaseCollection() { Capacity = appointments.Count() };
            XtraItemConverter.CreateXtraAppointments(scheduler, appointments, result);
            return result;
        }
        protected override IAppointmentStatus GetStatusCore(object statusId) {
            if(scheduler != null)
                return XtraItemConverter.CreateXtraStatus(scheduler.GetStatusItemById(statusId) ?? AppointmentStatusItem.Default);
            return base.GetStatusCore(statusId);
        }
        protected override System.Drawing.Color GetLabelColorCore(object labelId) {
            if(scheduler != null) {
                var color = (scheduler.GetLabelItemById(labelId) ?? AppointmentLabelItem.Default).Color;
                // A transparent label color, including that of the default label when the id is
                // unknown, prints as white.
                if(color == Colors.Transparent) color = Colors.White;
                return System.Drawing.Color.FromArgb(color.ToArgb());
            }
            return base.GetLabelColorCore(labelId);
        }
        protected override TimeOfDayIntervalCollection GetWorkTimeCore(TimeInterval interval, Resource resource) {
            if(scheduler == null) return base.GetWorkTimeCore(interval, resource);
            var dayView = scheduler.ActiveView as DayViewBase;
            // Work time comes only from a DayViewBase; other views use the base result.
            if(dayView == null) return base.GetWorkTimeCore(interval, resource);
            var result = new TimeOfDayIntervalCollection();
            var range = dayView.ActualWorkTime;
            // A single interval from ActualWorkTime, the same for every interval and resource
            // argument.
            result.Add(new TimeOfDayInterval(range.Start, range.End));
            return result;
        }
        protected override IStatusBrushAdapter CreateBrushAdapterImplementation() {
            return new WpfStatusBrushAdapter();
        }
        protected override ISchedulerPrintAdapterPropertiesBase CreateProperties() {
            return new SchedulerPrintAdapterPropertiesBase();
        }
        protected internal override TimeIntervalCollection GetTimeIntervalsCore() {
            if(scheduler == null) return base.GetTimeIntervalsCore();
            // In list view one day starting at scheduler.Start is printed; otherwise the
            // scheduler's visible intervals are returned directly.
            if(scheduler.ActiveView?.ListView != null) {
                var result = new TimeIntervalCollection();
                result.Add(new TimeInterval(scheduler.Start, TimeSpan.FromDays(1)));
                return result;
            }
            return scheduler.InnerVisibleIntervals;
        }
        protected internal override string GetClientTimeZoneIdCore() {
            // Without an attached scheduler or a time zone the base id is used.
            if(scheduler == null || scheduler.ActualTimeZone == null)
                return base.GetClientTimeZoneIdCore();
            return scheduler.ActualTimeZone.Id;
        }
        protected override void UpdateTimeZoneEngine(string clientTimeZoneId) {
            base.UpdateTimeZoneEngine(clientTimeZoneId);
            if(scheduler != null)
                Properties.TimeZoneHelper.StorageTimeZoneEngine = scheduler.TimeZoneEngine;
        }
    }
}
