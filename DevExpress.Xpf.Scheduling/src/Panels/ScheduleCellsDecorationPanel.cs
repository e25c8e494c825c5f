/*
 * Cell decoration panel for the schedule view that keeps its ScheduleViewCellsGridCalculator in
 * step with a horizontal scroll offset, a horizontal viewport and a view. Changing the offset or
 * viewport copies both values to the calculator and requests a fresh render and measure; changing
 * the view hands over the view's TimelineView.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class ScheduleCellsDecorationPanel : CellsDecorationPanel {
        public static readonly DependencyProperty HorizontalViewportProperty;
        public static readonly DependencyProperty HorizontalOffsetProperty;
        public static readonly DependencyProperty ViewProperty;
        /// <summary>
        /// Defaults are a viewport of 1 and an offset of 0, and each change calls the handler on
        /// the instance whose value changed.
        /// </summary>
        static ScheduleCellsDecorationPanel() {
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ScheduleCellsDecorationPanel>.New()
                .Register(x => x.HorizontalViewport, out HorizontalViewportProperty, 1d, (d, e) => d.UpdateSegmentsLayout())
                .Register(x => x.HorizontalOffset, out HorizontalOffsetProperty, 0d, (d, e) => d.UpdateSegmentsLayout())
                .Register(x => x.View, out ViewProperty, (ViewBase)null, (d, e) => d.OnViewChanged());
        }
        void OnViewChanged() {
            // When View is set back to null, the calculator's view is cleared as well.
            CellsCalculator.View = View != null ? View.TimelineView : null;
        }
        void UpdateSegmentsLayout() {
            CellsCalculator.HorizontalOffset = HorizontalOffset;
            CellsCalculator.HorizontalViewport = HorizontalViewport;
            // Without this the calculator's Update could skip recomputing, since it returns early
            // while valid and the available size is unchanged.
            CellsCalculator.Invalidate();
            InvalidateVisual();
            InvalidateMeasure();
        }
        internal override CellsGridCalculator CreateCellsGridCalculator() {
            return new ScheduleViewCellsGridCalculator();
        }
        internal ScheduleViewCellsGridCalculator CellsCalculator {
            // The as-cast yields null if the base calculator is of another type;
            // CreateCellsGridCalculator supplies the matching type.
            get { return base.CellsCalculator as ScheduleViewCellsGridCalculator; }
        }
        public double HorizontalOffset {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }
        public ViewBase View {
            get { return (ViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        public double HorizontalViewport {
            get { return (double)GetValue(HorizontalViewportProperty); }
            set { SetValue(HorizontalViewportProperty, value); }
        }
    }
}
