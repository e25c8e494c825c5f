/*
 * Stores the boundary lists produced by the grid calculator and answers position queries against
 * them; Rows and Columns are one less than the point counts, and Size is the last point on each
 * axis, or Size.Empty when either axis has no cells.
 */
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class CellsGridInfo {
        List<double> xPoints;
        List<double> yPoints;
        public Size Size { get; private set; }
        public int Rows { get; private set; }
        public int Columns { get; private set; }
        internal void SetSegments(List<double> xPoints, List<double> yPoints) {
            this.xPoints = xPoints;
            this.yPoints = yPoints;
            Rows = yPoints.Count - 1;
            Columns = xPoints.Count - 1;
            Size = (Rows < 1 || Columns < 1)
                ? Size.Empty
                : new Size(xPoints.Last(), yPoints.Last());
        }
        public bool IsPositionValid(CellPositionInfo pos) {
            // Indices equal to Rows or Columns pass, so the boundary after the last cell counts as
            // valid.
            return pos.IsValid && pos.Row <= Rows && pos.LastRow <= Rows && pos.Column <= Columns && pos.LastColumn <= Columns;
        }
        public int RowBinarySearch(double position) {
            return yPoints.BinarySearch(position);
        }
        public int ColumnBinarySearch(double position) {
            return xPoints.BinarySearch(position);
        }

        public double GetRowOffset(double index) {
            return GetOffset(yPoints, index);
        }
        public double GetColumnOffset(double index) {
            return GetOffset(xPoints, index);
        }

        private static double GetOffset(List<double> list, double index) {
            // Fractional indices interpolate between neighbouring points: with points 0, 20, 50
            // and index 1.5, floor gives 20, the interval is 30, so 35 is passed through
            // GetScaledSize; a whole index returns the point unchanged.
            int roundIndex = (int)System.Math.Floor(index);
            double roundIndexValue = list[roundIndex];
            double fractionPart = index % 1;
            if(!fractionPart.IsZero()) {
                double interval = list[roundIndex + 1] - roundIndexValue;
                roundIndexValue = RotatablePanelBase.StretchHelper.GetScaledSize(interval * fractionPart + roundIndexValue);
            }
            return roundIndexValue;
        }
    }
}
