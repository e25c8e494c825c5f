/*
 * Checks a bar check item when the bound scheduler has exactly one selected appointment and that
 * appointment is recurring. The selection is taken straight from the scheduler rather than from a
 * property of its own. The item is rechecked on selection changes, on an appointment's Type
 * change, and when a recurrence window shown by the scheduler closes.
 */
using System;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerRecurrenceBarCheckItemBehavior : SelectedAppointmentsBarCheckItemBehavior {
		public static readonly System.Windows.DependencyProperty SchedulerProperty;
		static SchedulerRecurrenceBarCheckItemBehavior() {
			PropertyMetadataRegistrator<SchedulerRecurrenceBarCheckItemBehavior> registrator = DependencyPropertyRegistrator<SchedulerRecurrenceBarCheckItemBehavior>.New()
					.Register(x => x.Scheduler, out SchedulerProperty, (SchedulerControl)null,
						(x, oldValue, newValue) => x.onSchedulerChanged(oldValue, newValue));
		}
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}
		protected override void AppointmentPropertyChanged(string propertyName) {
			if(propertyName == "Type")
				Update();
		}
		protected override void Update() {
			if(this.AssociatedObject == null)
				return;
			if(Scheduler == null) {
				AssociatedObject.IsChecked = false;
			} else {
				AssociatedObject.IsChecked = Scheduler.SelectedAppointments.Count == 1 && Scheduler.SelectedAppointments[0].IsRecurring;
			}
		}
		/// <summary>
		/// The new scheduler's selection and recurrence-window event are hooked before the old
		/// scheduler's event is unhooked. With no scheduler, the base class stops watching any
		/// selection.
		/// </summary>
		void onSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			if(newValue != null) {
				InnerSelectedAppointments = newValue.SelectedAppointments;
				newValue.RecurrenceWindowShowing += new RecurrenceWindowShowingEventHandler(onRecurrenceWindowShowing);
			} else
				InnerSelectedAppointments = null;
			if(oldValue != null) {
				oldValue.RecurrenceWindowShowing -= new RecurrenceWindowShowingEventHandler(onRecurrenceWindowShowing);
			}
		}
		void onRecurrenceWindowShowing(object sender, RecurrenceWindowShowingEventArgs e) {
			// Each shown window gets a one-time Closed handler that removes itself and rechecks,
			// so changes made while the window was open are reflected once it closes.
			e.Window.Closed += new EventHandler(onRecurrenceWindowClosed);
		}
		void onRecurrenceWindowClosed(object sender, EventArgs e) {
			((System.Windows.Window)sender).Closed -= new EventHandler(onRecurrenceWindowClosed);
			this.Update();
		}
	}
}
