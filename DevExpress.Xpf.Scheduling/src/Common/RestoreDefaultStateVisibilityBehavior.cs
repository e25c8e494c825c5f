/*
 * Shows its bar item only while exactly one appointment is selected in the scheduler and that
 * appointment's Type is ChangedOccurrence or DeletedOccurrence. OnAttached binds the private
 * Scheduler property to the item's attached scheduler. Each change of that property moves the
 * SelectedAppointments CollectionChanged handler from the old scheduler to the new one. Every
 * selection change, and every "Type" change on the single selected appointment, re-evaluates
 * IsVisible.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Common {
	public class RestoreDefaultStateVisibilityBehavior : Mvvm.UI.Interactivity.Behavior<BarItem> {
		/// <summary>
		/// Registered in the static constructor with OnSchedulerChanged as its change callback, so
		/// the binding's assignment is what hooks the selection events.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		static readonly DependencyProperty SchedulerProperty;

		SchedulerControl Scheduler { get { return (SchedulerControl)GetValue(SchedulerProperty); } set { SetValue(SchedulerProperty, value); } }

		static RestoreDefaultStateVisibilityBehavior() {
			DependencyPropertyRegistrator<RestoreDefaultStateVisibilityBehavior>.New()
				.Register(x => x.Scheduler, out SchedulerProperty, null, (x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue));
		}

		protected override void OnAttached() {
			base.OnAttached();
			BindingOperations.SetBinding(this, SchedulerProperty, new Binding() { Source = AssociatedObject, Path = new PropertyPath(SchedulerControl.SchedulerProperty) });
		}
		protected override void OnDetaching() {
			base.OnDetaching();
			BindingOperations.ClearBinding(this, SchedulerProperty);
		}

		void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			if (oldValue != null)
				oldValue.SelectedAppointments.CollectionChanged -= OnSelectedAppointmentsCollectionChanged;
			if (newValue != null)
				newValue.SelectedAppointments.CollectionChanged += OnSelectedAppointmentsCollectionChanged;

			// Recomputes at once, since the new scheduler may already have a selection.
			UpdateAppointment();
		}

		void OnSelectedAppointmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateAppointment();

			// Handlers are dropped only from removed items; UpdateAppointment above has already
			// attached one to the new single selection, if there is one.
			if (e.OldItems != null)
				foreach (AppointmentItem item in e.OldItems.OfType<AppointmentItem>())
					item.PropertyChanged -= AppointmentPropertyChanged;

		}

		void UpdateAppointment() {
			if (AssociatedObject == null)
				return;

			SchedulerControl control = SchedulerControl.GetScheduler(AssociatedObject);
			if (control == null)
				return;

			// With zero or several selected items no appointment is watched, and UpdateIsVisibly
			// hides the item.
			if (control.SelectedAppointments.Count != 1) {
				UpdateIsVisibly();
				return;
			}

			control.SelectedAppointments[0].PropertyChanged += AppointmentPropertyChanged;
			UpdateIsVisibly();
		}

		void AppointmentPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "Type")
				UpdateIsVisibly();
		}

		void UpdateIsVisibly() {
			if (AssociatedObject == null)
				return;

			SchedulerControl control = SchedulerControl.GetScheduler(AssociatedObject);
			if (control == null)
				return;

			// For example, one selected ChangedOccurrence gives true; two selected items give
			// false whatever their types.
			AssociatedObject.IsVisible = control.SelectedAppointments.Count == 1 &&
				(control.SelectedAppointments[0].Type == AppointmentType.ChangedOccurrence || control.SelectedAppointments[0].Type == AppointmentType.DeletedOccurrence);
		}


	}
}
