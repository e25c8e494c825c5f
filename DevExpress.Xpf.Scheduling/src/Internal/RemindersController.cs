/*
 * Keeps a list of appointments that have reminders and checks them on a dispatcher timer. Each
 * reminder whose alert time has passed becomes a TriggeredReminder in an observable collection.
 * AddItems, RemoveItems and Reload keep the list and that collection in step with appointment
 * changes. The timer runs only while the list is non-empty, and each tick runs Update, which stops
 * the timer, scans through UpdateCore, then restarts it. Dismiss and Snooze never change a
 * reminder in place: they clone the appointment or pattern, change the clone's reminder, submit it
 * through scheduler.EditAppointments and drop the triggered entry of each returned item. An
 * AlertTime of DateTime.MinValue marks a reminder for recomputation at the next scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Data.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using System.ComponentModel;
namespace DevExpress.Xpf.Scheduling.Internal {
	internal class RemindersController {
		readonly SchedulerControl scheduler;
		readonly DispatcherTimer reminderTimer;
		internal readonly List<AppointmentItem> appointments;
		public RemindersController(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			this.appointments = new List<AppointmentItem>();
			this.reminderTimer = new DispatcherTimer();
			this.reminderTimer.Interval = scheduler.RemindersCheckInterval;
			// The handler goes through a WeakEventHandler; the second delegate is how the handler
			// detaches itself from the timer's Tick event.
			this.reminderTimer.Tick += new WeakEventHandler<RemindersController, EventArgs, EventHandler>(this, (owner, sender, e) => owner.OnReminderTimerTick(sender, e),
				(handler, o) => ((DispatcherTimer)o).Tick -= handler.Handler,
				handler => handler.OnEvent).Handler;
			this.TriggeredReminders = new DXObservableCollection<TriggeredReminder>();
		}
		public DXObservableCollection<TriggeredReminder> TriggeredReminders { get; private set; }
		/// <summary>
		/// Does nothing, not even start the timer, when AllowReminders is off. For a changed or
		/// deleted occurrence, the triggered entry with the same series id and recurrence index is
		/// dropped. If one was dropped, the pattern's reminder AlertTime is reset to MinValue so
		/// the next scan recomputes it. Plain occurrences are never tracked, and neither are
		/// deleted occurrences.
		/// </summary>
		public void AddItems(IEnumerable<AppointmentItem> items) {
			if(!scheduler.AllowReminders)
				return;
			foreach(AppointmentItem apt in items) {
				if(apt.Type == AppointmentType.Occurrence)
					continue;
				if(apt.Type == AppointmentType.ChangedOccurrence || apt.Type == AppointmentType.DeletedOccurrence) {
					if(RemoveTriggeredReminder(apt.RecurrenceInfoId, apt.RecurrenceIndex)) {
						ReminderItem reminder = scheduler.GetPattern(apt).Reminder;
						if(reminder != null)
							reminder.AlertTime = DateTime.MinValue;
					}
				}
				if(apt.Type != AppointmentType.DeletedOccurrence && apt.HasReminder) {
					appointments.Add(apt);
				}
			}
			StartReminderTimer();
		}
		/// <summary>
		/// Only items that were actually tracked lose their triggered entry; the timer stops once
		/// nothing is tracked.
		/// </summary>
		public void RemoveItems(IEnumerable<AppointmentItem> items) {
			foreach(AppointmentItem apt in items) {
				if(appointments.Remove(apt))
					RemoveTriggeredReminder(apt);
			}
			if(appointments.Count == 0)
				StopReminderTimer();
		}
		public void Clear() {
			TriggeredReminders.Clear();
			appointments.Clear();
			StopReminderTimer();
		}
		/// <summary>
		/// For a pattern, RemoveTriggeredReminder also catches an entry raised for one of its
		/// occurrences, and the AlertTime reset makes the next scan compute a fresh alert time.
		/// Re-adding goes through AddItems, so the AllowReminders check still applies.
		/// </summary>
		public void Reload(AppointmentItem item) {
			RemoveTriggeredReminder(item);
			if(item.Type == AppointmentType.Pattern) {
				ReminderItem reminder = scheduler.GetPattern(item).Reminder;
				if(reminder != null)
					reminder.AlertTime = DateTime.MinValue;
			}
			if(!appointments.Contains(item))
				AddItems(new[] { item });
		}
		/// <summary>
		/// FindIndex returns the first match, so only one triggered entry of the series is removed
		/// per call.
		/// </summary>
		public void Reload(object recurrenceInfoId) {
			RemoveTriggeredReminder(recurrenceInfoId, null);
		}
		/// <summary>
		/// The timer is stopped first so no tick fires while the scan runs. StartReminderTimer
		/// restarts it only if the scan left appointments in the list.
		/// </summary>
		public void Update() {
			StopReminderTimer();
			UpdateCore();
			StartReminderTimer();
		}
		public void UpdateTimerInterval() {
			reminderTimer.Interval = scheduler.RemindersCheckInterval;
		}
		public void Dismiss(ReminderItem reminder) {
			Dismiss(new[] { reminder });
		}
		/// <summary>
		/// Reminders already dismissed or without an appointment are skipped. A non-pattern
		/// reminder is removed from its appointment. For a pattern, the next occurrence is found,
		/// and if it is the one already triggered, the search starts from that occurrence's End
		/// instead. Example: with a 15-minute lead, now 9:00 and a daily 10:00 series, the search
		/// from 9:15 finds today's 10:00; if that one is triggered, tomorrow's is used. With no
		/// further occurrence the reminder is removed; otherwise its AlertTime moves to that
		/// occurrence.
		/// </summary>
		public void Dismiss(IEnumerable<ReminderItem> reminders) {
			DateTime now = scheduler.GetClientTime();
			List<ReminderItem> remindersToRemove = new List<ReminderItem>();
			List<ReminderItem> remindersToUpdate = new List<ReminderItem>();
			List<AppointmentItem> occurrences = new List<AppointmentItem>();
			foreach(ReminderItem reminder in reminders) {
				AppointmentItem apt = reminder.Appointment;
				if(reminder.Dismissed || apt == null)
					continue;
				// GetTriggeredReminderIndex returns -1 when nothing matches, and
				// ElementAtOrDefault gives null for that index.
				TriggeredReminder tr = TriggeredReminders.ElementAtOrDefault(GetTriggeredReminderIndex(apt));
				if(apt.Type != AppointmentType.Pattern) {
					remindersToRemove.Add(reminder);
				} else {
					AppointmentItem occurrence = scheduler.AppointmentItems.PatternController.FindFirstOccurrence(apt.RecurrenceInfoId, new DateTimeRange(now + reminder.TimeBeforeStart, DateTime.MaxValue));
					if(tr != null && occurrence == tr.Appointment)
						occurrence = scheduler.AppointmentItems.PatternController.FindFirstOccurrence(apt.RecurrenceInfoId, new DateTimeRange(occurrence.End, DateTime.MaxValue));
					if(occurrence == null) {
						remindersToRemove.Add(reminder);
					} else {
						remindersToUpdate.Add(reminder);
						occurrences.Add(occurrence);
					}
				}
			}
			// Updates and removals go to EditAppointments as two separate batches, updates first.
			UpdateAlertTimes(occurrences, remindersToUpdate);
			RemoveReminders(remindersToRemove);
		}
		public void Snooze(ReminderItem reminder, TimeSpan value) {
			Snooze(new[] { reminder }, value);
		}
		/// <summary>
		/// Each appointment is cloned, and the clone's reminder with the same AlertTime and
		/// TimeBeforeStart gets AlertTime = now + value (now 9:00, value 5 minutes gives 9:05). All
		/// originals and clones go to EditAppointments in one call. Triggered entries of the
		/// returned items are dropped, so the reminder can trigger again once the new time passes.
		/// </summary>
		public void Snooze(IEnumerable<ReminderItem> reminders, TimeSpan value) {
			DateTime now = scheduler.GetClientTime();
			List<AppointmentItem> removedAppointments = new List<AppointmentItem>();
			List<AppointmentItem> appointmentsToEdit = new List<AppointmentItem>();
			foreach(ReminderItem reminder in reminders) {
				AppointmentItem apt = reminder.Appointment;
				AppointmentItem aptCopy = apt.Clone(true, true, true, true);
				removedAppointments.Add(apt);
				appointmentsToEdit.Add(aptCopy);
				ReminderItem reminderItem = aptCopy.Reminders.FirstOrDefault(x => x.AlertTime == reminder.AlertTime && x.TimeBeforeStart == reminder.TimeBeforeStart);
				reminderItem.AlertTime = now + value;
			}
			scheduler.EditAppointments(removedAppointments, appointmentsToEdit, null, false).ForEach(x => {
					RemoveTriggeredReminder(x);
			});
		}
		/// <summary>
		/// Collects new triggers in a local list and adds them with one AddRange after the loop. A
		/// reminder already present in TriggeredReminders is not added again.
		/// </summary>
		void UpdateCore() {
			DateTime now = scheduler.GetClientTime();
			List<TriggeredReminder> triggeredReminders = new List<TriggeredReminder>();
			List<int> appointmentIndexesToRemove = new List<int>();
			for(int i = 0; i < appointments.Count; i++) {
				AppointmentItem apt = appointments[i];
				if(apt.Reminders.Count == 0) {
					appointmentIndexesToRemove.Add(i);
					continue;
				}
				foreach(ReminderItem r in apt.Reminders) {
					// If no occurrence is found, AlertTime stays MinValue, which is not after now,
					// so the reminder goes on to triggering.
					if(r.AlertTime == DateTime.MinValue)
						UpdateAlertTime(apt, r, now);
					if(r.AlertTime > now)
						continue;
					if(TriggeredReminders.Any(x => x.Reminder == r))
						continue;
					TriggeredReminder tr = CreateTriggeredReminder(apt, r, now);
					if(tr != null)
						triggeredReminders.Add(tr);
				}
			}
			// Indexes are removed from highest to lowest so earlier removals don't shift later
			// ones: with indexes 1 and 3, removing 3 first leaves 1 pointing at the right item.
			appointmentIndexesToRemove.Reverse();
			appointmentIndexesToRemove.ForEach(x => appointments.RemoveAt(x));
			TriggeredReminders.AddRange(triggeredReminders);
			// The timer is left stopped here; Update restarts it afterwards.
			StopReminderTimer();
		}
		/// <summary>
		/// For a pattern, uses the last occurrence in the range ending one tick past now plus the
		/// lead time. If there is none, it falls back to the first occurrence from now on, and
		/// returns null if the series has no such occurrence either.
		/// </summary>
		TriggeredReminder CreateTriggeredReminder(AppointmentItem apt, ReminderItem r, DateTime now) {
			if(apt.Type == AppointmentType.Pattern) {
				AppointmentItem occurrence =
					scheduler.AppointmentItems.PatternController.FindLastOccurrence(apt.RecurrenceInfoId, new DateTimeRange(DateTime.MinValue, (now + r.TimeBeforeStart) + TimeSpan.FromTicks(1))) ??
					scheduler.AppointmentItems.PatternController.FindFirstOccurrence(apt.RecurrenceInfoId, new DateTimeRange(now, DateTime.MaxValue));
				if(occurrence == null) return null;
				return new TriggeredReminder(occurrence, r);
			} else {
				return new TriggeredReminder(apt, r);
			}
		}
		/// <summary>
		/// Sets AlertTime to the start minus the lead time, for example a 10:00 start with a
		/// 15-minute lead gives 9:45. For a pattern, the start is that of the first occurrence from
		/// now plus the lead time; if there is none, AlertTime is left unchanged.
		/// </summary>
		internal void UpdateAlertTime(AppointmentItem apt, ReminderItem r, DateTime now) {
			if(apt.Type == AppointmentType.Pattern)
				apt = scheduler.AppointmentItems.PatternController.FindFirstOccurrence(apt.RecurrenceInfoId, new DateTimeRange(now + r.TimeBeforeStart, DateTime.MaxValue));
			if(apt == null)
				return;
			r.AlertTime = DateTimeExt.AddSafe(apt.Start, -r.TimeBeforeStart);
		}
		/// <summary>
		/// occurrences[i] belongs with reminders[i]. The clone's reminder is found by the original
		/// reminder's AlertTime and TimeBeforeStart, so both must still match at this point.
		/// </summary>
		void UpdateAlertTimes(List<AppointmentItem> occurrences, List<ReminderItem> reminders) {
			List<AppointmentItem> patterns = new List<AppointmentItem>();
			List<AppointmentItem> patternsCopy = new List<AppointmentItem>();
			for(int i = 0; i < occurrences.Count; i++) {
				AppointmentItem pattern = scheduler.GetPattern(occurrences[i].RecurrenceInfoId);
				AppointmentItem patternCopy = pattern.Clone(true, true, true, true);
				patterns.Add(pattern);
				patternsCopy.Add(patternCopy);
				ReminderItem reminderItem = patternCopy.Reminders.First(x => x.AlertTime == reminders[i].AlertTime && x.TimeBeforeStart == reminders[i].TimeBeforeStart);
				reminderItem.AlertTime = occurrences[i].Start - reminderItem.TimeBeforeStart;
			}
			scheduler.EditAppointments(patterns, patternsCopy, null, false).ForEach(x => {
				RemoveTriggeredReminder(x);
			});
		}
		/// <summary>
		/// Reminders of the same appointment share one clone: an IndexOf of -1 marks the first time
		/// an appointment is seen, and later reminders reuse the clone at the index it returns.
		/// </summary>
		void RemoveReminders(List<ReminderItem> reminders) {
			List<AppointmentItem> patterns = new List<AppointmentItem>();
			List<AppointmentItem> patternsCopy = new List<AppointmentItem>();
			for(int i = 0; i < reminders.Count; i++) {
				AppointmentItem pattern = reminders[i].Appointment;
				int index = patterns.IndexOf(pattern);
				AppointmentItem patternCopy = index == -1 ? pattern.Clone(true, true, true, true) : patternsCopy[index];
				patternCopy.Reminders.Remove(patternCopy.Reminders.FirstOrDefault(x => x.AlertTime == reminders[i].AlertTime && x.TimeBeforeStart == reminders[i].TimeBeforeStart));
				if(index == -1) {
					patterns.Add(pattern);
					patternsCopy.Add(patternCopy);
				}
			}
			scheduler.EditAppointments(patterns, patternsCopy, null, false).ForEach(x => {
				RemoveTriggeredReminder(x);
			});
		}
		/// <summary>
		/// Removes at most one entry and reports whether it did. For a pattern, it first looks for
		/// an entry whose occurrence belongs to it, then for any entry with the same series id.
		/// </summary>
		bool RemoveTriggeredReminder(AppointmentItem apt) {
			int index = GetTriggeredReminderIndex(apt);
			if(index < 0 && apt.Type == AppointmentType.Pattern)
				index = GetTriggeredReminderIndex(apt.RecurrenceInfoId, null);
			if(index > -1) {
				TriggeredReminders.RemoveAt(index);
				return true;
			}
			return false;
		}
		bool RemoveTriggeredReminder(object recurrenceInfoId, int? recurrenceIndex) {
			int index = GetTriggeredReminderIndex(recurrenceInfoId, recurrenceIndex);
			if(index > -1) {
				TriggeredReminders.RemoveAt(index);
				return true;
			}
			return false;
		}
		int GetTriggeredReminderIndex(AppointmentItem apt) {
			if(apt.Type == AppointmentType.Pattern)
				return TriggeredReminders.FindIndex(x => scheduler.GetPattern(x.Appointment) == apt);
			return TriggeredReminders.FindIndex(x => x.Appointment == apt);
		}
		/// <summary>
		/// A null recurrenceIndex matches any entry of the series.
		/// </summary>
		int GetTriggeredReminderIndex(object recurrenceInfoId, int? recurrenceIndex) {
			if(recurrenceIndex != null)
				return TriggeredReminders.FindIndex(x => Equals(x.Appointment.RecurrenceInfoId, recurrenceInfoId) && x.Appointment.RecurrenceIndex == recurrenceIndex);
			return TriggeredReminders.FindIndex(x => Equals(x.Appointment.RecurrenceInfoId, recurrenceInfoId));
		}
		/// <summary>
		/// Does not start while already running, with nothing tracked, or in the designer.
		/// </summary>
		void StartReminderTimer() {
			if(reminderTimer.IsEnabled)
				return;
			if(appointments.Count == 0)
				return;
			if(DesignerProperties.GetIsInDesignMode(scheduler))
				return;
			reminderTimer.Start();
		}
		void StopReminderTimer() {
			if(!reminderTimer.IsEnabled)
				return;
			reminderTimer.Stop();
		}
		void OnReminderTimerTick(object sender, EventArgs e) {
			Update();
		}
	}
}
