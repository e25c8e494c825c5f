/*
 * Computes the cumulative boundary positions of a grid's columns and rows for an available size
 * and hands them to CellsInfo. Every layout property setter goes through SetPropertyHelper with
 * Invalidate, so a changed value marks the result stale, and Update recomputes only when stale or
 * when the size differs from the previous call. Each axis yields a list that starts at 0 and has
 * one more point than items, the last point being the total extent.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
    internal class CellsGridCalculator {
        int rows;
        int columns;
        double minItemWidth;
        double minItemHeight;
        double maxHorizontalViewPort;
        double maxVerticalViewPort;
        bool isHorizontalAutoSize;
        bool isVerticalAutoSize;
        bool isValid;

        public CellsGridInfo CellsInfo { get; }

        public int Rows {
            get { return rows; }
            internal set { SetPropertyHelper.Set(ref rows, value, Invalidate); }
        }

        public int Columns {
            get { return columns; }
            internal set { SetPropertyHelper.Set(ref columns, value, Invalidate); }
        }

        public double MinItemWidth {
            get { return minItemWidth; }
            internal set { SetPropertyHelper.Set(ref minItemWidth, value, Invalidate); }
        }

        public double MinItemHeight {
            get { return minItemHeight; }
            internal set { SetPropertyHelper.Set(ref minItemHeight, value, Invalidate); }
        }

        public bool HorizontalAutoSize {
            get { return isHorizontalAutoSize; }
            internal set { SetPropertyHelper.Set(ref isHorizontalAutoSize, value, Invalidate); }
        }

        public bool VerticalAutoSize {
            get { return isVerticalAutoSize; }
            internal set { SetPropertyHelper.Set(ref isVerticalAutoSize, value, Invalidate); }
        }

        public double MaxHorizontalViewPort {
            get { return maxHorizontalViewPort; }
            internal set { SetPropertyHelper.Set(ref maxHorizontalViewPort, value, Invalidate); }
        }

        public double MaxVerticalViewPort {
            get { return maxVerticalViewPort; }
            internal set { SetPropertyHelper.Set(ref maxVerticalViewPort, value, Invalidate); }
        }

        /// <summary>
        /// Starts as Size.Empty so that no real available size matches it before the first Update.
        /// </summary>
        Size lastCalculatedSize = Size.Empty;
        public CellsGridCalculator() {
            CellsInfo = new CellsGridInfo();
        }
        internal void Invalidate() {
            isValid = false;
        }
        public void Update(Size availableSize) {
            // Both conditions are needed: the size check alone would miss property changes, and
            // the validity flag alone would miss a resize.
            if(isValid && lastCalculatedSize == availableSize)
                return;
            // A viewport that is zero or negative falls back to the item count, so with 7 columns
            // and no MaxHorizontalViewPort the stretch helper receives 7.
            List<double> xSegments = GetHorizontalSegemnts(MinItemWidth, availableSize.Width, columns,
                MaxHorizontalViewPort > 0 ? MaxHorizontalViewPort : columns, isHorizontalAutoSize);
            List<double> ySegments = GetVerticalSegemnts(MinItemHeight, availableSize.Height, rows,
                MaxVerticalViewPort > 0 ? MaxVerticalViewPort : rows, isVerticalAutoSize);
            CellsInfo.SetSegments(xSegments, ySegments);
            isValid = true;
            lastCalculatedSize = availableSize;
        }
        protected virtual List<double> GetHorizontalSegemnts(double itemMinSize, double avSize, int itemsCount, double viewPort, bool isAutoSize) {
            return CalculateSegment(itemMinSize, avSize, itemsCount, viewPort, isAutoSize);
        }
        protected virtual List<double> GetVerticalSegemnts(double itemMinSize, double avSize, int itemsCount, double viewPort, bool isAutoSize) {
            return CalculateSegment(itemMinSize, avSize, itemsCount, viewPort, isAutoSize);
        }

        /// <summary>
        /// Uses StretchHelper sizes when the minimum is below one unit or auto size is on;
        /// otherwise every item gets exactly the minimum and avSize and viewPort are ignored, e.g.
        /// minimum 20 with 3 items gives 0, 20, 40, 60 whatever space is available.
        /// </summary>
        private static List<double> CalculateSegment(double itemMinSize, double avSize, int itemsCount, double viewPort, bool isAutoSize) {
            List<double> points = new List<double>();
            double position = 0d;
            points.Add(position);
            if(itemMinSize < 1d || isAutoSize) {
                for(int i = 0; i < itemsCount; i++) {
                    double size = RotatablePanelBase.StretchHelper.GetStretchedSize(itemMinSize, avSize, viewPort, i);
                    position += size;
                    points.Add(position);
                }
            }
            else {
                double size = itemMinSize;
                for(int i = 0; i < itemsCount; i++) {
                    position += size;
                    points.Add(position);
                }
            }
            return points;
        }
    }
}
