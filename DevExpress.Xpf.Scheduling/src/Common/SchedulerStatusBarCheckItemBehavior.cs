/*
 * Checks a bar check item only while exactly one appointment is selected and its status equals
 * StatusItem. The selection is handed to the base class, which calls back on collection changes
 * and on property changes of the selected appointments. Only StatusId changes lead to a recheck.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerStatusBarCheckItemBehavior : SelectedAppointmentsBarCheckItemBehavior {
		public static readonly System.Windows.DependencyProperty SelectedAppointmentsProperty;
		public static readonly System.Windows.DependencyProperty StatusItemProperty;
		static SchedulerStatusBarCheckItemBehavior() {
			PropertyMetadataRegistrator<SchedulerStatusBarCheckItemBehavior> registrator = DependencyPropertyRegistrator<SchedulerStatusBarCheckItemBehavior>.New()
					.Register(x => x.SelectedAppointments, out SelectedAppointmentsProperty, (ObservableCollection<AppointmentItem>)null,
						(x, oldValue, newValue) => x.onSelectedAppointmentsChanged(oldValue, newValue))
					.Register(x => x.StatusItem, out StatusItemProperty, (AppointmentStatusItem)null,
						(x) => x.Update());
		}
		public ObservableCollection<AppointmentItem> SelectedAppointments {
			get { return (ObservableCollection<AppointmentItem>)GetValue(SelectedAppointmentsProperty); }
			set { SetValue(SelectedAppointmentsProperty, value); }
		}
		public AppointmentStatusItem StatusItem {
			get { return (AppointmentStatusItem)GetValue(StatusItemProperty); }
			set { SetValue(StatusItemProperty, value); }
		}
		protected override void AppointmentPropertyChanged(string propertyName) {
			if(propertyName == "StatusId")
				Update();
		}
		protected override void Update() {
			if(this.AssociatedObject == null)
				return;
			// A missing selection or status item unchecks the item. Otherwise the ids are compared
			// with object.Equals, so equal boxed values match and two null ids count as equal.
			if(SelectedAppointments == null || StatusItem == null) {
				AssociatedObject.IsChecked = false;
			} else {
				AssociatedObject.IsChecked = SelectedAppointments.Count == 1 &&
					object.Equals(SelectedAppointments[0].StatusId, StatusItem.Id);
			}
		}
		void onSelectedAppointmentsChanged(ObservableCollection<AppointmentItem> oldValue, ObservableCollection<AppointmentItem> newValue) {
			InnerSelectedAppointments = newValue;
		}
	}
}
