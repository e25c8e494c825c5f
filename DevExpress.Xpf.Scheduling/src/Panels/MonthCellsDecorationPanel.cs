/*
 * Draws the month view's cell decoration and then a horizontal strip along the top edge of today's
 * cell. Both properties are registered with AffectsRender, so changing either one redraws the
 * panel.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class MonthCellsDecorationPanel : CellsDecorationPanel {
        static MonthCellsDecorationPanel() {
            DependencyPropertyRegistrator<MonthCellsDecorationPanel>.New()
                .OverrideDefaultStyleKey()
                .Register(d => d.TodayCellIndex, out TodayCellIndexProperty, -1, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(d => d.TodayBorderThickness, out TodayBorderThicknessProperty, 0.0, FrameworkPropertyMetadataOptions.AffectsRender);
        }
        public static readonly DependencyProperty TodayCellIndexProperty;
        public static readonly DependencyProperty TodayBorderThicknessProperty;

        public int TodayCellIndex {
            get { return (int)GetValue(TodayCellIndexProperty); }
            set { SetValue(TodayCellIndexProperty, value); }
        }
        public double TodayBorderThickness {
            get { return (double)GetValue(TodayBorderThicknessProperty); }
            set { SetValue(TodayBorderThicknessProperty, value); }
        }
        /// <summary>
        /// Returns false without drawing the today strip when the base decoration returns false.
        /// </summary>
        protected internal override bool RenderDefaultDecoration(DrawingContext dc, Rect viewPort) {
            if (!base.RenderDefaultDecoration(dc, viewPort))
                return false;
            // The defaults of -1 and 0 mean no strip is drawn. The brush comes from the first
            // border entry's resource, or from the empty resource when Borders is null.
            if (TodayCellIndex > -1 && TodayBorderThickness > 0) {
                ResourceItem resource = Borders?.GetAssociatedResource(0) ?? ResourceItemEmpty.Resource;
                Brush todayBrush = BrushProvider?.GetCellTodayHighlightBrush(resource, this);
                if (todayBrush != null) {
                    // Cells are counted row by row. With Columns = 7, index 9 gives row 1, column
                    // 2, and the strip runs from column 2's offset to column 3's offset.
                    int row = TodayCellIndex / Columns;
                    int column = TodayCellIndex % Columns;
                    double left = CellsInfo.GetColumnOffset(column);
                    double top = CellsInfo.GetRowOffset(row);
                    double width = CellsInfo.GetColumnOffset((column + 1)) - left;
                    dc.DrawRectangle(todayBrush, null, new Rect(left, top, width, TodayBorderThickness * DevExpress.Xpf.Core.Native.ScreenHelper.DpiThicknessCorrection));
                }
            }
            return true;
        }
    }
}
