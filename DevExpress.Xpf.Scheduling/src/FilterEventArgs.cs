/*
 * Argument types for per-item visibility filtering. Each one carries the scheduler, the view and a
 * single appointment or time region. A handler reports its decision through the writable Visible
 * flag.
 */
using System;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
    public class FilterAppointmentEventArgs : EventArgs {
        /// <summary>
        /// Visible starts as true, so an item stays shown unless a handler sets the flag to false.
        /// </summary>
        public bool Visible { get; set; } = true;
        public FilterAppointmentEventArgs(SchedulerControl scheduler, ViewBase view, AppointmentItem appointment) {
            Scheduler = scheduler;
            View = view;
            Appointment = appointment;
        }
        public SchedulerControl Scheduler { get; }
        public ViewBase View { get; }
        public AppointmentItem Appointment { get; }
    }
    public class FilterTimeRegionEventArgs : EventArgs {
        public bool Visible { get; set; } = true;
        public FilterTimeRegionEventArgs(SchedulerControl scheduler, ViewBase view, TimeRegionItem timeRegion) {
            Scheduler = scheduler;
            View = view;
            TimeRegion = timeRegion;
        }
        public SchedulerControl Scheduler { get; }
        public ViewBase View { get; }
        public TimeRegionItem TimeRegion { get; }
    }
}
