/*
 * Displays the appointment subject, taken from the view model's Appointment.Subject, and adds a
 * separator when a location will follow. Location text and the control's ActualShowLocation flag
 * are also tracked. Any of the three changing recomputes the text.
 */
using DevExpress.Mvvm.Native;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AppointmentSubjectPresenter : FastTextBlock, INotifyDependencyPropertyChanged {
        readonly AppointmentViewModelProvider<AppointmentSubjectPresenter> vmProvider;
        readonly AppointmentControlProvider<AppointmentSubjectPresenter> acProvider;

        string aptSubject;
        string aptLocation;
        bool acShowLocation;


        public AppointmentSubjectPresenter() {
            vmProvider = new AppointmentViewModelProvider<AppointmentSubjectPresenter>(this,
                binder => binder.BindOneWay(path: null, props: new string[] { SR.AppointmentViewModel.Appointment, "Subject" },
                    setter: (x, v) => { x.aptSubject = v as string; Update(); })
                .BindOneWay(path: null, props: new string[] { SR.AppointmentViewModel.Appointment, "Location" },
                    setter: (x, v) => { x.aptLocation = v as string; Update(); }));
            acProvider = new AppointmentControlProvider<AppointmentSubjectPresenter>(this,
                x => { Update(x); }, (x, e) => { if(e.Property == AppointmentControlBase.ActualShowLocationProperty) Update(x); });
        }

        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
        }

        void Update(AppointmentControlBase ac) {
            acShowLocation = ac.ActualShowLocation;
            Update();
        }
        void Update() {
            // The location only counts when the control shows locations and the text is non-empty.
            var containsLocation = acShowLocation ? !string.IsNullOrEmpty(aptLocation) : false;
            // Only the subject and "; " are written here, never the location itself. For example,
            // subject "Review" with location "Room 2" shown gives "Review; ", while a hidden or
            // empty location gives "Review".
            Text = !containsLocation ? aptSubject : aptSubject + "; ";
        }
    }
}
