/*
 * Draws the grid lines of a cell grid into a DrawingContext, covering only the rows that intersect
 * the viewport. Draw picks one of two paths from the provider's HasComplexBorders flag. The simple
 * path draws one pen per horizontal row boundary across the viewport width and one line per
 * column. The complex path splits every line into runs of equal color index and asks the provider
 * for a pen per run. Lines are shifted up or left by half the border thickness, so the stroke sits
 * just before the boundary offset.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.VisualData {
    internal class BordersDecorationDrawing : DecorationDrawingBase {

        /// <summary>
        /// Supplies pens, color indexes and thicknesses; it is queried on every Draw, so its
        /// current state is used at each render.
        /// </summary>
        IBordersDrawingProvider provider;
		public BordersDecorationDrawing(IBordersDrawingProvider provider) {
			this.provider = provider;
		}

		public override void Draw(DrawingContext dc, CellsGridInfo info, Rect viewPort) {
            if(provider.HasComplexBorders) {
                DrawComplexBorders(dc, info, viewPort);
                return;
            }
            DrawSimpleBorders(dc, info, viewPort);
        }

        private void DrawComplexBorders(DrawingContext dc, CellsGridInfo info, Rect viewPort) {
            // A negative result is decoded as a complement: for -5 (insertion point 4), start
            // becomes 3, the row before the insertion point.
            int start = info.RowBinarySearch(viewPort.Y);
            if(start < 0) {
                start = -(start + 2);
            }
            // A negative result becomes its insertion point, e.g. -8 gives 7, capped at Rows so
            // the loops never pass the last row.
            int end = info.RowBinarySearch(viewPort.Y + viewPort.Height);
            if(end < 0) {
                end = Math.Min(-(end + 1), info.Rows);
            }
            Pen pen;
            double pos;

            // A pen stroke is centered on its line, so moving it by half the thickness keeps the
            // whole stroke on one side of the boundary.
            double borderThickness = provider.HorizontalBorderThickness * 0.5;

            // Row r owns its bottom boundary, which lies at the offset of row r + 1.
            for(int r = start; r < end; r++) {
                pos = info.GetRowOffset(r + 1) - borderThickness;

                int currentColor = provider.GetColorIndex(r, 0, false);
                int startIndex = 0;
                // Columns are walked in runs of equal color index, and a run from startIndex up to
                // column c is drawn as soon as the index changes.
                for(int c = 0; c < info.Columns; c++) {
                    int colorIndex = provider.GetColorIndex(r, c, false);
                    if(colorIndex != currentColor) {
                        pen = provider.GetPen(currentColor, false);
                        // Segments that would land above the origin are skipped.
                        if(pen != null && pos >= 0) {
                            double startR = info.GetColumnOffset(startIndex);
                            double endR = info.GetColumnOffset(c);
                            dc.DrawLine(pen, new Point(startR, pos), new Point(endR, pos));
                        }
                        startIndex = c;
                        currentColor = colorIndex;
                    }
                }
                // Flushes the last run, which always ends at the right edge,
                // GetColumnOffset(info.Columns).
                pen = provider.GetPen(currentColor, false);
                if(pen != null) {
                    double startR = info.GetColumnOffset(startIndex);
                    double endR = info.GetColumnOffset(info.Columns);
                    dc.DrawLine(pen, new Point(startR, pos), new Point(endR, pos));
                }
            }
            borderThickness = provider.VerticalBorderThickness * 0.5;
            // Vertical pass: for each column, its right edge is drawn from row start to row end,
            // again split into runs of equal color index.
            for(int c = 0; c < info.Columns; c++) {
                int startIndex = start;
                int currentColor = provider.GetColorIndex(start, c, true);
                pos = info.GetColumnOffset(c + 1) - borderThickness;
                for(int r = start + 1; r < end; r++) {
                    int colorIndex = provider.GetColorIndex(r, c, true);
                    if(colorIndex != currentColor) {
                        pen = provider.GetPen(currentColor, true);
                        if(pen != null) {
                            double startR = info.GetRowOffset(startIndex);
                            double endR = info.GetRowOffset(r);
                            dc.DrawLine(pen, new Point(pos, startR), new Point(pos, endR));
                        }
                        startIndex = r;
                        currentColor = colorIndex;
                    }
                }
                pen = provider.GetPen(currentColor, true);
                if(pen != null) {
                    pos = info.GetColumnOffset(c + 1) - borderThickness;
                    double startR = info.GetRowOffset(startIndex);
                    double endR = info.GetRowOffset(end);
                    dc.DrawLine(pen, new Point(pos, startR), new Point(pos, endR));
                }
            }
        }
        /// <summary>
        /// Uses a single pen per whole line instead of per-cell runs, so every horizontal line
        /// spans the viewport width and every vertical line spans the visible rows.
        /// </summary>
        private void DrawSimpleBorders(DrawingContext dc, CellsGridInfo info, Rect viewPort) {
            var size = viewPort.Size;
            double pos;

            double borderThickness = provider.HorizontalBorderThickness * 0.5;


            int start = info.RowBinarySearch(viewPort.Y);
            if(start < 0) {
                start = -(start + 2);
            }
            int end = info.RowBinarySearch(viewPort.Y + size.Height);
            if(end < 0) {
                end = Math.Min(-(end + 1), info.Rows);
            }

            // c is a boundary index: boundary c is the top of row c and takes the pen of the row
            // above it, c - 1, and the inclusive range covers both outer edges of the visible
            // rows.
            for(int c = start; c <= end; c++) {
                var outlinePen = provider.GetPen(c - 1, 0, false);
                if(outlinePen != null) {
                    pos = info.GetRowOffset(c) - borderThickness;
                    if(pos >= 0) {
                        dc.DrawLine(outlinePen, new Point(0, pos), new Point(size.Width, pos));
                    }
                }
            }

            borderThickness = provider.VerticalBorderThickness * 0.5;
            // Vertical lines run from the top of the row before start (clamped to row 0) down to
            // boundary end.
            double top = info.GetRowOffset(Math.Max(start - 1, 0));
            double bottom = info.GetRowOffset(end);

            // The pen comes from row 0 only, so each column's right edge is drawn in one color.
            for(int r = 0; r < info.Columns; r++) {
                var outlinePen = provider.GetPen(0, r, true);
                if(outlinePen != null) {
                    pos = info.GetColumnOffset(r + 1) - borderThickness;
                    dc.DrawLine(outlinePen, new Point(pos, top), new Point(pos, bottom));
                }
            }
        }
    }
}
