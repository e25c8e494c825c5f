/*
 * Turns a time region's cell positions into one StreamGeometry in grid pixel coordinates, using
 * CellsGridInfo for row and column offsets and validity. Each valid position adds a rectangle, a
 * row-wise outline (start of first row, full middle rows, end of last row) or the column-wise
 * counterpart. Sometimes it adds two separate rectangles when the pieces would not touch. An
 * optional zero-area line spanning the whole grid height or width is added for brush stretching.
 * Returns null when no position is valid.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.Xpf.Scheduling.Panels;

    #region TimeRegionGeometryHelper

    static class TimeRegionGeometryHelper
    {
        /// <summary>
        /// Positions rejected by CellsGridInfo are skipped, and hasValidPosition records whether
        /// any figure was drawn so the method can return null instead of an empty geometry.
        /// </summary>
        public static StreamGeometry CreateGeometry(TimeRegionViewModelBase region, CellsGridInfo cellsInfo, TimeRegionBrushStretchDirection stretchDirection)
        {
            StreamGeometry geometry = new StreamGeometry();
            bool hasValidPosition = false;
            using (StreamGeometryContext ctx = geometry.Open())
            {
                foreach (var position in region.Positions)
                {
                    if (!IsValidPosition(cellsInfo, position))
                        continue;

                    hasValidPosition = true;
                    // Rectangle-shaped cases are checked first, so ByRow and column positions that
                    // fit in a plain rectangle never reach the outline methods.
                    if (IsRectangleRegion(position, cellsInfo.Rows, cellsInfo.Columns))
                        SetRectanglePositions(ctx, cellsInfo, position);
                    else if(position.FillMode == CellPositionFillMode.ByRow)
                        SetFillByRowPositions(ctx, cellsInfo, position);
                    else
                        SetFillByColumnPositions(ctx, cellsInfo, position);
                }

                // For Vertical, draws a line at the first valid position's column offset from 0 to
                // the full height; for Horizontal, a line at its row offset from 0 to the full
                // width. The line adds no area but stretches the geometry's bounds to that full
                // span.
                if(stretchDirection != TimeRegionBrushStretchDirection.NoStretch && hasValidPosition)
                {
                    // First() cannot throw here because hasValidPosition guarantees at least one
                    // position passed the same check.
                    CellPositionInfo cellPos = region.Positions.First(x => IsValidPosition(cellsInfo, x));
                    double x1 = stretchDirection == TimeRegionBrushStretchDirection.Vertical ? cellsInfo.GetColumnOffset(cellPos.Column) : 0;
                    double y1 = stretchDirection == TimeRegionBrushStretchDirection.Horizontal ? cellsInfo.GetRowOffset(cellPos.Row) : 0;

                    double x2 = stretchDirection == TimeRegionBrushStretchDirection.Vertical ? cellsInfo.GetColumnOffset(cellPos.Column) : cellsInfo.Size.Width;
                    double y2 = stretchDirection == TimeRegionBrushStretchDirection.Horizontal ? cellsInfo.GetRowOffset(cellPos.Row) : cellsInfo.Size.Height;

                    ctx.BeginFigure(new Point(x1, y1), true, true);
                    ctx.LineTo(new Point(x2,y2), true, true);
                }
            }
            // Callers get null, not an empty geometry, when every position was invalid or the list
            // was empty.
            if (!hasValidPosition)
                geometry = null;
            return geometry;
        }

        static bool IsValidPosition(CellsGridInfo cellsInfo, CellPositionInfo pos)
        {
            return cellsInfo.IsPositionValid(pos);
        }
        /// <summary>
        /// A position is a plain rectangle in Rectangle mode, in ByRow mode when it stays in one
        /// row or spans from column 0 to the last column, or in Column mode when it stays in one
        /// column or spans from row 0 to the last row.
        /// </summary>
        internal static bool IsRectangleRegion(CellPositionInfo position, double rows, double columns)
        {
            return position.FillMode == CellPositionFillMode.Rectangle
                || (position.FillMode == CellPositionFillMode.ByRow && (position.OneRow || (position.Column == 0 && position.LastColumn == columns))) 
                || (position.FillMode == CellPositionFillMode.Column && (position.OneColumn || (position.Row == 0 && position.LastRow == rows)));
        }
        /// <summary>
        /// True when the region covers exactly two adjacent columns or rows and the start does not
        /// come before the end on the other axis, so the two pieces do not touch. For example, in
        /// Column mode, Column 0 to LastColumn 2 with Row 5 and LastRow 3 gives ColumnsDiff 1 and 5
        /// &gt;= 3.
        /// </summary>
        internal  static bool RequireTwoFigures(CellPositionInfo position) {
            return position.FillMode == CellPositionFillMode.Column && position.Row >= position.LastRow && position.ColumnsDiff == 1 ||
                   position.FillMode == CellPositionFillMode.ByRow && position.Column >= position.LastColumn && position.RowsDiff == 1;
        }
        /// <summary>
        /// Outlines the block clockwise from the start corner; the figure is closed and filled.
        /// </summary>
        static void SetRectanglePositions(StreamGeometryContext context, CellsGridInfo cellsInfo, CellPositionInfo pos)
        {
            double startPos = cellsInfo.GetColumnOffset(pos.Column);
            double endPos = cellsInfo.GetColumnOffset(pos.LastColumn);
            double startRow = cellsInfo.GetRowOffset(pos.Row);
            double endRow = cellsInfo.GetRowOffset(pos.LastRow);
            
            context.BeginFigure(new Point(startPos, startRow), true, true);
            context.PolyLineTo(new PointCollection
            {
                new Point(endPos, startRow),
                new Point(endPos, endRow),
                new Point(startPos, endRow)
            }, true, true);
        }
        /// <summary>
        /// Draws the row-wise outline where the first row runs from startPos to the right edge,
        /// middle rows are full width, and the last row runs from the left edge to endPos.
        /// </summary>
        static void SetFillByRowPositions(StreamGeometryContext context, CellsGridInfo cellsInfo, CellPositionInfo pos)
        {
            double startPos = cellsInfo.GetColumnOffset(pos.Column);
            double startRow = cellsInfo.GetRowOffset(pos.Row);
            double endPos = cellsInfo.GetColumnOffset(pos.LastColumn);
            double endRow = cellsInfo.GetRowOffset(pos.LastRow);
            // nextRowOffset is the top of the last covered row, prevRow the bottom of the first
            // covered row, and maxOffset the grid's right edge.
            double nextRowOffset = cellsInfo.GetRowOffset(Math.Ceiling(pos.LastRow) - 1);
            double prevRow = cellsInfo.GetRowOffset(Math.Truncate(pos.Row) + 1);
            double maxOffset = cellsInfo.GetColumnOffset(cellsInfo.Columns);

            context.BeginFigure(new Point(startPos, startRow), true, true);
            // When the region covers two rows whose pieces do not overlap horizontally, a single
            // outline would cross itself, so the first row's tail and the second row's head are
            // drawn as separate rectangles.
            if(RequireTwoFigures(pos)) {
                context.PolyLineTo(new PointCollection {
                    new Point(maxOffset, startRow),
                    new Point(maxOffset, prevRow),
                    new Point(startPos, prevRow)
                }, true, true);
                context.BeginFigure(new Point(endPos, endRow), true, true);
                context.PolyLineTo(new PointCollection {
                    new Point(0, endRow),
                    new Point(0, nextRowOffset),
                    new Point(endPos, nextRowOffset)
                }, true, true);
            } else {
                // Eight-corner outline. For example, Row 0 to LastRow 3 and Column 2 to LastColumn
                // 4 covers row 0 from column 2 to the right edge, all of row 1, and row 2 from
                // column 0 to column 4.
                context.PolyLineTo(new PointCollection {
                    new Point(maxOffset, startRow),
                    new Point(maxOffset, nextRowOffset),
                    new Point(endPos, nextRowOffset),
                    new Point(endPos, endRow),
                    new Point(0, endRow),
                    new Point(0, prevRow),
                    new Point(startPos, prevRow)
                }, true, true);
            }
        }
        /// <summary>
        /// Column-wise counterpart of SetFillByRowPositions: the first column runs from startRow to
        /// the bottom, middle columns are full height, and the last column runs from the top to
        /// endRow.
        /// </summary>
        static void SetFillByColumnPositions(StreamGeometryContext context, CellsGridInfo cellsInfo, CellPositionInfo pos)
        {
            double startPos = cellsInfo.GetColumnOffset(pos.Column);        // first column start offset
            double startRow = cellsInfo.GetRowOffset(pos.Row);              // first column row coord
            double endPos = cellsInfo.GetColumnOffset(pos.LastColumn);      // last column end offset
            double endRow = cellsInfo.GetRowOffset(pos.LastRow);            // last column row coord
            // nextColOffset is the left edge of the last covered column, prevCol the right edge of
            // the first covered column, and maxVertOffset the grid's bottom edge.
            double nextColOffset = cellsInfo.GetColumnOffset(Math.Ceiling(pos.LastColumn) - 1);
            double prevCol = cellsInfo.GetColumnOffset(Math.Truncate(pos.Column) + 1);
            double maxVertOffset = cellsInfo.GetRowOffset(cellsInfo.Rows);

            context.BeginFigure(new Point(startPos, startRow), true, true);
            // Two adjacent columns whose pieces do not overlap vertically are drawn as two
            // rectangles: the bottom part of the first column and the top part of the second.
            if(RequireTwoFigures(pos)) {
                context.PolyLineTo(new PointCollection {
                    new Point(prevCol, startRow),
                    new Point(prevCol, maxVertOffset),
                    new Point(startPos, maxVertOffset)
                }, true, true);
                context.BeginFigure(new Point(endPos, endRow), true, true);
                context.PolyLineTo(new PointCollection {
                    new Point(endPos, 0),
                    new Point(nextColOffset, 0),
                    new Point(nextColOffset, endRow)
                }, true, true);
            } else {
                // Traces the first column's right edge up to the top, across to endPos, down to
                // endRow, left to the last column's left edge, down to the bottom, and back to
                // startPos.
                context.PolyLineTo(new PointCollection {
                    new Point(prevCol, startRow),
                    new Point(prevCol, 0),
                    new Point(endPos, 0),
                    new Point(endPos, endRow),
                    new Point(nextColOffset, endRow),
                    new Point(nextColOffset, maxVertOffset),
                    new Point(startPos, maxVertOffset)
                }, true, true);
            }
        }
    }

    #endregion
}
