/*
 * Provides the WPF panels that host scheduler visuals: time indicators, time markers, time ruler
 * cells and headers, and appointment controls. Single-item container panels each make one child in
 * CreateChildCore. The plural "containers" panels make one child panel per entry of a view-model
 * list, chosen by a delegate and an expression over the same property. Appointment panels place
 * each AppointmentViewModel on a logical grid through a position function, and non-drag panels
 * write their computed viewport back to the owning IAppointmentsContainer.
 * ScheduleAppointmentsContainerPanel swaps uniform column widths for pixel positions derived from
 * time-scale ticks, which are cached at the start of each arrange pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Visual;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.Native;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// Shows its single TimeIndicatorControl only while the bound DayCellContainerViewModel has
	/// ShowTimeIndicator set, and re-evaluates this when that property changes.
	/// </summary>
	public class TimeIndicatorContainerPanel : SingleItemContainerPanel<TimeIndicatorControl> {
		BindingController<DayCellContainerViewModel> BindingController { get; set; }
		DayCellContainerViewModel ViewModel { get { return BindingController.ViewModel; } }
		public TimeIndicatorContainerPanel() {
			// Setup and OnViewModelPropertyChanged are handed to the controller as callbacks; the
			// panel itself never subscribes to the view model.
			BindingController = new BindingController<DayCellContainerViewModel>(Setup, OnViewModelPropertyChanged);
			// The cast uses as, so a data context of any other type clears the view model to null
			// instead of throwing.
			DataContextChanged += (d, e) =>
				BindingController.ViewModel = e.NewValue as DayCellContainerViewModel;
		}
		/// <summary>
		/// The null check covers a data context that is not a DayCellContainerViewModel; in that
		/// case visibility keeps its current value.
		/// </summary>
		void Setup() {
			if (ViewModel != null)
				IsChildVisible = ViewModel.ShowTimeIndicator;
		}
		void OnViewModelPropertyChanged(PropertyChangedEventArgs e) {
			// Only ShowTimeIndicator changes affect this panel; notifications for all other
			// properties are ignored.
			if (e.PropertyName == "ShowTimeIndicator")
				IsChildVisible = ViewModel.ShowTimeIndicator;
		}
		protected override TimeIndicatorControl CreateChildCore() {
			return new TimeIndicatorControl();
		}
	}
	/// <summary>
	/// Creates one TimeIndicatorContainerPanel for each entry in the view model's Cells list.
	/// </summary>
	public class TimeIndicatorContainersPanel : SingleItemContainersPanel<TimeIndicatorContainerPanel> {
		public TimeIndicatorContainersPanel()
			: base(x => ((DayCellContainerViewModel)x).Cells, x => ((DayCellContainerViewModel)x).Cells) { }
		protected override TimeIndicatorContainerPanel CreateChildCore() {
			return new TimeIndicatorContainerPanel();
		}
	}
	/// <summary>
	/// Holds one indicator with vertical orientation, unlike the default-constructed indicator used
	/// by TimeIndicatorContainerPanel.
	/// </summary>
	public class TimelineIndicatorContainerPanel : SingleItemContainerPanel<TimeIndicatorControl> {
		protected override TimeIndicatorControl CreateChildCore() {
			var result = new TimeIndicatorControl() {
				Orientation = Orientation.Vertical
			};
			return result;
		}
	}
	/// <summary>
	/// Vertical time indicator whose layout follows a horizontal scroll position (HorizontalOffset)
	/// and zoom (HorizontalViewport).
	/// </summary>
	public class ScheduleIndicatorContainerPanel : SingleItemContainerPanel<TimeIndicatorControl> {
		public static readonly DependencyProperty HorizontalViewportProperty;
		public static readonly DependencyProperty HorizontalOffsetProperty;
		static ScheduleIndicatorContainerPanel() {
			// Viewport defaults to 1 and offset to 0; a change to either invalidates measure, so
			// both measure and arrange run again.
			DependencyPropertyRegistrator<ScheduleIndicatorContainerPanel>.New()
				.Register(x => x.HorizontalViewport, out HorizontalViewportProperty, 1d, (d, e) => d.InvalidateMeasure())
				.Register(x => x.HorizontalOffset, out HorizontalOffsetProperty, 0d, (d, e) => d.InvalidateMeasure());
		}
		public double HorizontalOffset {
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}
		public double HorizontalViewport {
			get { return (double)GetValue(HorizontalViewportProperty); }
			set { SetValue(HorizontalViewportProperty, value); }
		}
		protected override TimeIndicatorControl CreateChildCore() {
			var result = new TimeIndicatorControl() {
				Orientation = Orientation.Vertical
			};
			return result;
		}
		protected override Size BeforeMeasureOverride(Size avSize) {
			// Measure supplies the reciprocal of the viewport, so a viewport of 0.5 passes a
			// factor of 2 to ApplyTransform together with the offset.
			var result = ScalablePanelHelper.ApplyTransform(avSize, 0, 1, HorizontalOffset, (1 / HorizontalViewport));
			return base.BeforeMeasureOverride(result);
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			// Arrange applies only the offset, with a factor of 1, and passes the original rect
			// size as the last argument.
			var result = ScalablePanelHelper.ApplyTransform(avRect, 0, 1, HorizontalOffset, 1, avRect.Size);
			return base.ArrangeOverrideCore(result);
		}
	}
	/// <summary>
	/// Creates one vertical-indicator panel for each entry in the Cells list of a
	/// TimelineCellContainerViewModelBase.
	/// </summary>
	public class TimelineTimeIndicatorContainersPanel : SingleItemContainersPanel<TimelineIndicatorContainerPanel> {
		public TimelineTimeIndicatorContainersPanel()
			: base(x => ((TimelineCellContainerViewModelBase)x).Cells, x => ((TimelineCellContainerViewModelBase)x).Cells) { }
		protected override TimelineIndicatorContainerPanel CreateChildCore() {
			return new TimelineIndicatorContainerPanel();
		}
	}
	public class TimeMarkerContainerPanel : SingleItemContainerPanel<TimeMarkerControl> {
		protected override TimeMarkerControl CreateChildCore() {
			return new TimeMarkerControl();
		}
	}
	public class TimeRulerHeadersPanel : ItemsContainerPanel<TimeRulerHeaderControl> {
		protected override TimeRulerHeaderControl CreateChildCore() {
			return new TimeRulerHeaderControl();
		}
	}
	public class TimeRulersContainerPanel : ItemsContainerPanel<TimeRulerCellControl> {
		protected override TimeRulerCellControl CreateChildCore() {
			return new TimeRulerCellControl();
		}
	}
	/// <summary>
	/// Creates one TimeRulersContainerPanel per entry of TimeRulerViewModel.Items, which is cast to
	/// a non-generic IList for the base class.
	/// </summary>
	public class TimeRulersContainersPanel : ItemsContainersPanel<TimeRulersContainerPanel> {
		public TimeRulersContainersPanel()
			: base(x => (System.Collections.IList)((TimeRulerViewModel)x).Items, x => (System.Collections.IList)((TimeRulerViewModel)x).Items) {
		}
		protected override TimeRulersContainerPanel CreateChildCore() {
			return new TimeRulersContainerPanel();
		}
	}
	/// <summary>
	/// Lays out appointment controls on a logical grid: each item's cell comes from the getPosition
	/// function, and each control comes from the createChild factory.
	/// </summary>
	public abstract class AppointmentsContainerPanelBase<TChild> : ItemsContainerGridScalablePanel<TChild>
		where TChild : AppointmentControl {
		/// <summary>
		/// Supplied by the derived constructor and called by the sealed CreateChildCore, so
		/// subclasses pick the control type without overriding creation.
		/// </summary>
		readonly Func<TChild> createChild;
		protected static DayAppointmentControl CreateDayAppointmentControl() {
			return new DayAppointmentControl();
		}
		protected static AllDayAppointmentControl CreateAllDayAppointmentControl() {
			return new AllDayAppointmentControl();
		}
		protected static DayAppointmentDragControl CreateDayViewAppointmentDragControl() {
			return new DayAppointmentDragControl();
		}
		protected static AllDayAppointmentDragControl CreateAllDayViewAppointmentDragControl() {
			return new AllDayAppointmentDragControl();
		}
		protected static MonthAppointmentControl CreateMonthAppointmentControl() {
			return new MonthAppointmentControl();
		}
		protected static TimelineAppointmentControl CreateTimelineAppointmentControl() {
			return new TimelineAppointmentControl();
		}
		protected static MonthAppointmentDragControl CreateMonthDragAppointmentControl() {
			return new MonthAppointmentDragControl();
		}
		protected static TimelineAppointmentDragControl CreateTimelineDragAppointmentControl() {
			return new TimelineAppointmentDragControl();
		}
		/// <summary>
		/// Day layout keeps Row first and Column second, passes ColumnsCount as the fifth value and
		/// NaN as the last.
		/// </summary>
		protected static ItemsContainerGridPanelData.Position GetDayPosition(object item) {
			var appointmentViewModel = (AppointmentViewModel)item;
			return new ItemsContainerGridPanelData.Position(appointmentViewModel.Row,
				appointmentViewModel.RowSpan, appointmentViewModel.Column,
				appointmentViewModel.ColumnSpan, appointmentViewModel.ColumnsCount,
				double.NaN);
		}
		/// <summary>
		/// All-day layout swaps the axes compared with GetDayPosition: Column and ColumnSpan go
		/// first, Row and RowSpan second, with a fixed 1 and NaN at the end.
		/// </summary>
		protected static ItemsContainerGridPanelData.Position GetAllDayPosition(object item) {
			var appointmentViewModel = (AppointmentViewModel)item;
			return new ItemsContainerGridPanelData.Position(appointmentViewModel.Column,
				appointmentViewModel.ColumnSpan, appointmentViewModel.Row,
				appointmentViewModel.RowSpan, 1, double.NaN);
		}
		/// <summary>
		/// Month and timeline positions are built the same way: axes swapped as in all-day, a fixed
		/// 1, and ColumnsCount as the last value.
		/// </summary>
		protected static ItemsContainerGridPanelData.Position GetMonthPosition(object item) {
			var appointmentViewModel = (AppointmentViewModel)item;
			return new ItemsContainerGridPanelData.Position(appointmentViewModel.Column,
				appointmentViewModel.ColumnSpan, appointmentViewModel.Row,
				appointmentViewModel.RowSpan, 1, appointmentViewModel.ColumnsCount);
		}
		protected static ItemsContainerGridPanelData.Position GetTimelinePosition(object item) {
			var appointmentViewModel = (AppointmentViewModel)item;
			return new ItemsContainerGridPanelData.Position(appointmentViewModel.Column,
				appointmentViewModel.ColumnSpan, appointmentViewModel.Row,
				appointmentViewModel.RowSpan, 1, appointmentViewModel.ColumnsCount);
		}
		protected AppointmentsContainerPanelBase(Func<object, ItemsContainerGridPanelData.Position> getPosition, ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager, Func<TChild> createChild)
			: base(getPosition, itemsSourceManager) {
			this.createChild = createChild;
		}
		/// <summary>
		/// Drag panels override this to false so their viewport never overwrites the one published
		/// by the main appointment panel.
		/// </summary>
		protected virtual bool PassViewportToOwnerData { get { return true; } }
		protected override void CalculateViewport(Size? size) {
			// The base class computes MaxViewport first; only after that is the value pushed to
			// the owner.
			base.CalculateViewport(size);
			if (!PassViewportToOwnerData)
				return;
			// Item data attached to this panel takes priority over DataContext; if neither is an
			// IAppointmentsContainer, nothing is written.
			var info = ItemData.GetItemData(this);
			var container = info != null ? info.Data as IAppointmentsContainer : this.DataContext as IAppointmentsContainer;
			if (container != null)
				container.AppointmentsViewport = MaxViewport;
		}
		/// <summary>
		/// Only selected appointments are kept; any other data, including non-appointment objects,
		/// returns false.
		/// </summary>
		protected override bool CanSurvive(object data) {
			var appointment = data as AppointmentViewModel;
			if (appointment == null) return false;
			return appointment.IsSelected;
		}
		/// <summary>
		/// A control is reused when both the Appointment and the Resource match under ==; the casts
		/// throw if either item is not an AppointmentViewModel.
		/// </summary>
		protected override bool CanReuseOldItem(object oldItem, object newItem) {
			var oldAppointment = (AppointmentViewModel)oldItem;
			var newAppointment = (AppointmentViewModel)newItem;
			return oldAppointment.Appointment == newAppointment.Appointment && oldAppointment.Resource == newAppointment.Resource;
		}
		protected sealed override TChild CreateChildCore() {
			return createChild();
		}
		/// <summary>
		/// Fades through OpacityInternal instead of the control's Opacity property.
		/// </summary>
		protected override void SetOpacity(TChild child, double value) {
			child.OpacityInternal = value;
		}
	}
	/// <summary>
	/// Same layout as the base panel, but never publishes its viewport to the owning container.
	/// </summary>
	public abstract class DragAppointmentsContainerPanelBase<TChild> : AppointmentsContainerPanelBase<TChild>
		where TChild : AppointmentControl {
		protected DragAppointmentsContainerPanelBase(Func<object, ItemsContainerGridPanelData.Position> getPosition, ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager, Func<TChild> createChild)
			: base(getPosition, itemsSourceManager, createChild) {
		}
		protected override bool PassViewportToOwnerData { get { return false; } }
	}
	/// <summary>
	/// Groups child appointment panels, one per list entry; the list is picked by the initializer
	/// tuple passed to the constructor.
	/// </summary>
	public abstract class AppointmentsContainersPanelBase<TChildContainer, TChild> : ItemsContainerGridsPanel<TChildContainer>
		where TChildContainer : AppointmentsContainerPanelBase<TChild>
		where TChild : AppointmentControl {
		/// <summary>
		/// Returns a delegate and a matching expression that both read
		/// ICellContainerViewModel.Appointments; the constructor splits the tuple into the two base
		/// arguments.
		/// </summary>
		protected static Tuple<Func<object, System.Collections.IList>, Expression<Func<object, System.Collections.IList>>> GetAppointmentsInitializer() {
			Func<object, System.Collections.IList> func = x => (System.Collections.IList)((ICellContainerViewModel)x).Appointments;
			Expression<Func<object, System.Collections.IList>> expression = x => (System.Collections.IList)((ICellContainerViewModel)x).Appointments;
			return Tuple.Create(func, expression);
		}
		/// <summary>
		/// Same shape as GetAppointmentsInitializer but reads DragAppointments.
		/// </summary>
		protected static Tuple<Func<object, System.Collections.IList>, Expression<Func<object, System.Collections.IList>>> GetDragAppointmentsInitializer() {
			Func<object, System.Collections.IList> func = x => (System.Collections.IList)((ICellContainerViewModel)x).DragAppointments;
			Expression<Func<object, System.Collections.IList>> expression = x => (System.Collections.IList)((ICellContainerViewModel)x).DragAppointments;
			return Tuple.Create(func, expression);
		}
		protected AppointmentsContainersPanelBase(Tuple<Func<object, System.Collections.IList>, Expression<Func<object, System.Collections.IList>>> initializer)
			: base(initializer.Item1, initializer.Item2) {
		}
	}
	public class DayAppointmentsContainerPanel : AppointmentsContainerPanelBase<DayAppointmentControl> {
		/// <summary>
		/// The parameterless constructor passes a null items source manager on to the base class.
		/// </summary>
		public DayAppointmentsContainerPanel()
			: this(null) {
		}
		public DayAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetDayPosition, itemsSourceManager, CreateDayAppointmentControl) { }
	}
	public class AllDayAppointmentsContainerPanel : AppointmentsContainerPanelBase<AllDayAppointmentControl> {
		/// <summary>
		/// Overrides the ColumnsCount default to 1 for this panel type.
		/// </summary>
		static AllDayAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<AllDayAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, 1d, null);
		}
		public AllDayAppointmentsContainerPanel()
			: this(null) {
		}
		public AllDayAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetAllDayPosition, itemsSourceManager, CreateAllDayAppointmentControl) { }
	}
	public class MonthAppointmentsContainerPanel : AppointmentsContainerPanelBase<MonthAppointmentControl> {
		static MonthAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<MonthAppointmentsContainerPanel>.New();
		}
		public MonthAppointmentsContainerPanel()
			: this(null) {
		}
		public MonthAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetMonthPosition, itemsSourceManager, CreateMonthAppointmentControl) { }
	}
	public class TimelineAppointmentsContainerPanel : AppointmentsContainerPanelBase<TimelineAppointmentControl> {
		public TimelineAppointmentsContainerPanel()
			: this(null) {
		}
		public TimelineAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetTimelinePosition, itemsSourceManager, CreateTimelineAppointmentControl) { }
	}
	/// <summary>
	/// Timeline appointment panel whose horizontal positions come from tick times of the view's
	/// main time scale, not from equal column widths.
	/// </summary>
	public class ScheduleAppointmentsContainerPanel : TimelineAppointmentsContainerPanel {
		static ScheduleAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<ScheduleAppointmentsContainerPanel>.New()
				.Register(x => x.View, out ViewProperty, null);
		}
		/// <summary>
		/// Rebuilt at each arrange: entry i is the start of the i-th scale interval counted from
		/// the floored scheduler start.
		/// </summary>
		List<DateTime> tickTimeCache = new List<DateTime>();
		public static readonly DependencyProperty ViewProperty;
		public ViewBase View {
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		/// <summary>
		/// A scroll only shifts children, so arrange is enough; a viewport change alters sizes, so
		/// measure must run again.
		/// </summary>
		protected override void OnHorizontalOffsetChanged() {
			InvalidateArrange();
		}
		protected override void OnHorizontalViewportChanged() {
			InvalidateMeasure();
		}
		protected override Rect BeforeArrangeOverride(Rect avRect) {
			tickTimeCache.Clear();
			// Takes the highest ceiling of Column + ColumnSpan over all children; for example, a
			// column of 2.5 with span 1 gives 4, so entries 0 to 4 are cached and
			// GetIntervalPxWidth can index the end edge.
			int maxCol = 0;
			foreach(TimelineAppointmentControl child in ChildrenCore) {
				var item = GetInfo(child);
				maxCol = Math.Max(maxCol, (int)Math.Ceiling(item.pos.Column + item.pos.ColumnSpan));
			}
			var scale = View.TimelineView.ScaleController.GetMainTimeScale();
			// With no main time scale the cache stays empty; GetItemArrangeRect then returns an
			// empty rect before it reads the cache.
			if (scale != null) {
				var date = scale.Floor(View.Scheduler.Start);
				for (int i = 0; i <= maxCol; i++) {
					tickTimeCache.Add(date);
					date = scale.GetNextTimeRange(date).Start;
				}
			}
			return base.BeforeArrangeOverride(avRect);
		}
		/// <summary>
		/// Runs the arrange steps in order: correct the rect, call BeforeArrangeOverride (which
		/// fills tickTimeCache), arrange the children, call AfterArrangeOverride, and correct
		/// again, so the cache is ready before any item rect is computed.
		/// </summary>
		protected override Size ArrangeOverride(Size avSize) {
			var screenRect = new Rect(default(Point), avSize);
			var rectToArrange = this.CorrectRect(screenRect);
			rectToArrange = this.BeforeArrangeOverride(rectToArrange);
			var actualRect = this.ArrangeOverrideCore(rectToArrange);
			actualRect = this.AfterArrangeOverride(actualRect);
			actualRect = this.CorrectRect(actualRect);
			return actualRect.Size;
		}
		/// <summary>
		/// Places a child horizontally by time: the left edge is the pixel position of its start
		/// column, and the width is the pixel distance to its end column; Y and Height still come
		/// from the base grid rect.
		/// </summary>
		internal override Rect GetItemArrangeRect(ChildInfo info, Rect avRect, double logicalColumnsCount, double logicalRowsCount, double hPxOffset, double vPxOffset) {
			var scale = View.TimelineView.ScaleController.GetMainTimeScale();
			var visualScaleController = View.TimelineView.ScaleController as ScheduleViewTimeScaleController;
			// Without a main scale, or when the controller is not a
			// ScheduleViewTimeScaleController, the child gets an empty rect.
			if (scale == null || visualScaleController == null)
				return new Rect();
			var pxPerTimeSpan = visualScaleController.TimeSpanPerPixel;
			// A zero TimeSpanPerPixel would make the division in GetIntervalPxWidth meaningless,
			// so the base grid layout is used instead.
			if (pxPerTimeSpan == TimeSpan.Zero)
				return base.GetItemArrangeRect(info, avRect, logicalColumnsCount, logicalRowsCount, hPxOffset, vPxOffset);
			var intervalPxWidthStart = GetIntervalPxWidth(info.pos.Column, scale, pxPerTimeSpan);
			// Width is the end edge's offset minus the start edge's offset, both measured from the
			// floored scheduler start.
			var intervalPxWidthEnd = GetIntervalPxWidth(info.pos.ColumnSpan + info.pos.Column, scale, pxPerTimeSpan) - intervalPxWidthStart;
			var leftNormalized = GetChildNormalizedWidth(intervalPxWidthStart, 0, 1, 1);
			var rightNormalized = GetChildNormalizedWidth(intervalPxWidthEnd, 0, 1, 1);
			var result = base.GetItemArrangeRect(info, avRect, logicalColumnsCount, logicalRowsCount, hPxOffset, vPxOffset);
			// The horizontal pixel offset is added to the time-based left edge, and the vertical
			// offset is added to the grid's Y.
			var p1 = new Point(leftNormalized + hPxOffset, result.Y + vPxOffset);
			var p2 = new Point(p1.X + rightNormalized, p1.Y + result.Height);
			result = new Rect(p1, p2);
			return result;
		}
		/// <summary>
		/// Turns a fractional column index into pixels: the integer part selects a cached tick, the
		/// fraction adds that share of the tick's duration, and the time elapsed since the floored
		/// scheduler start is divided by tsppx. For example, with hourly ticks, an interval of 2.25
		/// and one minute per pixel: 2h + 15m gives 135 pixels.
		/// </summary>
		double GetIntervalPxWidth(double interval, ITimeScale timescale, TimeSpan tsppx) {
			int index = (int)Math.Floor(interval);
			var date = tickTimeCache[index];
			// Whole-number intervals land exactly on a tick, so no partial duration is added.
			if (interval % 1 > 0) {
				date = date.Add(timescale.GetTimeRange(date).Duration.MultiplyExact(interval % 1));
			}
			return (date - timescale.Floor(View.Scheduler.Start)).Divide(tsppx);
		}
	}
	/// <summary>
	/// Drag counterpart of the schedule panel: it uses timeline positions, ColumnsCount defaults to
	/// 1, and it keeps the base grid arrangement with no time-based placement.
	/// </summary>
	public class ScheduleDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<TimelineAppointmentDragControl> {
		static ScheduleDragAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<ScheduleDragAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, 1d, null);
		}
		public ScheduleDragAppointmentsContainerPanel()
			: this(null) {
		}
		public ScheduleDragAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetTimelinePosition, itemsSourceManager, CreateTimelineDragAppointmentControl) { }
	}
	/// <summary>
	/// Drag panel for the day view; it uses day positions and does not publish its viewport.
	/// </summary>
	public class DayDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<DayAppointmentDragControl> {
		public DayDragAppointmentsContainerPanel()
			: this(null) {
		}
		public DayDragAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(GetDayPosition, itemsSourceManager, CreateDayViewAppointmentDragControl) { }
	}
}
