/*
 * Exposes a scheduler control's user actions as bindable ICommand dependency properties, each
 * backed by a pair of private execute and can-execute methods. The static constructor registers
 * every property with a null default, and the instance constructor fills each one with a
 * DelegateCommand through SetCurrentValue. Every method reaches the control through Scheduler,
 * which casts Owner on each call, so commands only work once an owner SchedulerControl is
 * attached. Most checks delegate to AppointmentItemOperationHelper, and most actions go to
 * WindowsBehavior, MouseHandler or SchedulerClipboardController. Several actions read
 * SelectedAppointments[0] and depend on their check having required exactly one selected
 * appointment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Holds one ICommand per scheduler action as a dependency property on a freezable component
	/// whose Owner is expected to be a SchedulerControl; the default commands are built per
	/// instance, so each instance's commands call back into that instance's own methods.
	/// </summary>
	public class SchedulerCommands : SchedulerFreezableComponent {
		#region DependencyProperty

		static SchedulerCommands() {
			// Each Register call passes null as the default value and hands the created property
			// out into the matching static field, so those fields are assigned only here.
			// OverrideDefaultStyleKey lets a default style be looked up for this type.
			DependencyPropertyRegistrator<SchedulerCommands>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.ShowNewAppointmentWindowCommand, out ShowNewAppointmentWindowCommandProperty, null)
				.Register(x => x.ShowNewAllDayAppointmentWindowCommand, out ShowNewAllDayAppointmentWindowCommandProperty, null)
				.Register(x => x.ShowNewRecurringAppointmentWindowCommand, out ShowNewRecurringAppointmentWindowCommandProperty, null)
				.Register(x => x.ShowNewRecurringAllDayAppointmentWindowCommand, out ShowNewRecurringAllDayAppointmentWindowCommandProperty, null)
				.Register(x => x.GoToTodayCommand, out GoToTodayCommandProperty, null)
				.Register(x => x.GoToDateCommand, out GoToDateCommandProperty, null)
				.Register(x => x.ShowAppointmentWindowCommand, out ShowAppointmentWindowCommandProperty, null)
				.Register(x => x.ShowEditRecurrencePatternWindowCommand, out ShowEditRecurrencePatternWindowCommandProperty, null)
				.Register(x => x.RestoreOccurrenceCommand, out RestoreOccurrenceCommandProperty, null)
				.Register(x => x.ChangeStatusCommand, out ChangeStatusCommandProperty, null)
				.Register(x => x.ChangeLabelCommand, out ChangeLabelCommandProperty, null)
				.Register(x => x.DeleteAppointmentCommand, out DeleteAppointmentCommandProperty, null)
				.Register(x => x.DeleteAppointmentsCommand, out DeleteAppointmentsCommandProperty, null)
				.Register(x => x.SaveNewAppointmentCommand, out SaveNewAppointmentCommandProperty, null)
				.Register(x => x.SelectNextAppointmentCommand, out SelectNextAppointmentCommandProperty, null)
				.Register(x => x.SelectPrevAppointmentCommand, out SelectPrevAppointmentCommandProperty, null)
				.Register(x => x.CustomizeTimeRulerCommand, out CustomizeTimeRulerCommandProperty, null)
				.Register(x => x.ChangeTimeScaleCommand, out ChangeTimeScaleCommandProperty, null)
				.Register(x => x.MoveAppointmentsOnDropCommand, out MoveAppointmentsOnDropCommandProperty, null)
				.Register(x => x.CopyAppointmentsOnDropCommand, out CopyAppointmentsOnDropCommandProperty, null)
				.Register(x => x.CancelDropAppointmentsCommand, out CancelDropAppointmentsCommandProperty, null)
				.Register(x => x.ShowRemindersWindowCommand, out ShowRemindersWindowCommandProperty, null)
				.Register(x => x.ViewZoomInCommand, out ViewZoomInCommandProperty, null)
				.Register(x => x.ViewZoomOutCommand, out ViewZoomOutCommandProperty, null)
				.Register(x => x.NavigateViewBackwardCommand, out NavigateViewBackwardCommandProperty, null)
				.Register(x => x.NavigateViewForwardCommand, out NavigateViewForwardCommandProperty, null)
				.Register(x => x.SwitchViewCommand, out SwitchViewCommandProperty, null)
				.Register(x => x.ChangeGroupTypeCommand, out ChangeGroupTypeCommandProperty, null)
				.Register(x => x.ChangeSnapToCellsModeCommand, out ChangeSnapToCellsModeCommandProperty, null)
				.Register(x => x.ChangeReminderTimeBeforeStartCommand, out ChangeReminderTimeBeforeStartCommandProperty, null)
				.Register(x => x.OpenRecurrenceWindowCommand, out OpenRecurrenceWindowCommandProperty, null)
				.Register(x => x.CopyToClipboardCommand, out CopyToClipboardCommandProperty, null)
				.Register(x => x.PasteFromClipboardCommand, out PasteFromClipboardCommandProperty, null)
				.Register(x => x.CutToClipboardCommand, out CutToClipboardCommandProperty, null)
				.Register(x => x.ShowPrintPreviewCommand, out ShowPrintPreviewCommandProperty, null)
				.Register(x => x.ShowPrintPreviewDialogCommand, out ShowPrintPreviewDialogCommandProperty, null)
				.Register(x => x.ShowRibbonPrintPreviewCommand, out ShowRibbonPrintPreviewCommandProperty, null)
				.Register(x => x.ShowRibbonPrintPreviewDialogCommand, out ShowRibbonPrintPreviewDialogCommandProperty, null);
		}

		/// <summary>
		/// These fields have no initializers; the out parameters of the registration chain in the
		/// static constructor are what assign them, so any new command needs both a field and a
		/// Register call.
		/// </summary>
		public static readonly DependencyProperty ShowNewAppointmentWindowCommandProperty;
		public static readonly DependencyProperty ShowNewAllDayAppointmentWindowCommandProperty;
		public static readonly DependencyProperty ShowNewRecurringAppointmentWindowCommandProperty;
		public static readonly DependencyProperty ShowNewRecurringAllDayAppointmentWindowCommandProperty;
		public static readonly DependencyProperty GoToTodayCommandProperty;
		public static readonly DependencyProperty GoToDateCommandProperty;
		public static readonly DependencyProperty ShowAppointmentWindowCommandProperty;
		public static readonly DependencyProperty ShowEditRecurrencePatternWindowCommandProperty;
		public static readonly DependencyProperty RestoreOccurrenceCommandProperty;
		public static readonly DependencyProperty ChangeStatusCommandProperty;
		public static readonly DependencyProperty ChangeLabelCommandProperty;
		public static readonly DependencyProperty DeleteAppointmentCommandProperty;
		public static readonly DependencyProperty DeleteAppointmentsCommandProperty;
		public static readonly DependencyProperty SaveNewAppointmentCommandProperty;
		public static readonly DependencyProperty SelectNextAppointmentCommandProperty;
		public static readonly DependencyProperty SelectPrevAppointmentCommandProperty;
		public static readonly DependencyProperty CustomizeTimeRulerCommandProperty;
		public static readonly DependencyProperty ChangeTimeScaleCommandProperty;
		public static readonly DependencyProperty MoveAppointmentsOnDropCommandProperty;
		public static readonly DependencyProperty CopyAppointmentsOnDropCommandProperty;
		public static readonly DependencyProperty CancelDropAppointmentsCommandProperty;
		public static readonly DependencyProperty ShowRemindersWindowCommandProperty;
		public static readonly DependencyProperty ViewZoomInCommandProperty;
		public static readonly DependencyProperty ViewZoomOutCommandProperty;
		public static readonly DependencyProperty NavigateViewBackwardCommandProperty;
		public static readonly DependencyProperty NavigateViewForwardCommandProperty;
		public static readonly DependencyProperty SwitchViewCommandProperty;
		public static readonly DependencyProperty ChangeGroupTypeCommandProperty;
		public static readonly DependencyProperty ChangeSnapToCellsModeCommandProperty;
		public static readonly DependencyProperty ChangeReminderTimeBeforeStartCommandProperty;
		public static readonly DependencyProperty OpenRecurrenceWindowCommandProperty;
		public static readonly DependencyProperty CopyToClipboardCommandProperty;
		public static readonly DependencyProperty PasteFromClipboardCommandProperty;
		public static readonly DependencyProperty CutToClipboardCommandProperty;
		public static readonly DependencyProperty ShowPrintPreviewCommandProperty;
		public static readonly DependencyProperty ShowPrintPreviewDialogCommandProperty;
		public static readonly DependencyProperty ShowRibbonPrintPreviewCommandProperty;
		public static readonly DependencyProperty ShowRibbonPrintPreviewDialogCommandProperty;
		/// <summary>
		/// Each property wrapper only forwards to GetValue and SetValue; WPF bindings and XAML set
		/// the dependency property directly and skip the wrapper, so any logic added inside a
		/// getter or setter would not run for them.
		/// </summary>
		[Description("Gets or sets a command used to invoke the Appointment Window for the new appointment.")]
		public ICommand ShowNewAppointmentWindowCommand {
			get { return (ICommand)GetValue(ShowNewAppointmentWindowCommandProperty); }
			set { SetValue(ShowNewAppointmentWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Appointment Window for the new all-day appointment.")]
		public ICommand ShowNewAllDayAppointmentWindowCommand {
			get { return (ICommand)GetValue(ShowNewAllDayAppointmentWindowCommandProperty); }
			set { SetValue(ShowNewAllDayAppointmentWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Appointment Window and Recurrence Window for the new recurring appointment.")]
		public ICommand ShowNewRecurringAppointmentWindowCommand {
			get { return (ICommand)GetValue(ShowNewRecurringAppointmentWindowCommandProperty); }
			set { SetValue(ShowNewRecurringAppointmentWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Appointment Window and Recurrence Window for the new all-day recurring appointment.")]
		public ICommand ShowNewRecurringAllDayAppointmentWindowCommand {
			get { return (ICommand)GetValue(ShowNewRecurringAllDayAppointmentWindowCommandProperty); }
			set { SetValue(ShowNewRecurringAllDayAppointmentWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to set the SchedulerControl.Start property to the  current date.")]
		public ICommand GoToTodayCommand {
			get { return (ICommand)GetValue(GoToTodayCommandProperty); }
			set { SetValue(GoToTodayCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Go to Date Window.")]
		public ICommand GoToDateCommand {
			get { return (ICommand)GetValue(GoToDateCommandProperty); }
			set { SetValue(GoToDateCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Appointment Window for the selected appointment.")]
		public ICommand ShowAppointmentWindowCommand {
			get { return (ICommand)GetValue(ShowAppointmentWindowCommandProperty); }
			set { SetValue(ShowAppointmentWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Appointment Window for the recurrence pattern of the selected appointment.")]
		public ICommand ShowEditRecurrencePatternWindowCommand {
			get { return (ICommand)GetValue(ShowEditRecurrencePatternWindowCommandProperty); }
			set { SetValue(ShowEditRecurrencePatternWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to call the selected appointment's RestoreOccurrence method.")]
		public ICommand RestoreOccurrenceCommand {
			get { return (ICommand)GetValue(RestoreOccurrenceCommandProperty); }
			set { SetValue(RestoreOccurrenceCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the AppointmentItem.StatusId value.")]
		public ICommand ChangeStatusCommand {
			get { return (ICommand)GetValue(ChangeStatusCommandProperty); }
			set { SetValue(ChangeStatusCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the AppointmentItem.LabelId value.")]
		public ICommand ChangeLabelCommand {
			get { return (ICommand)GetValue(ChangeLabelCommandProperty); }
			set { SetValue(ChangeLabelCommandProperty, value); }
		}
		[Description("Gets or sets a command used to delete the selected appointment.")]
		public ICommand DeleteAppointmentCommand {
			get { return (ICommand)GetValue(DeleteAppointmentCommandProperty); }
			set { SetValue(DeleteAppointmentCommandProperty, value); }
		}
		[Description("Gets or sets a command used to delete selected appointments.")]
		public ICommand DeleteAppointmentsCommand {
			get { return (ICommand)GetValue(DeleteAppointmentsCommandProperty); }
			set { SetValue(DeleteAppointmentsCommandProperty, value); }
		}
		[Description("Gets or sets a command used to add the specified appointment to the scheduler's appointment collection.")]
		public ICommand SaveNewAppointmentCommand {
			get { return (ICommand)GetValue(SaveNewAppointmentCommandProperty); }
			set { SetValue(SaveNewAppointmentCommandProperty, value); }
		}
		[Description("Gets or sets a command used to move selection to the next appointment.")]
		public ICommand SelectNextAppointmentCommand {
			get { return (ICommand)GetValue(SelectNextAppointmentCommandProperty); }
			set { SetValue(SelectNextAppointmentCommandProperty, value); }
		}
		[Description("Gets or sets a command used to move selection to the previous appointment.")]
		public ICommand SelectPrevAppointmentCommand {
			get { return (ICommand)GetValue(SelectPrevAppointmentCommandProperty); }
			set { SetValue(SelectPrevAppointmentCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the TimeRuler Window when the mouse hovers over the time ruler.")]
		public ICommand CustomizeTimeRulerCommand {
			get { return (ICommand)GetValue(CustomizeTimeRulerCommandProperty); }
			set { SetValue(CustomizeTimeRulerCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the view's DayViewBase.TimeScale value.")]
		public ICommand ChangeTimeScaleCommand {
			get { return (ICommand)GetValue(ChangeTimeScaleCommandProperty); }
			set { SetValue(ChangeTimeScaleCommandProperty, value); }
		}
		[Description("Gets or sets a command used to move a dragged appointment to the drop target.")]
		public ICommand MoveAppointmentsOnDropCommand {
			get { return (ICommand)GetValue(MoveAppointmentsOnDropCommandProperty); }
			set { SetValue(MoveAppointmentsOnDropCommandProperty, value); }
		}
		[Description("Gets or sets a command used to copy a dragged appointment to the drop target.")]
		public ICommand CopyAppointmentsOnDropCommand {
			get { return (ICommand)GetValue(CopyAppointmentsOnDropCommandProperty); }
			set { SetValue(CopyAppointmentsOnDropCommandProperty, value); }
		}
		[Description("Gets or sets a command used to cancel a drag-and-drop operation.")]
		public ICommand CancelDropAppointmentsCommand {
			get { return (ICommand)GetValue(CancelDropAppointmentsCommandProperty); }
			set { SetValue(CancelDropAppointmentsCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Reminders Window.")]
		public ICommand ShowRemindersWindowCommand {
			get { return (ICommand)GetValue(ShowRemindersWindowCommandProperty); }
			set { SetValue(ShowRemindersWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command that decreases the time interval displayed in the scheduler so that it can be examined closely.")]
		public ICommand ViewZoomInCommand {
			get { return (ICommand)GetValue(ViewZoomInCommandProperty); }
			set { SetValue(ViewZoomInCommandProperty, value); }
		}
		[Description("Gets or sets a command that increases the time interval displayed in the scheduler for a less detailed view.")]
		public ICommand ViewZoomOutCommand {
			get { return (ICommand)GetValue(ViewZoomOutCommandProperty); }
			set { SetValue(ViewZoomOutCommandProperty, value); }
		}
		[Description("Gets or sets a command that executes the active view's NavigateBackward method.")]
		public ICommand NavigateViewBackwardCommand {
			get { return (ICommand)GetValue(NavigateViewBackwardCommandProperty); }
			set { SetValue(NavigateViewBackwardCommandProperty, value); }
		}
		[Description("Gets or sets a command that executes the active view's NavigateForward method.")]
		public ICommand NavigateViewForwardCommand {
			get { return (ICommand)GetValue(NavigateViewForwardCommandProperty); }
			set { SetValue(NavigateViewForwardCommandProperty, value); }
		}
		[Description("Gets or sets a command used to switch the active view to the first view in a collection which has the specified type.")]
		public ICommand SwitchViewCommand {
			get { return (ICommand)GetValue(SwitchViewCommandProperty); }
			set { SetValue(SwitchViewCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the SchedulerControl.GroupType value.")]
		public ICommand ChangeGroupTypeCommand {
			get { return (ICommand)GetValue(ChangeGroupTypeCommandProperty); }
			set { SetValue(ChangeGroupTypeCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the current view's SnapToCells mode.")]
		public ICommand ChangeSnapToCellsModeCommand {
			get { return (ICommand)GetValue(ChangeSnapToCellsModeCommandProperty); }
			set { SetValue(ChangeSnapToCellsModeCommandProperty, value); }
		}
		[Description("Gets or sets a command used to change the ReminderItem.TimeBeforeStart value of the reminder associated with the current appointment.")]
		public ICommand ChangeReminderTimeBeforeStartCommand {
			get { return (ICommand)GetValue(ChangeReminderTimeBeforeStartCommandProperty); }
			set { SetValue(ChangeReminderTimeBeforeStartCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Recurrence Window for the selected appointment.")]
		public ICommand OpenRecurrenceWindowCommand {
			get { return (ICommand)GetValue(OpenRecurrenceWindowCommandProperty); }
			set { SetValue(OpenRecurrenceWindowCommandProperty, value); }
		}
		[Description("Gets or sets a command used to copy selected appointments to the clipboard.")]
		public ICommand CopyToClipboardCommand {
			get { return (ICommand)GetValue(CopyToClipboardCommandProperty); }
			set { SetValue(CopyToClipboardCommandProperty, value); }
		}
		[Description("Gets or sets a command used to paste appointments from the clipboard.")]
		public ICommand PasteFromClipboardCommand {
			get { return (ICommand)GetValue(PasteFromClipboardCommandProperty); }
			set { SetValue(PasteFromClipboardCommandProperty, value); }
		}
		[Description("Gets or sets a command used to cut selected appointments to the clipboard.")]
		public ICommand CutToClipboardCommand {
			get { return (ICommand)GetValue(CutToClipboardCommandProperty); }
			set { SetValue(CutToClipboardCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Print Preview window.")]
		public ICommand ShowPrintPreviewCommand {
			get { return (ICommand)GetValue(ShowPrintPreviewCommandProperty); }
			set { SetValue(ShowPrintPreviewCommandProperty, value); }
		}
		[Description("Gets or sets a command used to invoke the Print Preview dialog.")]
		public ICommand ShowPrintPreviewDialogCommand {
			get { return (ICommand)GetValue(ShowPrintPreviewDialogCommandProperty); }
			set { SetValue(ShowPrintPreviewDialogCommandProperty, value); }
		}
		/// <summary>
		/// Same forwarding wrapper as the other commands; it has no description text of its own.
		/// </summary>
		[Description("")]
		public ICommand ShowRibbonPrintPreviewCommand {
			get { return (ICommand)GetValue(ShowRibbonPrintPreviewCommandProperty); }
			set { SetValue(ShowRibbonPrintPreviewCommandProperty, value); }
		}
		[Description("")]
		public ICommand ShowRibbonPrintPreviewDialogCommand {
			get { return (ICommand)GetValue(ShowRibbonPrintPreviewDialogCommandProperty); }
			set { SetValue(ShowRibbonPrintPreviewDialogCommandProperty, value); }
		}
		#endregion

		/// <summary>
		/// SetCurrentValue gives each property a working DelegateCommand without making it a local
		/// value, so a later binding, style or SetValue can still replace any single command while
		/// the others keep their defaults.
		/// </summary>
		public SchedulerCommands() {
			SetCurrentValue(GoToTodayCommandProperty, new DelegateCommand(GoToToday, CanGoToToday));
			SetCurrentValue(GoToDateCommandProperty, new DelegateCommand(GoToDate, CanGoToDate));
			SetCurrentValue(ShowNewAppointmentWindowCommandProperty, new DelegateCommand(ShowNewAppointmentWindow, CanShowNewAppointmentWindow));
			SetCurrentValue(ShowNewAllDayAppointmentWindowCommandProperty, new DelegateCommand(ShowNewAllDayAppointmentWindow, CanShowNewAllDayAppointmentWindow));
			SetCurrentValue(ShowNewRecurringAppointmentWindowCommandProperty, new DelegateCommand(ShowNewRecurringAppointmentWindow, CanShowNewRecurringAppointmentWindow));
			SetCurrentValue(ShowNewRecurringAllDayAppointmentWindowCommandProperty, new DelegateCommand(ShowNewRecurringAllDayAppointmentWindow, CanShowNewRecurringAllDayAppointmentWindow));
			SetCurrentValue(ShowAppointmentWindowCommandProperty, new DelegateCommand(ShowAppointmentWindow, CanShowAppointmentWindow));
			SetCurrentValue(ShowEditRecurrencePatternWindowCommandProperty, new DelegateCommand(ShowEditRecurrencePatternWindow, CanShowEditRecurrencePatternWindow));
			SetCurrentValue(RestoreOccurrenceCommandProperty, new DelegateCommand(RestoreOccurrence, CanRestoreOccurrence));
			// Status and label commands are typed on object, so any id value from the command
			// parameter is passed through unchanged to the appointments.
			SetCurrentValue(ChangeStatusCommandProperty, new DelegateCommand<object>(ChangeStatus, CanChangeStatus));
			SetCurrentValue(ChangeLabelCommandProperty, new DelegateCommand<object>(ChangeLabel, CanChangeLabel));
			// This command takes its target appointment from the command parameter, unlike
			// DeleteAppointments, which works on the current selection.
			SetCurrentValue(DeleteAppointmentCommandProperty, new DelegateCommand<AppointmentItem>(DeleteAppointment, CanDeleteAppointment));
			SetCurrentValue(DeleteAppointmentsCommandProperty, new DelegateCommand(DeleteAppointments, CanDeleteAppointments));
			// These three commands get no can-execute method, so their enabled state does not
			// depend on any scheduler state checked here.
			SetCurrentValue(SaveNewAppointmentCommandProperty, new DelegateCommand<AppointmentItem>(SaveNewAppointment));
			SetCurrentValue(SelectNextAppointmentCommandProperty, new DelegateCommand<AppointmentItem>(SelectNextAppointment));
			SetCurrentValue(SelectPrevAppointmentCommandProperty, new DelegateCommand<AppointmentItem>(SelectPrevAppointment));
			SetCurrentValue(CustomizeTimeRulerCommandProperty, new DelegateCommand(CustomizeTimeRuler, CanCustomizeTimeRuler));
			SetCurrentValue(ChangeTimeScaleCommandProperty, new DelegateCommand<TimeSpan>(ChangeTimeScale, CanChangeTimeScale));
			SetCurrentValue(MoveAppointmentsOnDropCommandProperty, new DelegateCommand(MoveAppointmentsOnDrop, CanMoveAppointmentsOnDrop));
			SetCurrentValue(CopyAppointmentsOnDropCommandProperty, new DelegateCommand(CopyAppointmentsOnDrop, CanCopyAppointmentsOnDrop));
			SetCurrentValue(CancelDropAppointmentsCommandProperty, new DelegateCommand(CancelDropAppointments, CanCancelDropAppointments));
			SetCurrentValue(ShowRemindersWindowCommandProperty, new DelegateCommand(ShowRemindersWindow, CanShowRemindersWindow));
			SetCurrentValue(ViewZoomInCommandProperty, new DelegateCommand(ViewZoomIn, CanViewZoomIn));
			SetCurrentValue(ViewZoomOutCommandProperty, new DelegateCommand(ViewZoomOut, CanViewZoomOut));
			SetCurrentValue(NavigateViewBackwardCommandProperty, new DelegateCommand(NavigateViewBackward, CanNavigateViewBackward));
			SetCurrentValue(NavigateViewForwardCommandProperty, new DelegateCommand(NavigateViewForward, CanNavigateViewForward));
			SetCurrentValue(SwitchViewCommandProperty, new DelegateCommand<Type>(SwitchView, CanSwitchView));
			SetCurrentValue(ChangeGroupTypeCommandProperty, new DelegateCommand<SchedulerGroupType>(ChangeGroupType, CanChangeGroupType));
			SetCurrentValue(ChangeSnapToCellsModeCommandProperty, new DelegateCommand<SnapToCellsMode>(ChangeSnapToCellsMode, CanChangeSnapToCellsMode));
			SetCurrentValue(ChangeReminderTimeBeforeStartCommandProperty, new DelegateCommand<TimeSpan>(ChangeReminderTimeBeforeStart, CanChangeReminderTimeBeforeStart));
			SetCurrentValue(OpenRecurrenceWindowCommandProperty, new DelegateCommand(OpenRecurrenceWindow, CanOpenRecurrenceWindow));
			SetCurrentValue(CopyToClipboardCommandProperty, new DelegateCommand(CopyToClipboard, CanCopyToClipboard));
			// Unlike every other command here, this one passes a third argument, false, to the
			// DelegateCommand constructor; keep it when rebuilding the command, since it changes
			// how this command is constructed.
			SetCurrentValue(PasteFromClipboardCommandProperty, new DelegateCommand(PasteFromClipboard, CanPasteFromClipboard, false));
			SetCurrentValue(CutToClipboardCommandProperty, new DelegateCommand(CutToClipboard, CanCutToClipboard));
			// The four print-preview commands differ only in the last two booleans passed to
			// ShowPrintPreview: false/false, true/false, false/true and true/true in this order;
			// the second argument is null in all four. Each lambda reads Scheduler when executed,
			// not when built, and none has a can-execute method.
			SetCurrentValue(ShowPrintPreviewCommandProperty, new DelegateCommand<ReportTemplate>(x => Scheduler.ShowPrintPreview(x, null, false, false)));
			SetCurrentValue(ShowPrintPreviewDialogCommandProperty, new DelegateCommand<ReportTemplate>(x => Scheduler.ShowPrintPreview(x, null, true, false)));
			SetCurrentValue(ShowRibbonPrintPreviewCommandProperty, new DelegateCommand<ReportTemplate>(x => Scheduler.ShowPrintPreview(x, null, false, true)));
			SetCurrentValue(ShowRibbonPrintPreviewDialogCommandProperty, new DelegateCommand<ReportTemplate>(x => Scheduler.ShowPrintPreview(x, null, true, true)));
		}

		/// <summary>
		/// Direct cast on every access: a non-null Owner that is not a SchedulerControl throws
		/// InvalidCastException, and the value always reflects the current Owner because nothing is
		/// cached.
		/// </summary>
		SchedulerControl Scheduler { get { return (SchedulerControl)Owner; } }

		/// <summary>
		/// The four new-appointment pairs differ only in the two flags passed identically to
		/// ShowNewAppointmentWindow and CanCreateAppointment: the first is true for the all-day
		/// variants, the second for the recurring ones, so the recurring all-day pair passes true
		/// and true. Each action and its check must keep the same pair of flags.
		/// </summary>
		void ShowNewAppointmentWindow() {
			Scheduler.WindowsBehavior.ShowNewAppointmentWindow(false, false);
		}
		bool CanShowNewAppointmentWindow() {
			return AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, false, false);
		}
		void ShowNewAllDayAppointmentWindow() {
			Scheduler.WindowsBehavior.ShowNewAppointmentWindow(true, false);
		}
		bool CanShowNewAllDayAppointmentWindow() {
			return AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, true, false);
		}
		void ShowNewRecurringAppointmentWindow() {
			Scheduler.WindowsBehavior.ShowNewAppointmentWindow(false, true);
		}
		bool CanShowNewRecurringAppointmentWindow() {
			return AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, false, true);
		}
		void ShowNewRecurringAllDayAppointmentWindow() {
			Scheduler.WindowsBehavior.ShowNewAppointmentWindow(true, true);
		}
		bool CanShowNewRecurringAllDayAppointmentWindow() {
			return AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, true, true);
		}
		/// <summary>
		/// Converts the local clock time into the scheduler's ActualTimeZone before navigating, so
		/// "today" is judged in the scheduler's zone. For example, at 23:30 local time with a
		/// scheduler zone two hours ahead, the converted time is 01:30 on the next day, and that
		/// next day is the one passed to GoToDate.
		/// </summary>
		void GoToToday() {
			Scheduler.GoToDate(DevExpress.XtraScheduler.Native.TimeZoneEngineBase.ConvertTime(DateTime.Now, DevExpress.XtraScheduler.Native.TimeZoneEngine.Local, Scheduler.ActualTimeZone));
		}
		/// <summary>
		/// Only an active view is required; no appointment or selection state matters here.
		/// </summary>
		bool CanGoToToday() {
			return Scheduler.ActiveView != null;
		}
		/// <summary>
		/// Picks the date shown first in the go-to-date window by view type: list views use
		/// Scheduler.Start, agenda views use the start of their visible interval, and all other
		/// views use the interval of the layout element under the mouse. In each case only the Date
		/// part is passed.
		/// </summary>
		void GoToDate() {
			if(Scheduler == null || Scheduler.ActiveView == null)
				return;
			// A null ActiveViewType ends the command silently even though an active view exists.
			ViewType? viewType = Scheduler.ActiveViewType;
			if(!viewType.HasValue)
				return;
			if(viewType.Value == ViewType.ListView) {
				Scheduler.WindowsBehavior.ShowGotoDateWindow(Scheduler.Start.Date);
				return;
			}
			if(viewType.Value == ViewType.AgendaView) {
				// The cast relies on ActiveViewType reporting AgendaView only when ActiveView
				// really is an AgendaView; otherwise it throws InvalidCastException.
				Scheduler.WindowsBehavior.ShowGotoDateWindow(((AgendaView)Scheduler.ActiveView).VisibleInterval.Start.Date);
				return;
			}
			// For views other than list and agenda, the start date comes from the last layout hit
			// under the mouse; with no hit info the command does nothing, even though CanGoToDate
			// returned true.
			var hitInfo = Scheduler.MouseHandler.CurrentLayoutHitInfo;
			if(hitInfo != null)
				Scheduler.WindowsBehavior.ShowGotoDateWindow(hitInfo.ViewModel.Interval.Start.Date);
		}
		bool CanGoToDate() {
			return Scheduler.ActiveView != null;
		}
		/// <summary>
		/// Index 0 is only valid because CanShowAppointmentWindow enables this command for exactly
		/// one selected appointment.
		/// </summary>
		void ShowAppointmentWindow() {
			Scheduler.WindowsBehavior.ShowAppointmentWindow(Scheduler.SelectedAppointments[0], false);
		}
		/// <summary>
		/// Disabled for an empty selection and for several selected appointments alike; with two
		/// selected, the count check returns false before any edit rule is evaluated.
		/// </summary>
		bool CanShowAppointmentWindow() {
			var selection = Scheduler.SelectedAppointments;
			if(selection.Count != 1)
				return false;
			return AppointmentItemOperationHelper.CanEditAppointment(Scheduler, selection[0]);
		}
		/// <summary>
		/// Opens the window for the pattern returned by GetPattern for the selected appointment
		/// rather than for the selected appointment itself, so edits apply to that pattern.
		/// </summary>
		void ShowEditRecurrencePatternWindow() {
			Scheduler.WindowsBehavior.ShowAppointmentWindow(Scheduler.GetPattern(Scheduler.SelectedAppointments[0]), false);
		}
		/// <summary>
		/// Same single-selection and edit checks as CanShowAppointmentWindow, plus a
		/// recurrence-support check on the scheduler.
		/// </summary>
		bool CanShowEditRecurrencePatternWindow() {
			var selection = Scheduler.SelectedAppointments;
			if(selection.Count != 1 || !AppointmentItemOperationHelper.IsRecurrenceSupported(Scheduler))
				return false;
			return AppointmentItemOperationHelper.CanEditAppointment(Scheduler, selection[0]);
		}
		/// <summary>
		/// Relies on CanRestoreOccurrence having verified a single selected changed or deleted
		/// occurrence with a pattern available.
		/// </summary>
		void RestoreOccurrence() {
			Scheduler.RestoreAppointment(Scheduler.SelectedAppointments[0]);
		}
		/// <summary>
		/// Checks run from cheapest to most costly: selection count and recurrence support, then
		/// the appointment's type and edit rights, then the pattern lookup, and finally a conflict
		/// check.
		/// </summary>
		bool CanRestoreOccurrence() {
			var selection = Scheduler.SelectedAppointments;
			if(selection.Count != 1 || !AppointmentItemOperationHelper.IsRecurrenceSupported(Scheduler))
				return false;
			var appointment = Scheduler.SelectedAppointments[0];
			// Because && binds tighter than ||, this reads as (neither ChangedOccurrence nor
			// DeletedOccurrence) or not editable; a Normal appointment therefore returns false
			// here before edit rights matter.
			if(appointment.Type != AppointmentType.ChangedOccurrence && appointment.Type != AppointmentType.DeletedOccurrence || !AppointmentItemOperationHelper.CanEditAppointment(Scheduler, appointment))
				return false;
			var pattern = Scheduler.GetPattern(appointment);
			if(pattern == null)
				return false;
			// Conflicts are tested against the occurrence or exception found in the pattern at the
			// selected appointment's RecurrenceIndex, rather than against the selected appointment
			// alone.
			return AppointmentItemOperationHelper.AreConflictsResolved(Scheduler, appointment, Scheduler.GetOccurrenceOrException(pattern, appointment.RecurrenceIndex));
		}
		/// <summary>
		/// Applies the same status id to every selected appointment in one EditAppointments call.
		/// </summary>
		void ChangeStatus(object statusId) {
			Scheduler.EditAppointments(Scheduler.SelectedAppointments, x => x.StatusId = statusId);
		}
		/// <summary>
		/// The status id parameter is not used; the command is enabled purely on whether the whole
		/// selection can be edited.
		/// </summary>
		bool CanChangeStatus(object statusId) {
			return AppointmentItemOperationHelper.CanEditAppointments(Scheduler, Scheduler.SelectedAppointments);
		}
		void ChangeLabel(object labelId) {
			Scheduler.EditAppointments(Scheduler.SelectedAppointments, x => x.LabelId = labelId);
		}
		/// <summary>
		/// As with status, the label id does not affect the enabled state.
		/// </summary>
		bool CanChangeLabel(object labelId) {
			return AppointmentItemOperationHelper.CanEditAppointments(Scheduler, Scheduler.SelectedAppointments);
		}
		/// <summary>
		/// The second argument to RemoveAppointment is true here, as it is for RemoveAppointments
		/// in DeleteAppointments.
		/// </summary>
		void DeleteAppointment(AppointmentItem appointmentItem) {
			Scheduler.RemoveAppointment(appointmentItem, true);
		}
		bool CanDeleteAppointment(AppointmentItem appointmentItem) {
			return AppointmentItemOperationHelper.CanDeleteAppointment(Scheduler, appointmentItem);
		}
		void DeleteAppointments() {
			Scheduler.RemoveAppointments(Scheduler.SelectedAppointments, true);
		}
		/// <summary>
		/// Enabled state depends on the whole current selection, evaluated by the helper.
		/// </summary>
		bool CanDeleteAppointments() {
			return AppointmentItemOperationHelper.CanDeleteAppointments(Scheduler, Scheduler.SelectedAppointments);
		}
		/// <summary>
		/// Uses CurrentHitInfo, not the CurrentLayoutHitInfo used by GoToDate; it acts only when
		/// the mouse is over a time ruler whose view model is a TimeRulerCellViewModel. Since
		/// CanCustomizeTimeRuler always returns true, invoking it elsewhere silently does nothing.
		/// </summary>
		void CustomizeTimeRuler() {
			var hitinfo = Scheduler.MouseHandler.CurrentHitInfo;
			if(hitinfo != null && hitinfo.HitTestType == SchedulerHitTestType.Ruler) {
				var viewModel = hitinfo.ViewModel as TimeRulerCellViewModel;
				if(viewModel != null)
					Scheduler.WindowsBehavior.ShowCustomizeTimeRulerWindow(viewModel.TimeRuler);
			}
		}
		bool CanCustomizeTimeRuler() {
			return true;
		}
		/// <summary>
		/// Only day-based views have a TimeScale; for any other active view, or none, the command
		/// is enabled but does nothing.
		/// </summary>
		void ChangeTimeScale(TimeSpan timeScale) {
			DayViewBase activeView = Scheduler.ActiveView as DayViewBase;
			if(activeView != null)
				activeView.TimeScale = timeScale;
		}
		bool CanChangeTimeScale(TimeSpan timeScale) {
			return true;
		}
		/// <summary>
		/// The three drop commands complete a pending drag in MouseHandler with Move, Copy or None
		/// as the effect; their checks read flags from MouseHandler, so their enabled state follows
		/// the drag in progress.
		/// </summary>
		void MoveAppointmentsOnDrop() {
			Scheduler.MouseHandler.FinishDropFromCommand(System.Windows.DragDropEffects.Move);
		}
		void CopyAppointmentsOnDrop() {
			Scheduler.MouseHandler.FinishDropFromCommand(System.Windows.DragDropEffects.Copy);
		}
		void CancelDropAppointments() {
			Scheduler.MouseHandler.FinishDropFromCommand(System.Windows.DragDropEffects.None);
		}
		void ShowRemindersWindow() {
			Scheduler.WindowsBehavior.ShowRemindersWindow();
		}
		/// <summary>
		/// Enabled only while at least one reminder has triggered; with zero triggered reminders
		/// the window cannot be opened through this command.
		/// </summary>
		bool CanShowRemindersWindow() {
			return Scheduler.TriggeredReminders.Count > 0;
		}
		bool CanMoveAppointmentsOnDrop() {
			return Scheduler.MouseHandler.CanMoveAppointmentsOnDrop;
		}
		bool CanCopyAppointmentsOnDrop() {
			return Scheduler.MouseHandler.CanCopyAppointmentsOnDrop;
		}
		bool CanCancelDropAppointments() {
			return Scheduler.MouseHandler.CanCancelDropAppointments;
		}
		/// <summary>
		/// The null-conditional call keeps execution harmless if it is invoked without checking
		/// CanNavigateViewBackward first.
		/// </summary>
		void NavigateViewBackward() {
			Scheduler.ActiveView?.NavigateBackward();
		}
		bool CanNavigateViewBackward() {
			return Scheduler.ActiveView != null;
		}
		void ViewZoomIn() {
			Scheduler.ActiveView?.ZoomIn();
		}
		bool CanViewZoomIn() {
			// With no active view the ?? operator yields false; otherwise the view itself decides
			// whether another zoom step exists.
			return Scheduler.ActiveView?.CanZoomIn() ?? false;
		}
		void ViewZoomOut() {
			Scheduler.ActiveView?.ZoomOut();
		}
		bool CanViewZoomOut() {
			return Scheduler.ActiveView?.CanZoomOut() ?? false;
		}
		void NavigateViewForward() {
			Scheduler.ActiveView?.NavigateForward();
		}
		bool CanNavigateViewForward() {
			return Scheduler.ActiveView != null;
		}
		/// <summary>
		/// Matches on the exact runtime type, so a subclass instance does not match a request for
		/// its base type. If several views share the type, the first in Views wins, and its index
		/// becomes ActiveViewIndex; an unmatched type leaves the active view unchanged.
		/// </summary>
		void SwitchView(Type type) {
			var foundView = Scheduler.Views.FirstOrDefault(vd => vd.GetType() == type);
			if(foundView == null)
				return;
			Scheduler.ActiveViewIndex = Scheduler.Views.IndexOf(foundView);
		}
		/// <summary>
		/// Uses the same exact-type search as SwitchView, so the command is enabled exactly when
		/// SwitchView would find a view; a null type matches nothing and disables it.
		/// </summary>
		bool CanSwitchView(Type type) {
			var foundView = Scheduler.Views.FirstOrDefault(vd => vd.GetType() == type);
			return foundView != null;
		}
		/// <summary>
		/// Always enabled; the value is written straight to the scheduler's GroupType.
		/// </summary>
		void ChangeGroupType(SchedulerGroupType groupType) {
			Scheduler.GroupType = groupType;
		}
		bool CanChangeGroupType(SchedulerGroupType groupType) {
			return true;
		}
		/// <summary>
		/// The day-based and timeline accessors are tested independently, so the mode is written to
		/// each one of them that the active view exposes.
		/// </summary>
		void ChangeSnapToCellsMode(SnapToCellsMode snapMode) {
			if(Scheduler.ActiveView == null)
				return;
			if(Scheduler.ActiveView.DayViewBase != null)
				Scheduler.ActiveView.DayViewBase.SnapToCellsMode = snapMode;
			if(Scheduler.ActiveView.TimelineView != null)
				Scheduler.ActiveView.TimelineView.SnapToCellsMode = snapMode;
		}
		/// <summary>
		/// The mode parameter does not affect the result; only whether the active view exposes a
		/// day-based or timeline part matters.
		/// </summary>
		bool CanChangeSnapToCellsMode(SnapToCellsMode spanMode) {
			var activeView = Scheduler.ActiveView;
			return activeView != null && (activeView.DayViewBase != null || activeView.TimelineView != null);
		}
		/// <summary>
		/// TimeSpan.MinValue marks "no reminder": it clears all of the appointment's reminders. Any
		/// other span creates a ReminderItem if the appointment has none and then sets its
		/// TimeBeforeStart; for example, fifteen minutes on an appointment without a reminder adds
		/// one set to fifteen minutes. Existing reminders are updated, not replaced.
		/// </summary>
		void ChangeReminderTimeBeforeStart(TimeSpan span) {
			var appointment = Scheduler.SelectedAppointments[0];
			// The choice is computed once, outside the edit lambda, from the command parameter.
			bool hasReminder = span != TimeSpan.MinValue;
			Scheduler.EditAppointments(new[] { appointment }, x => {
				if(hasReminder) {
					if(!x.HasReminder) {
						x.Reminder = new ReminderItem();
					}
					x.Reminder.TimeBeforeStart = span;
				}
				else
					x.Reminders.Clear();
			});
		}
		/// <summary>
		/// Requires exactly one selected appointment, which makes the index 0 access in
		/// ChangeReminderTimeBeforeStart valid, and reminders enabled on the scheduler; edit rights
		/// are not checked here.
		/// </summary>
		bool CanChangeReminderTimeBeforeStart(TimeSpan span) {
			return Scheduler.SelectedAppointments.Count == 1 && Scheduler.AllowReminders;
		}
		/// <summary>
		/// Opens the recurrence window on the appointment's pattern when GetPattern finds one, and
		/// on the selected appointment itself when it returns null.
		/// </summary>
		void OpenRecurrenceWindow() {
			var appointment = Scheduler.SelectedAppointments[0];
			Scheduler.WindowsBehavior.ShowRecurrenceWindow(null, Scheduler.GetPattern(appointment) ?? appointment);
		}
		/// <summary>
		/// Recurrence support is only ruled out when both a data source and its appointment
		/// mappings exist and the mappings report no recurrence support; without either, the check
		/// is skipped.
		/// </summary>
		bool CanOpenRecurrenceWindow() {
			if(Scheduler.DataSource != null && Scheduler.DataSource.AppointmentMappings != null && !Scheduler.DataSource.AppointmentMappings.SupportsRecurrence)
				return false;
			return Scheduler.SelectedAppointments.Count == 1 && AppointmentItemOperationHelper.CanEditAppointment(Scheduler, Scheduler.SelectedAppointments[0]);
		}
		/// <summary>
		/// Builds the candidate list from every appointment view model in the active view, keeps
		/// each appointment item once, and orders by Start, then by longer Duration first. For
		/// example, A at 9:00 lasting two hours, B at 9:00 lasting thirty minutes and C at 10:00
		/// sort as A, B, C. The supplied function picks a neighbor in that order.
		/// </summary>
		void SelectPrevNextAppointment(Func<IList<AppointmentItem>, AppointmentItem> getNearestAppointment) {
			var activeView = Scheduler.ActiveView;
			// Without an active view or its visual data there is nothing to step through, so
			// selection is left as it is.
			if(activeView == null || activeView.VisualData == null)
				return;
			IEnumerable<AppointmentViewModel> allAppointments = activeView.VisualData.AllAppointments;
			IList<AppointmentItem> sortedAppointments = allAppointments.Select(appointmentViewModel => appointmentViewModel.Appointment).Distinct().OrderBy(appointmentItem => appointmentItem.Start).ThenByDescending(appointmentItem => appointmentItem.Duration).ToList();
			if(sortedAppointments == null || sortedAppointments.Count == 0)
				return;
			// A null pick, such as no neighbor at the end of the list, leaves the current
			// selection untouched.
			var subjectAppointment = getNearestAppointment(sortedAppointments);
			if(subjectAppointment == null)
				return;
			// The selection is replaced, not extended: it ends with exactly the picked
			// appointment.
			var selection = Scheduler.SelectedAppointments;
			selection.Clear();
			selection.Add(subjectAppointment);
		}
		/// <summary>
		/// If current is not in the list, IndexOf returns -1, which never equals Count - 1 for a
		/// non-empty list, so the first appointment is selected. If current is last, the result is
		/// null and nothing changes.
		/// </summary>
		void SelectNextAppointment(AppointmentItem current) {
			SelectPrevNextAppointment((IList<AppointmentItem> appointments) => {
				var indexOfCurrent = appointments.IndexOf(current);
				return indexOfCurrent != appointments.Count - 1 ? appointments[++indexOfCurrent] : null;
			});
		}
		/// <summary>
		/// Returns null both when current is first and when it is not in the list, so an unknown or
		/// null current leaves the selection unchanged.
		/// </summary>
		void SelectPrevAppointment(AppointmentItem current) {
			SelectPrevNextAppointment((IList<AppointmentItem> appointments) => {
				var indexOfCurrent = appointments.IndexOf(current);
				return indexOfCurrent > 0 ? appointments[--indexOfCurrent] : null;
			});
		}
		/// <summary>
		/// Adds the command parameter to the scheduler as given; no check runs first, because this
		/// command has no can-execute method.
		/// </summary>
		void SaveNewAppointment(AppointmentItem appointment) {
			Scheduler.AddAppointment(appointment);
		}
		/// <summary>
		/// All three clipboard pairs pass the scheduler to SchedulerClipboardController, which
		/// decides both availability and the actual copy, cut or paste.
		/// </summary>
		void CopyToClipboard() {
			SchedulerClipboardController.CopyToClipboard(Scheduler);
		}
		bool CanCopyToClipboard() {
			return SchedulerClipboardController.CanCopyToClipboard(Scheduler);
		}
		void PasteFromClipboard() {
			SchedulerClipboardController.PasteFromClipboard(Scheduler);
		}
		bool CanPasteFromClipboard() {
			return SchedulerClipboardController.CanPasteFromClipboard(Scheduler);
		}
		void CutToClipboard() {
			SchedulerClipboardController.CutToClipboard(Scheduler);
		}
		bool CanCutToClipboard() {
			return SchedulerClipboardController.CanCutToClipboard(Scheduler);
		}
	}
}
