/*
 * Keeps a bar check item checked only while exactly one appointment is selected and that
 * appointment's label matches LabelItem. The selected collection is handed to the base class,
 * which watches the collection and its items and calls back on changes. Only LabelId changes on an
 * appointment trigger a recheck here.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerLabelBarCheckItemBehavior : SelectedAppointmentsBarCheckItemBehavior {
		public static readonly System.Windows.DependencyProperty SelectedAppointmentsProperty;
		public static readonly System.Windows.DependencyProperty LabelItemProperty;
		/// <summary>
		/// A new SelectedAppointments is passed to the base class for resubscription; a new
		/// LabelItem only rechecks.
		/// </summary>
		static SchedulerLabelBarCheckItemBehavior() {
			PropertyMetadataRegistrator<SchedulerLabelBarCheckItemBehavior> registrator = DependencyPropertyRegistrator<SchedulerLabelBarCheckItemBehavior>.New()
				.Register(x => x.SelectedAppointments, out SelectedAppointmentsProperty, (ObservableCollection<AppointmentItem>)null,
					(x, oldValue, newValue) => x.onSelectedAppointmentsChanged(oldValue, newValue))
				.Register(x => x.LabelItem, out LabelItemProperty, (AppointmentLabelItem)null,
					(x) => x.Update());
		}
		public ObservableCollection<AppointmentItem> SelectedAppointments {
			get { return (ObservableCollection<AppointmentItem>)GetValue(SelectedAppointmentsProperty); }
			set { SetValue(SelectedAppointmentsProperty, value); }
		}
		public AppointmentLabelItem LabelItem {
			get { return (AppointmentLabelItem)GetValue(LabelItemProperty); }
			set { SetValue(LabelItemProperty, value); }
		}
		protected override void AppointmentPropertyChanged(string propertyName) {
			if(propertyName == "LabelId")
				Update();
		}
		protected override void Update() {
			if(this.AssociatedObject == null)
				return;
			if(SelectedAppointments == null || LabelItem == null) {
				AssociatedObject.IsChecked = false;
			} else {
				// object.Equals compares the ids by value, including boxed ids, and treats two
				// null ids as equal. Two selected appointments that share the same label still
				// leave the item unchecked.
				AssociatedObject.IsChecked = SelectedAppointments.Count == 1 && object.Equals(SelectedAppointments[0].LabelId, LabelItem.Id);
			}
		}
		void onSelectedAppointmentsChanged(ObservableCollection<AppointmentItem> oldValue, ObservableCollection<AppointmentItem> newValue) {
			InnerSelectedAppointments = newValue;
		}
	}
}
