/*
 * A text block that shows an appointment's description and can draw a horizontal separator line
 * along its top edge. The view-model provider supplies the appointment's Description, and the
 * control provider copies ActualShowDescription from an AppointmentControlBase. Both paths end in
 * Update, which shows the text only when the flag is set and the description is non-empty.
 * Changing the separator brush or thickness rebuilds a cached Pen and triggers a repaint.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AppointmentDescriptionPresenter : FastTextBlock, INotifyDependencyPropertyChanged {
        public static readonly DependencyProperty SeparatorThicknessProperty;
        public static readonly DependencyProperty SeparatorBrushProperty;
        public double SeparatorThickness {
            get { return (double)GetValue(SeparatorThicknessProperty); }
            set { SetValue(SeparatorThicknessProperty, value); }
        }
        public Brush SeparatorBrush {
            get { return (Brush)GetValue(SeparatorBrushProperty); }
            set { SetValue(SeparatorBrushProperty, value); }
        }
        static AppointmentDescriptionPresenter() {
            DependencyPropertyRegistrator<AppointmentDescriptionPresenter>.New()
                .Register(x => x.SeparatorThickness, out SeparatorThicknessProperty, 1d, x => x.UpdateSeparatorPen())
                .Register(x => x.SeparatorBrush, out SeparatorBrushProperty, null, x => x.UpdateSeparatorPen());
        }
        Pen separatorPen;
        public AppointmentDescriptionPresenter() {
            // The binding path runs through the view model's Appointment into its Description. A
            // value that is not a string becomes null through the as cast, and that collapses the
            // presenter.
            vmProvider = new AppointmentViewModelProvider<AppointmentDescriptionPresenter>(this, binder => {
                binder.BindOneWay((string)null, new string[] { SR.AppointmentViewModel.Appointment, "Description" },
                    (x, v) => { aptDescription = v as string; Update(); }, null, true);
            }, null);
            // The first callback takes a full snapshot from the control. The second callback
            // refreshes only on changes to ActualShowDescription and ignores every other property.
            acProvider = new AppointmentControlProvider<AppointmentDescriptionPresenter>(this, x => Update(x),
                (x, e) => { if ((e.Property == AppointmentControlBase.ActualShowDescriptionProperty)) Update(x); });
            // With the registered defaults (thickness 1, brush null) this leaves the pen null, so
            // no separator is drawn until a brush is assigned.
            UpdateSeparatorPen();
        }
        readonly AppointmentViewModelProvider<AppointmentDescriptionPresenter> vmProvider;
        readonly AppointmentControlProvider<AppointmentDescriptionPresenter> acProvider;
        string aptDescription;
        bool acShowDescription;
        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        /// <summary>
        /// Every dependency property change is re-published through the
        /// INotifyDependencyPropertyChanged event.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
        }
        /// <summary>
        /// The line is placed at half the thickness so the stroke fills y from 0 to thickness; with
        /// a thickness of 2 it is drawn at y = 1 and covers 0 to 2. It is drawn before base
        /// rendering, so the text paints over it.
        /// </summary>
        protected override void OnRender(DrawingContext context) {
            if (separatorPen != null)
                context.DrawLine(separatorPen, new Point(0, SeparatorThickness / 2), new Point(RenderSize.Width, SeparatorThickness / 2));
            base.OnRender(context);
        }
        void UpdateSeparatorPen() {
            // A missing brush or a thickness of zero or less gives no pen at all, rather than an
            // invisible one.
            separatorPen = (SeparatorBrush == null || SeparatorThickness <= 0) ? null : new Pen(SeparatorBrush, SeparatorThickness);
            InvalidateVisual();
        }
        void Update(AppointmentControlBase ac) {
            acShowDescription = ac.ActualShowDescription;
            Update();
        }
        void Update() {
            // Text is assigned even when the presenter is collapsed, so it is already current when
            // the flag turns on.
            Visibility = (acShowDescription && !string.IsNullOrEmpty(aptDescription)) ? Visibility.Visible : Visibility.Collapsed;
            Text = aptDescription;
        }
    }
}
