/*
 * Checks a bar check item when the single selected appointment's reminder matches TimeSpan.
 * TimeSpan.MaxValue, the default, means no value is set and keeps the item unchecked.
 * TimeSpan.MinValue stands for "no reminder". Changes to Reminder or Reminders on a selected
 * appointment trigger a recheck.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerReminderBarCheckItemBehavior : SelectedAppointmentsBarCheckItemBehavior {
		public static readonly System.Windows.DependencyProperty SelectedAppointmentsProperty;
		public static readonly System.Windows.DependencyProperty TimeSpanProperty;
		static SchedulerReminderBarCheckItemBehavior() {
			PropertyMetadataRegistrator<SchedulerReminderBarCheckItemBehavior> registrator = DependencyPropertyRegistrator<SchedulerReminderBarCheckItemBehavior>.New()
					.Register(x => x.SelectedAppointments, out SelectedAppointmentsProperty, (ObservableCollection<AppointmentItem>)null,
						(x, oldValue, newValue) => x.onSelectedAppointmentsChanged(oldValue, newValue))
					.Register(x => x.TimeSpan, out TimeSpanProperty, TimeSpan.MaxValue,
						(x) => x.Update());
		}
		public ObservableCollection<AppointmentItem> SelectedAppointments {
			get { return (ObservableCollection<AppointmentItem>)GetValue(SelectedAppointmentsProperty); }
			set { SetValue(SelectedAppointmentsProperty, value); }
		}
		public TimeSpan TimeSpan {
			get { return (TimeSpan)GetValue(TimeSpanProperty); }
			set { SetValue(TimeSpanProperty, value); }
		}
		protected override void AppointmentPropertyChanged(string propertyName) {
			if(propertyName == "Reminder" || propertyName == "Reminders")
				Update();
		}
		protected override void Update() {
			if(this.AssociatedObject == null)
				return;
			// Zero selected appointments, several selected appointments or an unset TimeSpan all
			// leave the item unchecked.
			if(SelectedAppointments == null || SelectedAppointments.Count != 1 || TimeSpan == TimeSpan.MaxValue) {
				AssociatedObject.IsChecked = false;
			} else {
				// For example, a TimeSpan of 00:15:00 checks the item when the appointment's
				// reminder fires 15 minutes before start. TimeSpan.MinValue checks it when the
				// appointment has no reminder at all.
				AssociatedObject.IsChecked = (!SelectedAppointments[0].HasReminder && TimeSpan == TimeSpan.MinValue) ||
					(SelectedAppointments[0].HasReminder && SelectedAppointments[0].Reminder.TimeBeforeStart == TimeSpan);
			}
		}
		void onSelectedAppointmentsChanged(ObservableCollection<AppointmentItem> oldValue, ObservableCollection<AppointmentItem> newValue) {
			InnerSelectedAppointments = newValue;
		}
	}
}
