/*
 * Abstract base for a month view control that publishes two read-only layout values for its
 * template: how many rows of appointments fit (AppointmentsViewport) and the height of one cell
 * (CellHeight). CellHeight is recomputed through UpdateCellHeight when the scroll panel presenter
 * is resized, or when the attached MonthView reports a change to group separator size, resources
 * per page or week count. Subclasses supply the arithmetic in CalculateCellHeight. Changing View
 * moves the property-change subscription from the old view to the new one. Scroll events only copy
 * the offsets.
 */
using System;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class MonthViewControlBase : SchedulerViewControlBase {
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
		public static readonly DependencyProperty AppointmentsViewportProperty;
		/// <summary>
		/// Write key for AppointmentsViewport. Keeping it private means only this class can assign
		/// the value, while bindings read the public AppointmentsViewportProperty.
		/// </summary>
		static readonly DependencyPropertyKey AppointmentsViewportPropertyKey;
		public static readonly DependencyProperty CellHeightProperty;
		static readonly DependencyPropertyKey CellHeightPropertyKey;
		public MonthView View {
			get { return (MonthView)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		public MonthViewVisualDataBase VisualData {
			get { return (MonthViewVisualDataBase)GetValue(VisualDataProperty); }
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
		public DataTemplate DateHeaderSeparatorTemplate {
			get { return (DataTemplate)GetValue(DateHeaderSeparatorTemplateProperty); }
			set { SetValue(DateHeaderSeparatorTemplateProperty, value); }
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
		public DataTemplate HeaderAreaSeparatorTemplate {
			get { return (DataTemplate)GetValue(HeaderAreaSeparatorTemplateProperty); }
			set { SetValue(HeaderAreaSeparatorTemplateProperty, value); }
		}
		/// <summary>
		/// Stays at its registered default of 0 until SetAppointmentsViewport is called.
		/// </summary>
		public int AppointmentsViewport {
			get { return (int)GetValue(AppointmentsViewportProperty); }
			private set { SetValue(AppointmentsViewportPropertyKey, value); }
		}
		/// <summary>
		/// Holds NaN whenever UpdateCellHeight cannot compute a real height, so bindings can tell
		/// "not measured" apart from a size of zero.
		/// </summary>
		public double CellHeight {
			get { return (double)GetValue(CellHeightProperty); }
			private set { SetValue(CellHeightPropertyKey, value); }
		}
		/// <summary>
		/// Only View and VisualData get change callbacks. The two read-only properties start at 0
		/// and NaN.
		/// </summary>
		static MonthViewControlBase() {
			DependencyPropertyRegistrator<MonthViewControlBase>.New()
				.Register(x => x.View, out ViewProperty, null, (x, oldValue, newValue) => x.OnViewChanged(oldValue, newValue))
				.Register(x => x.VisualData, out VisualDataProperty, null, (x, oldValue, newValue) => x.OnVisualDataChanged(oldValue, newValue))
				.Register(x => x.BorderTemplate, out BorderTemplateProperty)
				.Register(x => x.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty)
				.Register(x => x.DateHeaderSeparatorTemplate, out DateHeaderSeparatorTemplateProperty)
				.Register(x => x.ResourceHeaderSeparatorTemplate, out ResourceHeaderSeparatorTemplateProperty)
				.Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty)
				.Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty)
				.Register(x => x.DateHeadersCornerTemplate, out DateHeadersCornerTemplateProperty)
				.Register(x => x.ResourceHeadersCornerTemplate, out ResourceHeadersCornerTemplateProperty)
				.Register(x => x.ResourceHeadersBottomCornerTemplate, out ResourceHeadersBottomCornerTemplateProperty)
				.Register(x => x.HeaderAreaSeparatorTemplate, out HeaderAreaSeparatorTemplateProperty)
				.RegisterReadOnly(x => x.AppointmentsViewport, out AppointmentsViewportPropertyKey, out AppointmentsViewportProperty, 0)
				.RegisterReadOnly(x => x.CellHeight, out CellHeightPropertyKey, out CellHeightProperty, Double.NaN);
		}
		protected MonthViewControlBase()
			: base(ViewProperty, VisualDataProperty) {
		}
		/// <summary>
		/// Returns 0 when there is no presenter, and UpdateCellHeight treats 0 as "not laid out
		/// yet".
		/// </summary>
		protected double ScrollAreaHeight {
			get { return ScrollPanelPresenter != null ? ScrollPanelPresenter.ActualHeight : 0; }
		}
		/// <summary>
		/// NaN and either infinity map to int.MaxValue, so an unbounded size means no row limit.
		/// Finite values are truncated toward zero, for example 412.7 becomes 412.
		/// </summary>
		public void SetAppointmentsViewport(double value) {
			AppointmentsViewport = double.IsNaN(value) || double.IsInfinity(value) ? int.MaxValue : (int)value;
		}
		protected override void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
			// ScrollChanged is a routed event, so it also arrives from scroll viewers nested
			// inside the template. Those events, and any that arrive while the control is hidden,
			// leave the stored offsets untouched.
			if(!IsVisible || ScrollViewer != e.OriginalSource)
				return;
			VerticalScrollOffset = e.VerticalOffset;
			HorizontalScrollOffset = e.HorizontalOffset;
		}
		protected override void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateCellHeight();
		}
		protected abstract double CalculateCellHeight();
		/// <summary>
		/// The handler is detached from the old view before it is attached to the new one, so a
		/// replaced view stops driving this control. Overrides must call this base method or the
		/// subscription is lost.
		/// </summary>
		protected virtual void OnViewChanged(MonthView oldValue, MonthView newValue) {
			if(oldValue != null)
				oldValue.DependencyPropertyChanged -= ViewDependencyPropertyChanged;
			if(newValue != null)
				newValue.DependencyPropertyChanged += ViewDependencyPropertyChanged;
		}
		/// <summary>
		/// Empty hook, raised by the VisualData property callback, for subclasses to override.
		/// </summary>
		protected virtual void OnVisualDataChanged(MonthViewVisualDataBase oldValue, MonthViewVisualDataBase newValue) {
		}
		void ViewDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// Only these three view properties feed into the cell height calculation, so changes
			// to any other property are ignored.
			if(e.Property == SchedulerViewBase.GroupSeparatorSizeProperty ||
				e.Property == SchedulerViewBase.ResourcesPerPageProperty ||
				e.Property == MonthView.WeekCountProperty) {
				UpdateCellHeight();
			}
		}
		/// <summary>
		/// The guard ensures CalculateCellHeight runs only when a view, its scheduler and visual
		/// data are all present and the presenter has a nonzero height. In every other case the
		/// result is NaN.
		/// </summary>
		protected void UpdateCellHeight() {
			if(View == null || View.Scheduler == null || VisualData == null || ScrollAreaHeight == 0) {
				CellHeight = Double.NaN;
				return;
			}
			CellHeight = CalculateCellHeight();
		}
	}
}
