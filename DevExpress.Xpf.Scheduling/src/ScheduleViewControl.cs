/*
 * A WPF control for the timeline view. It registers dependency properties for the view, visual
 * data, templates, styles, header and cell collections, plus read-only size values that only it
 * can set. Scroll events from its own scroll viewer, while visible, update VerticalScrollOffset.
 * Any size change of the scroll panel presenter recomputes CellHeight and CellWidth. NaN in those
 * values means the size cannot be computed yet, because the view, scheduler, visual data or a
 * measured presenter is missing. When resources are grouped, the height is split evenly among the
 * resources on a page after subtracting the separators between them.
 */
namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.Scheduling.Visual;
    using DevExpress.Xpf.Scheduling.VisualData;
    /// <summary>
    /// These attributes tell design tools which control types the CellStyle and AppointmentStyle
    /// styles target.
    /// </summary>
    [StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(TimelineCellControl))]
    [StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(TimelineAppointmentControl))]
    public class ScheduleViewControl : SchedulerViewControlBase {
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public static readonly DependencyProperty BorderTemplateProperty;
        public static readonly DependencyProperty GroupSeparatorTemplateProperty;
        public static readonly DependencyProperty ResourceHeaderSeparatorTemplateProperty;
        public static readonly DependencyProperty AppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DateHeadersCornerTemplateProperty;
        public static readonly DependencyProperty ResourceHeadersCornerTemplateProperty;
        public static readonly DependencyProperty ResourceHeadersBottomCornerTemplateProperty;
        public static readonly DependencyProperty DateHeadersProperty;
        public static readonly DependencyProperty ResourceHeadersProperty;
        public static readonly DependencyProperty CellContainersProperty;
        public static readonly DependencyProperty AppointmentsViewportProperty;
        /// <summary>
        /// The property keys stay private, so only this class can write the read-only values.
        /// </summary>
        static readonly DependencyPropertyKey AppointmentsViewportPropertyKey;
        public static readonly DependencyProperty CellHeightProperty;
        static readonly DependencyPropertyKey CellHeightPropertyKey;
        public static readonly DependencyProperty CellWidthProperty;
        static readonly DependencyPropertyKey CellWidthPropertyKey;
        /// <summary>
        /// Registers every property through the fluent registrator; OverrideDefaultStyleKey makes
        /// the control look up its default style by its own type. Template, style and collection
        /// properties default to null. AppointmentsViewport defaults to 0, and both cell sizes
        /// default to NaN, which marks them as not yet measured.
        /// </summary>
        static ScheduleViewControl() {
            DependencyPropertyRegistrator<ScheduleViewControl>.New()
                .OverrideDefaultStyleKey()
                .Register(it => it.View, out ViewProperty, null as TimelineView)
                .Register(it => it.VisualData, out VisualDataProperty, null as TimelineViewVisualDataBase)
                .Register(it => it.BorderTemplate, out BorderTemplateProperty, null as DataTemplate)
                .Register(it => it.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty, null as DataTemplate)
                .Register(it => it.ResourceHeaderSeparatorTemplate, out ResourceHeaderSeparatorTemplateProperty, null as DataTemplate)
                .Register(it => it.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, null as Style)
                .Register(it => it.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, null as Style)
                .Register(it => it.DateHeaders, out DateHeadersProperty, null as System.Collections.Generic.IEnumerable<TimelineDateHeaderViewModel>)
                .Register(it => it.ResourceHeaders, out ResourceHeadersProperty, null as System.Collections.Generic.IEnumerable<ResourceHeaderViewModel>)
                .Register(it => it.CellContainers, out CellContainersProperty, null as System.Collections.Generic.IEnumerable<ScheduleCellContainerViewModel>)
                .Register(it => it.DateHeadersCornerTemplate, out DateHeadersCornerTemplateProperty, null as DataTemplate)
                .Register(it => it.ResourceHeadersCornerTemplate, out ResourceHeadersCornerTemplateProperty, null as DataTemplate)
                .Register(it => it.ResourceHeadersBottomCornerTemplate, out ResourceHeadersBottomCornerTemplateProperty, null as DataTemplate)
                .RegisterReadOnly(x => x.AppointmentsViewport, out AppointmentsViewportPropertyKey, out AppointmentsViewportProperty, 0)
                .RegisterReadOnly(x => x.CellHeight, out CellHeightPropertyKey, out CellHeightProperty, Double.NaN)
                .RegisterReadOnly(x => x.CellWidth, out CellWidthPropertyKey, out CellWidthProperty, Double.NaN);
        }
        /// <summary>
        /// Passes the View and VisualData property identifiers to the base class.
        /// </summary>
        public ScheduleViewControl() : base(ViewProperty, VisualDataProperty) {
        }
        public TimelineView View {
            get { return (TimelineView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        public TimelineViewVisualDataBase VisualData {
            get { return (TimelineViewVisualDataBase)GetValue(VisualDataProperty); }
            set { SetValue(VisualDataProperty, value); }
        }
        public DataTemplate BorderTemplate {
            get { return (DataTemplate)GetValue(BorderTemplateProperty); }
            set { SetValue(BorderTemplateProperty, value); }
        }
        public DataTemplate GroupSeparatorTemplate {
            get { return (DataTemplate)GetValue(GroupSeparatorTemplateProperty); }
            set { SetValue(GroupSeparatorTemplateProperty, value); }
        }
        public DataTemplate ResourceHeaderSeparatorTemplate {
            get { return (DataTemplate)GetValue(ResourceHeaderSeparatorTemplateProperty); }
            set { SetValue(ResourceHeaderSeparatorTemplateProperty, value); }
        }
        public Style AppointmentsContainerStyle {
            get { return (Style)GetValue(AppointmentsContainerStyleProperty); }
            set { SetValue(AppointmentsContainerStyleProperty, value); }
        }
        public Style DragAppointmentsContainerStyle {
            get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); }
            set { SetValue(DragAppointmentsContainerStyleProperty, value); }
        }
        public DataTemplate DateHeadersCornerTemplate {
            get { return (DataTemplate)GetValue(DateHeadersCornerTemplateProperty); }
            set { SetValue(DateHeadersCornerTemplateProperty, value); }
        }
        public DataTemplate ResourceHeadersCornerTemplate {
            get { return (DataTemplate)GetValue(ResourceHeadersCornerTemplateProperty); }
            set { SetValue(ResourceHeadersCornerTemplateProperty, value); }
        }
        public DataTemplate ResourceHeadersBottomCornerTemplate {
            get { return (DataTemplate)GetValue(ResourceHeadersBottomCornerTemplateProperty); }
            set { SetValue(ResourceHeadersBottomCornerTemplateProperty, value); }
        }
        public System.Collections.Generic.IEnumerable<TimelineDateHeaderViewModel> DateHeaders {
            get { return (System.Collections.Generic.IEnumerable<TimelineDateHeaderViewModel>)GetValue(DateHeadersProperty); }
            set { SetValue(DateHeadersProperty, value); }
        }
        public System.Collections.Generic.IEnumerable<ResourceHeaderViewModel> ResourceHeaders {
            get { return (System.Collections.Generic.IEnumerable<ResourceHeaderViewModel>)GetValue(ResourceHeadersProperty); }
            set { SetValue(ResourceHeadersProperty, value); }
        }
        public System.Collections.Generic.IEnumerable<ScheduleCellContainerViewModel> CellContainers {
            get { return (System.Collections.Generic.IEnumerable<ScheduleCellContainerViewModel>)GetValue(CellContainersProperty); }
            set { SetValue(CellContainersProperty, value); }
        }
        public int AppointmentsViewport {
            get { return (int)GetValue(AppointmentsViewportProperty); }
            private set { SetValue(AppointmentsViewportPropertyKey, value); }
        }
        /// <summary>
        /// Stays NaN until UpdateCellHeight finds everything it needs and a non-zero scroll area
        /// height.
        /// </summary>
        public double CellHeight {
            get { return (double)GetValue(CellHeightProperty); }
            private set { SetValue(CellHeightPropertyKey, value); }
        }
        public double CellWidth {
            get { return (double)GetValue(CellWidthProperty); }
            private set { SetValue(CellWidthPropertyKey, value); }
        }
        /// <summary>
        /// Returns 0 without a presenter, and UpdateCellHeight treats 0 as not measurable.
        /// </summary>
        protected double ScrollAreaHeight {
            get {
                if (this.ScrollPanelPresenter != null)
                    return this.ScrollPanelPresenter.ActualHeight;
                return 0d;
            }
        }
        protected double ScrollAreaWidth {
            get {
                if (this.ScrollPanelPresenter != null)
                    return this.ScrollPanelPresenter.ActualWidth;
                return 0d;
            }
        }
        /// <summary>
        /// ScrollChanged is a routed event that also bubbles up from nested scroll viewers. The
        /// OriginalSource check keeps only this control's own viewer, and events are ignored while
        /// the control is hidden.
        /// </summary>
        protected override void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
            if (!this.IsVisible || this.ScrollViewer != e.OriginalSource) {
                return;
            }
            this.VerticalScrollOffset = e.VerticalOffset;
        }
        /// <summary>
        /// Both sizes are recomputed on every size change, whichever dimension actually changed.
        /// </summary>
        protected override void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
            UpdateCellHeight();
            UpdateCellWidth();
        }
        /// <summary>
        /// Any missing link in the View, Scheduler and VisualData chain, or an unmeasured area,
        /// resets the height to NaN instead of keeping a stale value.
        /// </summary>
        protected void UpdateCellHeight() {
            if (this.View == null || this.View.Scheduler == null || this.VisualData == null || ScrollAreaHeight == 0d)
                CellHeight = Double.NaN;
            else
                CellHeight = CalculateCellHeight();
        }
        protected void UpdateCellWidth() {
            if (this.View == null || this.View.Scheduler == null || this.VisualData == null || ScrollAreaWidth == 0d)
                CellWidth = Double.NaN;
            else
                CellWidth = CalculateCellWidth();
        }
        /// <summary>
        /// Without grouping, one cell takes the full height. Otherwise the separators between the
        /// resources on a page are removed before dividing. For example, 600 pixels, 3 resources
        /// per page and a separator size of 10 give (600 - 2 × 10) / 3 ≈ 193.3.
        /// </summary>
        double CalculateCellHeight() {
            if (this.View.Scheduler.ActualGroupType == DevExpress.XtraScheduler.SchedulerGroupType.None)
                return ScrollAreaHeight;
            double height = ScrollAreaHeight;
            height -= (this.View.ResourcesPerPage - 1) * this.View.GroupSeparatorSize;
            return height / this.View.ResourcesPerPage;
        }
        /// <summary>
        /// The width is always the full scroll area width; unlike the height, it is not split by
        /// resources or separators.
        /// </summary>
        double CalculateCellWidth() {
            return ScrollAreaWidth;
        }
    }
}
