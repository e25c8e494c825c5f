/*
 * Backs the recurrence editing window. It copies the appointment window's edited appointment into
 * a separate pattern item (EditPattern) and its start, end and all-day flag into a local interval.
 * The view then edits the recurrence info and the times, and ApplyRecurrence validates them and
 * writes them back. The Start, End, Duration and TimeZone setters push values into EditPattern
 * through UpdateInterval, and EditPattern's change events feed its values back into those
 * properties. Save and Delete call the appointment window's save command only when no appointment
 * form is open for this appointment.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class RecurrenceWindowViewModel : BindableBase {
		internal static RecurrenceType[] AvailableRecurrenceTypesByDefault = new[] { RecurrenceType.Daily, RecurrenceType.Weekly, RecurrenceType.Monthly, RecurrenceType.Yearly };
		/// <summary>
		/// Monthly day numbers above this trigger a warning in ShowMessageBeforeClose, since
		/// shorter months lack such days; for example, day 30 warns.
		/// </summary>
		const int MinDaysInMonth = 28;
		/// <summary>
		/// Local copy of the times. Edits stay here and in EditPattern and reach the appointment
		/// window's interval only in ApplyRecurrence.
		/// </summary>
		TimeInterval interval;
		internal AppointmentWindowViewModel appointmentWindowViewModel;
		IMessageBoxService messageBoxService;
		/// <summary>
		/// Set while the dispatched UpdateRange runs, so the recurrence-info changes it raises
		/// don't queue another range update.
		/// </summary>
		bool lockUpdateRange;
		public RecurrenceWindowViewModel(AppointmentWindowViewModel appointmentWindowViewModel)
			: this(appointmentWindowViewModel, AvailableRecurrenceTypesByDefault) {
		}
		public RecurrenceWindowViewModel(AppointmentWindowViewModel appointmentWindowViewModel, RecurrenceType[] availableRecurrenceTypes)
			: this(appointmentWindowViewModel, availableRecurrenceTypes, false) {
		}
		internal RecurrenceWindowViewModel(AppointmentWindowViewModel appointmentWindowViewModel, RecurrenceType[] availableRecurrenceTypes, bool isAppointmentFormOpened) {
			this.appointmentWindowViewModel = appointmentWindowViewModel;
			// The form counts as open when the flag is passed or when the scheduler already has an
			// open window for this appointment.
			IsAppointmentFormOpened = isAppointmentFormOpened || appointmentWindowViewModel.Scheduler.WindowsBehavior.OpenAppointmentWindows.Get(appointmentWindowViewModel.Appointment) != null;
			// Must be set before InitializeEditPattern, which reads it for appointments that
			// aren't yet patterns.
			FirstDayOfWeek = appointmentWindowViewModel.Scheduler.FirstDayOfWeek;
			InitializeEditPattern();
			interval = new TimeInterval(this.appointmentWindowViewModel.TimeInterval.Start, this.appointmentWindowViewModel.TimeInterval.End) { AllDay = this.appointmentWindowViewModel.TimeInterval.AllDay };
			AvailableRecurrenceTypes = new ObservableCollection<RecurrenceType>();
			foreach (RecurrenceType type in availableRecurrenceTypes)
				AvailableRecurrenceTypes.Add(type);
			SaveCommand = new DelegateCommand<CancelEventArgs>(Save);
			DeleteCommand = new DelegateCommand(Delete);
			messageBoxService = appointmentWindowViewModel.Scheduler.MessageBoxService;
		}
		void InitializeEditPattern() {
			Pattern = appointmentWindowViewModel.EditAppointment;
			EditPattern = new AppointmentItem(AppointmentType.Pattern);
			// Edits go to the copy, so Pattern is untouched until ApplyRecurrence copies
			// EditPattern back.
			AppointmentItem.CopyProperties(Pattern, EditPattern, true, true, true, true);
			// A non-recurring appointment becomes a pattern with a default of 10 occurrences and
			// the scheduler's first day of week.
			if (EditPattern.Type != AppointmentType.Pattern) {
				EditPattern.Type = AppointmentType.Pattern;
				EditPattern.RecurrenceInfo.OccurrenceCount = 10;
				EditPattern.RecurrenceInfo.FirstDayOfWeek = FirstDayOfWeek;
			}
			RecurrenceInfo = EditPattern.RecurrenceInfo;
			EditPattern.PropertyChanged += EditPattern_PropertyChanged;
			((INotifyPropertyChanged)RecurrenceInfo).PropertyChanged += OnRecurrenceInfoPropertyChanged;
			// Reset first, because UpdateMinEndByDate leaves the value unchanged when the info
			// isn't a RecurrenceInfo.
			MinEndByDate = DateTime.MinValue;
			UpdateMinEndByDate();
		}
		void EditPattern_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Time-related changes are read back into this model. Those setters call
			// UpdateInterval, which writes the values into EditPattern again.
			if (e.PropertyName == "Start" || e.PropertyName == "Duration" || e.PropertyName == "End" || e.PropertyName == "TimeZoneId" || e.PropertyName == "AllDay") {
				Start = EditPattern.Start;
				End = EditPattern.End;
				interval.AllDay = EditPattern.AllDay;
				TimeZone = EditPattern.TimeZoneId != null ? TimeZoneEngineBase.FindSystemTimeZoneById(EditPattern.TimeZoneId) : null;
			} else if (e.PropertyName == "RecurrenceInfo")
				RecurrenceInfo.Assign(EditPattern.RecurrenceInfo);
		}
		public DateTime MinEndByDate {
			get { return GetProperty(() => MinEndByDate); }
			set { SetProperty(() => MinEndByDate, value); }
		}
		public AppointmentItem Pattern {
			get { return GetProperty(() => Pattern); }
			set { SetProperty(() => Pattern, value); }
		}
		public AppointmentItem EditPattern { get; set; }
		public IRecurrenceInfo RecurrenceInfo {
			get { return GetProperty(() => RecurrenceInfo); }
			set { SetProperty(() => RecurrenceInfo, value); }
		}
		public DateTime Start {
			get { return interval.Start; }
			set {
				interval.Start = value;
				RaisePropertyChanged(() => Start);
				RaisePropertyChanged(() => End);
				UpdateInterval();
			}
		}
		public TimeZoneInfo TimeZone {
			// The time zone is kept on the appointment window's interval, not on the local copy.
			get { return appointmentWindowViewModel.TimeInterval.TimeZone; }
			set {
				appointmentWindowViewModel.TimeInterval.TimeZone = value;
				UpdateInterval();
			}
		}
		public DateTime End {
			get { return interval.End; }
			set {
				// An end before the start is taken to be on the next day: with a start of 22:00
				// and a value of 01:00 on the same date, the end becomes 01:00 the following day.
				if (interval.Start > value)
					interval.End = value.AddDays(1);
				else
					interval.End = value;
				RaisePropertyChanged(() => End);
				RaisePropertyChanged(() => Duration);
				UpdateInterval();
			}
		}
		public TimeSpan Duration {
			get { return interval.Duration; }
			set {
				// Negative durations are ignored, and no change is raised.
				if (value.Ticks < 0)
					return;
				interval.Duration = value;
				RaisePropertyChanged(() => End);
				RaisePropertyChanged(() => Duration);
				UpdateInterval();
			}
		}
		public bool IsAppointmentTimeZoneEnabled { get { return appointmentWindowViewModel.IsTimeZoneButtonChecked && appointmentWindowViewModel.IsTimeZoneButtonChecked; } }
		public ObservableCollection<RecurrenceType> AvailableRecurrenceTypes { get; set; }
		public DayOfWeek FirstDayOfWeek { get; set; }
		public DelegateCommand<CancelEventArgs> SaveCommand {
			get { return GetProperty(() => SaveCommand); }
			set { SetProperty(() => SaveCommand, value); }
		}
		public DelegateCommand DeleteCommand {
			get { return GetProperty(() => DeleteCommand); }
			set { SetProperty(() => DeleteCommand, value); }
		}
		internal bool IsAppointmentFormOpened { get; set; }
		void Save(CancelEventArgs args) {
			ApplyRecurrence(args);
			if (args?.Cancel == true)
				return;
			if (!IsAppointmentFormOpened)
				SaveAppointment();
		}
		/// <summary>
		/// Validation errors show an OK box and cancel. Warnings ask Yes/No, and No cancels. Only
		/// then are the type, start, pattern properties, recurrence info and interval pushed to the
		/// appointment window.
		/// </summary>
		internal void ApplyRecurrence(CancelEventArgs args) {
			string message = ValidateRecurrence();
			if (!string.IsNullOrEmpty(message)) {
				messageBoxService.ShowMessage(message, XpfSchedulerUtils.GetApplicationName(), MessageButton.OK, MessageIcon.Error);
				args.Cancel = true;
				return;
			}
			message = ShowMessageBeforeClose();
			if (!string.IsNullOrEmpty(message)) {
				MessageResult result = messageBoxService.ShowMessage(message, XpfSchedulerUtils.GetApplicationName(), MessageButton.YesNo, MessageIcon.Warning);
				if (result == MessageResult.No) {
					args.Cancel = true;
					return;
				}
			}
			if (appointmentWindowViewModel.AppointmentType != AppointmentType.Pattern)
				appointmentWindowViewModel.AppointmentType = AppointmentType.Pattern;
			// ValidateStart moves the start onto the first actual occurrence of the rule instead
			// of the entered date.
			interval.Start = RecurrenceInfo.Start = ValidateStart();
			AppointmentItem.CopyProperties(EditPattern, Pattern, true, true, true, true);
			appointmentWindowViewModel.RecurrenceInfo = RecurrenceInfo;
			appointmentWindowViewModel.TimeInterval.ApplyInterval(interval);
		}
		void UpdateInterval() {
			EditPattern.AllDay = interval.AllDay;
			EditPattern.Start = Start;
			EditPattern.End = End;
			EditPattern.TimeZoneId = TimeZone?.Id;
		}
		DateTime ValidateStart() {
			RecurrenceInfo.Start = interval.Start;
			return OccurrenceCalculator.CreateInstance(RecurrenceInfo).CalcOccurrenceStartTime(0);
		}
		string ShowMessageBeforeClose() {
			// A later matching check overwrites msg, so the monthly day-number warning wins over
			// the lost-exceptions message.
			string msg = string.Empty;
			if (appointmentWindowViewModel.AreExceptionsPresent())
				msg = SchedulerLocalizer.GetString(SchedulerStringId.Msg_RecurrenceExceptionsWillBeLost);
			if (RecurrenceInfo.Type == RecurrenceType.Monthly && RecurrenceInfo.DayNumber > MinDaysInMonth)
				msg = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Msg_WarningDayNumber), RecurrenceInfo.DayNumber);
			return msg;
		}
		string ValidateRecurrence() {
			string msg = string.Empty;
			if (RecurrenceInfo.Type == RecurrenceType.Weekly && RecurrenceInfo.WeekDays == 0)
				msg = SchedulerLocalizer.GetString(SchedulerStringId.Msg_InvalidDayOfWeek);
			if (RecurrenceInfo.Type == RecurrenceType.Yearly)
				if (DateTime.DaysInMonth(RecurrenceInfo.Start.Year, RecurrenceInfo.Month) < RecurrenceInfo.DayNumber)
					msg = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Msg_InvalidDayNumber), DateTime.DaysInMonth(RecurrenceInfo.Start.Year, RecurrenceInfo.Month));
			return msg;
		}
		void Delete() {
			// Deleting the recurrence turns the pattern back into a normal appointment.
			Pattern.Type = AppointmentType.Normal;
			if (!IsAppointmentFormOpened)
				SaveAppointment();
		}
		void OnRecurrenceInfoPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "Type") {
				// A new recurrence type resets the info to that type's defaults.
				RecurrenceInfo.Reset(RecurrenceInfo.Type);
			} else {
				if (lockUpdateRange)
					return;
				// The range update is deferred through the dispatcher and runs once, under
				// lockUpdateRange.
				appointmentWindowViewModel.Scheduler.Dispatcher.BeginInvoke(new Action(() => {
					lockUpdateRange = true;
					RecurrenceInfo info = (RecurrenceInfo)RecurrenceInfo;
					OccurrenceController<AppointmentItem>.UpdateRange(info, Pattern);
					lockUpdateRange = false;
				}));
			}
			UpdateMinEndByDate();
			EditPattern.RecurrenceInfo.Assign(RecurrenceInfo);
		}
		void UpdateMinEndByDate() {
			var info = RecurrenceInfo as RecurrenceInfo;
			if (info == null)
				return;
			// A one-occurrence copy yields the first occurrence, and its start is the earliest
			// allowed end-by date.
			RecurrenceInfo copyInfo = info.CreateValidRecurrenceInfoCopyCore();
			copyInfo.Range = RecurrenceRange.OccurrenceCount;
			copyInfo.OccurrenceCount = 1;
			var controller = new OccurrenceController<AppointmentItem>(copyInfo, info.Duration);
			var occurrences = controller.GetOccurrences();
			MinEndByDate = occurrences.First().Start;
		}
		void SaveAppointment() {
			appointmentWindowViewModel.SaveAppointmentCommand.Execute(null);
		}
	}
}
