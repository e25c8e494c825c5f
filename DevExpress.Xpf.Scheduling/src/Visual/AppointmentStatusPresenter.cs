/*
 * Paints the appointment's status brush as this border's background. The brush is bound from the
 * view model's Status.Brush, and the show flag comes from the appointment control's
 * ActualShowStatus. Either change calls Update.
 */
using DevExpress.Mvvm.Native;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AppointmentStatusPresenter : Border, INotifyDependencyPropertyChanged {
        readonly AppointmentViewModelProvider<AppointmentStatusPresenter> vmProvider;
        readonly AppointmentControlProvider<AppointmentStatusPresenter> acProvider;

        Brush aptStatusBrush;
        bool acShowStatus;


        public AppointmentStatusPresenter() {
            vmProvider = new AppointmentViewModelProvider<AppointmentStatusPresenter>(this,
                binder => binder.BindOneWay(path: null, props: new string[] { SR.AppointmentViewModel.Status, "Brush" },
                    setter: (x, v) => { x.aptStatusBrush = v as Brush; Update(); }));
            acProvider = new AppointmentControlProvider<AppointmentStatusPresenter>(this,
                x => { Update(x); }, (x, e) => { if(e.Property == AppointmentControlBase.ActualShowStatusProperty) Update(x); });
        }

        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
        }

        void Update(AppointmentControlBase ac) {
            // Only called with a non-null control, because the control provider skips null
            // controls.
            acShowStatus = ac.ActualShowStatus;
            Update();
        }
        void Update() {
            // Visible only when the control allows status and a brush exists. The background is
            // assigned even when collapsed, so it is ready once shown.
            var isVisible = acShowStatus && aptStatusBrush != null;
            Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            Background = aptStatusBrush;
        }
    }
}
