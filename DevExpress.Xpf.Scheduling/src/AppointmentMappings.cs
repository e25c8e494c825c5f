/*
 * Describes how an appointment's fields are bound to source data, adding all-day, description,
 * label, location, reminder, status, subject and type mappings to the ones inherited from
 * SchedulerItemBaseMappings. Each setter sends its change through SetProperty under a cached
 * property name. The Mappings override joins the members of this class and the inherited ones into
 * a single list for the base class. SupportsRecurrence combines the inherited RecurrenceInfo
 * mapping with Type to tell whether recurring appointments can be stored.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
    public class AppointmentMappings : SchedulerItemBaseMappings {
        /// <summary>
        /// Names come from expression lambdas that are parsed, not run, so casting null is harmless
        /// and the strings follow any property rename.
        /// </summary>
        static readonly string AllDayName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).AllDay);
        static readonly string DescriptionName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Description);
        static readonly string LabelIdName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).LabelId);
        static readonly string LocationName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Location);
        static readonly string ReminderName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Reminder);
        static readonly string StartName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Start);
        static readonly string StatusIdName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).StatusId);
        static readonly string SubjectName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Subject);
        static readonly string TypeName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentMappings)null).Type);
        Mapping allDay;
        Mapping description;
        Mapping labelId;
        Mapping location;
        Mapping reminder;
        Mapping statusId;
        Mapping subject;
        Mapping type;
        public AppointmentMappings() {}

        /// <summary>
        /// The Category attribute groups these mappings under "Data" in a property grid.
        /// </summary>
        [Category("Data")]
        public Mapping AllDay {
            get { return allDay; }
            set {
                SetProperty(ref allDay, value, AllDayName); } 
            }

        [Category("Data")]
        public Mapping Description {
            get { return description; }
            set {
                SetProperty(ref description, value, DescriptionName); } 
            }

        [Category("Data")]
        public Mapping LabelId {
            get { return labelId; }
            set {
                SetProperty(ref labelId, value, LabelIdName); } 
            }

        [Category("Data")]
        public Mapping Location {
            get { return location; }
            set {
                SetProperty(ref location, value, LocationName); } 
            }

        [Category("Data")]
        public Mapping Reminder {
            get { return reminder; }
            set {
                SetProperty(ref reminder, value, ReminderName); } 
            }

        [Category("Data")]
        public Mapping StatusId {
            get { return statusId; }
            set {
                SetProperty(ref statusId, value, StatusIdName); } 
            }

        [Category("Data")]
        public Mapping Subject {
            get { return subject; }
            set {
                SetProperty(ref subject, value, SubjectName); } 
            }

        [Category("Data")]
        public Mapping Type {
            get { return type; }
            set {
                SetProperty(ref type, value, TypeName); } 
            }

        /// <summary>
        /// Both mappings must be present: with RecurrenceInfo mapped but Type null the result is
        /// false, and the same holds the other way round.
        /// </summary>
        internal bool SupportsRecurrence { get { return RecurrenceInfo != null && type != null; } }

        protected override IEnumerable<Mapping> Mappings {
            get {
                // Sixteen entries mixing inherited mappings (Id, End, QueryEnd, QueryStart,
                // RecurrenceInfo, ResourceId, Start, TimeZoneId) with the ones declared here;
                // unset ones appear as null.
                return new Mapping[] { AllDay, Id, Description, End, LabelId, Location, QueryEnd, QueryStart, RecurrenceInfo, Reminder, ResourceId, Start, StatusId, Subject, TimeZoneId, Type };
            }
        }
    }
}
