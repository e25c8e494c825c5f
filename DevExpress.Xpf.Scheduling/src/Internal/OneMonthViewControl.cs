/*
 * Hosts a one-month scheduler view, exposing templates and styles for its parts plus two read-only
 * values computed at run time. CellHeight is the scroll area's height divided by the number of
 * weeks in the scheduler's visible interval. It is recomputed when the scroll panel presenter
 * resizes or when the view's group separator size, resources per page or month count change, and
 * it is NaN while any input is missing. OnViewChanged moves that subscription from the old view to
 * the new one. AppointmentsViewport is set from outside through SetAppointmentsViewport, and
 * scroll offsets are copied from the control's own ScrollViewer while it is visible.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class OneMonthViewControl : SchedulerViewControlBase {
        /// <summary>
        /// The only property here with a change callback, OnViewChanged.
        /// </summary>
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public static readonly DependencyProperty BorderTemplateProperty;
        public static readonly DependencyProperty GroupSeparatorTemplateProperty;
        public static readonly DependencyProperty DateHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty ResourceHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty AppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DateHeadersCornerTemplateProperty;
        public static readonly DependencyProperty ResourceHeadersCornerTemplateProperty;
        public static readonly DependencyProperty ResourceHeadersBottomCornerTemplateProperty;
        public static readonly DependencyProperty HeaderAreaSeparatorTemplateProperty;
        /// <summary>
        /// Read-only to callers, default 0; written only through AppointmentsViewportPropertyKey by
        /// SetAppointmentsViewport.
        /// </summary>
        public static readonly DependencyProperty AppointmentsViewportProperty;
        private static readonly DependencyPropertyKey AppointmentsViewportPropertyKey;
        /// <summary>
        /// Read-only, default NaN, which is also what UpdateCellHeight sets whenever it cannot
        /// compute a height.
        /// </summary>
        public static readonly DependencyProperty CellHeightProperty;
        private static readonly DependencyPropertyKey CellHeightPropertyKey;

        static OneMonthViewControl() {
            DependencyPropertyRegistrator<OneMonthViewControl>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.View, out ViewProperty, null, (x, oldValue, newValue) => x.OnViewChanged(oldValue, newValue))
                .Register(x => x.VisualData, out VisualDataProperty, null)
                .Register(x => x.BorderTemplate, out BorderTemplateProperty, null)
                .Register(x => x.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty, null)
                .Register(x => x.DateHeaderSeparatorTemplate, out DateHeaderSeparatorTemplateProperty, null)
                .Register(x => x.ResourceHeaderSeparatorTemplate, out ResourceHeaderSeparatorTemplateProperty, null)
                .Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, null)
                .Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, null)
                .Register(x => x.DateHeadersCornerTemplate, out DateHeadersCornerTemplateProperty, null)
                .Register(x => x.ResourceHeadersCornerTemplate, out ResourceHeadersCornerTemplateProperty, null)
                .Register(x => x.ResourceHeadersBottomCornerTemplate, out ResourceHeadersBottomCornerTemplateProperty, null)
                .Register(x => x.HeaderAreaSeparatorTemplate, out HeaderAreaSeparatorTemplateProperty, null)
                .RegisterReadOnly(x => x.AppointmentsViewport, out AppointmentsViewportPropertyKey, out AppointmentsViewportProperty, 0)
                .RegisterReadOnly(x => x.CellHeight, out CellHeightPropertyKey, out CellHeightProperty, double.NaN);
        }
        /// <summary>
        /// Passes the View and VisualData properties on to the base class.
        /// </summary>
        public OneMonthViewControl()
            : base(ViewProperty, VisualDataProperty) {
        }
        public OneMonthView View { get { return (OneMonthView)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public OneMonthViewVisualDataBase VisualData { get { return (OneMonthViewVisualDataBase)GetValue(VisualDataProperty); } set { SetValue(VisualDataProperty, value); } }
        public DataTemplate BorderTemplate { get { return (DataTemplate)GetValue(BorderTemplateProperty); } set { SetValue(BorderTemplateProperty, value); } }
        public DataTemplate GroupSeparatorTemplate { get { return (DataTemplate)GetValue(GroupSeparatorTemplateProperty); } set { SetValue(GroupSeparatorTemplateProperty, value); } }
        public DataTemplate DateHeaderSeparatorTemplate { get { return (DataTemplate)GetValue(DateHeaderSeparatorTemplateProperty); } set { SetValue(DateHeaderSeparatorTemplateProperty, value); } }
        public DataTemplate ResourceHeaderSeparatorTemplate { get { return (DataTemplate)GetValue(ResourceHeaderSeparatorTemplateProperty); } set { SetValue(ResourceHeaderSeparatorTemplateProperty, value); } }
        public Style AppointmentsContainerStyle { get { return (Style)GetValue(AppointmentsContainerStyleProperty); } set { SetValue(AppointmentsContainerStyleProperty, value); } }
        public Style DragAppointmentsContainerStyle { get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); } set { SetValue(DragAppointmentsContainerStyleProperty, value); } }
        public DataTemplate DateHeadersCornerTemplate { get { return (DataTemplate)GetValue(DateHeadersCornerTemplateProperty); } set { SetValue(DateHeadersCornerTemplateProperty, value); } }
        public DataTemplate ResourceHeadersCornerTemplate { get { return (DataTemplate)GetValue(ResourceHeadersCornerTemplateProperty); } set { SetValue(ResourceHeadersCornerTemplateProperty, value); } }
        public DataTemplate ResourceHeadersBottomCornerTemplate { get { return (DataTemplate)GetValue(ResourceHeadersBottomCornerTemplateProperty); } set { SetValue(ResourceHeadersBottomCornerTemplateProperty, value); } }
        public DataTemplate HeaderAreaSeparatorTemplate { get { return (DataTemplate)GetValue(HeaderAreaSeparatorTemplateProperty); } set { SetValue(HeaderAreaSeparatorTemplateProperty, value); } }
        public int AppointmentsViewport { get { return (int)GetValue(AppointmentsViewportProperty); } private set { SetValue(AppointmentsViewportPropertyKey, value); } }
        public double CellHeight { get { return (double)GetValue(CellHeightProperty); } private set { SetValue(CellHeightPropertyKey, value); } }
        /// <summary>
        /// Zero when there is no presenter, which UpdateCellHeight treats as not measurable.
        /// </summary>
        protected double ScrollAreaHeight { get { return ScrollPanelPresenter != null ? ScrollPanelPresenter.ActualHeight : 0; } }
        
        public void SetAppointmentsViewport(double value) {
            // NaN or infinity gives int.MaxValue; finite values are cast, which truncates toward
            // zero, so 123.9 becomes 123 and -0.5 becomes 0.
            AppointmentsViewport = double.IsNaN(value) || double.IsInfinity(value) ? int.MaxValue : (int)value;
        }

        protected override void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
            // Ignores events while hidden, and events bubbling up from a nested scroll viewer
            // whose OriginalSource is not this control's ScrollViewer.
            if(!IsVisible || ScrollViewer != e.OriginalSource)
                return;

            VerticalScrollOffset = e.VerticalOffset;
            HorizontalScrollOffset = e.HorizontalOffset;
        }
        protected override void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
            // The presenter's height is the numerator of CellHeight, so every resize recomputes
            // it.
            UpdateCellHeight();
        }

        /// <summary>
        /// Unsubscribes the old view first so a replaced view no longer triggers recalculation.
        /// </summary>
        protected virtual void OnViewChanged(OneMonthView oldValue, OneMonthView newValue) {
            if(oldValue != null)
                oldValue.DependencyPropertyChanged -= ViewDependencyPropertyChanged;
            if(newValue != null)
                newValue.DependencyPropertyChanged += ViewDependencyPropertyChanged;
        }
        void ViewDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Only these three view properties trigger recomputation; other view changes leave
            // CellHeight as it is.
            if(e.Property == SchedulerViewBase.GroupSeparatorSizeProperty || e.Property == SchedulerViewBase.ResourcesPerPageProperty || e.Property == OneMonthView.MonthCountProperty)
                UpdateCellHeight();
        }

        void UpdateCellHeight() {
            // Any missing input or a zero height sets NaN instead of dividing.
            if(View == null || View.Scheduler == null || VisualData == null || ScrollAreaHeight == 0) {
                CellHeight = double.NaN;
                return;
            }
            CellHeight = CalculateCellHeight();
        }
        /// <summary>
        /// Days / 7 is integer division, so a 30-day interval counts as 4 weeks (840 / 4 = 210),
        /// and any interval shorter than 7 days gives a zero divisor and an infinite height.
        /// </summary>
        double CalculateCellHeight() {
            // The height is divided by the interval's week count (whole-day count over 7). For example,
            // 840 over a 28-day interval gives 840 / (28 / 7) = 210. The division is done in
            // double, so a zero-day interval yields positive infinity rather than throwing.
            return ScrollAreaHeight / (View.Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days / 7);
        }
    }
}
