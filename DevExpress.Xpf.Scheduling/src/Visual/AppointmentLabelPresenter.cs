/*
 * Draws an appointment's label as a filled shape whose brush and visibility come from the
 * scheduler's brush provider. By default the geometry is an ellipse stretched to fill the element.
 * Two providers drive refreshes: the view-model provider calls Update when the view model's Label
 * or Brush path changes, and the control provider reports the hosting appointment control. For
 * agenda controls it also reports changes to ActualShowLabel, which is cached in acShowLabel.
 * Every dependency property change is re-raised through DependencyPropertyChanged.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class AppointmentLabelPresenter : Shape, INotifyDependencyPropertyChanged {
        public static readonly DependencyProperty DataProperty;
        private readonly AppointmentViewModelProvider<AppointmentLabelPresenter> vmProvider;
        private readonly AppointmentControlProvider<AppointmentLabelPresenter> acProvider;
        /// <summary>
        /// Starts false and is only set by Update(ac), so until the control provider reports a
        /// host, Update collapses the shape even when a brush exists.
        /// </summary>
        private bool acShowLabel;
        public Geometry Data {
            get { return (Geometry)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        static AppointmentLabelPresenter() {
            DependencyPropertyRegistrator<AppointmentLabelPresenter>.New()
                .OverrideMetadata(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(RenderOptions.EdgeModeProperty, EdgeMode.Unspecified, null, FrameworkPropertyMetadataOptions.None)
                .Register(x => x.Data, out DataProperty, (Geometry)null, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange)
                .OverrideMetadata(Shape.StrokeProperty, Brushes.Black, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(Shape.StrokeThicknessProperty, 1.0, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(Shape.StretchProperty, Stretch.Fill, null, FrameworkPropertyMetadataOptions.None);
        }
        public AppointmentLabelPresenter() {
            // Runs before the providers are created, so a geometry is in place for the first
            // Update; SetCurrentValue leaves the value source alone, so a binding or style can
            // still replace it.
            this.InitGeometry();
            this.vmProvider = new AppointmentViewModelProvider<AppointmentLabelPresenter>(this, (IDataBinder<AppointmentLabelPresenter> binder) => {
                // The bound value itself is ignored; Update re-reads the appointment, label and
                // brush provider on each change.
                binder.BindOneWay(null, new string[] { SR.AppointmentViewModel.Label, "Brush" }, (AppointmentLabelPresenter x, object v) => {
                    this.Update();
                }, Brushes.White, true);
            }, null);
            this.acProvider = new AppointmentControlProvider<AppointmentLabelPresenter>(this, x => {
                this.Update(x);
            }, (x, e) => {
                // Of the control's property changes, only ActualShowLabel on an agenda control
                // triggers a refresh.
                if(ReferenceEquals(e.Property, AgendaAppointmentControl.ActualShowLabelProperty))
                    this.Update(x);
            });
        }
        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        /// <summary>
        /// Falls back to an empty geometry so a null Data renders nothing instead of failing.
        /// </summary>
        protected override Geometry DefiningGeometry { get { return Data ?? Geometry.Empty; } }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null)
                DependencyPropertyChanged(this, e);
        }
        /// <summary>
        /// Non-agenda hosts always allow the label; agenda hosts follow their ActualShowLabel.
        /// </summary>
        void Update(AppointmentControlBase ac) {
            if(ac is AgendaAppointmentControl)
                acShowLabel = ((AgendaAppointmentControl)ac).ActualShowLabel;
            else
                acShowLabel = true;
            Update();
        }
        void Update() {
            SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
            // Without a scheduler, brush provider or view model the fill is cleared, and
            // Visibility keeps whatever value it had.
            if(scheduler == null || scheduler.ActualBrushProvider == null || vmProvider.AppointmentViewModel == null) {
                Fill = null;
                return;
            }
            AppointmentItem appointment = vmProvider.AppointmentViewModel.Appointment;
            AppointmentLabelItem label = vmProvider.AppointmentViewModel.Label;
            Brush brush = scheduler.ActualBrushProvider.GetLabelBrush(appointment, label, null, this);
            this.Fill = brush;
            // Visible only when the host allows the label and the provider returned a brush; a
            // null brush collapses the shape.
            this.Visibility = acShowLabel && this.Fill != null ? Visibility.Visible : Visibility.Collapsed;
        }
        void InitGeometry() {
            // Center 0.5 with radius 1 spans −0.5 to 1.5 on both axes; Stretch.Fill maps those
            // bounds onto the element, producing an ellipse inscribed in it.
            var geometry = new EllipseGeometry { Center = new Point(0.5, 0.5), RadiusX = 1.0, RadiusY = 1.0 };
            this.SetCurrentValue(DataProperty, geometry);
        }
    }
}
