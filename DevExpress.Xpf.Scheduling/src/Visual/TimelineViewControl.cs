/*
 * Timeline view control that works out cell width, cell height and the number of appointment rows
 * that fit, using the size of its template parts and the settings of its TimelineView. CellHeight
 * and CellWidth are recomputed when the scroll panel presenter is resized, or when the view
 * changes group separator size, resources per page or interval count. AppointmentsViewport is
 * recomputed when the PART_CellsContainersPanel template part is resized or when the view's
 * minimum appointment height changes. When a required object or a measured size is missing, the
 * cell sizes fall back to NaN and the viewport keeps its previous value. Only the vertical scroll
 * offset is tracked.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimelineViewControl : SchedulerViewControlBase {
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
		/// Private write key, so only this class can set AppointmentsViewport while bindings read
		/// the public property.
		/// </summary>
		static readonly DependencyPropertyKey AppointmentsViewportPropertyKey;
		public static readonly DependencyProperty CellHeightProperty;
		static readonly DependencyPropertyKey CellHeightPropertyKey;
		public static readonly DependencyProperty CellWidthProperty;
		/// <summary>
		/// Like CellHeight, CellWidth stays NaN until both the view and a nonzero scroll area width
		/// are available.
		/// </summary>
		static readonly DependencyPropertyKey CellWidthPropertyKey;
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
		public IEnumerable<TimelineDateHeaderViewModel> DateHeaders {
			get { return (IEnumerable<TimelineDateHeaderViewModel>)GetValue(DateHeadersProperty); }
			set { SetValue(DateHeadersProperty, value); }
		}
		public IEnumerable<ResourceHeaderViewModel> ResourceHeaders {
			get { return (IEnumerable<ResourceHeaderViewModel>)GetValue(ResourceHeadersProperty); }
			set { SetValue(ResourceHeadersProperty, value); }
		}
		public IEnumerable<TimelineCellContainerViewModel> CellContainers {
			get { return (IEnumerable<TimelineCellContainerViewModel>)GetValue(CellContainersProperty); }
			set { SetValue(CellContainersProperty, value); }
		}
		public int AppointmentsViewport {
			get { return (int)GetValue(AppointmentsViewportProperty); }
			private set { SetValue(AppointmentsViewportPropertyKey, value); }
		}
		public double CellHeight {
			get { return (double)GetValue(CellHeightProperty); }
			private set { SetValue(CellHeightPropertyKey, value); }
		}
		public double CellWidth {
			get { return (double)GetValue(CellWidthProperty); }
			private set { SetValue(CellWidthPropertyKey, value); }
		}
		/// <summary>
		/// OverrideDefaultStyleKey makes the control look up its default style by its own type.
		/// Unlike View, VisualData is registered without a change callback here.
		/// </summary>
		static TimelineViewControl() {
			DependencyPropertyRegistrator<TimelineViewControl>
				.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.View, out ViewProperty, null, (x, oldValue, newValue) => x.OnViewChanged(oldValue, newValue))
				.Register(x => x.VisualData, out VisualDataProperty)
				.Register(x => x.BorderTemplate, out BorderTemplateProperty)
				.Register(x => x.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty)
				.Register(x => x.ResourceHeaderSeparatorTemplate, out ResourceHeaderSeparatorTemplateProperty)
				.Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty)
				.Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty)
				.Register(x => x.DateHeaders, out DateHeadersProperty)
				.Register(x => x.ResourceHeaders, out ResourceHeadersProperty)
				.Register(x => x.CellContainers, out CellContainersProperty)
				.Register(x => x.DateHeadersCornerTemplate, out DateHeadersCornerTemplateProperty)
				.Register(x => x.ResourceHeadersCornerTemplate, out ResourceHeadersCornerTemplateProperty)
				.Register(x => x.ResourceHeadersBottomCornerTemplate, out ResourceHeadersBottomCornerTemplateProperty)
				.RegisterReadOnly(x => x.AppointmentsViewport, out AppointmentsViewportPropertyKey, out AppointmentsViewportProperty, 0)
				.RegisterReadOnly(x => x.CellHeight, out CellHeightPropertyKey, out CellHeightProperty, Double.NaN)
				.RegisterReadOnly(x => x.CellWidth, out CellWidthPropertyKey, out CellWidthProperty, Double.NaN);
		}
		public TimelineViewControl()
			: base(ViewProperty, VisualDataProperty) {
		}
		protected double ScrollAreaHeight {
			get { return ScrollPanelPresenter == null ? 0 : ScrollPanelPresenter.ActualHeight; }
		}
		/// <summary>
		/// Returns 0 when there is no presenter, and UpdateCellWidth reads 0 as "not laid out".
		/// </summary>
		protected double ScrollAreaWidth {
			get { return ScrollPanelPresenter == null ? 0 : ScrollPanelPresenter.ActualWidth; }
		}
		/// <summary>
		/// Holds the PART_CellsContainersPanel element, which is separate from
		/// ScrollPanelPresenter. Its height, not the presenter's, drives AppointmentsViewport.
		/// </summary>
		FrameworkElement ScrollArea { get; set; }
		/// <summary>
		/// The handler is removed from the previous part before the template is re-applied, so a
		/// discarded element no longer updates the viewport. If the part is missing, ScrollArea
		/// becomes null and AppointmentsViewport stops updating. If the part exists but is not a
		/// FrameworkElement, the cast throws.
		/// </summary>
		public override void OnApplyTemplate() {
			if(ScrollArea != null)
				ScrollArea.SizeChanged -= ScrollArea_SizeChanged;
			base.OnApplyTemplate();
			ScrollArea = (FrameworkElement)this.GetTemplateChild("PART_CellsContainersPanel");
			if(ScrollArea != null)
				ScrollArea.SizeChanged += ScrollArea_SizeChanged;
		}
		/// <summary>
		/// Events from nested scroll viewers, or that arrive while the control is hidden, are
		/// ignored. Only the vertical offset is stored, unlike the month control.
		/// </summary>
		protected override void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
			if(!IsVisible || ScrollViewer != e.OriginalSource)
				return;
			VerticalScrollOffset = e.VerticalOffset;
		}
		/// <summary>
		/// A presenter resize can change both dimensions, so both cell sizes are refreshed.
		/// </summary>
		protected override void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateCellHeight();
			UpdateCellWidth();
		}
		protected void UpdateCellHeight() {
			if(View == null || View.Scheduler == null || VisualData == null || ScrollAreaHeight == 0) {
				CellHeight = double.NaN;
				return;
			}
			CellHeight = CalculateCellHeight();
		}
		/// <summary>
		/// Mirrors UpdateCellHeight but checks the presenter width. A width of 0 yields NaN instead
		/// of calling CalculateCellWidth.
		/// </summary>
		protected void UpdateCellWidth() {
			if(View == null || View.Scheduler == null || VisualData == null || ScrollAreaWidth == 0) {
				CellWidth = double.NaN;
				return;
			}
			CellWidth = CalculateCellWidth();
		}
		void ScrollArea_SizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateAppointmentsViewport();
		}
		/// <summary>
		/// Moves the property-change subscription from the old view to the new one, so only the
		/// current view triggers recalculation.
		/// </summary>
		void OnViewChanged(TimelineView oldValue, TimelineView newValue) {
			if(oldValue != null)
				oldValue.DependencyPropertyChanged -= OnViewDependencyPropertyChanged;
			if(newValue != null)
				newValue.DependencyPropertyChanged += OnViewDependencyPropertyChanged;
		}
		void OnViewDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// The minimum appointment height affects only the row count. The three properties
			// below affect only the cell sizes.
			if(e.Property == TimelineView.AppointmentMinHeightProperty)
				UpdateAppointmentsViewport();
			if(e.Property == SchedulerViewBase.GroupSeparatorSizeProperty ||
				e.Property == SchedulerViewBase.ResourcesPerPageProperty ||
				e.Property == TimelineView.IntervalCountProperty) {
				UpdateCellHeight();
				UpdateCellWidth();
			}
		}
		void UpdateAppointmentsViewport() {
			// Returning early leaves the last AppointmentsViewport in place rather than resetting
			// it to 0.
			if(ScrollArea == null || View == null)
				return;
			// Rows that fit per resource: panel height, divided by resources per page (a single row
			// without grouping), divided by the minimum appointment height, truncated. For example,
			// 600 / 3 / 20 = 10.
			// Floating-point division by zero here produces infinity or NaN before the int cast,
			// and that does not throw.
			double resourceRows = View.Scheduler != null && View.Scheduler.ActualGroupType == SchedulerGroupType.None ? 1d : View.ResourcesPerPage;
			AppointmentsViewport = (int)(ScrollArea.ActualHeight / resourceRows / View.AppointmentMinHeight);
		}
		/// <summary>
		/// Callers reach this method only through UpdateCellHeight, whose guard ensures
		/// View.Scheduler is not null. Without grouping, one cell takes the whole height. With
		/// grouping, the separators between resources are subtracted first and the rest is shared
		/// equally. For example, a height of 600 with 3 resources and a separator size of 6 gives
		/// (600 − 2 × 6) / 3 = 196.
		/// </summary>
		double CalculateCellHeight() {
			if(View.Scheduler.ActualGroupType == SchedulerGroupType.None)
				return ScrollAreaHeight;
			double result = ScrollAreaHeight;
			result -= (View.ResourcesPerPage - 1d) * View.GroupSeparatorSize;
			return result / View.ResourcesPerPage;
		}
		/// <summary>
		/// Splits the visible width evenly across the view's intervals. For example, a width of 900
		/// with 12 intervals gives 75.
		/// </summary>
		double CalculateCellWidth() {
			return ScrollAreaWidth / View.IntervalCount;
		}
	}
}
