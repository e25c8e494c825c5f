/*
 * Binds the WPF Copy, Paste and Cut application commands to every SchedulerControl and moves
 * appointments between the scheduler and the system clipboard. Each routed command is forwarded to
 * the matching command object in the scheduler's Commands collection. Copying turns the selected
 * appointments into a serializable list, stored under the AppointmentItemData type name, along
 * with a plain-text version. Pasting reads that list back, shifts it to the selected interval and
 * adds new items. Scheduler events let handlers cancel a copy or paste, see the pasted list, or
 * override whether pasting is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class SchedulerClipboardController {
		static void OnCopy(object sender, ExecutedRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				scheduler.Commands.CopyToClipboardCommand.Execute(null);
			}
		}
		static void OnPaste(object sender, ExecutedRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				scheduler.Commands.PasteFromClipboardCommand.Execute(null);
			}
		}
		static void OnCut(object sender, ExecutedRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				scheduler.Commands.CutToClipboardCommand.Execute(null);
			}
		}
		static void OnCanCopy(object sender, CanExecuteRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				e.CanExecute = scheduler.Commands.CopyToClipboardCommand.CanExecute(null);
				// When the scheduler cannot run the command, routing continues, so another binding
				// further up the element tree can still handle Copy.
				e.ContinueRouting = !e.CanExecute;
			}
		}
		static void OnCanPaste(object sender, CanExecuteRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				e.CanExecute = scheduler.Commands.PasteFromClipboardCommand.CanExecute(null);
				e.ContinueRouting = !e.CanExecute;
			}
		}
		static void OnCanCut(object sender, CanExecuteRoutedEventArgs e) {
			var scheduler = sender as SchedulerControl;
			if(scheduler != null) {
				e.CanExecute = scheduler.Commands.CutToClipboardCommand.CanExecute(null);
				e.ContinueRouting = !e.CanExecute;
			}
		}
		/// <summary>
		/// Builds a fresh appointment from clipboard data. Start and End move by the same offset,
		/// so the duration is kept: data 09:00–10:00 with an offset of +2 days becomes 09:00–10:00
		/// two days later.
		/// </summary>
		static AppointmentItem CreateItem(SchedulerControl scheduler, AppointmentItemData data, TimeSpan offset) {
			AppointmentItem newApt = scheduler.CreateAppointmentItem();
			newApt.Type = data.Type;
			newApt.Start = data.Start + offset;
			newApt.End = data.End + offset;
			newApt.Subject = data.Subject;
			newApt.AllDay = data.AllDay;
			newApt.Location = data.Location;
			newApt.Description = data.Description;
			newApt.LabelId = data.LabelId;
			newApt.StatusId = data.StatusId;
			newApt.TimeZoneId = data.TimeZoneId;
			SetResource(scheduler, newApt, data.ResourceIds);
			data.CustomFields.Keys.ForEach(x => {
				newApt.CustomFields[x] = data.CustomFields[x];
			});
			data.Reminders.ForEach(x => {
				newApt.Reminders.Add(new ReminderItem(x));
			});
			// A Pattern type only arrives from a ListView copy, because GetActualItemType stores
			// everything else as Normal. Only patterns get their recurrence rebuilt.
			if(data.Type == AppointmentType.Pattern) {
				newApt.SetRecurrenceInfo(CreateRecurrenceInfo(data.RecurrenceData, offset));
			}
			return newApt;
		}
		/// <summary>
		/// Copies the recurrence rule field by field. Only Start and End are shifted; Duration is a
		/// length and stays unchanged.
		/// </summary>
		static RecurrenceInfo CreateRecurrenceInfo(RecurrenceInfoData data, TimeSpan offset) {
			RecurrenceInfo info = new RecurrenceInfo();
			info.FirstDayOfWeek = data.FirstDayOfWeek;
			info.DayNumber = data.DayNumber;
			info.WeekOfMonth = data.WeekOfMonth;
			info.Periodicity = data.Periodicity;
			info.Month = data.Month;
			info.OccurrenceCount = data.OccurrenceCount;
			info.Range = data.Range;
			info.Type = data.Type;
			info.WeekDays = data.WeekDays;
			info.AllDay = data.AllDay;
			info.Start = data.Start + offset;
			info.End = data.End + offset;
			info.Duration = data.Duration;
			return info;
		}
		/// <summary>
		/// Gives Pattern only for a pattern copied in a ListView. Every other item, including a
		/// pattern copied in another view, is stored as Normal and pastes as a single appointment.
		/// </summary>
		static AppointmentType GetActualItemType(AppointmentItem item, ViewBase activeView) {
			return ((activeView is ListView) && item.Type == AppointmentType.Pattern) ? item.Type : AppointmentType.Normal;
		}
		/// <summary>
		/// Maps the earliest copied start onto the selected start and keeps the spacing between
		/// items: copies at 10:00 and 11:30 pasted onto a 14:00 selection give +4h, which lands
		/// them at 14:00 and 15:30. Min needs a non-empty list, which the caller checks.
		/// </summary>
		static TimeSpan CalculatePasteOffset(SchedulerControl scheduler, List<AppointmentItemData> data) {
			if(!scheduler.SelectedInterval.IsEmpty && !(scheduler.ActiveView is ListView))
				return scheduler.SelectedInterval.Start - data.Min(x => x.Start);
			else return TimeSpan.Zero;
		}
		static void SetResource(SchedulerControl scheduler, AppointmentItem item, List<object> sourceResourceIds) {
			// Outside a ListView, a real selected resource replaces the copied resources.
			// Otherwise the source resource ids are kept.
			if(!(scheduler.ActiveView is ListView) && scheduler.SelectedResource.Id != EmptyResourceId.Id) {
				item.ResourceId = scheduler.SelectedResource.Id;
			}
			else {
				item.ResourceIds.AddRange(sourceResourceIds);
			}
		}
		/// <summary>
		/// Used only by the paste availability check. It returns the whole selected interval, not
		/// the shifted span of the item.
		/// </summary>
		static DateTimeRange CalculatePasteInterval(SchedulerControl scheduler, AppointmentItemData dataItem) {
			if(!scheduler.SelectedInterval.IsEmpty)
				return scheduler.SelectedInterval;
			else
				return new DateTimeRange(dataItem.Start, dataItem.End);
		}
		/// <summary>
		/// Reading the clipboard can throw COMException while it is busy. The read is tried up to 5
		/// times with a 10 ms pause after each failure, and null is returned if all attempts fail.
		/// </summary>
		static IDataObject TryGetDataObject() {
			const int attempts = 5;
			const int msSleepAfterAttempt = 10;
			for(int i = 0; i < attempts; i++) {
				try {
					return Clipboard.GetDataObject();
				} catch(COMException) {
					Thread.Sleep(msSleepAfterAttempt);
				}
			}
			return null;
		}
		static List<AppointmentItemData> TryGetData(IDataObject clipboardDataObject) {
			const int attempts = 5;
			const int msSleepAfterAttempt = 10;
			for(int i = 0; i < attempts; i++) {
				try {
					// The as cast gives null when the clipboard holds no data in this format or
					// holds another type.
					return clipboardDataObject.GetData(typeof(AppointmentItemData).FullName) as List<AppointmentItemData>;
				} catch(COMException) {
					Thread.Sleep(msSleepAfterAttempt);
				}
			}
			return null;
		}
		static string GetClipboardText(SchedulerControl scheduler, AppointmentItem item) {
			var l = scheduler.LabelItems.GetById(item.LabelId);
			var st = scheduler.StatusItems.GetById(item.StatusId);
			// Subject, location, label and status lines appear only when present. The description
			// is followed by a line break even when it is empty.
			string text = (string.IsNullOrEmpty(item.Subject) ? "": item.Subject + "\r\n") +
				SchedulerLocalizer.GetString(SchedulerStringId.Appointment_Start) + ": " + item.Start.ToString(DateTimeFormatHelper.PreferredDateTimeCulture) + "\r\n" +
				SchedulerLocalizer.GetString(SchedulerStringId.Appointment_End) + ": " + item.End.ToString(DateTimeFormatHelper.PreferredDateTimeCulture) + "\r\n" +
				(string.IsNullOrEmpty(item.Location) ? "" : SchedulerLocalizer.GetString(SchedulerStringId.Appointment_Location) + ": " + item.Location + "\r\n") +
				(string.IsNullOrEmpty(item.Description) ? "" : item.Description) + "\r\n" +
				(l == null ? "" : SchedulerLocalizer.GetString(SchedulerStringId.Appointment_Label) + ": " + l.Caption + "\r\n") + 
				(st == null ? "" : SchedulerLocalizer.GetString(SchedulerStringId.Appointment_Status) + ": " + st.Caption);
			return text;
		}
		static bool IsConflictResolved(SchedulerControl scheduler, AppointmentItem appointment) {
			return AppointmentItemOperationHelper.AreConflictsResolved(scheduler, appointment, scheduler.CopyAppointment(appointment));
		}
		public static void RegisterClipboardCommandBindings() {
			CommandManager.RegisterClassCommandBinding(typeof(SchedulerControl),
				new CommandBinding(ApplicationCommands.Copy, OnCopy, OnCanCopy));
			CommandManager.RegisterClassCommandBinding(typeof(SchedulerControl),
				new CommandBinding(ApplicationCommands.Paste, OnPaste, OnCanPaste));
			CommandManager.RegisterClassCommandBinding(typeof(SchedulerControl),
				new CommandBinding(ApplicationCommands.Cut, OnCut, OnCanCut));
		}
		public static void CopyToClipboard(SchedulerControl scheduler) {
			CopyToClipboardCore(scheduler);
		}
		/// <summary>
		/// Returns false when a CopyingToClipboard handler cancels the copy. CutToClipboard relies
		/// on this result to decide whether to delete.
		/// </summary>
		static bool CopyToClipboardCore(SchedulerControl scheduler) {
			DataObject obj = new DataObject();
			var list = scheduler.SelectedAppointments.ToList();
			var e = new SchedulerCopyingToClipboardEventArgs(list);
			scheduler.RaiseCopyingToClipboard(e);
			if(!e.Cancel) {
				List<AppointmentItemData> selectedAptData = new List<AppointmentItemData>();
				// Each appointment's text is computed here and stored with its data, so the
				// plain-text version can be built from the data list.
				list.ForEach(x => selectedAptData.Add(SerializableItemDataHelper.CreateAppointmentData(x, GetActualItemType(x, scheduler.ActiveView), GetClipboardText(scheduler, x))));
				obj.SetData(typeof(AppointmentItemData).FullName, selectedAptData);
				string aptClipboardText = string.Empty;
				// A line break follows every appointment's text, including the last one.
				selectedAptData.ForEach(d => aptClipboardText += d.Text + "\r\n");
				obj.SetText(aptClipboardText);
				Clipboard.SetDataObject(obj);
			}
			return !e.Cancel;
		}
		public static void PasteFromClipboard(SchedulerControl scheduler) {
			// Stays empty if the clipboard cannot be read or holds no appointment data. The
			// pasting event is still raised with that empty list.
			List<AppointmentItem> items = new List<AppointmentItem>();
			IDataObject clipboardDataObject = TryGetDataObject();
			if(clipboardDataObject != null) {
				List<AppointmentItemData> data = TryGetData(clipboardDataObject);
				if(data != null && data.Count > 0) {
					TimeSpan offset = CalculatePasteOffset(scheduler, data);
					foreach(AppointmentItemData el in data) {
						items.Add(CreateItem(scheduler, el, offset));
					}
				}
			}
			var e = new SchedulerPastingFromClipboardEventArgs(items);
			scheduler.RaisePastingFromClipboard(e);
			// Nothing is added if a handler cancels or the appointment list is empty.
			if(!e.Cancel && e.Appointments.Count > 0) {
				// The pasted items become the selection only when AddAppointments reports success.
				if(scheduler.AddAppointments(e.Appointments, true)) {
					scheduler.SelectedAppointments.Clear();
					e.Appointments.ToList().ForEach(x => scheduler.SelectedAppointments.Add(x));
				}
			}
		}
		public static void CutToClipboard(SchedulerControl scheduler) {
			// Items are removed only after a copy that was not cancelled, so a cancelled cut
			// leaves the appointments in place.
			if(CopyToClipboardCore(scheduler))
				scheduler.RemoveAppointments(scheduler.SelectedAppointments, false);
		}
		public static bool CanCopyToClipboard(SchedulerControl scheduler) {
			return scheduler.SelectedAppointments.Count > 0 && AppointmentItemOperationHelper.CanCopyAppointments(scheduler, scheduler.SelectedAppointments);
		}
		public static bool CanPasteFromClipboard(SchedulerControl scheduler) {
			// Becomes true as soon as any one clipboard item could be created in its paste
			// interval. The CustomAllowPastingFromClipboard handler then has the final say.
			bool allow = false;
			IDataObject clipboardDataObject = TryGetDataObject();
			if(clipboardDataObject != null) {
				List<AppointmentItemData> data = TryGetData(clipboardDataObject);
				if(data != null && data.Count > 0)
					foreach(AppointmentItemData el in data) {
						if(AppointmentItemOperationHelper.CanCreateAppointment(scheduler,
							CalculatePasteInterval(scheduler, el), el.Type == AppointmentType.Pattern)) {
							allow = true;
							break;
						}
					}
			}
			var e = new CustomAllowPastingFromClipboardEventArgs(allow);
			scheduler.RaiseCustomAllowPastingFromClipboard(e);
			return e.Allow;
		}
		public static bool CanCutToClipboard(SchedulerControl scheduler) {
			// A cut needs a non-empty selection that may be both copied and deleted.
			return scheduler.SelectedAppointments.Count > 0
				&& AppointmentItemOperationHelper.CanCopyAppointments(scheduler, scheduler.SelectedAppointments)
				&& AppointmentItemOperationHelper.CanDeleteAppointments(scheduler, scheduler.SelectedAppointments);
		}
	}
}
