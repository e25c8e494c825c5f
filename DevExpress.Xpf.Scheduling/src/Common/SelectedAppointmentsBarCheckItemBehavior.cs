/*
 * Base class for bar check item behaviors whose checked state depends on the selected
 * appointments. Derived classes assign a collection to InnerSelectedAppointments. The base then
 * hooks the collection's CollectionChanged event and each contained appointment's PropertyChanged
 * event. It calls Update on every collection change and passes changed property names to
 * AppointmentPropertyChanged, where derived classes filter them. Hooked appointments are tracked
 * so that a Reset can unhook them without knowing the old items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Scheduling.Common {
	public abstract class SelectedAppointmentsBarCheckItemBehavior : Behavior<BarCheckItem> {
		/// <summary>
		/// Assigning a value unhooks the previous collection and its items before hooking the new
		/// one. The value must be a DXObservableCollection or null, because it is cast to that
		/// type.
		/// </summary>
		protected ObservableCollection<AppointmentItem> InnerSelectedAppointments {
			get { return innerSelectedAppointments; }
			set {
				if(innerSelectedAppointments != null) {
					UnsubscribeAppointmentsPropertyChanged(innerSelectedAppointments);
					((ObservableCollection<AppointmentItem>)innerSelectedAppointments).CollectionChanged -= new NotifyCollectionChangedEventHandler(onSelectedAppointmentsCollectionChanged);
				}
				innerSelectedAppointments = (DXObservableCollection<AppointmentItem>)(object)value;
				if(innerSelectedAppointments != null) {
					((ObservableCollection<AppointmentItem>)innerSelectedAppointments).CollectionChanged += new NotifyCollectionChangedEventHandler(onSelectedAppointmentsCollectionChanged);
					SubscribeAppointmentsPropertyChanged(innerSelectedAppointments);
				}
			}
		}
		protected abstract void Update();
		protected abstract void AppointmentPropertyChanged(string propertyName);
		/// <summary>
		/// The first element decides whether the list holds appointments or groups of appointments.
		/// An empty list hooks nothing.
		/// </summary>
		void SubscribeAppointmentsPropertyChanged(IList appointments) {
			if(appointments.Count > 0 && appointments[0] is AppointmentItem) {
				foreach(AppointmentItem appointment in appointments) {
					SubscrubeAppointmentPropertyChanged(appointment);
				}
			}
			if(appointments.Count > 0 && appointments[0] is IEnumerable<AppointmentItem>) {
				foreach(IEnumerable<AppointmentItem> items in appointments) {
					foreach(AppointmentItem appointment in items) {
						SubscrubeAppointmentPropertyChanged(appointment);
					}
				}
			}
		}
		void SubscrubeAppointmentPropertyChanged(AppointmentItem appointment) {
			// The same appointment can be added more than once, matching one handler per
			// subscription; Remove drops one entry per unsubscription.
			subscribedAppointments.Add(appointment);
			appointment.PropertyChanged += new PropertyChangedEventHandler(onAppointmentPropertyChanged);
		}
		void UnsubscribeAppointmentsPropertyChanged(IList appointments) {
			foreach(AppointmentItem appointment in appointments) {
				subscribedAppointments.Remove(appointment);
				appointment.PropertyChanged -= new PropertyChangedEventHandler(onAppointmentPropertyChanged);
			}
		}
		void onSelectedAppointmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			Update();
			// Update runs first, so the check state follows the new content before subscriptions
			// change. A Reset without old items unhooks every tracked appointment. Add hooks the
			// new items, Remove unhooks the old ones, and Replace and Move only refresh the check
			// state.
			if(e.Action == NotifyCollectionChangedAction.Reset && e.OldItems == null) {
				foreach(var subscribedAppointment in subscribedAppointments) {
					subscribedAppointment.PropertyChanged -= new PropertyChangedEventHandler(onAppointmentPropertyChanged);
				}
				subscribedAppointments.Clear();
				return;
			}
			if(e.Action == NotifyCollectionChangedAction.Add) {
				SubscribeAppointmentsPropertyChanged(e.NewItems);
				return;
			}
			if(e.Action == NotifyCollectionChangedAction.Remove) {
				UnsubscribeAppointmentsPropertyChanged(e.OldItems);
			}
		}
		/// <summary>
		/// Forwards only the property name; the derived class decides whether that property change
		/// matters.
		/// </summary>
		void onAppointmentPropertyChanged(object sender, PropertyChangedEventArgs e) {
			this.AppointmentPropertyChanged(e.PropertyName);
		}
		DXObservableCollection<AppointmentItem> innerSelectedAppointments;
		readonly List<AppointmentItem> subscribedAppointments = new List<AppointmentItem>();
	}
}
