/*
 * Opens and tracks the scheduler's secondary windows: appointment editors, edit and delete
 * occurrence prompts, recurrence, go-to-date, reminders and time-ruler customization. Each Show
 * method builds an event-args object, lets it prepare a default window, raises the matching
 * scheduler event so handlers can replace or cancel the window, then passes the result to
 * ShowWindow. ShowWindow binds the theme tree walker to the scheduler and shows the window either
 * modally or modelessly. Appointment editors are keyed by appointment so that a repeated request
 * reactivates the existing window, and the reminder window is kept as a single instance; Closed
 * handlers drop both kinds of entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Data;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling {
	internal class WindowsBehavior {
		readonly SchedulerControl scheduler;
		/// <summary>
		/// (-1, -1) means no position is stored, and only X is tested against it.
		/// </summary>
		Point prevAppointmentWindowPosition = new Point(-1, -1);
		public WindowsBehavior(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			OpenAppointmentWindows = new Dictionary<AppointmentItem, Window>();
		}
		protected internal Dictionary<AppointmentItem, Window> OpenAppointmentWindows { get; set; }
		protected Window ReminderWindow { get; set; }
		/// <summary>
		/// Passing recurring = true both makes the new item a pattern and opens the recurrence
		/// window right after the editor.
		/// </summary>
		public void ShowNewAppointmentWindow(bool allDay, bool recurring) {
			AppointmentItem appointment = CreateNewAppointmentItem(allDay, recurring);
			ShowAppointmentWindow(appointment, recurring);
		}
		public virtual void ShowAppointmentWindow(AppointmentItem appointment, bool showRecurrenceWindow = false) {
			// For an occurrence, the user first chooses between editing this occurrence and
			// editing the series. Dismissing that prompt aborts the edit. Choosing the series
			// swaps in the pattern, so the editor and its dictionary key then refer to the
			// pattern.
			if (appointment.Type == AppointmentType.Occurrence) {
				bool editSeries;
				if (!ShowEditOccurrenceWindow(appointment, out editSeries))
					return;
				if (editSeries)
					appointment = scheduler.GetPattern(appointment);
			}
			// If an editor is already open for this appointment, it is reattached to the
			// scheduler's window, because its Owner was cleared on closing. It is then restored
			// and activated instead of opening a second window.
			Window window = OpenAppointmentWindows.Get(appointment);
			if (window != null) {
				window.Owner = Window.GetWindow(scheduler);
				window.WindowState = WindowState.Normal;
				window.Activate();
				return;
			}
			AppointmentWindowShowingEventArgs args = new AppointmentWindowShowingEventArgs(scheduler, appointment);
			args.InitializeWindow(true);
			scheduler.RaiseAppointmentWindowShowing(args);
			// On cancel, the prepared window is handed to ClearWindow and nothing is tracked.
			if (args.Cancel) {
				args.ClearWindow(args.Window);
				return;
			}
			window = args.Window;
			// A stored position is applied once and then reset, so only the next new window opens
			// there.
			if (prevAppointmentWindowPosition.X != -1) {
				window.Top = prevAppointmentWindowPosition.Y;
				window.Left = prevAppointmentWindowPosition.X;
				prevAppointmentWindowPosition = new Point(-1, -1);
			}
			window.Closing += OnAppointmentWindowClosing;
			window.Closed += OnAppointmentWindowClosed;
			// The entry must be registered before ShowRecurrenceWindow below, because that method
			// finds its owner window through this dictionary.
			OpenAppointmentWindows[appointment] = window;
			ShowWindow(window, false);
			if (showRecurrenceWindow)
				ShowRecurrenceWindow(null, appointment);
		}
		void OnAppointmentWindowClosing(object sender, CancelEventArgs e) {
			// Owner is cleared only when the close actually proceeds; a vetoed close keeps the
			// window owned.
			if (!e.Cancel)
				((Window)sender).Owner = null;
		}
		public void ShowGotoDateWindow(DateTime date) {
			GotoDateWindowShowingEventArgs args = new GotoDateWindowShowingEventArgs(scheduler, date);
			args.InitializeWindow(true);
			scheduler.RaiseGotoDateWindowShowing(args);
			if (args.Cancel) {
				return;
			}
			ShowWindow(args.Window, true);
		}
		public void ShowRecurrenceWindow(AppointmentWindowViewModel ownerVM, AppointmentItem appointment) {
			Window ownerWin = OpenAppointmentWindows.Get(appointment);
			RecurrenceWindowShowingEventArgs args = new RecurrenceWindowShowingEventArgs(scheduler, appointment, ownerWin, ownerVM);
			args.InitializeWindow(true);
			scheduler.RaiseRecurrenceWindowShowing(args);
			if (args.Cancel) {
				return;
			}
			ShowWindow(args.Window, true);
		}
		public bool? ShowDeleteOccurrenceWindow(AppointmentItem appointmentItem) {
			DeleteOccurrenceWindowShowingEventArgs args = new DeleteOccurrenceWindowShowingEventArgs(scheduler, appointmentItem);
			args.InitializeWindow(true);
			scheduler.RaiseDeleteOccurrenceWindowShowing(args);
			// When the event is cancelled, no window is shown and the handler's DeleteSeries value
			// is returned directly. When a window is shown, a null or false dialog result yields
			// null.
			if (!args.Cancel) {
				bool? showResult = ShowWindow(args.Window, true);
				if (showResult == null || showResult == false) {
					return null;
				}
			}
			return args.ViewModel.DeleteSeries;
		}
		bool ShowEditOccurrenceWindow(AppointmentItem appointmentItem, out bool editSeries) {
			editSeries = false;
			EditOccurrenceWindowShowingEventArgs args = new EditOccurrenceWindowShowingEventArgs(scheduler, appointmentItem);
			args.InitializeWindow(true);
			scheduler.RaiseEditOccurrenceWindowShowing(args);
			// A cancelled event skips the prompt: the handler's EditSeries choice is taken as it
			// is, and editing goes ahead.
			if (args.Cancel) {
				editSeries = args.ViewModel.EditSeries;
				return true;
			}
			bool? result = ShowWindow(args.Window, true);
			if (result == null || result == false)
				return false;
			editSeries = args.ViewModel.EditSeries;
			return true;
		}
		public virtual void ShowRemindersWindow() {
			// Only one reminder window exists; a second request restores a minimized window and
			// activates it.
			if (ReminderWindow != null) {
				if (ReminderWindow.WindowState == WindowState.Minimized)
					ReminderWindow.WindowState = WindowState.Normal;
				ReminderWindow.Activate();
				return;
			}
			RemindersWindowShowingEventArgs args = new RemindersWindowShowingEventArgs(scheduler);
			args.InitializeWindow(false);
			scheduler.RaiseRemindersWindowShowing(args);
			if (args.Cancel) {
				return;
			}
			ReminderWindow = args.Window;
			ReminderWindow.Closed += OnReminderWindowClosed;
			ShowWindow(ReminderWindow, false);
		}
		public void ShowCustomizeTimeRulerWindow(TimeRuler timeRuler) {
			TimeRulerWindowShowingEventArgs args = new TimeRulerWindowShowingEventArgs(scheduler, timeRuler);
			args.InitializeWindow(true);
			scheduler.RaiseTimeRulerWindowShowing(args);
			if (args.Cancel) {
				return;
			}
			ShowWindow(args.Window, true);
		}
		public AppointmentItem CreateNewAppointmentItem(bool allDay, bool recurring) {
			AppointmentItem result = scheduler.CreateAppointmentItem();
			if (recurring) {
				result.Type = AppointmentType.Pattern;
			}
			// With a SchedulerViewBase as the active view, the new item takes the selected
			// interval and resource. Otherwise it is one day long and starts at midnight of the
			// first selected appointment's start, or at scheduler.Start when nothing is selected.
			SchedulerViewBase cv = scheduler.ActiveView as SchedulerViewBase;
			if (cv != null) {
				result.Start = scheduler.SelectedInterval.Start;
				result.End = scheduler.SelectedInterval.End;
				result.AllDay = allDay || CalculateAllDay(result.Start, result.End);
				result.ResourceId = scheduler.SelectedResource.Id;
			} else {
				IList<AppointmentItem> saList = scheduler.SelectedAppointments;
				DateTime start = (saList.Count > 0) ? saList[0].Start.Date : scheduler.Start;
				result.Start = start;
				result.End = start.AddDays(1);
				result.AllDay = allDay;
			}
			// A reminder is attached only when reminders are allowed and a default time is
			// configured.
			if (scheduler.AllowReminders) {
				if (scheduler.DefaultReminderTime.HasValue) {
					result.Reminder = new ReminderItem();
					result.Reminder.TimeBeforeStart = scheduler.DefaultReminderTime.Value;
				}
			}
			// All-day items default to Free and others to Busy. The first status item of that type
			// is used, falling back to AppointmentStatusItem.Default. If that is null or Custom,
			// the first status item is used, and if no items exist, StatusId stays unchanged.
			AppointmentStatusType defaultStatusType = result.AllDay ?
				AppointmentStatusType.Free : AppointmentStatusType.Busy;
			AppointmentStatusItem defaultStatus =
				scheduler.StatusItems.FirstOrDefault(x => x.Type == defaultStatusType) ?? AppointmentStatusItem.Default;
			if (defaultStatus != null && defaultStatus.Type != AppointmentStatusType.Custom)
				result.StatusId = defaultStatus.Id;
			else if (scheduler.StatusItems.Count > 0)
				result.StatusId = scheduler.StatusItems[0].Id;
			if (scheduler.LabelItems.Count > 0)
				result.LabelId = scheduler.LabelItems[0].Id;
			// Recurrence settings mirror the appointment's times and all-day flag, with a default
			// of 10 occurrences.
			if (result.RecurrenceInfo != null) {
				result.RecurrenceInfo.Start = result.Start;
				result.RecurrenceInfo.End = result.End;
				result.RecurrenceInfo.AllDay = result.AllDay;
				result.RecurrenceInfo.OccurrenceCount = 10;
				result.RecurrenceInfo.FirstDayOfWeek = scheduler.FirstDayOfWeek;
			}
			AppointmentItemEventArgs e = new AppointmentItemEventArgs(result);
			// Handlers may replace the appointment, so e.Appointment is returned rather than
			// result.
			scheduler.RaiseInitNewAppointment(e);
			return e.Appointment;
		}
		public virtual AppointmentWindowViewModel CreateAppointmentWindowViewModel(AppointmentItem appointmentItem) {
			return new AppointmentWindowViewModel(appointmentItem, scheduler);
		}
		public virtual AppointmentDragResizeViewModel CreateDragResizeViewModel(AppointmentItem appointmentItem) {
			return new AppointmentDragResizeViewModel(appointmentItem, scheduler);
		}
		internal void ShowRecurrenceWindow(AppointmentWindowViewModel viewModel) {
			ShowRecurrenceWindow(viewModel, viewModel.Appointment);
		}
		/// <summary>
		/// Captures where the given appointment's editor sits so the next new editor can open in
		/// the same place; with no open editor the position resets to the sentinel.
		/// </summary>
		internal void CalcPrevAppointmentWindowPosition(AppointmentItem prevAppointment) {
			Window prevAppointmentWindow = OpenAppointmentWindows.Get(prevAppointment);
			if (prevAppointmentWindow != null) {
				prevAppointmentWindowPosition = new Point(prevAppointmentWindow.Left, prevAppointmentWindow.Top);
			} else {
				prevAppointmentWindowPosition = new Point(-1, -1);
			}
		}
		/// <summary>
		/// Returns the dialog result for modal windows, and null for modeless windows or a null
		/// window.
		/// </summary>
		protected virtual bool? ShowWindow(Window window, bool dialog) {
			if (window == null)
				return null;
			// Binding TreeWalker to the scheduler's value makes the window follow the scheduler's
			// theme.
			BindingOperations.SetBinding(window, ThemeManager.TreeWalkerProperty, new Binding {
				Path = new PropertyPath("(0)", ThemeManager.TreeWalkerProperty),
				Source = scheduler
			});
			if (dialog)
				return WindowProxy.GetWindowSurrogate(window).ShowDialog();
			WindowProxy.GetWindowSurrogate(window).Show();
			return null;
		}
		void OnAppointmentWindowClosed(object sender, EventArgs e) {
			Window window = (Window)sender;
			AppointmentWindowViewModel viewModel = window.DataContext as AppointmentWindowViewModel;
			if (viewModel == null) {
				// Without the view model, the entry is found by scanning the values. The break is
				// required, because continuing to enumerate after Remove would throw.
				foreach (KeyValuePair<AppointmentItem, Window> pair in OpenAppointmentWindows) {
					if (pair.Value == window) {
						OpenAppointmentWindows.Remove(pair.Key);
						break;
					}
				}
			} else {
				OpenAppointmentWindows.Remove(viewModel.Appointment);
			}
			// Unsubscribing releases the window from this handler once it has closed.
			window.Closed -= OnAppointmentWindowClosed;
		}
		void OnReminderWindowClosed(object sender, EventArgs e) {
			Window window = (Window)sender;
			ReminderWindow = null;
			window.Closed -= OnReminderWindowClosed;
		}
		/// <summary>
		/// Returns true only when both ends fall on midnight and end is after start. For example,
		/// 00:00 Monday to 00:00 Tuesday is all-day; 09:00 to 10:00 is not, and equal midnights
		/// give zero length and false.
		/// </summary>
		bool CalculateAllDay(DateTime start, DateTime end) {
			if (start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay == TimeSpan.Zero)
				return ((end - start).Ticks > 0);
			return false;
		}
	}
}
