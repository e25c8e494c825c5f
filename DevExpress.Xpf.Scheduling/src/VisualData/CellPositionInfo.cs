/*
 * Describes a block of grid cells by start and end row and column, given as doubles, plus a fill
 * mode. The geometry helper uses it to outline regions. The whole part of a start value (Truncate)
 * gives the first cell index, and Ceiling of an end value minus one gives the last cell index.
 * Equality and hashing compare all five fields.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
    using DevExpress.Xpf.Scheduling.Internal;
    using System;

    #region CellPositionInfo

    public struct CellPositionInfo : IEquatable<CellPositionInfo> {

        readonly double column, lastColumn, row, lastRow;
        readonly CellPositionFillMode fillMode;

        public double Column { get { return column; } }
        public double LastColumn { get { return lastColumn; } }
        public double Row { get { return row; } }
        public double LastRow { get { return lastRow; } }
        public CellPositionFillMode FillMode { get { return fillMode; } }

        /// <summary>
        /// A position is valid only when all four coordinates are non-negative; CellsGridInfo does
        /// its own check separately.
        /// </summary>
        public bool IsValid {
            get { return Row >= 0 && Column >= 0 && LastRow >= 0 && LastColumn >= 0; }
        }
        /// <summary>
        /// True when the start and end are equal, or when they fall in the same row index. For
        /// example, Row 1.5 and LastRow 2 give Truncate 1 and Ceiling(2) - 1 = 1, so this is true.
        /// </summary>
        internal bool OneRow { get { return Row == LastRow || Math.Truncate(Row) == Math.Ceiling(LastRow) - 1; } }
        internal bool OneColumn { get { return Column == LastColumn || Math.Truncate(Column) == Math.Ceiling(LastColumn) - 1; } }

        /// <summary>
        /// Number of row indexes between the first and last covered row. For example, Row 1.5 and
        /// LastRow 3 give 3 - 1 - 1 = 1; equal ends give 0.
        /// </summary>
        internal int RowsDiff {
            get {                
                return Row == LastRow ? 0 : (int)(Math.Ceiling(LastRow) - 1 - Math.Truncate(Row));
            }
        }
        /// <summary>
        /// Same rule as RowsDiff, applied to columns. For example, Column 0 and LastColumn 2 give 2
        /// - 1 - 0 = 1.
        /// </summary>
        internal int ColumnsDiff {
            get {
                return Column == LastColumn ? 0 : (int)(Math.Ceiling(LastColumn) - 1 - Math.Truncate(Column));
            }
        }
        internal CellPositionInfo(double row, double endRow, double column, double endColumn, CellPositionFillMode fillMode) {
            this.row = row;
            this.lastRow = endRow;
            this.column = column;
            this.lastColumn = endColumn;
            this.fillMode = fillMode;
        }

        /// <summary>
        /// Compares the same five fields as Equals, so the two give the same answer.
        /// </summary>
        internal bool IsExactCell(CellPositionInfo pos) {
            return pos.Column == Column && pos.LastColumn == LastColumn && pos.Row == Row && pos.LastRow == LastRow && pos.FillMode == FillMode;
        }
        public override string ToString() {
            return string.Format("Start: {0},{1}. End: {2},{3}. Fill: {4}", Column, Row, LastColumn, LastRow, FillMode);
        }
        /// <summary>
        /// Shifts both ends by whole rows and columns, so fractional parts and the fill mode are
        /// kept. For example, Row 1.5 with rowOffset 2 becomes 3.5.
        /// </summary>
        internal CellPositionInfo CloneWithOffset(int rowOffset, int columnOffset) {
            return new CellPositionInfo(Row + rowOffset, LastRow + rowOffset, Column + columnOffset, LastColumn + columnOffset, FillMode);
        }

        public override bool Equals(object obj) {
            if (!(obj is CellPositionInfo)) return false;
            return Equals((CellPositionInfo)obj);
        }
        public bool Equals(CellPositionInfo x) {
            return Column == x.Column && LastColumn == x.LastColumn && Row == x.Row && LastRow == x.LastRow && FillMode == x.FillMode;
        }
        /// <summary>
        /// Combines the five fields in the same order Equals compares them, so equal positions hash
        /// alike.
        /// </summary>
        public override int GetHashCode() {
            int hashCode = 546535655;
            hashCode = hashCode * -1521134295 + Column.GetHashCode();
            hashCode = hashCode * -1521134295 + LastColumn.GetHashCode();
            hashCode = hashCode * -1521134295 + Row.GetHashCode();
            hashCode = hashCode * -1521134295 + LastRow.GetHashCode();
            hashCode = hashCode * -1521134295 + FillMode.GetHashCode();
            return hashCode;
        }
    }

    #endregion
}
