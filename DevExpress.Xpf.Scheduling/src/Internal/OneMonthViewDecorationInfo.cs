/*
 * Lays out the one-month view's week rows as a grid of cells for drawing: rows come from the shown
 * containers and columns from the week-day count. Backgrounds are saved as runs of consecutive
 * cells whose months share parity, and borders reuse the month view's border logic over the same
 * cells.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// The decoration of one week row of the one-month view: its cells in one row, one column per shown day, the
	/// backgrounds alternating by month as in the month view, the month view's borders and the selected cells.
	/// </summary>
	public class OneMonthViewDecorationInfo : ViewDecorationInfo<OneMonthView, OneMonthViewVisualDataBase> {
		public OneMonthViewDecorationInfo(OneMonthViewVisualDataBase visualData)
			: base(visualData) {
		}
		protected override Tuple<int, int> CalculateVisibleIndices(IList<ICellContainerViewModel> cellContainers) {
			// The row's own containers are all shown; scrolling moves whole rows.
			return cellContainers.Count == 0 ? new Tuple<int, int>(-1, -1) : new Tuple<int, int>(0, cellContainers.Count - 1);
		}
		protected override void UpdateLayoutInfo(Tuple<int, int> visibleIndicies) {
			this.Rows = this.ActualContainers.Count;
			this.Columns = this.VisualData.WeekDayCount;
		}
		/// <summary>
		/// Cells are numbered row by row: one row per container and columns from 0 within it. Rows
		/// times Columns only sizes the list, and EnsureCells is called before each container's
		/// Cells are read.
		/// </summary>
		protected override IList<CellInfo> CreateActualCells() {
			List<CellInfo> cells = new List<CellInfo>(this.Rows * this.Columns);
			int rowPos = -1;
			foreach(CellContainerViewModel<MonthCellViewModel> container in this.ActualContainers) {
				int colPos = -1;
				rowPos++;
				container.EnsureCells();
				foreach(MonthCellViewModel cell in container.Cells)
					cells.Add(new CellInfo(cell, rowPos, ++colPos, false, false));
			}
			return cells;
		}
		protected override void FillBackgroundRegions(TimeRegionsPositionSaver positionsSaver) {
			if(this.ActualCells.Count == 0)
				return;
			CellInfo firstCell = this.ActualCells[0];
			CellInfo last = null;
			// Even months are alternate. For cells Jan 30, Jan 31, Feb 1, the run Jan 30 to Jan 31
			// is saved as non-alternate when Feb 1 flips the parity, and a new run starts at Feb
			// 1.
			bool isAlternate = firstCell.Interval.Start.Month % 2 == 0;
			foreach(CellInfo cell in this.ActualCells) {
				// The first pass compares firstCell with itself, so last is always set before it
				// is read.
				if(isAlternate != (cell.Interval.Start.Month % 2 == 0)) {
					positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(firstCell.Row, last.Row + 1, firstCell.Column, last.Column + 1));
					isAlternate = cell.Interval.Start.Month % 2 == 0;
					firstCell = cell;
				}
				last = cell;
			}
			// The last run has no later cell to end it, so it is saved after the loop. Flush then
			// takes the resource of that run's first cell.
			positionsSaver.AddBackgroundPosition(isAlternate, CreatePosition(firstCell.Row, last.Row + 1, firstCell.Column, last.Column + 1));
			positionsSaver.Flush(firstCell.Resource);
		}
		protected override void UpdateBordersInfo(Tuple<int, int> visibleIndicies) {
			this.Borders = new MonthViewBordersDecorationInfo(this.Rows, this.Columns, this.ActualCells);
		}
		protected override bool ContainerHasSelection(ICellContainerViewModel container) {
			return ((CellContainerViewModel<MonthCellViewModel>)container).CellSelection != null;
		}
		protected override IEnumerable<ISelectableInterval> GetCells(ICellContainerViewModel container) {
			return ((CellContainerViewModel<MonthCellViewModel>)container).Cells;
		}
	}
}
