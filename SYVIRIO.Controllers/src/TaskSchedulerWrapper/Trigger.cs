using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    /// <summary>
    ///     Serves as a base class for derived, trigger-specific classes and provides access to the related common
    ///     properties.
    /// </summary>
    public class Trigger : IDisposable
    {
        private readonly TaskSchd.Interop.ITrigger _trigger;
        private RepetitionPattern _repetition;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Trigger" /> class
        ///     that provides the common base for a specific trigger instance.
        /// </summary>
        protected Trigger(TaskSchd.Interop.ITrigger trigger)
        {
            // This instance takes ownership of the native trigger and releases it on Dispose.
            _trigger = trigger;
        }

        /// <summary>
        ///     Gets or sets a Boolean value that indicates whether the trigger is enabled.
        /// </summary>
        public bool Enabled
        {
            get => _trigger.Enabled;
            set => _trigger.Enabled = value;
        }

        /// <summary>
        ///     Gets or sets the DateTime when the trigger is deactivated.
        /// </summary>
        public DateTime? EndBoundary
        {
            // RoundtripKind keeps the kind the text encodes: a "Z" suffix gives Utc, an offset
            // gives Local, and no suffix gives Unspecified. A null string means no end boundary.
            get => _trigger.EndBoundary != null ? DateTime.Parse(_trigger.EndBoundary, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind) : null;
            set => _trigger.EndBoundary = value == null ? null : MakeTaskSchedulerCompatibleDateTime(value.Value).ToString("o", DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        ///     Gets or sets the maximum amount of time that the task launched by a trigger is allowed to run.
        /// </summary>
        public TimeSpan? ExecutionTimeLimit
        {
            get => _trigger.ExecutionTimeLimit != null ? XmlConvert.ToTimeSpan(_trigger.ExecutionTimeLimit) : null;
            // The limit is stored as an XML duration, so 1 hour 30 minutes becomes "PT1H30M". Null
            // clears the limit.
            set => _trigger.ExecutionTimeLimit = value == null ? null : XmlConvert.ToString(value.Value);
        }

        /// <summary>
        ///     Gets the repetition pattern for the trigger.
        /// </summary>
        public RepetitionPattern Repetition => _repetition ?? (_repetition = new RepetitionPattern(_trigger.Repetition));

        /// <summary>
        ///     Gets or sets the DateTime when the trigger is activated.
        /// </summary>
        public DateTime StartBoundary
        {
            get => DateTime.Parse(_trigger.StartBoundary, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind);
            set => _trigger.StartBoundary = MakeTaskSchedulerCompatibleDateTime(value).ToString("o", DateTimeFormatInfo.InvariantInfo);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This class has no finalizer, so the native object is released only through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _repetition?.Dispose();
                // The repetition wrapper is disposed first. After this, no property may be used.
                ComRelease.Release(_trigger);
            }
        }

        /// <summary>
        ///     Binds the native trigger to an appropriate managed trigger class.
        /// </summary>
        /// <param name="trigger">Native trigger instance.</param>
        internal static Trigger Bind(TaskSchd.Interop.ITrigger trigger)
        {
            // Each cast assumes the reported type matches the interface. Any type not listed falls
            // back to the base class, which exposes only the common properties.
            switch (trigger.Type)
            {
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLY:
                    return new MonthlyTrigger((TaskSchd.Interop.IMonthlyTrigger)trigger);
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLYDOW:
                    return new MonthlyDaysOfWeekTrigger((TaskSchd.Interop.IMonthlyDOWTrigger)trigger);
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_REGISTRATION:
                    return new RegistrationTrigger((TaskSchd.Interop.IRegistrationTrigger)trigger);
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_BOOT:
                    return new BootTrigger((TaskSchd.Interop.IBootTrigger)trigger);
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME:
                    return new TimeTrigger((TaskSchd.Interop.ITimeTrigger)trigger);
                case TaskSchd.Interop._TASK_TRIGGER_TYPE2.TASK_TRIGGER_WEEKLY:
                    return new WeeklyTrigger((TaskSchd.Interop.IWeeklyTrigger)trigger);
                default:
                    return new Trigger(trigger);
            }
        }

        /// <summary>
        ///     Makes sure that the date time object passed in sets the Kind property to Unspecified when it is Local.
        /// </summary>
        /// <param name="dateTime">Date time.</param>
        private static DateTime MakeTaskSchedulerCompatibleDateTime(DateTime dateTime)
        {
            // Local is made Unspecified so that the "o" format writes no offset. A local 10:00
            // would otherwise be written with a suffix such as "+02:00"; as Unspecified it is
            // written as "10:00:00.0000000" with no suffix, so the scheduler reads it as local
            // wall-clock time. Utc values keep their "Z".
            return dateTime.Kind == DateTimeKind.Local ? DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified) : dateTime;
        }
    }
}
