/*
 * Argument types for adding, removing, editing and restoring appointments, arranged as
 * before-and-after pairs. Each "-ing" type derives from CancelRoutedEventArgs and gives handlers a
 * CanceledAppointments list to fill. Each "-ed" type carries only the appointment list. Every
 * constructor wraps the incoming lists in ReadOnlyCollection, which is a read-only view over the
 * caller's list rather than a copy. Changes the caller later makes to those lists therefore remain
 * visible to handlers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling {
    public class AppointmentAddingEventArgs : CancelRoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        /// <summary>
        /// Each instance starts with a fresh, empty list. The private setter stops handlers from
        /// replacing the list object, though they can still add to or remove from it. This is the
        /// only collection on the type that a handler is meant to change.
        /// </summary>
        public IList<AppointmentItem> CanceledAppointments { get; private set; } = new List<AppointmentItem>();
        public IReadOnlyList<IList<AppointmentItem>> ConflictedAppointments { get; private set; }
        public AppointmentAddingEventArgs(IList<AppointmentItem> appointments, IList<IList<AppointmentItem>> conflicts)
            : base(SchedulerControl.AppointmentAddingEvent) {
            // ReadOnlyCollection throws ArgumentNullException when given a null list, so callers
            // must pass an empty list rather than null.
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
            // Only the outer list is read-only. Each inner conflict list stays a mutable IList
            // reachable through the wrapper.
            ConflictedAppointments = new ReadOnlyCollection<IList<AppointmentItem>>(conflicts);
        }
    }
    public class AppointmentAddedEventArgs : RoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public AppointmentAddedEventArgs(IList<AppointmentItem> appointments)
            : base(SchedulerControl.AppointmentAddedEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
        }
    }
    public class AppointmentRemovingEventArgs : CancelRoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public IList<AppointmentItem> CanceledAppointments { get; private set; } = new List<AppointmentItem>();
        public AppointmentRemovingEventArgs(IList<AppointmentItem> appointments)
            : base(SchedulerControl.AppointmentRemovingEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
        }
    }
    public class AppointmentRemovedEventArgs : RoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public AppointmentRemovedEventArgs(IList<AppointmentItem> appointments)
            : base(SchedulerControl.AppointmentRemovedEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
        }
    }
    public class AppointmentEditingEventArgs : CancelRoutedEventArgs {
        public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
        /// <summary>
        /// Both lists are kept: the source appointments and the edited versions. Neither
        /// constructor step checks that the two have the same length.
        /// </summary>
        public IReadOnlyList<AppointmentItem> EditAppointments { get; private set; }
        /// <summary>
        /// This works like CanceledAppointments on the other types, but the list here is named
        /// after the edit copies.
        /// </summary>
        public IList<AppointmentItem> CanceledEditAppointments { get; private set; } = new List<AppointmentItem>();
        public IReadOnlyList<IList<AppointmentItem>> ConflictedAppointments { get; private set; }
        public AppointmentEditingEventArgs(IList<AppointmentItem> sourceAppointments, IList<AppointmentItem> editAppointments, IList<IList<AppointmentItem>> conflicts)
            : base(SchedulerControl.AppointmentEditingEvent) {
            SourceAppointments = new ReadOnlyCollection<AppointmentItem>(sourceAppointments);
            EditAppointments = new ReadOnlyCollection<AppointmentItem>(editAppointments);
            ConflictedAppointments = new ReadOnlyCollection<IList<AppointmentItem>>(conflicts);
        }
    }
    public class AppointmentEditedEventArgs : RoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public AppointmentEditedEventArgs(IList<AppointmentItem> appointments)
            : base(SchedulerControl.AppointmentEditedEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
        }
    }
    public class AppointmentRestoringEventArgs : CancelRoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public IList<AppointmentItem> CanceledAppointments { get; private set; } = new List<AppointmentItem>();
        public IReadOnlyList<IList<AppointmentItem>> ConflictedAppointments { get; private set; }
        /// <summary>
        /// Same shape as the adding arguments: a read-only view of the appointments, a view of
        /// conflict groups, and an empty list for cancellations.
        /// </summary>
        public AppointmentRestoringEventArgs(IList<AppointmentItem> appointments, IList<IList<AppointmentItem>> conflicts)
            : base(SchedulerControl.AppointmentRestoringEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
            ConflictedAppointments = new ReadOnlyCollection<IList<AppointmentItem>>(conflicts);
        }
    }
    public class AppointmentRestoredEventArgs : RoutedEventArgs {
        public IReadOnlyList<AppointmentItem> Appointments { get; private set; }
        public AppointmentRestoredEventArgs(IList<AppointmentItem> appointments)
            : base(SchedulerControl.AppointmentRestoredEvent) {
            Appointments = new ReadOnlyCollection<AppointmentItem>(appointments);
        }
    }
}
