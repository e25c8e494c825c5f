/*
 * Computes horizontal cell boundaries for a timeline view, deferring to the base calculation in
 * Day mode. The list holds itemsCount + 1 boundaries, starting at -HorizontalOffset × (avSize /
 * HorizontalViewport). Each step is a fixed width, or, when the base time scale has intervals of
 * different lengths, the interval's duration divided by the scale controller's TimeSpanPerPixel,
 * walking dates forward from the scheduler start. Every boundary goes through DpiUtils.RoundToDpi
 * with ToEven midpoint rounding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Panels {
    internal class ScheduleViewCellsGridCalculator : CellsGridCalculator {
        public double HorizontalOffset { get; set; }
        public double HorizontalViewport { get; set; }
        public TimelineView View { get; set; }

        protected override List<double> GetHorizontalSegemnts(double itemMinSize, double avSize, int itemsCount, double viewPort, bool isAutoSize) {
            if(View.ViewMode == TimelineViewMode.Day)
                return base.GetHorizontalSegemnts(itemMinSize, avSize, itemsCount, viewPort, isAutoSize);
            return CalculateSegment(itemMinSize, avSize, itemsCount, viewPort, isAutoSize);
        }
        private List<double> CalculateSegment(double itemMinSize, double avSize, int itemsCount, double viewPort, bool isAutoSize) {
            // E.g. avSize 1000 and HorizontalViewport 4 give width 250, and HorizontalOffset 2
            // puts the first boundary at -500.
            double width = avSize / HorizontalViewport;
            double offset = -width * HorizontalOffset;
            List<double> result = new List<double>();
            ITimeScale timeScale = View.GetBaseTimeScale();
            double currentOffset = offset;
            result.Add(DpiUtils.RoundToDpi(currentOffset, MidpointRounding.ToEven));
            if(timeScale == null || !timeScale.HasDifferentDurations) {
                // The step is width / viewPort when itemMinSize is below 1 or auto size is on,
                // otherwise itemMinSize; e.g. width 250 and viewPort 5 give 50 px per cell.
                double initial = itemMinSize < 1 | isAutoSize ? width / viewPort : itemMinSize;
                for(int i = 0; i < itemsCount; i++) {
                    currentOffset += initial;
                    result.Add(DpiUtils.RoundToDpi(currentOffset, MidpointRounding.ToEven));
                }
            } else {
                var currentDate = View.Scheduler.Start;
                for(int i = 0; i < itemsCount; i++) {
                    var range = timeScale.GetTimeRange(currentDate);
                    var part = range.Duration.Divide((View.ScaleController as ScheduleViewTimeScaleController).TimeSpanPerPixel);
                    currentOffset += part;
                    result.Add(DpiUtils.RoundToDpi(currentOffset, MidpointRounding.ToEven));
                    currentDate = range.End;
                }
                // A final boundary left of 0 is replaced with 0.
                if(result.Last() < 0) {
                    result.RemoveAt(result.Count - 1);
                    result.Add(0);
                }
            }
            return result;
        }
    }
}
