/*
 * Provides the shared base for day-style scheduler view controls: a View and VisualData pair,
 * template and style properties for separators, corners and appointment containers, and two
 * read-only layout values, CellWidth and ViewportHeight. Whenever View or VisualData is replaced,
 * the change callbacks move event subscriptions from the old object to the new one. Scroll events
 * update the scroll offsets and ViewportHeight. Presenter resizes, DayCount changes and view
 * changes to GroupSeparatorSize or ResourcesPerPage all lead into UpdateCellWidth, which either
 * stores NaN or asks the subclass's CalculateCellWidth for the value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Visual {
    public abstract class DayViewControlBase : SchedulerViewControlBase {
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public static readonly DependencyProperty BorderTemplateProperty;
        public static readonly DependencyProperty TimeMarkerStyleProperty;
        public static readonly DependencyProperty AllDayAreaSeparatorTemplateProperty;
        public static readonly DependencyProperty GroupSeparatorTemplateProperty;
        public static readonly DependencyProperty DateHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty ResourceHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty TimeRulerHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty AppointmentsContainerStyleProperty;
        public static readonly DependencyProperty AllDayAppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
        public static readonly DependencyProperty AllDayDragAppointmentsContainerStyleProperty;
        public static readonly DependencyProperty AllDayAreaCornerTemplateProperty;
        public static readonly DependencyProperty DateHeadersCornerTemplateProperty;
        public static readonly DependencyProperty ResourceHeadersCornerTemplateProperty;
        public static readonly DependencyProperty HeaderAreaSeparatorTemplateProperty;
        public static readonly DependencyProperty CellWidthProperty;
        public static readonly DependencyProperty ViewportHeightProperty;

        /// <summary>
        /// Private keys for the read-only CellWidth and ViewportHeight properties. Only code
        /// holding a key can write the value, so outside callers and bindings can read these
        /// properties but not set them.
        /// </summary>
        static readonly DependencyPropertyKey CellWidthPropertyKey;
        static readonly DependencyPropertyKey ViewportHeightPropertyKey;

        public DayViewBase View {
            get { return (DayViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        public DayViewVisualDataBase VisualData {
            get { return (DayViewVisualDataBase)GetValue(VisualDataProperty); }
            set { SetValue(VisualDataProperty, value); }
        }
        public DataTemplate BorderTemplate {
            get { return (DataTemplate)GetValue(BorderTemplateProperty); }
            set { SetValue(BorderTemplateProperty, value); }
        }
        public Style TimeMarkerStyle {
            get { return (Style)GetValue(TimeMarkerStyleProperty); }
            set { SetValue(TimeMarkerStyleProperty, value); }
        }
        /// <summary>
        /// Marked obsolete with a warning only (the false argument), so existing code still
        /// compiles. The property stays registered below like the others.
        /// </summary>
        [Obsolete("", false)]
        public DataTemplate AllDayAreaSeparatorTemplate {
            get { return (DataTemplate)GetValue(AllDayAreaSeparatorTemplateProperty); }
            set { SetValue(AllDayAreaSeparatorTemplateProperty, value); }
        }
        public DataTemplate GroupSeparatorTemplate {
            get { return (DataTemplate)GetValue(GroupSeparatorTemplateProperty); }
            set { SetValue(GroupSeparatorTemplateProperty, value); }
        }
        public DataTemplate DateHeaderSeparatorTemplate {
            get { return (DataTemplate)GetValue(DateHeaderSeparatorTemplateProperty); }
            set { SetValue(DateHeaderSeparatorTemplateProperty, value); }
        }
        public DataTemplate ResourceHeaderSeparatorTemplate {
            get { return (DataTemplate)GetValue(ResourceHeaderSeparatorTemplateProperty); }
            set { SetValue(ResourceHeaderSeparatorTemplateProperty, value); }
        }
        public DataTemplate TimeRulerHeaderSeparatorTemplate {
            get { return (DataTemplate)GetValue(TimeRulerHeaderSeparatorTemplateProperty); }
            set { SetValue(TimeRulerHeaderSeparatorTemplateProperty, value); }
        }
        public Style AppointmentsContainerStyle {
            get { return (Style)GetValue(AppointmentsContainerStyleProperty); }
            set { SetValue(AppointmentsContainerStyleProperty, value); }
        }
        public Style AllDayAppointmentsContainerStyle {
            get { return (Style)GetValue(AllDayAppointmentsContainerStyleProperty); }
            set { SetValue(AllDayAppointmentsContainerStyleProperty, value); }
        }
        public Style DragAppointmentsContainerStyle {
            get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); }
            set { SetValue(DragAppointmentsContainerStyleProperty, value); }
        }
        public Style AllDayDragAppointmentsContainerStyle {
            get { return (Style)GetValue(AllDayDragAppointmentsContainerStyleProperty); }
            set { SetValue(AllDayDragAppointmentsContainerStyleProperty, value); }
        }
        public DataTemplate AllDayAreaCornerTemplate {
            get { return (DataTemplate)GetValue(AllDayAreaCornerTemplateProperty); }
            set { SetValue(AllDayAreaCornerTemplateProperty, value); }
        }
        public DataTemplate DateHeadersCornerTemplate {
            get { return (DataTemplate)GetValue(DateHeadersCornerTemplateProperty); }
            set { SetValue(DateHeadersCornerTemplateProperty, value); }
        }
        public DataTemplate ResourceHeadersCornerTemplate {
            get { return (DataTemplate)GetValue(ResourceHeadersCornerTemplateProperty); }
            set { SetValue(ResourceHeadersCornerTemplateProperty, value); }
        }
        public DataTemplate HeaderAreaSeparatorTemplate {
            get { return (DataTemplate)GetValue(HeaderAreaSeparatorTemplateProperty); }
            set { SetValue(HeaderAreaSeparatorTemplateProperty, value); }
        }
        /// <summary>
        /// Written only through the private setter from UpdateCellWidth; NaN means no width could
        /// be computed from the current inputs.
        /// </summary>
        public double CellWidth { get { return (double)GetValue(CellWidthProperty); } private set { SetValue(CellWidthPropertyKey, value); } }
        /// <summary>
        /// Copied from the ScrollViewer's viewport height on each accepted scroll change; it stays
        /// NaN until the first one.
        /// </summary>
        public double ViewportHeight { get { return (double)GetValue(ViewportHeightProperty); } private set { SetValue(ViewportHeightPropertyKey, value); } }

        /// <summary>
        /// Registers every property with a null default, except the two read-only layout values,
        /// which start at NaN. View and VisualData get change callbacks that rewire event handlers.
        /// Each registrator call returns the builder, so the whole chain is one statement ending at
        /// the lone semicolon.
        /// </summary>
        static DayViewControlBase() {
            DependencyPropertyRegistrator<DayViewControlBase>.New()
                .Register(x => x.View, out ViewProperty, (DayViewBase)null, (x, oldValue, newValue) => x.OnViewChanged(oldValue, newValue))
                .Register(x => x.VisualData, out VisualDataProperty, (DayViewVisualDataBase)null, (x, oldValue, newValue) => x.OnVisualDataChanged(oldValue, newValue))
                .Register(x => x.BorderTemplate, out BorderTemplateProperty, (DataTemplate)null)
                .Register(x => x.TimeMarkerStyle, out TimeMarkerStyleProperty, (Style)null)
                .Register(x => x.AllDayAreaSeparatorTemplate, out AllDayAreaSeparatorTemplateProperty, (DataTemplate)null)
                .Register(x => x.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty, (DataTemplate)null)
                .Register(x => x.DateHeaderSeparatorTemplate, out DateHeaderSeparatorTemplateProperty, (DataTemplate)null)
                .Register(x => x.ResourceHeaderSeparatorTemplate, out ResourceHeaderSeparatorTemplateProperty, (DataTemplate)null)
                .Register(x => x.TimeRulerHeaderSeparatorTemplate, out TimeRulerHeaderSeparatorTemplateProperty, (DataTemplate)null)
                .Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, (Style)null)
                .Register(x => x.AllDayAppointmentsContainerStyle, out AllDayAppointmentsContainerStyleProperty, (Style)null)
                .Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, (Style)null)
                .Register(x => x.AllDayDragAppointmentsContainerStyle, out AllDayDragAppointmentsContainerStyleProperty, (Style)null)
                .Register(x => x.AllDayAreaCornerTemplate, out AllDayAreaCornerTemplateProperty, (DataTemplate)null)
                .Register(x => x.DateHeadersCornerTemplate, out DateHeadersCornerTemplateProperty, (DataTemplate)null)
                .Register(x => x.ResourceHeadersCornerTemplate, out ResourceHeadersCornerTemplateProperty, (DataTemplate)null)
                .Register(x => x.HeaderAreaSeparatorTemplate, out HeaderAreaSeparatorTemplateProperty, (DataTemplate)null)
                .RegisterReadOnly(x => x.CellWidth, out CellWidthPropertyKey, out CellWidthProperty, double.NaN)
                .RegisterReadOnly(x => x.ViewportHeight, out ViewportHeightPropertyKey, out ViewportHeightProperty, double.NaN)
                ;
        }
        /// <summary>
        /// Protected because the class is abstract; it hands its own View and VisualData property
        /// identifiers to the base constructor.
        /// </summary>
        protected DayViewControlBase() : base(ViewProperty, VisualDataProperty) {
        }
        /// <summary>
        /// Width of the scrolling panel presenter, or 0 before the presenter exists. A 0 here makes
        /// UpdateCellWidth store NaN instead of computing a width.
        /// </summary>
        protected double ScrollAreaWidth { get { return ScrollPanelPresenter != null ? ScrollPanelPresenter.ActualWidth : 0; } }

        protected override void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
            // ScrollChanged is a routed event, so it also arrives from scroll viewers nested
            // inside this control. Comparing OriginalSource with ScrollViewer keeps only this
            // control's own viewer. Changes that arrive while the control is hidden are also
            // ignored, which leaves the last visible offsets in place.
            if (!IsVisible || ScrollViewer != e.OriginalSource)
                return;
            // The horizontal offset goes through the virtual hook so a subclass can adjust it; the
            // vertical offset and viewport height are taken as reported.
            HorizontalScrollOffset = GetActualHorizontalScrollOffset(e);
            VerticalScrollOffset = e.VerticalOffset;
            ViewportHeight = ScrollViewer.ViewportHeight;
        }
        /// <summary>
        /// Default hook: returns the reported horizontal offset unchanged.
        /// </summary>
        protected virtual double GetActualHorizontalScrollOffset(ScrollChangedEventArgs e) {
            return e.HorizontalOffset;
        }
        /// <summary>
        /// The presenter's ActualWidth feeds ScrollAreaWidth, so any resize of the presenter can
        /// change the cell width.
        /// </summary>
        protected override void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
            UpdateCellWidth();
        }
        /// <summary>
        /// Detaching from the old view before attaching to the new one stops a replaced view from
        /// still triggering width updates here, and keeps the handler from being attached twice.
        /// Either value may be null, for example when the view is first set or is cleared.
        /// </summary>
        protected virtual void OnViewChanged(DayViewBase oldValue, DayViewBase newValue) {
            if (oldValue != null)
                oldValue.DependencyPropertyChanged -= ViewDependencyPropertyChanged;
            if (newValue != null)
                newValue.DependencyPropertyChanged += ViewDependencyPropertyChanged;
        }
        /// <summary>
        /// Same swap as for the view, applied to the visual data's PropertyChanged event.
        /// </summary>
        protected virtual void OnVisualDataChanged(DayViewVisualDataBase oldValue, DayViewVisualDataBase newValue) {
            if (oldValue != null)
                oldValue.PropertyChanged -= VisualDataPropertyChanged;
            if (newValue != null)
                newValue.PropertyChanged += VisualDataPropertyChanged;
        }
        /// <summary>
        /// Only a DayCount change matters here, because DayCount is one of the inputs
        /// UpdateCellWidth checks before computing a width. All other property names are ignored.
        /// </summary>
        void VisualDataPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(DayViewVisualDataBase.DayCount))
                UpdateCellWidth();
        }
        /// <summary>
        /// Recomputes when the view's group separator size or resources per page changes; any other
        /// view property change is ignored.
        /// </summary>
        void ViewDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (e.Property == SchedulerViewBase.GroupSeparatorSizeProperty ||
                e.Property == SchedulerViewBase.ResourcesPerPageProperty)
                UpdateCellWidth();
        }
        /// <summary>
        /// Subclasses supply the actual width. It is called only after UpdateCellWidth has
        /// confirmed that View, its Scheduler and VisualData are set, ScrollAreaWidth is nonzero
        /// and DayCount is positive.
        /// </summary>
        protected abstract double CalculateCellWidth();
        protected void UpdateCellWidth() {
            // Any missing input yields NaN. For example, before the presenter is created
            // ScrollAreaWidth is 0, and with a DayCount of 0 the check fails too. In both cases
            // the width becomes NaN and CalculateCellWidth is never reached.
            if (View == null || View.Scheduler == null || VisualData == null || ScrollAreaWidth == 0 || VisualData.DayCount <= 0) {
                CellWidth = double.NaN;
                return;
            }
            CellWidth = CalculateCellWidth();
        }
    }
}
