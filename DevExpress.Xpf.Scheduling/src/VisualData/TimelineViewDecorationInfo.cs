/*
 * Builds the drawing data a scheduler view places behind its cells. This covers a flat list of
 * cell infos laid out in rows and columns, background regions that alternate by work time or by
 * month, one merged selection region, borders and time regions. ViewDecorationInfo.Invalidate asks
 * a subclass for the visible container range, captures the actual containers and then calls
 * InvalidateCore. InvalidateCore has the subclass size the grid, build the cells, fill background
 * runs and build borders, and rebuilds time regions on a forced pass. Background and selection
 * spans pass through one shared TimeRegionsPositionSaver: spans are added, Flush turns them into
 * region view models, and GetStoredRegionsAndReset hands them out. Timeline views treat each
 * container as one row of cells; month views treat each container as one week row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Utils;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.VisualData {
	/// <summary>
	/// Cell view model whose work-time flag is fixed at construction; the up/down more-button flags
	/// and commands go through SetProperty so bound UI is notified of changes.
	/// </summary>
	public class TimelineCellViewModel : CellViewModel {
		bool showUpMoreButton;
		bool showDownMoreButton;
		ICommand goUpCommand;
		ICommand goDownCommand;
		public TimelineCellViewModel(DateTimeRange interval, ResourceItem resource, bool isWorkTime)
			: base(interval, resource) {
			this.IsWorkTime = isWorkTime;
		}
		public bool IsWorkTime { get; private set; }
		public bool ShowUpMoreButton {
			get { return this.showUpMoreButton; }
			set {
				SetProperty<bool>(ref showUpMoreButton, value, () => ShowUpMoreButton);
			}
		}
		public bool ShowDownMoreButton {
			get { return showDownMoreButton; }
			set {
				SetProperty<bool>(ref showDownMoreButton, value, () => ShowDownMoreButton);
			}
		}
		public ICommand GoUpCommand {
			get { return goUpCommand; }
			set {
				SetProperty<ICommand>(ref goUpCommand, value, () => GoUpCommand);
			}
		}
		public ICommand GoDownCommand {
			get { return goDownCommand; }
			set {
				SetProperty<ICommand>(ref goDownCommand, value, () => GoDownCommand);
			}
		}
	}
	/// <summary>
	/// Holds the cell containers, all-day containers, resource headers and date headers for one
	/// interval and resource. All four collections are created empty as ObservableCollection in the
	/// constructor, so callers fill them in place and bindings see item changes.
	/// </summary>
	public class DayGroupViewModel : IntervalResourceViewModel {
		IList<ICellContainerViewModel> cellContainers;
		IList<ICellContainerViewModel> allDayCellContainers;
		IList<ResourceHeaderViewModel> resourceHeaders;
		IList<DateHeaderViewModel> dateHeaders;
		ViewDecorationInfo decorationInfo;
		public DayGroupViewModel(DateTimeRange interval, ResourceItem resource, ViewDecorationInfo decorationInfo)
			: base(interval, resource) {
			this.cellContainers = new System.Collections.ObjectModel.ObservableCollection<ICellContainerViewModel>();			
			this.allDayCellContainers = new System.Collections.ObjectModel.ObservableCollection<ICellContainerViewModel>();
			this.resourceHeaders = new System.Collections.ObjectModel.ObservableCollection<ResourceHeaderViewModel>();
			this.dateHeaders = new System.Collections.ObjectModel.ObservableCollection<DateHeaderViewModel>();
			this.decorationInfo = decorationInfo;
		}
		public IList<ICellContainerViewModel> CellContainers {
			get { return cellContainers; }
			private set { SetProperty<IList<ICellContainerViewModel>>(ref cellContainers, value, () => CellContainers); }
		}
		public IList<ICellContainerViewModel> AllDayCellContainers {
			get { return allDayCellContainers; }
			private set {
				SetProperty<IList<ICellContainerViewModel>>(ref allDayCellContainers, value, () => AllDayCellContainers);
			}
		}
		public IList<ResourceHeaderViewModel> ResourceHeaders {
			get { return resourceHeaders; }
			private set {
				SetProperty<IList<ResourceHeaderViewModel>>(ref resourceHeaders, value, () => ResourceHeaders);
			}
		}
		public IList<DateHeaderViewModel> DateHeaders {
			get { return dateHeaders; }
			private set {
				SetProperty<IList<DateHeaderViewModel>>(ref dateHeaders, value, () => DateHeaders);
			}
		}
		public ViewDecorationInfo DecorationInfo {
			get { return decorationInfo; }
			private set {
				SetProperty<ViewDecorationInfo>(ref decorationInfo, value, "DecorationInfo");
			}
		}
	}
	public abstract class ViewDecorationInfo : BindableBase {
		/// <summary>
		/// Collects cell spans in three buckets (normal background, alternate background,
		/// selection) until Flush turns each non-empty bucket into one region; the regions then
		/// wait until GetStoredRegionsAndReset takes them.
		/// </summary>
		protected class TimeRegionsPositionSaver {
			IList<CellPositionInfo> normalSlots = new List<CellPositionInfo>();
			IList<CellPositionInfo> alternateSlots = new List<CellPositionInfo>();
			IList<CellPositionInfo> selectionSlots = new List<CellPositionInfo>();
			IList<TimeRegionViewModelBase> regions = new List<TimeRegionViewModelBase>();
			public void AddBackgroundPosition(bool isAlternate, CellPositionInfo pos) {
				if(isAlternate)
					this.alternateSlots.Add(pos);
				else
					this.normalSlots.Add(pos);
			}
			public void AddSelectionPosition(CellPositionInfo pos) {
				this.selectionSlots.Add(pos);
			}
			/// <summary>
			/// Each bucket becomes at most one region, so all spans added since the last Flush
			/// share one region for the given resource. Buckets are replaced with new lists instead
			/// of cleared, so the list passed to a region is not emptied afterwards.
			/// </summary>
			public void Flush(ResourceItem resource) {
				if(this.normalSlots.Count > 0) {
					this.regions.Add(new CellBackgroundRegionViewModel(normalSlots, false, resource));
					this.normalSlots = new List<CellPositionInfo>();
				}
				if(this.alternateSlots.Count > 0) {
					this.regions.Add(new CellBackgroundRegionViewModel(alternateSlots, true, resource));
					this.alternateSlots = new List<CellPositionInfo>();
				}
				if(this.selectionSlots.Count > 0) {
					this.regions.Add(new SelectionRegionViewModel(this.selectionSlots, resource));
					this.selectionSlots = new List<CellPositionInfo>();
				}
			}
			/// <summary>
			/// Swaps in a fresh list so the next caller starts from no stored regions.
			/// </summary>
			public IEnumerable<TimeRegionViewModelBase> GetStoredRegionsAndReset() {
				IList<TimeRegionViewModelBase> result = this.regions;
				this.regions = new List<TimeRegionViewModelBase>();
				return result;
			}
		}
		/// <summary>
		/// Shared by background filling and selection building. Each of them drains the saver
		/// before it returns, so their regions do not mix.
		/// </summary>
		TimeRegionsPositionSaver positionsSaver;
		protected abstract IList<CellInfo> CreateActualCells();
		protected abstract void UpdateLayoutInfo(Tuple<int, int> visibleIndicies);
		protected abstract void FillBackgroundRegions(TimeRegionsPositionSaver positionsSaver);
		protected abstract void UpdateBordersInfo(Tuple<int, int> visibleIndicies);
		protected abstract Tuple<int, int> CalculateVisibleIndices(IList<ICellContainerViewModel> cellContainers);
		protected abstract bool ContainerHasSelection(ICellContainerViewModel container);
		protected abstract IEnumerable<ISelectableInterval> GetCells(ICellContainerViewModel container);
		/// <summary>
		/// visualData must not be null, since its View is read at once.
		/// </summary>
		protected ViewDecorationInfo(ViewVisualData visualData) {
			this.positionsSaver = new TimeRegionsPositionSaver();
			this.VisualData = visualData;
			this.View = visualData.View;
			this.TimeRegions = new ObservableCollectionCore<TimeRegionViewModelBase>();
			this.Backgrounds = new ObservableCollectionCore<TimeRegionViewModelBase>();
			this.GeneratedTimeRegions = new HashSet<ResourceItem>();
		}
		public ObservableCollectionCore<TimeRegionViewModelBase> TimeRegions { get; private set; }
		/// <summary>
		/// Resources whose time regions InvalidateContainer has already added. This keeps each
		/// resource to one batch until the next forced rebuild or Reset clears the set.
		/// </summary>
		HashSet<ResourceItem> GeneratedTimeRegions { get; set; }
		public ObservableCollectionCore<TimeRegionViewModelBase> Backgrounds { get; private set; }
		public BordersDecorationInfo Borders {
			get { return GetValue<BordersDecorationInfo>(); }
			protected set { SetValue(value); }
		}
		public int Rows {
			get { return GetValue<int>(); }
			protected set { SetValue(value); }
		}
		public int Columns {
			get { return GetValue<int>(); }
			protected set { SetValue(value); }
		}
		public SelectionRegionViewModel Selection {
			get { return GetValue<SelectionRegionViewModel>(); }
			protected set { SetValue(value); }
		}
		protected SchedulerViewBase View { get; private set; }
		protected ViewVisualData VisualData { get; private set; }
		protected virtual bool UseContainerDataForRegions { get { return false; } }
		protected IList<ICellContainerViewModel> ActualContainers { get; private set; }
		protected internal IList<CellInfo> ActualCells { get; private set; }
		protected virtual CellsLayoutDirection CellsLayoutDirection { get { return CellsLayoutDirection.Row; } }
		protected virtual CellPositionFillMode CellPositionFill { get { return CellPositionFillMode.Row; } }
		/// <summary>
		/// Starts true so the first Invalidate rebuilds everything. MarkAsDirty makes the next
		/// Invalidate rebuild cells and time regions as if forced, but it does not recapture the
		/// container list.
		/// </summary>
		bool isDirty = true;
		public void MarkAsDirty() {
			this.isDirty = true;
		}
		/// <summary>
		/// Copies IsSelected from each container's cells into ActualCells. It walks the containers
		/// in the same flat order CreateActualCells used, so the cell counts must still match. It
		/// then rebuilds Selection.
		/// </summary>
		public void InvalidateSelection() {
			if(this.ActualContainers == null || this.ActualContainers.Count == 0) {
				this.Selection = null;
				return;
			}
			int cellPos = -1;
			foreach(var container in this.ActualContainers) {
				foreach(var cell in this.GetCells(container))
					this.ActualCells[++cellPos].IsSelected = cell.IsSelected;
			}
			this.InvalidateSelectionCore();
		}
		/// <summary>
		/// Resets when inputs are missing, when the view has no visible intervals, or when the
		/// subclass reports -1 as the first visible index. The dirty flag is folded into force only
		/// after the container step, so a dirty pass reuses the old containers. Selection is
		/// rebuilt on every successful call.
		/// </summary>
		public void Invalidate(IList<ICellContainerViewModel> cellContainers, ResourceItem resource, DateTimeRange interval, bool force) {
			if(cellContainers == null ||
				this.View == null ||
				this.VisualData == null ||
				this.View.InnerActualVisibleIntervals == null ||
				this.View.InnerActualVisibleIntervals.Count == 0) {
				this.Reset();
				return;
			}
			var indicies = CalculateVisibleIndices(cellContainers);
			if(indicies.Item1 == -1) {
				Reset();
				return;
			}
			if(force || this.ActualContainers == null)
				this.ActualContainers = GetActualCellContainers(cellContainers, indicies);
			force |= this.isDirty;
			this.isDirty = false;
			InvalidateCore(resource, interval, force, indicies);
			InvalidateSelectionCore();
		}
		/// <summary>
		/// Nulling ActualContainers makes the next Invalidate capture containers again even when
		/// not forced.
		/// </summary>
		protected virtual void Reset() {
			this.ActualContainers = null;
			this.TimeRegions.Clear();
			this.Backgrounds.Clear();
			this.GeneratedTimeRegions.Clear();
			this.Selection = null;
			this.Borders = null;
			this.Rows = 0;
			this.Columns = 0;
		}
		/// <summary>
		/// Order matters here. UpdateLayoutInfo sets Rows and Columns, CreateActualCells uses them,
		/// and the background fill and borders read ActualCells. Cells are also rebuilt whenever
		/// Backgrounds is empty, so a fill that yields no region repeats on every call.
		/// BeginUpdate/EndUpdate batch the collection notifications.
		/// </summary>
		protected virtual void InvalidateCore(ResourceItem resource, DateTimeRange interval, bool force, Tuple<int, int> visibleIndicies) {
			bool generateCells = force || this.Backgrounds.Count == 0;
			if(generateCells) {
				this.UpdateLayoutInfo(visibleIndicies);
				this.ActualCells = this.CreateActualCells();
				int pos = 0;
				FillBackgroundRegions(positionsSaver);
				var regions = this.positionsSaver.GetStoredRegionsAndReset();
				this.Backgrounds.BeginUpdate();
				this.Backgrounds.Clear();
				foreach(var region in regions)
					this.Backgrounds.Insert(pos++, region);
				this.Backgrounds.EndUpdate();
				UpdateBordersInfo(visibleIndicies);
			}
			if(force) {
				this.TimeRegions.BeginUpdate();
				this.TimeRegions.Clear();
				this.GeneratedTimeRegions.Clear();
				// When UseContainerDataForRegions is true, regions are made per container and
				// resource through InvalidateContainer. Otherwise one batch covers the whole
				// resource and interval.
				if(this.View.TimeRegionVisibility != TimeRegionVisibility.Never) {
					if(UseContainerDataForRegions)
						this.ActualContainers.ForEach(x => this.InvalidateContainer(x));
					else {
						foreach(var region in this.VisualData.CreateTimeRegions(resource, interval, this.ActualCells))
							this.TimeRegions.Add(region);						
					}
				}
				this.TimeRegions.EndUpdate();
			}
		}
		/// <summary>
		/// Adds time regions for one container's resource and interval. It does nothing outside
		/// container mode, for containers whose ISupportDataVirtualization.IsVisible is false, and
		/// for resources already in GeneratedTimeRegions.
		/// </summary>
		internal void InvalidateContainer(ICellContainerViewModel container) {
			if(!this.UseContainerDataForRegions)
				return;
			if(!((ISupportDataVirtualization)container).IsVisible)
				return;
			if(this.GeneratedTimeRegions.Contains(container.Resource))
				return;
			this.TimeRegions.BeginUpdate();
			foreach(var region in this.VisualData.CreateTimeRegions(container.Resource, container.Interval, this.ActualCells))
				this.TimeRegions.Add(region);
			this.GeneratedTimeRegions.Add(container.Resource);
			this.TimeRegions.EndUpdate();
		}
		/// <summary>
		/// Turns runs of selected cells into spans. Each container is taken to own colsCount
		/// consecutive entries of ActualCells, and index moves by colsCount per container, starting
		/// at 0. A run ends at an unselected cell, at a container with no selection, or after the
		/// last container. Example with Columns 4 and cells 1 and 2 selected: the run closes at
		/// cell 3 as CreatePosition(row, row+1, 1, 3). A run is not cut at a container boundary
		/// when the next container continues it.
		/// </summary>
		void InvalidateSelectionCore() {
			// Cells per container: Columns when cells are laid out by row, Rows otherwise.
			int colsCount = this.CellsLayoutDirection == CellsLayoutDirection.Row ? this.Columns : this.Rows;
			CellInfo start = null;
			CellInfo end = null;
			int index = -colsCount;
			ResourceItem resource = null;
			foreach(var container in this.ActualContainers) {
				index += colsCount;
				if(!this.ContainerHasSelection(container)) {
					if(start != null) {
						this.positionsSaver.AddSelectionPosition(CreatePosition(start.Row, end.Row + 1, start.Column, end.Column + 1));
						start = null;
						end = null;
					}
					continue;
				}
				for(int cellIndex = 0; cellIndex < colsCount; cellIndex++) {
					// Stops before reading past ActualCells when fewer cells were built than
					// colsCount expects.
					if(this.ActualCells.Count <= cellIndex + index)
						break;
					var cell = this.ActualCells[cellIndex + index];
					if(cell.IsSelected) {
						if(start == null) {
							resource = cell.Resource;
							start = cell;
						}
					}
					else {
						if(start != null) {
							this.positionsSaver.AddSelectionPosition(CreatePosition(start.Row, end.Row + 1, start.Column, end.Column + 1));
							start = null;
						}
					}
					end = cell;
				}
			}
			if(start != null)
				this.positionsSaver.AddSelectionPosition(CreatePosition(start.Row, end.Row + 1, start.Column, end.Column + 1));
			// All spans become one SelectionRegionViewModel tagged with the resource of the last
			// run's first cell. With no selected cell nothing is stored, and Selection becomes
			// null.
			this.positionsSaver.Flush(resource);
			var selection = this.positionsSaver.GetStoredRegionsAndReset().FirstOrDefault() as SelectionRegionViewModel;
			this.Selection = selection;
		}
		/// <summary>
		/// Takes the containers between the two indices, both ends included; for (2, 5) it skips 2
		/// and takes 4.
		/// </summary>
		protected virtual IList<ICellContainerViewModel> GetActualCellContainers(IList<ICellContainerViewModel> cellContainers, Tuple<int, int> visibleIndicies) {
			return cellContainers.Skip(visibleIndicies.Item1).Take(visibleIndicies.Item2 - visibleIndicies.Item1 + 1).ToList();
		}
		internal CellsLayoutInfo CreateCellsLayout(CellsGridInfo gridInfo) {
			return new CellsLayoutInfo(this.ActualCells, gridInfo, this.CellsLayoutDirection);
		}
		/// <summary>
		/// The last row and column arguments are exclusive ends, which is why callers pass last
		/// index + 1.
		/// </summary>
		protected CellPositionInfo CreatePosition(int rowIndex, int lastRowIndex, int columnIndex, int lastColumnIndex) {
			return new CellPositionInfo(rowIndex, lastRowIndex, columnIndex, lastColumnIndex, this.CellPositionFill);
		}
	}
	/// <summary>
	/// Re-exposes View and VisualData with the subclass types by casting the base values, so a
	/// mismatched view or visual data throws InvalidCastException on access.
	/// </summary>
	public abstract class ViewDecorationInfo<TView, TVisualData> : ViewDecorationInfo where TView : SchedulerViewBase where TVisualData : ViewVisualData {
		protected ViewDecorationInfo(TVisualData VisualData)
			: base(VisualData) {
		}
		protected new TView View { get { return (TView)base.View; } }
		protected new TVisualData VisualData { get { return (TVisualData)base.VisualData; } }
	}
	/// <summary>
	/// Timeline layout: each container is one row and each of its cells one column. Time regions
	/// are generated per container.
	/// </summary>
	public class TimelineViewDecorationInfo : ViewDecorationInfo<TimelineView, ViewVisualData> {
		protected override bool UseContainerDataForRegions { get { return true; } }
		public TimelineViewDecorationInfo(ViewVisualData VisualData)
			: base(VisualData) {
		}
		/// <summary>
		/// Numbers the containers by their position in ActualContainers before the base rebuild
		/// runs.
		/// </summary>
		protected override void InvalidateCore(ResourceItem resource, DateTimeRange interval, bool force, Tuple<int, int> visibleIndicies) {
			int index = 0;
			foreach(TimelineCellContainerViewModelBase container in this.ActualContainers)
				container.ContainerIndex = index++;
			base.InvalidateCore(resource, interval, force, visibleIndicies);
		}
		protected override bool ContainerHasSelection(ICellContainerViewModel container) {
			return ((TimelineCellContainerViewModelBase)container).CellSelection != null;
		}
		protected override IEnumerable<ISelectableInterval> GetCells(ICellContainerViewModel container) {
			return ((TimelineCellContainerViewModelBase)container).Cells;
		}
		/// <summary>
		/// Columns come from the first container's cell count, or from the scale controller's
		/// interval count when that container has no cells yet.
		/// </summary>
		protected override void UpdateLayoutInfo(Tuple<int, int> visibleIndicies) {
			this.Rows = this.ActualContainers.Count;
			var cells = this.ActualContainers.OfType<TimelineCellContainerViewModelBase>().First().Cells;
			this.Columns = this.Rows == 0 ? 0 : cells == null ? this.View.ScaleController.IntervalCount : cells.Count;
		}
		protected override void UpdateBordersInfo(Tuple<int, int> visibleIndicies) {
			this.Borders = new TimelineBordersDecorationInfo(this.Rows, this.Columns, this.ActualCells, this.ActualContainers.Count);
		}
		/// <summary>
		/// first is the floored vertical scroll offset. Without paging, or with auto height, last
		/// is the final container. Otherwise last is offset + page size - 1, rounded up, with page
		/// size capped by the resource count. Example: offset 2.5, ResourcesPerPage 3, 10 resources
		/// gives (2, ceil(4.5) = 5). With no containers this gives (-1, -1), which makes Invalidate
		/// reset.
		/// </summary>
		protected override Tuple<int, int> CalculateVisibleIndices(IList<ICellContainerViewModel> cellContainers) {
			int first = (int)Math.Floor(VisualData.VerticalScrollOffset);
			int last;
			if(View.ResourcesPerPage <= 0 || View.ResourceAutoHeight)
				last = cellContainers.Count - 1;
			else {
				var actualResourcesPerPage = Math.Min(View.ResourcesPerPage, VisualData.ResourcesCount);
				last = (int)Math.Ceiling(VisualData.VerticalScrollOffset + actualResourcesPerPage - 1);
			}
			if(last > cellContainers.Count - 1)
				last = cellContainers.Count - 1;
			if(first > last)
				first = last;
			return new Tuple<int, int>(first, last);
		}
		/// <summary>
		/// Every container becomes an actual container; the visible indices only decide whether
		/// Invalidate resets.
		/// </summary>
		protected override IList<ICellContainerViewModel> GetActualCellContainers(IList<ICellContainerViewModel> cellContainers, Tuple<int, int> visibleIndicies) {
			return cellContainers.ToList();
		}
		/// <summary>
		/// EnsureCells is called before each container's cells are read. The row is the container's
		/// order and the column is the cell's order inside it, and each cell keeps its own
		/// work-time flag.
		/// </summary>
		protected override IList<CellInfo> CreateActualCells() {
			List<CellInfo> cells = new List<CellInfo>(this.Rows * this.Columns);
			int rowPos = -1;
			int colPos;
			foreach(TimelineCellContainerViewModelBase container in this.ActualContainers) {
				container.EnsureCells();
				colPos = -1;
				rowPos++;
				foreach(TimelineCellViewModel cell in container.Cells)
					cells.Add(new CellInfo(cell, rowPos, ++colPos, cell.IsWorkTime, false));
			}
			return cells;
		}
		/// <summary>
		/// Splits each row into runs of equal work-time flag, with work-time runs going to the
		/// alternate bucket. A run closes where the flag changes, and at the last column it closes
		/// at Columns, after which that row's resource is flushed. Example with 6 columns and flags
		/// F F T T T F: normal spans 0-2 and 5-6 form one region and the alternate span 2-5 forms
		/// another.
		/// </summary>
		protected override void FillBackgroundRegions(TimeRegionsPositionSaver positionsSaver) {
			var lastColIndex = this.Columns - 1;
			var isAlternate = false;
			CellInfo start = null;
			foreach(var cell in this.ActualCells) {
				if(cell.Column == 0) {
					start = cell;
					isAlternate = cell.IsWorkTime;
				}
				if(isAlternate != cell.IsWorkTime) {
					positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(start.Row, start.Row + 1, start.Column, cell.Column));
					isAlternate = cell.IsWorkTime;
					start = cell;
				}
				if(cell.Column == lastColIndex) {
					positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(start.Row, start.Row + 1, start.Column, cell.Column + 1));
					positionsSaver.Flush(cell.Resource);
				}
			}
		}
	}
	/// <summary>
	/// Uses the timeline decoration behavior unchanged.
	/// </summary>
	public class ScheduleViewDecorationInfo : TimelineViewDecorationInfo {
		public ScheduleViewDecorationInfo(ViewVisualData VisualData)
			: base(VisualData) {
		}
	}
	/// <summary>
	/// Month layout: each container is a week row with WeekDayCount columns. Backgrounds alternate
	/// by month parity, and the position of today's cell is exposed.
	/// </summary>
	public class MonthViewDecorationInfo : ViewDecorationInfo<MonthView, MonthViewVisualDataBase> {
		public int TodayCellIndex {
			get { return GetValue<int>(); }
			private set { SetValue(value); }
		}
		public MonthViewDecorationInfo(MonthViewVisualDataBase VisualData)
			: base(VisualData) {
		}
		/// <summary>
		/// After the base rebuild, TodayCellIndex is the flat position of the IsToday cell,
		/// counting the cells of earlier containers. It is -1 when no cell is today.
		/// </summary>
		protected override void InvalidateCore(ResourceItem resource, DateTimeRange interval, bool force, Tuple<int, int> visibleIndicies) {
			base.InvalidateCore(resource, interval, force, visibleIndicies);
			int index = 0;
			int todayCellIndex = -1;
			foreach(MonthCellContainerViewModel container in this.ActualContainers) {
				foreach(MonthCellViewModel cell in container.Cells) {
					if(cell.IsToday) {
						todayCellIndex = index;
						break;
					}
					index++;
				}
			}
			this.TodayCellIndex = todayCellIndex;
		}
		protected override void Reset() {
			this.TodayCellIndex = -1;
			base.Reset();
		}
		protected override bool ContainerHasSelection(ICellContainerViewModel container) {
			return ((MonthCellContainerViewModel)container).CellSelection != null;
		}
		protected override IEnumerable<ISelectableInterval> GetCells(ICellContainerViewModel container) {
			return ((MonthCellContainerViewModel)container).Cells;
		}
		protected override void UpdateLayoutInfo(Tuple<int, int> visibleIndicies) {
			this.Rows = this.ActualContainers.Count;
			this.Columns = this.VisualData.WeekDayCount;
		}
		protected override void UpdateBordersInfo(Tuple<int, int> visibleIndicies) {
			this.Borders = new MonthViewBordersDecorationInfo(this.Rows, this.Columns, this.ActualCells);
		}
		/// <summary>
		/// Same row and column numbering as the timeline, but every cell is built with a false
		/// work-time flag.
		/// </summary>
		protected override IList<CellInfo> CreateActualCells() {
			List<CellInfo> cells = new List<CellInfo>(this.Rows * this.Columns);
			int rowPos = -1;
			int colPos;
			foreach(MonthCellContainerViewModel container in this.ActualContainers) {
				colPos = -1;
				rowPos++;
				container.EnsureCells();
				foreach(MonthCellViewModel cell in container.Cells)
					cells.Add(new CellInfo(cell, rowPos, ++colPos, false, false));
			}
			return cells;
		}
		/// <summary>
		/// Nothing is filled while the vertical scroll offset is negative. Runs of consecutive
		/// cells in months with the same parity are grouped, with even month numbers going to the
		/// alternate bucket. Each run spans from its first cell's row and column to its last cell's
		/// row + 1 and column + 1. Example: a month change at row 2, column 3 closes the first run
		/// as CreatePosition(0, 3, 0, 3). A single Flush at the end yields at most one normal and
		/// one alternate region.
		/// </summary>
		protected override void FillBackgroundRegions(TimeRegionsPositionSaver positionsSaver) {
			if(this.VisualData.VerticalScrollOffset < 0)
				return;
			var firstCell = this.ActualCells[0];
			CellInfo last = null;
			bool isAlternate = firstCell.Interval.Start.Month % 2 == 0;
			foreach(var cell in this.ActualCells) {
				if(isAlternate != (cell.Interval.Start.Month % 2 == 0)) {
					positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(firstCell.Row, last.Row + 1, firstCell.Column, last.Column + 1));
					isAlternate = cell.Interval.Start.Month % 2 == 0;
					firstCell = cell;
				}
				last = cell;
			}
			positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(firstCell.Row, last.Row + 1, firstCell.Column, last.Column + 1));
			positionsSaver.Flush(firstCell.Resource);
		}
		/// <summary>
		/// The span runs from the start of the first visible interval to the end of the last. first
		/// starts at the truncated scroll offset, clamped to 0, moves back while the previous
		/// container lies inside the span, then forward to the first container inside it. If no
		/// container lies inside, the offset is returned as both indices. The end grows while the
		/// next container starts inside the span and not exactly at its end. Example: offset 3 with
		/// containers 1-5 inside gives (1, 5).
		/// </summary>
		protected override Tuple<int, int> CalculateVisibleIndices(IList<ICellContainerViewModel> cellContainers) {
			if(cellContainers.Count == 0) return new Tuple<int, int>(-1, -1);
			TimeIntervalCollection actualVisibleIntervals = View.InnerActualVisibleIntervals;
			TimeInterval lastInterval = new TimeInterval(actualVisibleIntervals.First().Start, actualVisibleIntervals.Last().End);
			int first = (int)this.VisualData.VerticalScrollOffset;
			if(first < 0) first = 0;
			while(first > 0 && lastInterval.Contains(cellContainers[first - 1].Interval.ToTimeInterval()))
				first--;
			while(true) {
				if(lastInterval.Contains(cellContainers[first].Interval.ToTimeInterval()))
					break;
				first++;
				if(first == cellContainers.Count)
					return new Tuple<int, int>((int)this.VisualData.VerticalScrollOffset, (int)this.VisualData.VerticalScrollOffset);
			}
			int end = first + 1;
			for(; end < cellContainers.Count; end++) {
				DateTimeRange finalInterval = cellContainers[end].Interval;
				if(lastInterval.End == finalInterval.Start || !lastInterval.Contains(finalInterval.Start))
					break;
			}
			return new Tuple<int, int>(first, end - 1);
		}
	}
}
