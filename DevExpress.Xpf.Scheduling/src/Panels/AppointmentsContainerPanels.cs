/*
 * Provides the WPF panels that lay out the scheduler's appointment, cell and header layers, with
 * one variant per view (day, all-day, month, timeline). The drag container panels hand the base
 * class a position function, an items source manager and a factory for their drag controls. The
 * outer "containers" panels choose an appointments or drag-appointments initializer and build one
 * child container panel per item through CreateChildCore. Several static constructors lower a
 * column-count default to 1 for their own type. The scalable panels scale child rectangles
 * horizontally through ScalablePanelHelper, and the header panels set each child's border flags
 * just before measuring it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// All-day drag layer: positions come from GetAllDayPosition and children are made by
	/// CreateAllDayViewAppointmentDragControl, both passed to the base constructor.
	/// </summary>
	public class AllDayDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<AllDayAppointmentDragControl> {
		/// <summary>
		/// Overrides the ColumnsCountProperty default to 1 for this type only; other types keep the
		/// default registered on the base.
		/// </summary>
		static AllDayDragAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<AllDayDragAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		/// <summary>
		/// Chains to the manager-taking constructor with a null items source manager, so it can be
		/// used from XAML.
		/// </summary>
		public AllDayDragAppointmentsContainerPanel() : this(null) { }
		public AllDayDragAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) : base(GetAllDayPosition, itemsSourceManager, CreateAllDayViewAppointmentDragControl) { }
	}
	/// <summary>
	/// Month drag layer, built the same way as the all-day one but with month positions and month
	/// drag controls.
	/// </summary>
	public class MonthDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<MonthAppointmentDragControl> {
		static MonthDragAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<MonthDragAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public MonthDragAppointmentsContainerPanel() : this(null) { }
		public MonthDragAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) : base(GetMonthPosition, itemsSourceManager, CreateMonthDragAppointmentControl) { }
	}
	/// <summary>
	/// Timeline drag layer, built the same way with timeline positions and timeline drag controls.
	/// </summary>
	public class TimelineDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<TimelineAppointmentDragControl> {
		static TimelineDragAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<TimelineDragAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public TimelineDragAppointmentsContainerPanel() : this(null) { }
		public TimelineDragAppointmentsContainerPanel(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) : base(GetTimelinePosition, itemsSourceManager, CreateTimelineDragAppointmentControl) { }
	}
	/// <summary>
	/// Unlike the all-day, month and timeline variants, the day panel overrides neither the
	/// item-container column count nor the scroll aggregator manager, so both keep their base
	/// behavior.
	/// </summary>
	public class DayAppointmentsContainersPanel : AppointmentsContainersPanelBase<DayAppointmentsContainerPanel, DayAppointmentControl> {
		public DayAppointmentsContainersPanel() : base(GetAppointmentsInitializer()) { }
		protected override DayAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new DayAppointmentsContainerPanel(itemsSourceManager);
		}
	}
	/// <summary>
	/// Outer all-day panel that creates one AllDayAppointmentsContainerPanel per item and uses the
	/// appointments initializer.
	/// </summary>
	public class AllDayAppointmentsContainersPanel : AppointmentsContainersPanelBase<AllDayAppointmentsContainerPanel, AllDayAppointmentControl> {
		static AllDayAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<AllDayAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public AllDayAppointmentsContainersPanel() : base(GetAppointmentsInitializer()) { }
		/// <summary>
		/// Each child gets AdditionalRowsCount of 0.5 before it is returned; none of the other
		/// panels here set this value.
		/// </summary>
		protected override AllDayAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			var result = new AllDayAppointmentsContainerPanel(itemsSourceManager);
			result.AdditionalRowsCount = 0.5;
			return result;
		}
		/// <summary>
		/// Returns a manager constructed with true instead of the base one; every variant except
		/// the two day panels does the same.
		/// </summary>
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	public class MonthAppointmentsContainersPanel : AppointmentsContainersPanelBase<MonthAppointmentsContainerPanel, MonthAppointmentControl> {
		static MonthAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<MonthAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public MonthAppointmentsContainersPanel() : base(GetAppointmentsInitializer()) { }
		protected override MonthAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new MonthAppointmentsContainerPanel(itemsSourceManager);
		}
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	public class TimelineAppointmentsContainersPanel : AppointmentsContainersPanelBase<TimelineAppointmentsContainerPanel, TimelineAppointmentControl> {
		static TimelineAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<TimelineAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public TimelineAppointmentsContainersPanel() : base(GetAppointmentsInitializer()) { }
		protected override TimelineAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new TimelineAppointmentsContainerPanel(itemsSourceManager);
		}
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	/// <summary>
	/// Drag counterpart of the day panel: the drag-appointments initializer replaces the
	/// appointments initializer, and the children are DayDragAppointmentsContainerPanel instances.
	/// </summary>
	public class DayDragAppointmentsContainersPanel : AppointmentsContainersPanelBase<DayDragAppointmentsContainerPanel, DayAppointmentDragControl> {
		public DayDragAppointmentsContainersPanel() : base(GetDragAppointmentsInitializer()) { }
		protected override DayDragAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new DayDragAppointmentsContainerPanel(itemsSourceManager);
		}
	}
	public class AllDayDragAppointmentsContainersPanel : AppointmentsContainersPanelBase<AllDayDragAppointmentsContainerPanel, AllDayAppointmentDragControl> {
		static AllDayDragAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<AllDayDragAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public AllDayDragAppointmentsContainersPanel() : base(GetDragAppointmentsInitializer()) { }
		protected override AllDayDragAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new AllDayDragAppointmentsContainerPanel(itemsSourceManager);
		}
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	public class MonthDragAppointmentsContainersPanel : AppointmentsContainersPanelBase<MonthDragAppointmentsContainerPanel, MonthAppointmentDragControl> {
		static MonthDragAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<MonthDragAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public MonthDragAppointmentsContainersPanel() : base(GetDragAppointmentsInitializer()) { }
		protected override MonthDragAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new MonthDragAppointmentsContainerPanel(itemsSourceManager);
		}
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	public class TimelineDragAppointmentsContainersPanel : AppointmentsContainersPanelBase<TimelineDragAppointmentsContainerPanel, TimelineAppointmentDragControl> {
		static TimelineDragAppointmentsContainersPanel() {
			DependencyPropertyRegistrator<TimelineDragAppointmentsContainersPanel>.New()
				.OverrideMetadata(ItemContainerColumnsCountProperty, 1d, null, FrameworkPropertyMetadataOptions.None);
		}
		public TimelineDragAppointmentsContainersPanel() : base(GetDragAppointmentsInitializer()) { }
		protected override TimelineDragAppointmentsContainerPanel CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager) {
			return new TimelineDragAppointmentsContainerPanel(itemsSourceManager);
		}
		protected override ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			return new ScrollPanelAggregatorManager(true);
		}
	}
	/// <summary>
	/// Maps rectangles and sizes into a scaled coordinate space in which an offset is given as a
	/// fraction of a base size.
	/// </summary>
	public static class ScalablePanelHelper {
		/// <summary>
		/// Subtracts offset times the base extent, then scales position and size. Example: X 200,
		/// width 100, base width 1000, offsetX 0.1, scaleX 2 gives X (200 - 100) * 2 = 200 and
		/// width 200. Callers here pass offsetY 0 and scaleY 1, so Y and height pass through
		/// unchanged.
		/// </summary>
		public static Rect ApplyTransform(Rect src, double offsetX, double scaleX, double offsetY, double scaleY, Size baseSize) {
			return new Rect(
				((src.X - baseSize.Width * offsetX) * scaleX),
				((src.Y - baseSize.Height * offsetY) * scaleY),
				src.Width * scaleX,
				src.Height * scaleY
				);
		}
		/// <summary>
		/// The offsets are accepted but not used, because a size has no position; only the scales
		/// apply. For example, width 300 with scaleX 2 becomes 600.
		/// </summary>
		public static Size ApplyTransform(Size src, double offsetX, double scaleX, double offsetY, double scaleY) {
			return new Size(
				src.Width * scaleX,
				src.Height * scaleY
				);
		}
	}
	/// <summary>
	/// Grid panel whose children are measured and arranged in a horizontally zoomed space.
	/// HorizontalViewport is the visible fraction and HorizontalOffset is the start of that
	/// fraction.
	/// </summary>
	public abstract class ItemsContainerGridScalablePanel<TChild> : ItemsContainerGridPanel<TChild>
		where TChild : FrameworkElement {
		#region static
		public static readonly DependencyProperty HorizontalViewportProperty;
		public static readonly DependencyProperty HorizontalOffsetProperty;
		/// <summary>
		/// With the defaults, viewport 1 and offset 0, the transforms reduce to the identity.
		/// </summary>
		static ItemsContainerGridScalablePanel() {
			var dProp = DependencyPropertyRegistrator<ItemsContainerGridScalablePanel<TChild>>.New()
				.Register(x => x.HorizontalViewport, out HorizontalViewportProperty, 1d, (d, e) => d.OnHorizontalViewportChanged())
				.Register(x => x.HorizontalOffset, out HorizontalOffsetProperty, 0d, (d, e) => d.OnHorizontalOffsetChanged());
		}
		#endregion static
		public double HorizontalOffset { get { return (double)GetValue(HorizontalOffsetProperty); } set { SetValue(HorizontalOffsetProperty, value); } }
		public double HorizontalViewport { get { return (double)GetValue(HorizontalViewportProperty); } set { SetValue(HorizontalViewportProperty, value); } }
		/// <summary>
		/// The viewport sets the scale used when measuring children, so a change needs a new
		/// measure pass.
		/// </summary>
		protected virtual void OnHorizontalViewportChanged() {
			InvalidateMeasure();
		}
		/// <summary>
		/// The offset only shifts positions and never changes sizes, so an arrange pass is enough.
		/// </summary>
		protected virtual void OnHorizontalOffsetChanged() {
			InvalidateArrange();
		}
		protected ItemsContainerGridScalablePanel(Func<object, ItemsContainerGridPanelData.Position> getPosition, ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager)
			: base(getPosition, itemsSourceManager) {
		}
		/// <summary>
		/// Children are measured at the available width times 1/HorizontalViewport. A viewport of
		/// 0.5 measures a 400-wide slot as 800. In double arithmetic a viewport of 0 gives an
		/// infinite width, not an exception.
		/// </summary>
		protected override void MeasureChild(System.Windows.FrameworkElement child, System.Windows.Size size) {
			base.MeasureChild(child, ScalablePanelHelper.ApplyTransform(size, HorizontalOffset, 1d / HorizontalViewport, 0d, 1d));
		}
		/// <summary>
		/// The available rectangle is transformed using its own size as the base, so the offset is
		/// a fraction of that width. Example: width 800, offset 0.25, viewport 0.5 gives X (0 -
		/// 200) * 2 = -400 and width 1600.
		/// </summary>
		protected override Rect BeforeArrangeOverride(Rect avRect) {
			return ScalablePanelHelper.ApplyTransform(avRect, HorizontalOffset, 1d / HorizontalViewport, 0d, 1d, avRect.Size);
		}
	}
	/// <summary>
	/// Non-generic items panel whose children are ContentPresenters showing each item through
	/// ItemTemplate.
	/// </summary>
	public class ItemsContainerPanel : ItemsContainerPanel<FrameworkElement> {
		public static readonly DependencyProperty ItemTemplateProperty;
		public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
		static ItemsContainerPanel() {
			// The template is copied onto a presenter only when that presenter is created, so a
			// template change rebuilds the children to apply it.
			var dProp = DependencyPropertyRegistrator<ItemsContainerPanel>.New()
				.Register(x => x.ItemTemplate, out ItemTemplateProperty, (DataTemplate)null, (x, oldValue, newValue) => x.RecreateChildren());
		}
		/// <summary>
		/// Each new presenter takes the ItemTemplate value in effect at the moment it is created.
		/// </summary>
		protected override FrameworkElement CreateChildCore() {
			return new ContentPresenter() { ContentTemplate = ItemTemplate };
		}
		protected override ItemDataBinder CreateItemDataBinder(FrameworkElement child, IItemData data) {
			return new ItemDataBinder(child, data, true);
		}
	}
	/// <summary>
	/// Day cell layer, which creates one DayCellControl per cell item.
	/// </summary>
	public class DayCellsContainerPanel : CellsContainerPanelBase<DayCellControl> {
		protected override DayCellControl CreateChildCore() {
			return new DayCellControl();
		}
	}
	/// <summary>
	/// All-day cell layer, which creates AllDayCellControl children.
	/// </summary>
	public class AllDayCellsContainerPanel : CellsContainerPanelBase<AllDayCellControl> {
		protected override AllDayCellControl CreateChildCore() {
			return new AllDayCellControl();
		}
		protected override void InitChildProperties(AllDayCellControl child) {
			base.InitChildProperties(child);
		}
	}
	/// <summary>
	/// Month cell layer, which creates MonthCellControl children.
	/// </summary>
	public class MonthCellsContainerPanel : CellsContainerPanelBase<MonthCellControl> {
		protected override MonthCellControl CreateChildCore() {
			return new MonthCellControl();
		}
	}
	/// <summary>
	/// Timeline cell layer, which creates TimelineCellControl children.
	/// </summary>
	public class TimelineCellsContainerPanel : CellsContainerPanelBase<TimelineCellControl> {
		protected override TimelineCellControl CreateChildCore() {
			return new TimelineCellControl();
		}
	}
	/// <summary>
	/// Cell panel of timeline cells that, unlike TimelineCellsContainerPanel, scales its arranged
	/// cells horizontally by its own offset and viewport.
	/// </summary>
	public class ScheduleCellsContainerPanel : CellsContainerPanelBase<TimelineCellControl> {
		#region static
		public static readonly DependencyProperty HorizontalViewportProperty;
		public static readonly DependencyProperty HorizontalOffsetProperty;
		/// <summary>
		/// Both properties invalidate measure here, unlike ItemsContainerGridScalablePanel, where
		/// an offset change only invalidates arrange.
		/// </summary>
		static ScheduleCellsContainerPanel() {
			var dProp = DependencyPropertyRegistrator<ScheduleCellsContainerPanel>.New()
				.Register(x => x.HorizontalViewport, out HorizontalViewportProperty, 1d, (d, e) => d.InvalidateMeasure())
				.Register(x => x.HorizontalOffset, out HorizontalOffsetProperty, 0d, (d, e) => d.InvalidateMeasure());
		}
		#endregion static
		protected override void ArrangeChild(FrameworkElement child, Rect rect) {
			// A viewport of 0 skips the scaling step entirely, because 1/0 would give an infinite
			// scale.
			if(HorizontalViewport == 0d) {
				base.ArrangeChild(child, rect);
				return;
			}
			// CorrectRect runs before the transform, and RenderSize from the previous layout pass
			// serves as the base for the offset.
			rect = CorrectRect(rect);
			rect = ScalablePanelHelper.ApplyTransform(rect, HorizontalOffset, 1d / HorizontalViewport, 0d, 1d, RenderSize);
			// The transformed rectangle is arranged directly instead of through base.ArrangeChild,
			// so the base's own arrangement step is not applied a second time.
			child.Arrange(rect);
		}
		public double HorizontalOffset { get { return (double)GetValue(HorizontalOffsetProperty); } set { SetValue(HorizontalOffsetProperty, value); } }
		public double HorizontalViewport { get { return (double)GetValue(HorizontalViewportProperty); } set { SetValue(HorizontalViewportProperty, value); } }
		protected override TimelineCellControl CreateChildCore() {
			return new TimelineCellControl();
		}
	}
	/// <summary>
	/// Both selectors cast the item to DayCellContainerViewModel and return its Cells. An item of
	/// any other type throws InvalidCastException.
	/// </summary>
	public class DayCellsContainersPanel : CellItemsContainerPanel<DayCellsContainerPanel> {
		public DayCellsContainersPanel() : base(x => ((DayCellContainerViewModel)x).Cells, x => ((DayCellContainerViewModel)x).Cells) { }
		protected override DayCellsContainerPanel CreateChildCore() {
			return new DayCellsContainerPanel();
		}
	}
	/// <summary>
	/// All-day version, which expects AllDayCellContainerViewModel items.
	/// </summary>
	public class AllDayCellsContainersPanel : CellItemsContainerPanel<AllDayCellsContainerPanel> {
		public AllDayCellsContainersPanel() : base(x => ((AllDayCellContainerViewModel)x).Cells, x => ((AllDayCellContainerViewModel)x).Cells) { }
		protected override AllDayCellsContainerPanel CreateChildCore() {
			return new AllDayCellsContainerPanel();
		}
	}
	/// <summary>
	/// Month version, which expects MonthCellContainerViewModel items.
	/// </summary>
	public class MonthCellsContainersPanel : CellItemsContainerPanel<MonthCellsContainerPanel> {
		public MonthCellsContainersPanel() : base(x => ((MonthCellContainerViewModel)x).Cells, x => ((MonthCellContainerViewModel)x).Cells) { }
		protected override MonthCellsContainerPanel CreateChildCore() {
			return new MonthCellsContainerPanel();
		}
	}
	public class TimelineCellsContainersPanel : CellItemsContainerPanel<TimelineCellsContainerPanel> {
		/// <summary>
		/// Casts to the base TimelineCellContainerViewModelBase, so any derived timeline view model
		/// is accepted.
		/// </summary>
		public TimelineCellsContainersPanel() : base(x => ((TimelineCellContainerViewModelBase)x).Cells, x => ((TimelineCellContainerViewModelBase)x).Cells) { }
		protected override TimelineCellsContainerPanel CreateChildCore() {
			return new TimelineCellsContainerPanel();
		}
	}
	/// <summary>
	/// Header layer that lets the first visible header, and any header before it, use border
	/// settings that differ from the others.
	/// </summary>
	public abstract class HeadersContainerPanelBase<TChild> : ItemsContainerPanel<TChild> where TChild : HeaderControl {
		public static readonly DependencyProperty FirstItemShowLeftBorderProperty;
		public static readonly DependencyProperty FirstItemShowRightBorderProperty;
		public bool? FirstItemShowLeftBorder { get { return (bool?)GetValue(FirstItemShowLeftBorderProperty); } set { SetValue(FirstItemShowLeftBorderProperty, value); } }
		public bool? FirstItemShowRightBorder { get { return (bool?)GetValue(FirstItemShowRightBorderProperty); } set { SetValue(FirstItemShowRightBorderProperty, value); } }
		/// <summary>
		/// A null default means no special first-item border. AffectsMeasure makes a change trigger
		/// the measure pass in which the borders are applied.
		/// </summary>
		static HeadersContainerPanelBase() {
			var dProp = DependencyPropertyRegistrator<HeadersContainerPanelBase<TChild>>.New()
				.Register(x => x.FirstItemShowLeftBorder, out FirstItemShowLeftBorderProperty, (bool?)null, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.FirstItemShowRightBorder, out FirstItemShowRightBorderProperty, (bool?)null, FrameworkPropertyMetadataOptions.AffectsMeasure);
		}
		/// <summary>
		/// Borders are set before the base measure so that the measured size already reflects them.
		/// </summary>
		protected override void MeasureChild(FrameworkElement child, Size size) {
			UpdateShowBorder(child as TChild);
			base.MeasureChild(child, size);
		}
		/// <summary>
		/// Children that are not TChild, or that have no item data, keep their current border
		/// values.
		/// </summary>
		void UpdateShowBorder(TChild child) {
			if(child == null)
				return;
			var data = ItemData.GetItemData(child);
			if(data == null)
				return;
			// An item whose SourceIndex is at or below ScrollOffset takes the first-item value
			// when one is set; any other item takes the attached value read from this panel. With
			// ScrollOffset 3, index 3 gets FirstItemShowLeftBorder and index 4 gets
			// GetShowLeftBorder(this).
			if(FirstItemShowLeftBorder.HasValue && data.SourceIndex <= ScrollOffset)
				child.ShowLeftBorder = FirstItemShowLeftBorder.Value;
			else
				child.ShowLeftBorder = HeaderControl.GetShowLeftBorder(this);
			// The right border is decided on its own, so one side can be overridden while the
			// other follows the panel.
			if(FirstItemShowRightBorder.HasValue && data.SourceIndex <= ScrollOffset)
				child.ShowRightBorder = FirstItemShowRightBorder.Value;
			else
				child.ShowRightBorder = HeaderControl.GetShowRightBorder(this);
		}
	}
	/// <summary>
	/// Date header layer, which creates DateHeaderControl children.
	/// </summary>
	public class DateHeadersContainerPanel : HeadersContainerPanelBase<DateHeaderControl> {
		protected override DateHeaderControl CreateChildCore() {
			return new DateHeaderControl();
		}
	}
	/// <summary>
	/// Resource header layer, which creates ResourceHeaderControl children.
	/// </summary>
	public class ResourceHeadersContainerPanel : HeadersContainerPanelBase<ResourceHeaderControl> {
		protected override ResourceHeaderControl CreateChildCore() {
			return new ResourceHeaderControl();
		}
		protected override Size MeasureOverride(Size avSize) {
			return base.MeasureOverride(avSize);
		}
	}
}
