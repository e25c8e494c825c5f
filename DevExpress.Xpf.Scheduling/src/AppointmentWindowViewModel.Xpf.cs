/*
 * Backs the appointment edit window by extending AppointmentEditViewModel with bindable all-day,
 * reminder, time-zone and recurrence state plus commands for saving, removing, navigating and
 * editing recurrence. Initialize fills the reminder fields and creates the commands, and
 * SubscribePropertyChanged then links TimeBeforeStart two-way to the edited appointment's Reminder
 * and mirrors its RecurrenceInfo. ReminderSpan (display text) and TimeBeforeStart (value) update
 * each other, with TimeSpan.MinValue standing for no reminder. Closing the window asks whether to
 * save unsaved changes and, unless the close is cancelled, ends the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using System.Windows;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentWindowViewModel : AppointmentEditViewModel {
		public AppointmentWindowViewModel(AppointmentItem appointmentItem, SchedulerControl scheduler)
			: base(appointmentItem, scheduler) {
		}
		#region properties
		/// <summary>
		/// The setter keeps the window in step with the new flag: it rebuilds the title, may swap
		/// Busy and Free status, and copies the flag into the recurrence info when there is one.
		/// </summary>
		public bool AllDay {
			get { return TimeInterval.AllDay; }
			set {
				TimeInterval.AllDay = value;
				UpdateTitle();
				UpdateStatus();
				if (RecurrenceInfo != null)
					RecurrenceInfo.AllDay = value;
				RaisePropertyChanged(() => AllDay);
			}
		}
		public string Title { get { return GetProperty(() => Title); } set { SetProperty(() => Title, value); } }
		public bool IsReadOnly { get { return GetProperty(() => IsReadOnly); } set { SetProperty(() => IsReadOnly, value); } }
		public string ReminderSpan {
			get { return GetProperty(() => ReminderSpan); }
			set {
				// This equality check ends the mutual update with TimeBeforeStart, whose setter
				// writes the formatted string back here.
				if (ReminderSpan == value)
					return;
				SetProperty(() => ReminderSpan, value);
				// The localized none caption maps to TimeSpan.MinValue, meaning no reminder; any
				// other text is parsed into a span.
				TimeBeforeStart = value == NoneString ? TimeSpan.MinValue : HumanReadableTimeSpanHelperWpf.Parse(value);
				RaisePropertyChanged(() => ReminderSpan);
			}
		}
		public IList ReminderSpans { get { return GetProperty(() => ReminderSpans); } private set { SetProperty(() => ReminderSpans, value); } }
		public DelegateCommand SaveAppointmentCommand { get { return GetProperty(() => SaveAppointmentCommand); } set { SetProperty(() => SaveAppointmentCommand, value); } }
		public DelegateCommand SaveAndCloseAppointmentCommand { get { return GetProperty(() => SaveAndCloseAppointmentCommand); } set { SetProperty(() => SaveAndCloseAppointmentCommand, value); } }
		public DelegateCommand RemoveAppointmentCommand { get { return GetProperty(() => RemoveAppointmentCommand); } set { SetProperty(() => RemoveAppointmentCommand, value); } }
		public DelegateCommand NextCommand { get { return GetProperty(() => NextCommand); } set { SetProperty(() => NextCommand, value); } }
		public DelegateCommand PreviousCommand { get { return GetProperty(() => PreviousCommand); } set { SetProperty(() => PreviousCommand, value); } }
		public DelegateCommand EditRecurrenceCommand { get { return GetProperty(() => EditRecurrenceCommand); } set { SetProperty(() => EditRecurrenceCommand, value); } }
		public DelegateCommand<CancelEventArgs> WindowClosingCommand { get { return GetProperty(() => WindowClosingCommand); } set { SetProperty(() => WindowClosingCommand, value); } }
		public bool IsTimeZoneButtonVisible { get { return GetProperty(() => IsTimeZoneButtonVisible); } private set { SetProperty(() => IsTimeZoneButtonVisible, value); } }
		public bool IsTimeZoneButtonChecked {
			get { return GetProperty(() => IsTimeZoneButtonChecked); }
			set {
				// Acts only on a real change: checking assigns the default time zone, while
				// unchecking clears the zone only if it is still the default, so a zone the user
				// picked explicitly is kept.
				if (SetProperty(() => IsTimeZoneButtonChecked, value)) {
					if (value)
						TimeInterval.SetDefaultTimeZone();
					else if (TimeInterval.IsDefaultTimeZone()) {
						TimeInterval.TimeZone = null;
					}
				}
			}
		}
		public bool IsAppointmentTypePattern {
			get { return AppointmentType == AppointmentType.Pattern; }
			set { }
		}
		/// <summary>
		/// Occurrences cannot open the recurrence editor, so the button is disabled for them.
		/// </summary>
		public bool IsRecurrenceButtonEnabled { get { return !SchedulerUtils.IsOccurrenceType(AppointmentType); } }
		public bool IsAppointmentRecurring { get { return AppointmentType != AppointmentType.Normal; } }
		public bool ResourceSharing { get { return Scheduler.AppointmentItems.ResourceSharing; } }
		public IRecurrenceInfo RecurrenceInfo {
			get { return GetProperty(() => RecurrenceInfo); }
			internal set {
				// The reference check before pushing into EditAppointment stops a loop, because
				// OnEditPropertyChanged copies EditAppointment.RecurrenceInfo back into this
				// property.
				SetProperty(() => RecurrenceInfo, value);
				if (EditAppointment.RecurrenceInfo != value)
					EditAppointment.SetRecurrenceInfo(value);
			}
		}
		public ICurrentWindowService CurrentWindowService { get { return this.GetService<ICurrentWindowService>(); } }
		#endregion
		IDataBinder<AppointmentWindowViewModel> windowBinder;
		/// <summary>
		/// The setter also raises change notifications for every property derived from the
		/// appointment type, so bound buttons refresh together.
		/// </summary>
		internal AppointmentType AppointmentType { get { return GetProperty(() => AppointmentType); } set { SetProperty(() => AppointmentType, value); RaisePropertyChanged(() => IsOccurrenceType); RaisePropertyChanged(() => IsAppointmentTypePattern); RaisePropertyChanged(() => IsRecurrenceButtonEnabled); RaisePropertyChanged(() => IsAppointmentRecurring); } }
		internal bool ForceCloseWindow { get; set; }
		protected TimeSpan TimeBeforeStart {
			get { return GetProperty(() => TimeBeforeStart); }
			set {
				// ReminderSpan is refreshed before the equality check, so the display text is
				// rewritten even when the span itself does not change.
				ReminderSpan = value == TimeSpan.MinValue
					? string.Format("{0}", NoneString)
					: HumanReadableTimeSpanHelperWpf.ToString(value);
				if (TimeBeforeStart == value)
					return;
				SetProperty(() => TimeBeforeStart, value);
			}
		}
		string NoneString { get { return SchedulerLocalizer.GetString(SchedulerStringId.Caption_NoneReminder); } }
		string ValidationError { get { return ((IDataErrorInfo)TimeInterval).Error; } }
		bool HasValidationError { get { return !string.IsNullOrEmpty(ValidationError); } }
		IMessageBoxService MessageBoxService { get { return Scheduler.MessageBoxService; } }
		/// <summary>
		/// A changed occurrence is itself an exception, so it returns true at once; a plain
		/// occurrence is checked through its pattern, and a pattern is checked directly.
		/// </summary>
		internal bool AreExceptionsPresent() {
			switch (AppointmentType) {
				case AppointmentType.ChangedOccurrence:
					return true;
				case AppointmentType.Occurrence:
					return HasExceptions(Scheduler.GetPattern(Appointment));
				case AppointmentType.Pattern:
					return HasExceptions(Appointment);
				default:
					return false;
			}
		}
		protected override void Initialize(AppointmentItem appointment) {
			base.Initialize(appointment);
			AppointmentType = appointment.Type;
			// An appointment without a reminder is stored as TimeSpan.MinValue, which the display
			// text shows as the none caption.
			TimeBeforeStart = appointment.HasReminder ? appointment.Reminder.TimeBeforeStart : TimeSpan.MinValue;
			ReminderSpan = TimeBeforeStart == TimeSpan.MinValue ? string.Format("{0}", NoneString) : HumanReadableTimeSpanHelperWpf.ToString(TimeBeforeStart);
			ReminderSpans = CreateReminderSpans();
			RecurrenceInfo = EditAppointment.RecurrenceInfo;
			SaveAppointmentCommand = new DelegateCommand(SaveAppointment, CanSave);
			SaveAndCloseAppointmentCommand = new DelegateCommand(SaveAndCloseAppointment, CanSave);
			RemoveAppointmentCommand = new DelegateCommand(RemoveAppointment, CanRemoveAppointment);
			NextCommand = new DelegateCommand(Next, CanNext);
			PreviousCommand = new DelegateCommand(Previous, CanPrevious);
			EditRecurrenceCommand = new DelegateCommand(EditRecurrence, CanEdiRecurrence);
			WindowClosingCommand = new DelegateCommand<CancelEventArgs>(Closing);
			UpdateTitle();
			// Visibility has to be computed first, because the checked state below is true only
			// when the button is visible and the appointment has a time zone id.
			InitializeIsTimeZoneButtonVisible();
			IsTimeZoneButtonChecked = IsTimeZoneButtonVisible && !string.IsNullOrEmpty(Appointment.TimeZoneId);
		}
		protected override void SubscribePropertyChanged() {
			base.SubscribePropertyChanged();
			// Maps TimeBeforeStart to the appointment's Reminder: TimeSpan.MinValue becomes a null
			// reminder, and a null or non-ReminderItem value comes back as TimeSpan.MinValue.
			this.windowBinder = DataBinder.New<AppointmentWindowViewModel>(this, EditAppointment, false, false)
				.BindTwoWay(nameof(TimeBeforeStart), new[] { "Reminder" }, (x, t) => x.TimeBeforeStart != TimeSpan.MinValue ? new ReminderItem(x.TimeBeforeStart) : null, (x, v) => x.TimeBeforeStart = (v as ReminderItem)?.TimeBeforeStart ?? TimeSpan.MinValue, null, true);
			EditAppointment.PropertyChanged += OnEditPropertyChanged;
		}
		void OnEditPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == nameof(EditAppointment.RecurrenceInfo))
				RecurrenceInfo = EditAppointment.RecurrenceInfo;
		}
		protected override void UnSubscribePropertyChanged() {
			base.UnSubscribePropertyChanged();
			((IDisposable)windowBinder).Dispose();
			EditAppointment.PropertyChanged -= OnEditPropertyChanged;
		}
		protected override void OnSubjectChanged() {
			base.OnSubjectChanged();
			UpdateTitle();
		}
		internal override void OnPropertyChangedCore(string propertyName) {
			base.OnPropertyChangedCore(propertyName);
			CalculateAdditionalPropertiesChanges(propertyName);
		}
		internal virtual bool CanEdiRecurrence() {
			return ShouldShowRecurrenceButton() && !IsReadOnly;
		}
		void CalculateAdditionalPropertiesChanges(string propertyName) {
		}
		bool ReminderChanged(AppointmentItem appointment) {
			bool needReminder = TimeBeforeStart != TimeSpan.MinValue;
			return (appointment.Reminders.Count == 0 == needReminder) || (appointment.HasReminder && appointment.Reminder.TimeBeforeStart != TimeBeforeStart);
		}
		void SaveAndCloseAppointment() {
			SaveAppointment();
			CloseWindow();
		}
		void RemoveAppointment() {
			// Set before the window closes so that Closing skips the save prompt for an
			// appointment being deleted.
			ForceCloseWindow = true;
			DeleteAppointment();
			CloseWindow();
		}
		/// <summary>
		/// An appointment that is still new has nothing stored to delete, so removal is refused for
		/// it.
		/// </summary>
		bool CanRemoveAppointment() {
			return !IsNewAppointment && AppointmentItemOperationHelper.CanDeleteAppointment(Scheduler, Appointment);
		}
		void Next() {
			OpenSelectedAppointmentWindow(() => Scheduler.Commands.SelectNextAppointmentCommand.Execute(Appointment));
		}
		bool CanNext() {
			return !IsNewAppointment;
		}
		void Previous() {
			OpenSelectedAppointmentWindow(() => Scheduler.Commands.SelectPrevAppointmentCommand.Execute(Appointment));
		}
		bool CanPrevious() {
			return !IsNewAppointment;
		}
		void OpenSelectedAppointmentWindow(Action action) {
			// The current window position is recorded before closing so the next window can be
			// placed in the same spot.
			Scheduler.WindowsBehavior.CalcPrevAppointmentWindowPosition(Appointment);
			CloseWindow();
			// The next window opens only if the close went through; if the appointment is still
			// listed as open, for example after the user cancelled the save prompt, only the
			// position is recalculated.
			if (!Scheduler.WindowsBehavior.OpenAppointmentWindows.ContainsKey(Appointment)) {
				action();
				// The select command has just moved the selection, so the first selected
				// appointment is the neighbour to show.
				Scheduler.WindowsBehavior.ShowAppointmentWindow(Scheduler.SelectedAppointments[0], false);
				return;
			}
			Scheduler.WindowsBehavior.CalcPrevAppointmentWindowPosition(Appointment);
		}
		void Closing(CancelEventArgs cancelEventArgs) {
			// The prompt appears only when there are unsaved changes and the close was not forced;
			// Yes saves unless validation fails, No closes without saving, and Cancel keeps the
			// window open.
			if (!ForceCloseWindow && ArePropertiesChanged) {
				switch (MessageBoxService.ShowMessage(SchedulerLocalizer.GetString(SchedulerStringId.Msg_SaveBeforeClose), XpfSchedulerUtils.GetApplicationName(), MessageButton.YesNoCancel, MessageIcon.Warning)) {
					case MessageResult.Yes:
						if (HasValidationError) {
							MessageBoxService.ShowMessage(ValidationError, XpfSchedulerUtils.GetApplicationName(), MessageButton.OK, MessageIcon.Warning);
							// A validation error keeps the window open after showing the message,
							// so invalid data is never saved on close.
							cancelEventArgs.Cancel = true;
						}
						else
							SaveAppointment();
						break;
					case MessageResult.Cancel:
						cancelEventArgs.Cancel = true;
						break;
				}
			}
			// Subscriptions end only when the window really closes.
			if (!cancelEventArgs.Cancel)
				RemoveClosedWindow();
		}
		void CloseWindow() {
			ICurrentWindowService service = CurrentWindowService;
			// Without a window service nothing is closed; after Close, subscriptions end only if
			// the appointment has left the open-window list.
			if (service != null) {
				service.Close();
				if (!Scheduler.WindowsBehavior.OpenAppointmentWindows.ContainsKey(Appointment))
					RemoveClosedWindow();
			}
		}
		void RemoveClosedWindow() {
			UnSubscribePropertyChanged();
		}
		void DeleteAppointment() {
			if (!IsNewAppointment)
				Scheduler.Commands.DeleteAppointmentCommand.Execute(Appointment);
		}
		void UpdateTitle() {
			// Always passes readOnly as false, whatever IsReadOnly holds.
			Title = FormatAppointmentFormCaption(AllDay, Subject, false);
		}
		protected internal static string FormatAppointmentFormCaption(bool allDay, string subject, bool readOnly) {
			return SchedulerUtils.FormatAppointmentFormCaptionInternal(allDay, subject, readOnly, SchedulerLocalizer.GetString(SchedulerStringId.Caption_Event), SchedulerLocalizer.GetString(SchedulerStringId.Caption_Appointment), SchedulerLocalizer.GetString(SchedulerStringId.Caption_UntitledAppointment), "");
		}
		void UpdateStatus() {
			AppointmentStatusItem status = Status;
			if (status == null)
				return;
			AppointmentStatusType statusType = status.Type;
			// Only Busy and Free statuses are adjusted; any other status stays as set.
			bool busyOrFree = statusType == AppointmentStatusType.Busy || statusType == AppointmentStatusType.Free;
			if (!busyOrFree)
				return;
			// All-day appointments move from Busy to the first Free status item, and timed ones
			// move from Free to the first Busy item, e.g. unchecking All Day on a Free appointment
			// makes it Busy.
			if (AllDay && statusType == AppointmentStatusType.Busy)
				status = Scheduler.StatusItems.FirstOrDefault(s => s.Type == AppointmentStatusType.Free);
			if (!AllDay && statusType == AppointmentStatusType.Free)
				status = Scheduler.StatusItems.FirstOrDefault(s => s.Type == AppointmentStatusType.Busy);
			// If the scheduler has no status item of the needed type, the current status is kept.
			if (status == null)
				return;
			Status = status;
		}
		IList CreateReminderSpans() {
			List<string> result = new List<string>();
			TimeSpan lastValue = TimeSpan.MaxValue;
			// The none caption comes first and matches the text the ReminderSpan setter treats as
			// no reminder.
			result.Add(NoneString);
			int count = ReminderTimeSpans.ReminderTimeSpanValues.Length;
			for (int i = 0; i < count; i++) {
				TimeSpan value = ReminderTimeSpans.ReminderTimeSpanValues[i];
				if (value <= lastValue)
					result.Add(HumanReadableTimeSpanHelperWpf.ToString(value));
			}
			return result;
		}
		void EditRecurrence() {
			Scheduler.WindowsBehavior.ShowRecurrenceWindow(this);
		}
		bool CanSave() {
			// Start equal to End is allowed, so zero-length appointments can be saved.
			return TimeInterval.Start <= TimeInterval.End;
		}
		void InitializeIsTimeZoneButtonVisible() {
			DataSource dataSource = Scheduler.DataSource;
			// The time-zone button needs a data source with an appointment source and mappings,
			// and the TimeZoneId mapping must be set.
			if (dataSource == null || dataSource.AppointmentsSource == null || dataSource.AppointmentMappings == null) {
				IsTimeZoneButtonVisible = false;
				return;
			}
			IsTimeZoneButtonVisible = dataSource.AppointmentMappings.TimeZoneId != null;
		}
		bool ShouldShowRecurrenceButton() {
			// Bound appointments whose mappings do not support recurrence never show the
			// recurrence button, nor do occurrences of any kind.
			if (Scheduler.AppointmentItems.IsBound && !Scheduler.DataSource.AppointmentMappings.SupportsRecurrence)
				return false;
			if (AppointmentType == AppointmentType.Occurrence || AppointmentType == AppointmentType.ChangedOccurrence)
				return false;
			return true;
		}
		bool HasExceptions(AppointmentItem appointment) {
			IEnumerable<AppointmentItem> exceptions = Scheduler.GetExceptions(appointment);
			// A null result from GetExceptions counts as having no exceptions.
			return exceptions != null && exceptions.Count() > 0;
		}
	}
}
