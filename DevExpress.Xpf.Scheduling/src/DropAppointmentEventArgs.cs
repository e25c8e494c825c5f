/*
 * Event-argument types carry the state of appointment drag-and-drop and resize gestures to
 * routed-event handlers of SchedulerControl. Each constructor is internal, ties the instance to
 * one routed event identifier on SchedulerControl, and fills its properties once. Handlers can
 * write back only through the few settable members, Effects and Action. Drag types pair the source
 * appointments with the appointments being dragged. Resize types pair one source appointment with
 * its resized counterpart and the handle in use. Some types derive from CancelRoutedEventArgs and
 * the rest from plain RoutedEventArgs.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
    public class DropAppointmentEventArgs : CancelRoutedEventArgs {
        /// <summary>
        /// The lists are stored as given, with no copy and no null check, so later changes the
        /// caller makes to them show through these properties.
        /// </summary>
        internal DropAppointmentEventArgs(IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments, IReadOnlyList<IReadOnlyList<AppointmentItem>> conflictedAppointments, IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates, bool isFromOutside) : base(SchedulerControl.DropAppointmentEvent) {
            SourceAppointments = sourceAppointments;
            DragAppointments = dragAppointments;
            ConflictedAppointments = conflictedAppointments;
            Data = data;
            AllowedEffects = allowedEffects;
            KeyStates = keyStates;
            IsFromOutside = isFromOutside;
        }
        public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
        public IReadOnlyList<AppointmentItem> DragAppointments { get; private set; }
        /// <summary>
        /// The conflicts are a list of lists, so each inner list is a separate group of
        /// appointments; the caller that builds the argument decides what each group belongs to.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<AppointmentItem>> ConflictedAppointments { get; private set; }
        public IDataObject Data { get; private set; }
        public DragDropEffects AllowedEffects { get; private set; }
        public DragDropKeyStates KeyStates { get; private set; }
        public bool IsFromOutside { get; private set; }
        /// <summary>
        /// Effects is the only member of this type a handler can write. It starts at the enum
        /// default, DragDropEffects.None, until a handler assigns it.
        /// </summary>
        public DragDropEffects Effects { get; set; }
    }
    public class CompleteAppointmentDragDropEventArgs : RoutedEventArgs {
        /// <summary>
        /// Canceled is fixed when the argument is built. Effects again starts at
        /// DragDropEffects.None and is left for handlers to set.
        /// </summary>
        internal CompleteAppointmentDragDropEventArgs(bool canceled)
            : base(SchedulerControl.CompleteAppointmentDragDropEvent) {
            Canceled = canceled;
        }
        public DragDropEffects Effects { get; set; }
        public bool Canceled { get; private set; }
    }
    public class StartAppointmentDragFromOutsideEventArgs : RoutedEventArgs {
        /// <summary>
        /// Unlike the drop arguments, the dragged appointments here are typed as IList rather than
        /// IReadOnlyList. The list object passed in is exposed directly.
        /// </summary>
        internal StartAppointmentDragFromOutsideEventArgs(IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates, IList<AppointmentItem> dragAppointments) : base(SchedulerControl.StartAppointmentDragFromOutsideEvent) {
            Data = data;
            AllowedEffects = allowedEffects;
            KeyStates = keyStates;
            DragAppointments = dragAppointments;
        }
        /// <summary>
        /// These get-only auto-properties can be assigned only in the constructor, so after
        /// creation only Effects can change.
        /// </summary>
        public IDataObject Data { get; }
        public DragDropKeyStates KeyStates { get; }
        public DragDropEffects AllowedEffects { get; }
        public DragDropEffects Effects { get; set; }
        public IList<AppointmentItem> DragAppointments { get; }
    }
    public class StartAppointmentResizeEventArgs : CancelRoutedEventArgs {
        /// <summary>
        /// Holds the original appointment and the item being resized side by side, together with
        /// the handle the gesture started from.
        /// </summary>
        internal StartAppointmentResizeEventArgs(AppointmentItem sourceAppointment, AppointmentItem resizeAppointment, ResizeHandle resizeHandle) : base(SchedulerControl.StartAppointmentResizeEvent) {
            SourceAppointment = sourceAppointment;
            ResizeAppointment = resizeAppointment;
            ResizeHandle = resizeHandle;
        }
        public AppointmentItem SourceAppointment { get; }
        public AppointmentItem ResizeAppointment { get; }
        public ResizeHandle ResizeHandle { get; }
    }
    public class QueryContinueAppointmentResizeEventArgs : RoutedEventArgs {
        internal QueryContinueAppointmentResizeEventArgs(AppointmentItem sourceAppointment, AppointmentItem resizeAppointment, bool escapePressed, ResizeHandle resizeHandle) : base(SchedulerControl.QueryContinueAppointmentResizeEvent) {
            SourceAppointment = sourceAppointment;
            ResizeAppointment = resizeAppointment;
            EscapePressed = escapePressed;
            ResizeHandle = resizeHandle;
        }
        public AppointmentItem SourceAppointment { get; }
        public AppointmentItem ResizeAppointment { get; }
        public bool EscapePressed { get; }
        /// <summary>
        /// Action is the one writable member and starts at the default value of ResizeAction.
        /// EscapePressed tells the handler whether the query comes from a cancel key.
        /// </summary>
        public ResizeAction Action { get; set; }
        public ResizeHandle ResizeHandle { get; }
    }
    public class ResizeAppointmentOverEventArgs : RoutedEventArgs {
        /// <summary>
        /// Only one appointment is resized at a time, so conflicts here form a flat list rather
        /// than the nested lists used for drops.
        /// </summary>
        internal ResizeAppointmentOverEventArgs(AppointmentItem sourceAppointment, AppointmentItem resizeAppointment, IList<AppointmentItem> conflictedAppointments, ResizeHandle resizeHandle) : base(SchedulerControl.ResizeAppointmentOverEvent) {
            SourceAppointment = sourceAppointment;
            ResizeAppointment = resizeAppointment;
            ConflictedAppointments = conflictedAppointments;
            ResizeHandle = resizeHandle;
        }
        public AppointmentItem SourceAppointment { get; }
        public AppointmentItem ResizeAppointment { get; }
        public IList<AppointmentItem> ConflictedAppointments { get; }
        public ResizeHandle ResizeHandle { get; }
    }
    public class CommitAppointmentResizeEventArgs : CancelRoutedEventArgs {
        internal CommitAppointmentResizeEventArgs(AppointmentItem sourceAppointment, AppointmentItem resizeAppointment, IList<AppointmentItem> conflictedAppointments, ResizeHandle resizeHandle) : base(SchedulerControl.CommitAppointmentResizeEvent) {
            SourceAppointment = sourceAppointment;
            ResizeAppointment = resizeAppointment;
            ConflictedAppointments = conflictedAppointments;
            ResizeHandle = resizeHandle;
        }
        public AppointmentItem SourceAppointment { get; }
        public AppointmentItem ResizeAppointment { get; }
        public IList<AppointmentItem> ConflictedAppointments { get; }
        public ResizeHandle ResizeHandle { get; }
    }
    public class CompleteAppointmentResizeEventArgs : RoutedEventArgs {
        /// <summary>
        /// Carries only the outcome flag, set once at construction.
        /// </summary>
        internal CompleteAppointmentResizeEventArgs(bool canceled) : base(SchedulerControl.CompleteAppointmentResizeEvent) {
            Canceled = canceled;
        }
        public bool Canceled { get; }
    }
}
