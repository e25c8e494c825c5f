/*
 * Shows an appointment's location text. It is visible only when the control's show-location switch
 * is on and the location is non-empty; otherwise it collapses. The location comes from a
 * view-model binding, the switch from the appointment control, and either change reruns Update.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Editors;
using DevExpress.Mvvm;
using static DevExpress.Xpf.Scheduling.SR;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AppointmentLocationPresenter : FastTextBlock, INotifyDependencyPropertyChanged {
		readonly AppointmentViewModelProvider<AppointmentLocationPresenter> vmProvider;
		readonly AppointmentControlProvider<AppointmentLocationPresenter> acProvider;
		string aptLocation;
		bool acShowLocation;
		public AppointmentLocationPresenter() {
			vmProvider = new AppointmentViewModelProvider<AppointmentLocationPresenter>(this, binder => {
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Location" }, (x, v) => {
					x.aptLocation = v as string;
					Update();
				}, null);
			});
			acProvider = new AppointmentControlProvider<AppointmentLocationPresenter>(this, x => Update(x), (x, e) => {
				if(e.Property == AppointmentControlBase.ActualShowLocationProperty)
					Update(x);
			});
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		void Update(AppointmentControlBase ac) {
			acShowLocation = ac.ActualShowLocation;
			Update();
		}
		void Update() {			
			bool locationShouldShow = acShowLocation && !string.IsNullOrEmpty(aptLocation);
			// Collapsed rather than hidden, so an empty or switched-off location takes no layout
			// space.
			Visibility = locationShouldShow ? Visibility.Visible : Visibility.Collapsed;
			
			// Text is set even while collapsed, so it is already current when the element becomes
			// visible.
			Text = aptLocation;
		}
	}
}
