using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Native {
	/// <summary>
	/// A panel that lays a grid of cells (CellsInfo, worked out by its CellsGridCalculator from the Rows and Columns of
	/// its DecorationInfo) over its area and places the decoration info's time regions on those cells. With AllowScroll it scrolls by rows: the
	/// vertical offset counts rows, and ViewPort is the visible part of the grid. It follows its scheduler's brush
	/// provider.
	/// </summary>
	public abstract class TimeRegionPanelBase : ScrollPanelBase {
		public static readonly DependencyProperty DecorationInfoProperty = DependencyProperty.Register("DecorationInfo", typeof(ViewDecorationInfo), typeof(TimeRegionPanelBase),
			new FrameworkPropertyMetadata(null, (d, e) => ((TimeRegionPanelBase)d).OnDecorationInfoChanged((ViewDecorationInfo)e.OldValue, (ViewDecorationInfo)e.NewValue)));
		public static readonly DependencyProperty RowIndexOffsetProperty = DependencyProperty.Register("RowIndexOffset", typeof(int), typeof(TimeRegionPanelBase),
			new FrameworkPropertyMetadata(-1, (d, e) => ((TimeRegionPanelBase)d).OnRowIndexOffsetChanged()));
		public static readonly DependencyProperty AllowScrollProperty = DependencyProperty.Register("AllowScroll", typeof(bool), typeof(TimeRegionPanelBase),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));
		SchedulerControl scheduler;

		protected TimeRegionPanelBase() {
			CellsCalculator = CreateCellsGridCalculator();
			CellsCalculator.HorizontalAutoSize = CellsCalculator.VerticalAutoSize = true;
			CellsCalculator.MaxHorizontalViewPort = CellsCalculator.MaxVerticalViewPort = 0;
			Loaded += (s, e) => AttachScheduler(SchedulerControl.GetScheduler(this));
			Unloaded += (s, e) => AttachScheduler(null);
		}
		/// <summary>The cells, time regions, borders and selection of the view part this panel decorates.</summary>
		public ViewDecorationInfo DecorationInfo { get { return (ViewDecorationInfo)GetValue(DecorationInfoProperty); } set { SetValue(DecorationInfoProperty, value); } }
		public int Rows { get { return DecorationInfo?.Rows ?? 0; } }
		public int Columns { get { return DecorationInfo?.Columns ?? 0; } }
		/// <summary>The index of the first row shown among the rows of the whole view; -1 when it has none.</summary>
		public int RowIndexOffset { get { return (int)GetValue(RowIndexOffsetProperty); } set { SetValue(RowIndexOffsetProperty, value); } }
		public bool AllowScroll { get { return (bool)GetValue(AllowScrollProperty); } set { SetValue(AllowScrollProperty, value); } }

		internal CellsGridCalculator CellsCalculator { get; }
		internal virtual CellsGridCalculator CreateCellsGridCalculator() { return new CellsGridCalculator(); }
		public CellsGridInfo CellsInfo { get { return CellsCalculator.CellsInfo; } }
		/// <summary>The part of the cell grid shown: it starts at the top of the first visible row.</summary>
		protected internal Rect ViewPort {
			get { return new Rect(0, AllowScroll ? CellsInfo.GetRowOffset(VScrollInfo.Offset) : 0, RenderSize.Width, RenderSize.Height); }
		}
		internal IBrushProvider BrushProvider { get { return scheduler?.ActualBrushProvider; } }
		protected IEnumerable<TimeRegionViewModelBase> GetRegionsSource() {
			return (IEnumerable<TimeRegionViewModelBase>)DecorationInfo?.TimeRegions ?? Enumerable.Empty<TimeRegionViewModelBase>();
		}
		internal CellsLayoutInfo CreateCellsLayout() {
			return DecorationInfo?.CreateCellsLayout(CellsInfo);
		}
		void OnDecorationInfoChanged(ViewDecorationInfo oldValue, ViewDecorationInfo newValue) {
			if(oldValue != null) {
				oldValue.PropertyChanged -= OnDecorationInfoPropertyChanged;
				oldValue.TimeRegions.CollectionChanged -= OnTimeRegionsChanged;
			}
			if(newValue != null) {
				newValue.PropertyChanged += OnDecorationInfoPropertyChanged;
				newValue.TimeRegions.CollectionChanged += OnTimeRegionsChanged;
			}
			UpdateGrid();
			InvalidateTimeRegions();
		}
		void OnDecorationInfoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			UpdateGrid();
			InvalidateTimeRegions();
		}
		void OnTimeRegionsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			InvalidateTimeRegions();
		}
		void UpdateGrid() {
			CellsCalculator.Rows = Rows;
			CellsCalculator.Columns = Columns;
		}
		protected void InvalidateTimeRegions() {
			InvalidateTimeRegionsOverride();
			InvalidateMeasure();
			InvalidateVisual();
		}
		protected virtual void InvalidateTimeRegionsOverride() { }
		protected virtual void OnRowIndexOffsetChanged() { }
		protected virtual void OnSchedulerActualBrushProviderChanged() { }
		void AttachScheduler(SchedulerControl value) {
			if(scheduler == value) return;
			if(scheduler != null) scheduler.DependencyPropertyChanged -= OnSchedulerDependencyPropertyChanged;
			scheduler = value;
			if(scheduler != null) scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
			OnSchedulerActualBrushProviderChanged();
		}
		void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if(e.Property == SchedulerControl.ActualBrushProviderProperty)
				OnSchedulerActualBrushProviderChanged();
		}

		protected override Size MeasureOverrideCore(Size avSize) {
			Size size = new Size(double.IsInfinity(avSize.Width) ? 0 : avSize.Width, double.IsInfinity(avSize.Height) ? 0 : avSize.Height);
			CellsCalculator.Update(size);
			VScrollInfo.Extent = Rows;
			VScrollInfo.Viewport = AllowScroll ? Math.Min(Rows, CellsInfo.RowBinarySearch(size.Height) + 1) : Rows;
			VScrollInfo.Update();
			return size;
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			return avRect;
		}
	}
}
