/*
 * Backs the time fields of the appointment edit window, splitting the appointment's interval into
 * start/end date and time fields plus an optional time zone. Data flows both ways: the edited
 * appointment's PropertyChanged events rebuild the internal TimeInterval, and each setter here
 * writes back into the appointment. A shared Locker stops each direction from echoing into the
 * other. Validation through IDataErrorInfo flags an end before the start or dates outside the
 * scheduler's LimitInterval, and fields with errors are not written back. All-day intervals keep
 * an exclusive end that is shown one day earlier, and only non-all-day starts go through time-zone
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
    public class AppointmentWindowTimeIntervalViewModel : BindableBase, IDataErrorInfo {
        /// <summary>
        /// Set while either sync direction runs; writing to the appointment raises PropertyChanged,
        /// and the lock makes the resulting UpdateViewModelByAppointment call return instead of
        /// overwriting the fields being edited.
        /// </summary>
        readonly Locker updateLocker = new Locker();
        /// <summary>
        /// Only changes to these appointment properties trigger a rebuild; other edits such as
        /// subject are ignored here.
        /// </summary>
        readonly List<string> appointmentProperties = new List<string>() { "TimeZoneId", "Interval", "AllDay", "Start", "End" };
        DateTimeRange limitInterval;
        TimeInterval timeInterval;
        TimeZoneEngine timeZoneEngine;
        TimeZoneInfo timeZone;
        string errorMessage;
        AppointmentItem editAppointment;
        SchedulerControl scheduler;

        public AppointmentWindowTimeIntervalViewModel(AppointmentEditViewModel formViewModel) {
            scheduler = formViewModel.Scheduler;
            editAppointment = formViewModel.EditAppointment;
            // The fields are filled from the appointment right away, before any event
            // subscription.
            UpdateViewModelByAppointment();
        }

        /// <summary>
        /// Must be paired with UnSubscribePropertyChanged, since the handler keeps this view model
        /// reachable from the appointment.
        /// </summary>
        internal void SubscribePropertyChanged() {
            editAppointment.PropertyChanged += EditAppointment_PropertyChanged;
        }

        internal void UnSubscribePropertyChanged() {
            editAppointment.PropertyChanged -= EditAppointment_PropertyChanged;
        }

        void EditAppointment_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (appointmentProperties.Contains(e.PropertyName))
                UpdateViewModelByAppointment();
        }

        void UpdateViewModelByAppointment() {
            if (updateLocker.IsLocked)
                return;
            updateLocker.Lock();
            limitInterval = scheduler.LimitInterval;
            timeInterval = DateTimeRangeHelper.ToTimeInterval(editAppointment);
            timeInterval.AllowValidateDuration = false;
            timeZoneEngine = scheduler.TimeZoneEngine;
            // An empty id becomes a null zone, which GetTimeZoneId later replaces with the
            // scheduler's operation time zone.
            timeZone = string.IsNullOrEmpty(editAppointment.TimeZoneId) ? null : TimeZoneEngineBase.FindSystemTimeZoneById(editAppointment.TimeZoneId);
            InnerStart = timeInterval.InnerStart;
            updateLocker.Unlock();
        }

        void UpdateAppointmentByViewModel() {
            if (updateLocker.IsLocked)
                return;
            updateLocker.Lock();        
            // AllDay is always copied, while Start is written only when both start fields
            // validate, and End only when the end fields validate too; End is rebuilt as start
            // plus InnerDuration.
            editAppointment.AllDay = AllDay;
            if (string.IsNullOrWhiteSpace(GetError("StartDate")) && string.IsNullOrWhiteSpace(GetError("StartTime"))) {
                DateTime innerStart = this.InnerStart;
                editAppointment.Start = innerStart;
                if (string.IsNullOrWhiteSpace(GetError("EndDate")) && string.IsNullOrWhiteSpace(GetError("EndTime"))) {
                    editAppointment.End = innerStart + this.InnerDuration;
                }
            }
            // A null zone is saved as an empty string, the same value that reads back as null at
            // load.
            editAppointment.TimeZoneId = TimeZone == null ? string.Empty : TimeZone.Id;
            updateLocker.Unlock();
        }

        public DateTime StartDate {
            get {
                return Start.Date;
            }
            set {
                // Keeps the current time of day: with Start at 3 March 09:30, choosing 5 March
                // gives 5 March 09:30.
                Start = value + StartTime;

                RaisePropertyChanged(() => StartDate);
                RaisePropertyChanged(() => StartTime);
                RaisePropertyChanged(() => EndDate);
                UpdateAppointmentByViewModel();
            }
        }

        public TimeSpan StartTime {
            get {
                return Start.TimeOfDay;
            }
            set {
                Start = StartDate + value;

                RaisePropertyChanged(() => StartTime);
                RaisePropertyChanged(() => EndTime);
                UpdateAppointmentByViewModel();
            }
        }

        public DateTime EndDate {
            get {
                return DisplayEnd.Date;
            }
            set {
                // All-day ends are exclusive, so the chosen display date is moved forward a day:
                // picking 7 March stores an End of 8 March 00:00, which DisplayEnd shows as 7
                // March again.
                End = (AllDay == true ? value.AddDays(1) : value) + EndTime;

                RaisePropertyChanged(() => EndDate);
                RaisePropertyChanged(() => EndTime);
                UpdateAppointmentByViewModel();
            }
        }

        public TimeSpan EndTime {
            get {
                return DisplayEnd.TimeOfDay;
            }
            set {
                End = EndDate + value;

                RaisePropertyChanged(() => EndTime);
                RaisePropertyChanged(() => EndDate);
                UpdateAppointmentByViewModel();
            }
        }

        public TimeZoneInfo TimeZone {
            get {
                return timeZone;
            }
            set {
                // Assigning the same zone, or null when none is set, returns early, so no
                // notification or write-back follows.
                if ((timeZone == null && value == null) || (timeZone != null && timeZone.Equals(value)))
                    return;
                timeZone = value;
                
                RaisePropertyChanged(() => TimeZone);
                UpdateAppointmentByViewModel();
            }
        }

        internal bool AllDay {
            get {
                return timeInterval.AllDay;
            }
            set {
                // Toggling AllDay changes how DisplayEnd and InnerStart are computed, so every
                // date and time field is notified before the appointment is updated.
                if (AllDay == value)
                    return;
                timeInterval.AllDay = value;

                RaisePropertyChanged(() => AllDay);
                RaisePropertyChanged(() => TimeZone);
                RaisePropertyChanged(() => StartDate);
                RaisePropertyChanged(() => StartTime);
                RaisePropertyChanged(() => EndDate);
                RaisePropertyChanged(() => EndTime);
                UpdateAppointmentByViewModel();
            }
        }

        internal DateTime InnerStart {
            get {
                // All-day starts are returned as stored; other starts are converted with the zone
                // from GetTimeZoneId.
                return AllDay ? timeInterval.InnerStart : ToClientTime(timeInterval.InnerStart);
            }
            set {
                // The reverse conversion is applied before comparing, so an unchanged start leaves
                // timeInterval untouched.
                DateTime time = AllDay ? value : FromClientTime(value);
                if (time == timeInterval.InnerStart)
                    return;
                timeInterval.Start = time;
            }
        }

        internal TimeSpan InnerDuration {
            get {
                return timeInterval.InnerDuration;
            }
        }

        internal DateTime Start {
            get {
                return timeInterval.Start;
            }
            set {
                timeInterval.Start = value;
            }
        }

        internal DateTime End {
            get {
                return timeInterval.End;
            }
            set {
                timeInterval.End = value;
            }
        }

        internal DateTime DisplayEnd {
            get {
                // For an all-day appointment on 5 March, End is 6 March 00:00 and this returns 5
                // March 00:00.
                return AllDay ? (End.AddDays(-1)) : End;
            }
        }

        #region IData
        bool HasIntervalDateError {
            get { return HasIntervalValidationError(StartDate, EndDate); }
        }

        bool HasIntervalDateTimeError {
            get { return HasIntervalValidationError(Start, End); }
        }

        /// <summary>
        /// Date-only check: the interval's dates are compared with the limit's dates, so any time
        /// on the limit's last day still passes.
        /// </summary>
        bool HasLimitIntervalDateError {
            get { return HasLimitIntervalValidationError(StartDate, EndDate, limitInterval.Start.Date, limitInterval.End.Date); }
        }

        bool HasLimitIntervalDateTimeError {
            get { return HasLimitIntervalValidationError(Start, End, limitInterval.Start, limitInterval.End); }
        }

        string IDataErrorInfo.Error {
            get { return errorMessage; }
        }

        string IDataErrorInfo.this[string columnName] {
            get { return GetError(columnName); }
        }

        /// <summary>
        /// Each query also stores its message in errorMessage, so IDataErrorInfo.Error reflects the
        /// last column asked. Date-level errors take precedence: StartTime and EndTime stay silent
        /// when their date field already reports one, so a problem is shown once.
        /// </summary>
        string GetError(string columnName) {
            if (columnName.Equals(GetPropertyName(() => StartDate))) {
                if (!HasLimitIntervalDateError)
                    return ResetErrorMessage();
                return SetValidateLimitIntervalException();
            }
            if (columnName.Equals(GetPropertyName(() => StartTime))) {
                if (HasLimitIntervalDateError || !HasLimitIntervalDateTimeError)
                    return ResetErrorMessage();
                return SetValidateLimitIntervalException();
            }
            if (columnName.Equals(GetPropertyName(() => EndDate))) {
                if (HasIntervalDateError)
                    return SetValidateIntervalException();
                if (!HasLimitIntervalDateError)
                    return ResetErrorMessage();
                return SetValidateLimitIntervalException();
            }
            if (columnName.Equals(GetPropertyName(() => EndTime))) {
                if (HasIntervalDateError || HasLimitIntervalDateError)
                    return ResetErrorMessage();
                if (HasIntervalDateTimeError)
                    return SetValidateIntervalException();
                if (!HasLimitIntervalDateTimeError)
                    return ResetErrorMessage();
                return SetValidateLimitIntervalException();
            }
            return ResetErrorMessage();
        }


        bool HasIntervalValidationError(DateTime start, DateTime end) {
            // Equal start and end pass, so zero-length intervals are valid.
            return end < start;
        }

        bool HasLimitIntervalValidationError(DateTime start, DateTime end, DateTime limitStart, DateTime limitEnd) {
            // The limit bounds are inclusive: a start equal to limitStart or an end equal to
            // limitEnd is accepted.
            return start < limitStart || end > limitEnd;
        }

        string SetValidateIntervalException() {
            errorMessage = SchedulerLocalizer.GetString(SchedulerStringId.Msg_InvalidEndDate);
            return errorMessage;
        }

        string SetValidateLimitIntervalException() {
            errorMessage = SchedulerLocalizer.GetString(SchedulerStringId.Msg_DateOutsideLimitInterval);
            return errorMessage;
        }

        string ResetErrorMessage() {
            errorMessage = string.Empty;
            return errorMessage;
        }
        #endregion //IData

        internal void SetDefaultTimeZone() {
            // Fills in the operation time zone only when none is chosen and leaves an explicit
            // choice alone.
            if (TimeZone == null)
                TimeZone = timeZoneEngine.OperationTimeZone;
        }

        internal bool IsDefaultTimeZone() {
            // Returns false when no zone is chosen, because the operation zone is compared with
            // null.
            return timeZoneEngine.OperationTimeZone.Equals(TimeZone);
        }

        internal string GetTimeZoneId() {
            if (TimeZone != null)
                return TimeZone.Id;
            return timeZoneEngine.OperationTimeZone.Id;
        }

        internal TimeInterval ToTimeInterval() {
            // Hands callers a clone, so changes they make do not reach this view model's interval.
            return timeInterval.Clone(true);
        }

        /// <summary>
        /// AllDay is assigned first because the InnerStart setter picks its time-zone conversion
        /// from it. Start and End go straight into timeInterval without notifications, hence the
        /// explicit notifications at the end.
        /// </summary>
        internal void ApplyInterval(TimeInterval newInterval) {
            AllDay = newInterval.AllDay;
            Start = newInterval.Start;
            End = newInterval.End;
            InnerStart = newInterval.InnerStart;

            RaisePropertyChanged(() => AllDay);
            RaisePropertyChanged(() => StartDate);
            RaisePropertyChanged(() => StartTime);
            RaisePropertyChanged(() => EndDate);
            RaisePropertyChanged(() => EndTime);
        }

        DateTime FromClientTime(DateTime dateTime) {
            // Both conversions use GetTimeZoneId, so an appointment without a zone is converted
            // with the operation time zone.
            return timeZoneEngine.FromOperationTime(dateTime, GetTimeZoneId());
        }

        DateTime ToClientTime(DateTime dateTime) {
            return timeZoneEngine.ToOperationTime(dateTime, GetTimeZoneId());
        }
    }
}
