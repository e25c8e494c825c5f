/*
 * Draws time regions as a background decoration over a cell grid and hit-tests them. Region
 * drawings come from GetRegionsSource. They are invalidated by region changes, rebuilt in measure,
 * and painted through RenderDefaultDecoration, which derived panels extend with further layers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using BitmapScalingMode = System.Windows.Media.BitmapScalingMode;
using FrameworkPropertyMetadataOptions = System.Windows.FrameworkPropertyMetadataOptions;
using RenderOptions = System.Windows.Media.RenderOptions;

namespace DevExpress.Xpf.Scheduling.Panels {
    public abstract class TimeRegionDecorationPanelBase : TimeRegionPanelBase {
        public static readonly DependencyProperty StretchDirectionProperty;
        public static readonly DependencyProperty DrawDefaultDecorationProperty;

        /// <summary>
        /// A StretchDirection change invalidates the region drawings, while a DrawDefaultDecoration
        /// change only repaints.
        /// </summary>
        static TimeRegionDecorationPanelBase() {
            DependencyPropertyRegistrator<TimeRegionDecorationPanelBase>.New()
                .OverrideMetadata(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor)
                .Register(d => d.StretchDirection, out StretchDirectionProperty, TimeRegionBrushStretchDirection.Both, (d,e) => d.InvalidateTimeRegions())
                .Register(d => d.DrawDefaultDecoration, out DrawDefaultDecorationProperty, true, FrameworkPropertyMetadataOptions.AffectsRender);
        }

        public TimeRegionBrushStretchDirection StretchDirection {
            get { return (TimeRegionBrushStretchDirection)GetValue(StretchDirectionProperty); }
            set { SetValue(StretchDirectionProperty, value); }
        }

        public bool DrawDefaultDecoration {
            get { return (bool)GetValue(DrawDefaultDecorationProperty); }
            set { SetValue(DrawDefaultDecorationProperty, value); }
        }

        protected internal virtual bool ActualDrawDefaultDecoration { get { return !CompatibilitySettings.UseLegacySchedulerCellDecoration && DrawDefaultDecoration; } }

        protected virtual bool RaiseTimeRegionsRendering { get { return false; } }
        
        protected virtual bool CanHitTest { get { return false; } }

        TimeRegionDrawingsImpl TimeRegionDrawings { get; }

        protected TimeRegionDecorationPanelBase() {
            TimeRegionDrawings = new TimeRegionDrawingsImpl(this, (o) => o.GetRegionsSource());
        }

        protected override void OnVOffsetChanged(double oldValue, double newValue) {
            base.OnVOffsetChanged(oldValue, newValue);
            InvalidateVisual();
        }

        protected override void InvalidateTimeRegionsOverride() {
            TimeRegionDrawings.Invalidate();
        }

        protected override void OnRowIndexOffsetChanged() {
            base.OnRowIndexOffsetChanged();
            InvalidateVisual();
        }

        /// <summary>
        /// Repaints only if a recalculated fill changed.
        /// </summary>
        protected override void OnSchedulerActualBrushProviderChanged() {
            if(TimeRegionDrawings.RecalculateRegionsFill())
                InvalidateVisual();
        }

        /// <summary>
        /// Rebuilds stale drawings and repaints only if it did. The panel takes all the available
        /// size.
        /// </summary>
        protected override Size MeasureOverrideCore(Size avSize) {
            if (this.TimeRegionDrawings.EnsureDrawings()) {
                this.InvalidateVisual();
            }
            return avSize;
        }

        /// <summary>
        /// Nothing is drawn for an empty grid. Example: a viewport at (40, 120) pushes a
        /// translation of (-40, -120), so a drawing at y = 150 appears at y = 30. The transform is
        /// popped afterwards.
        /// </summary>
        protected sealed override void OnRender(DrawingContext dc) {
            if(!ActualDrawDefaultDecoration || Rows < 1 || Columns < 1)
                return;
            Rect viewPort = ViewPort;
            bool translate = !viewPort.Y.IsZero() || !viewPort.X.IsZero();
            if(translate)
                dc.PushTransform(new TranslateTransform(-viewPort.X, -viewPort.Y));
            RenderDefaultDecoration(dc, viewPort);
            if(translate)
                dc.Pop();
        }

        /// <summary>
        /// Returns false when an event handler sets Cancel. In that case nothing is drawn, and
        /// derived overrides stop as well.
        /// </summary>
        protected internal virtual bool RenderDefaultDecoration(DrawingContext dc, Rect viewPort) {
            if(RaiseTimeRegionsRendering) {
                SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
                if(scheduler != null && scheduler.HasTimeRegionsRenderingEvent) {
                    TimeRegionsRenderingEventArgs args = new TimeRegionsRenderingEventArgs(TimeRegionDrawings.GetDrawings(), this, dc);
                    scheduler.RaiseTimeRegionsRendering(args);
                    if(args.Cancel) return false;
                }
            }
            TimeRegionDrawings.GetDrawings().ForEach(x => x.Draw(dc, CellsInfo, viewPort));
            return true;
        }

        /// <summary>
        /// Walks the drawings from last to first, so the topmost region comes first in the result.
        /// When scrolling is allowed, the point is shifted by the pixel offset of the scroll
        /// position.
        /// </summary>
        public IList<ISelectableInterval> GetHitViewModels(Point hitPoint) {
            List<ISelectableInterval> result = new List<ISelectableInterval>();
            if (!CanHitTest || CellsInfo.Columns < 1 || CellsInfo.Rows < 1)
                return result;
            double verticalOffset = AllowScroll ? CellsInfo.GetRowOffset(VScrollInfo.Offset) : 0;
            Point adjustedPoint = new Point(hitPoint.X, hitPoint.Y + verticalOffset);
            IList<TimeRegionDecorationDrawing> drawings = TimeRegionDrawings.GetDrawings();
            for (int i = drawings.Count - 1; i >= 0; i--) {
                TimeRegionDecorationDrawing drawing = drawings[i];
                if((drawing.TimeRegion is TimeRegionViewModel) && drawing.HitTest(adjustedPoint, CellsInfo))
                result.Add((TimeRegionViewModel)drawing.TimeRegion);
            }
            return result;
        }
    }
}
