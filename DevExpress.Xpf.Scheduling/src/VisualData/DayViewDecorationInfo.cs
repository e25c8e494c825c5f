/*
 * Lays out the day view's time cells as a grid for the decoration layer: each cell container is
 * one column and each of its cells one row. It picks the visible containers, counts rows and
 * columns, and builds CellInfo entries column by column. From these it derives border info and
 * work-time background runs. Resource paging applies only when VisualData.GroupByDate is non-null
 * (isGroupByResource); otherwise every container counts as visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class DayViewDecorationInfo : ViewDecorationInfo<DayViewBase, DayViewVisualDataBase> {
        protected override CellsLayoutDirection CellsLayoutDirection {
            get { return CellsLayoutDirection.Column; }
        }
        protected override CellPositionFillMode CellPositionFill {
            get { return CellPositionFillMode.Column; }
        }
        public DayViewDecorationInfo(DayViewVisualDataBase VisualData)
            : base(VisualData) {
        }
        protected override bool ContainerHasSelection(ICellContainerViewModel container) {
            return ((DayCellContainerViewModel)container).CellSelection != null;
        }
        protected override IEnumerable<ISelectableInterval> GetCells(ICellContainerViewModel container) {
            return ((DayCellContainerViewModel)container).Cells;
        }
        /// <summary>
        /// A ResourcesPerPage of zero means all visible resources. Otherwise it is capped by the
        /// resource count and truncated: 2.5 per page with 4 resources gives 2 columns when
        /// grouped. ActualContainers must hold at least one container.
        /// </summary>
        protected override void UpdateLayoutInfo(Tuple<int, int> visibleIndicies) {
            int resourcesPerPage = View.ResourcesPerPage == 0.0 ?
                View.VisibleResources.Count :
                (int)Math.Min(View.ResourcesPerPage, VisualData.ResourcesCount);
            int rows = (int)VisualData.CellsCount;
            bool isGroupByResource = VisualData.GroupByDate != null;
            int columns = isGroupByResource ? resourcesPerPage : VisualData.DayCount;

            var firstContainer = (DayCellContainerViewModel)ActualContainers[0];
            firstContainer.EnsureCells();
            if (firstContainer.Cells.Count == 0) {
                rows = columns = 0;
            }
            Rows = rows;
            Columns = columns;
        }
        protected override void UpdateBordersInfo(Tuple<int, int> visibleIndicies) {
            bool isGroupByResource = VisualData.GroupByDate != null;
            int resourcesPerPage = View.ResourcesPerPage == 0.0 ?
                View.VisibleResources.Count :
                (int)Math.Min(View.ResourcesPerPage, VisualData.ResourcesCount);
            // Reads Rows and Columns, so it relies on UpdateLayoutInfo having run first. The last
            // argument is resourcesPerPage when grouped, otherwise 1.
            Borders = new DayViewBordersDecorationInfo(Rows, Columns, ActualCells, isGroupByResource ? resourcesPerPage : 1);
        }
        /// <summary>
        /// Splits each column into runs of equal IsWorkTime and records each run as one background
        /// position. This relies on ActualCells being ordered column by column with rows ascending.
        /// Example with 24 rows where rows 8 to 17 are work time: the column yields non-work 0–8,
        /// work 8–18 and non-work 18–24, with end rows exclusive.
        /// </summary>
        protected override void FillBackgroundRegions(ViewDecorationInfo.TimeRegionsPositionSaver positionsSaver) {
            bool isGroupByResource = VisualData.GroupByDate != null;
            int lastRow = Rows - 1;
            bool lastCellIsWorkTime = false;
            CellInfo outerCell = null;
            foreach (CellInfo cell in ActualCells) {
                if (cell.Row == 0) {
                    outerCell = cell;
                    lastCellIsWorkTime = cell.IsWorkTime;
                }
                if (lastCellIsWorkTime != cell.IsWorkTime) {
                    positionsSaver.AddBackgroundPosition(lastCellIsWorkTime, CreatePosition(outerCell.Row, cell.Row, outerCell.Column, outerCell.Column + 1));
                    lastCellIsWorkTime = cell.IsWorkTime;
                    outerCell = cell;
                }
                // The last row closes the open run one row past itself. When grouped, the
                // positions gathered so far are flushed under that cell's resource.
                if (cell.Row == lastRow) {
                    positionsSaver.AddBackgroundPosition(lastCellIsWorkTime, CreatePosition(outerCell.Row, cell.Row + 1, outerCell.Column, outerCell.Column + 1));
                    if (isGroupByResource) {
                        positionsSaver.Flush(cell.Resource);
                    }
                }
            }
            positionsSaver.Flush(outerCell?.Resource);
        }
        /// <summary>
        /// The column index is the container's position and the row index is the cell's position
        /// within its container. EnsureCells fills Cells before they are read.
        /// </summary>
        protected override IList<CellInfo> CreateActualCells() {
            var res = new List<CellInfo>(Rows * Columns);
            int i;
            int colNumber = -1;
            foreach (DayCellContainerViewModel container in ActualContainers) {
                i = -1;
                colNumber++;
                container.EnsureCells();
                foreach (DayCellViewModel cell in container.Cells) {
                    res.Add(new CellInfo(cell, ++i, colNumber, cell.IsWorkTime, cell.IsHourBoundary));
                }
            }
            return res;
        }
        protected override Tuple<int, int> CalculateVisibleIndices(IList<ICellContainerViewModel> cellContainers) {
            bool isGroupByResource = VisualData.GroupByDate != null;
            if (cellContainers == null || cellContainers.Count == 0)
                return new Tuple<int, int>(-1, -1);
            if (isGroupByResource == false)
                return new Tuple<int, int>(0, cellContainers.Count - 1);
            int start = (int)View.FirstVisibleResourceIndex;
            int finish;
            if (View.ResourcesPerPage == 0)
                finish = cellContainers.Count - 1;
            else {
                double resorcesPerPage = Math.Min(View.ResourcesPerPage, VisualData.ResourcesCount);
                // Steps start back until a full page fits. Example: with 5 containers, 2.5 per
                // page and start 4, both 6.5 and 5.5 exceed 5, so start becomes 2. Finish is then
                // Ceiling(4.5) - 1 = 4, which keeps the partly shown column.
                for (; start > 0 && start + resorcesPerPage > cellContainers.Count; start--) ;
                finish = Math.Min((int)Math.Ceiling(start + resorcesPerPage) - 1, cellContainers.Count - 1);
            }
            if (start > finish)
                return new Tuple<int, int>(-1, -1);
            return new Tuple<int, int>(start, finish);
        }
        /// <summary>
        /// Without grouping, every container is returned as a new list. Grouped views use the base
        /// selection by visible indices.
        /// </summary>
        protected override IList<ICellContainerViewModel> GetActualCellContainers(IList<ICellContainerViewModel> cellContainers, Tuple<int, int> visibleIndicies) {
            bool isGroupByResource = VisualData.GroupByDate != null;
            if (isGroupByResource == false) {
                return cellContainers.ToList();
            }
            return base.GetActualCellContainers(cellContainers, visibleIndicies);
        }
    }
}
