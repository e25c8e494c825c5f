/*
 * Wraps a flat cell list and the grid geometry, so callers can look up a cell by row and column
 * and get its rectangle or row and column offsets. The list order is column-major or row-major
 * according to LayoutDirection, and GetCell turns coordinates into an index to match. Out-of-range
 * input gives null, Rect.Empty or NaN rather than an exception.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class CellsLayoutInfo {
        private CellsGridInfo gridInfo;
		public CellsLayoutDirection LayoutDirection { get; }
		public IReadOnlyList<CellInfo> Cells { get; }
        public int ColumnCount { get { return gridInfo.Columns; } }
        public int RowCount { get { return gridInfo.Rows; } }

		internal CellsLayoutInfo(IList<CellInfo> cells, CellsGridInfo gridInfo, CellsLayoutDirection layoutDirection) {
			this.LayoutDirection = layoutDirection;
			this.gridInfo = gridInfo;
            // ReadOnlyCollection wraps the given list without copying it, so later changes to that
            // list show through Cells.
            this.Cells = new ReadOnlyCollection<CellInfo>(cells);
		}

        public CellInfo GetCell(int row, int column) {
            if(row < 0 || column < 0 || row >= RowCount || column >= ColumnCount)
                return null;
            int index;
            // With 5 rows, column layout maps row 2, column 3 to 3*5+2 = 17; with 7 columns, row
            // layout maps it to 2*7+3 = 17.
            if(LayoutDirection == CellsLayoutDirection.Column)
                index = (column * RowCount) + row;
            else
                index = (row * ColumnCount) + column;
            return Cells[index];
        }
        public Rect GetCellRect(CellInfo cell) {
            return GetCellRect(cell.Row, cell.Column);
        }
        public Rect GetCellRect(int row, int column) {
            if(row < 0 || row >= RowCount || column < 0 || column >= ColumnCount)
                return Rect.Empty;
            double left = gridInfo.GetColumnOffset(column);
            double right = gridInfo.GetColumnOffset(column + 1);
            double top = gridInfo.GetRowOffset(row);
            double bottom = gridInfo.GetRowOffset(row + 1);
            // The cell spans from its own offsets to those of the next row and column.
            return new Rect(new Point(left, top), new Point(right, bottom));
        }
        public double GetRowOffset(double row) {
            // The upper bound is inclusive, so RowCount yields the far edge of the last row.
            if(row < 0 || row > RowCount)
                return double.NaN;
            return gridInfo.GetRowOffset(row);
        }
        public double GetColumnOffset(double column) {
            // ColumnCount is allowed, giving the right edge of the last column.
            if(column < 0 || column > ColumnCount)
                return double.NaN;
            return gridInfo.GetColumnOffset(column);
        }
	}
}
