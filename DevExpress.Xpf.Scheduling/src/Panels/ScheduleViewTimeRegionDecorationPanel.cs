/*
 * Time region decoration panel for the schedule view that scrolls and scales region rectangles
 * horizontally. Offset and viewport changes are copied into a ScheduleViewCellsGridCalculator,
 * which is then invalidated along with the time regions, and a view change hands over the view's
 * TimelineView.
 */
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class ScheduleViewTimeRegionDecorationPanel : TimeRegionDecorationPanel {
        public static readonly DependencyProperty HorizontalViewportProperty;
        public static readonly DependencyProperty HorizontalOffsetProperty;
        public static readonly DependencyProperty ViewProperty;
        static ScheduleViewTimeRegionDecorationPanel() {
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ScheduleViewTimeRegionDecorationPanel>.New()
                .Register(x => x.HorizontalViewport, out HorizontalViewportProperty, 1d, (d, e) => d.UpdateSegmentsLayout())
                .Register(x => x.HorizontalOffset, out HorizontalOffsetProperty, 0d, (d, e) => d.UpdateSegmentsLayout())
                .Register(x => x.View, out ViewProperty, (ViewBase)null, (d, e) => d.OnViewChanged());
        }
        public double HorizontalOffset {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }
        public double HorizontalViewport {
            get { return (double)GetValue(HorizontalViewportProperty); }
            set { SetValue(HorizontalViewportProperty, value); }
        }
        public ViewBase View {
            get { return (ViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        protected override Rect GetActualPosition(TimeRegionViewModel region) {
            Rect position = base.GetActualPosition(region);
            // Shifts the base rectangle by HorizontalOffset and scales it by the reciprocal of the
            // viewport, so a viewport of 0.5 passes a factor of 2; the vertical arguments are 0
            // and 1.
            position = ScalablePanelHelper.ApplyTransform(position, HorizontalOffset, 1 / HorizontalViewport, 0, 1d, RenderSize);
            // Each edge is rounded to the DPI grid on its own rather than rounding the size, so
            // two regions sharing an edge round it to the same value.
            position = new Rect(
                new Point(Visual.DpiUtils.RoundToDpi(position.X), Visual.DpiUtils.RoundToDpi(position.Y)),
                new Point(Visual.DpiUtils.RoundToDpi(position.Right), Visual.DpiUtils.RoundToDpi(position.Bottom)));
            return position;
        }
        internal override CellsGridCalculator CreateCellsGridCalculator() {
            return new ScheduleViewCellsGridCalculator();
        }
        void OnViewChanged() {
            // When View is set back to null, the calculator's view is cleared as well.
            CellsCalculator.View = View != null ? View.TimelineView : null;
        }
        internal ScheduleViewCellsGridCalculator CellsCalculator {
            get { return (base.CellsCalculator as ScheduleViewCellsGridCalculator); }
        }
        /// <summary>
        /// Unlike the cells panel this invalidates only the time regions, not measure or visual;
        /// the calculator is invalidated first so its next Update recomputes even at an unchanged
        /// size.
        /// </summary>
        void UpdateSegmentsLayout() {
            CellsCalculator.HorizontalOffset = HorizontalOffset;
            CellsCalculator.HorizontalViewport = HorizontalViewport;
            CellsCalculator.Invalidate();
            InvalidateTimeRegions();
        }
    }
}
