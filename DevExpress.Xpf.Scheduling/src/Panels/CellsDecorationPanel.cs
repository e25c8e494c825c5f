/*
 * Adds cell borders and a selection highlight on top of the time-region backgrounds that the base
 * class draws. Each border draw briefly binds the nested provider to the panel's current state.
 * The provider builds pens per color index on demand and keeps them in BorderPensCache until a
 * change to the borders, a thickness, the row offset or the brush provider clears the cache.
 * Selection drawings are rebuilt during measure after Selection changes. They are left out when
 * the offset selection has a position outside the current cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using BitmapScalingMode = System.Windows.Media.BitmapScalingMode;
using FrameworkPropertyMetadataOptions = System.Windows.FrameworkPropertyMetadataOptions;
using RenderOptions = System.Windows.Media.RenderOptions;

namespace DevExpress.Xpf.Scheduling.Panels {
    public abstract class CellsDecorationPanel : TimeRegionDecorationPanelBase {
        public static readonly DependencyProperty AllowAlternateDecorationProperty;
        public static readonly DependencyProperty HorizontalBorderThicknessProperty;
        public static readonly DependencyProperty BordersProperty;
        public static readonly DependencyProperty VerticalBorderThicknessProperty;
        public static readonly DependencyProperty SelectionProperty;

        private TimeRegionDrawingsImpl SelectionDrawings { get; }
        private BordersDrawingProviderImpl BorderDrawing { get; }
        /// <summary>
        /// Maps a border color index to its pens: Item1 uses the horizontal thickness and Item2 the
        /// vertical one. Either pen may be null when there is no brush or the thickness is too
        /// thin.
        /// </summary>
        protected Dictionary<int, Tuple<Pen, Pen>> BorderPensCache { get; }

        static CellsDecorationPanel() {
            // Border and thickness changes only clear the pen cache. A Selection change also
            // forces a new measure pass, which rebuilds the selection drawings.
            DependencyPropertyRegistrator<CellsDecorationPanel>.New()
                .Register(d => d.AllowAlternateDecoration, out AllowAlternateDecorationProperty, true)
                .Register(d => d.Borders, out BordersProperty, null, (d,e) => d.InvalidateBorderPens(), FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(d => d.VerticalBorderThickness, out VerticalBorderThicknessProperty, 1d, (d,e) => d.InvalidateBorderPens())
                .Register(d => d.HorizontalBorderThickness, out HorizontalBorderThicknessProperty, 1d, (d,e) => d.InvalidateBorderPens())
                .Register(d => d.Selection, out SelectionProperty, null, (d,e) => d.OnSelectionChanged());
        }
        public bool AllowAlternateDecoration {
            get { return (bool)GetValue(AllowAlternateDecorationProperty); }
            set { SetValue(AllowAlternateDecorationProperty, value); }
        }
        public BordersDecorationInfo Borders {
            get { return (BordersDecorationInfo)GetValue(BordersProperty); }
            set { SetValue(BordersProperty, value); }
        }
        public double VerticalBorderThickness {
            get { return (double)GetValue(VerticalBorderThicknessProperty); }
            set { SetValue(VerticalBorderThicknessProperty, value); }
        }
        public double HorizontalBorderThickness {
            get { return (double)GetValue(HorizontalBorderThicknessProperty); }
            set { SetValue(HorizontalBorderThicknessProperty, value); }
        }
        public SelectionRegionViewModel Selection {
            get { return (SelectionRegionViewModel)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        protected CellsDecorationPanel() {
            BorderDrawing = new BordersDrawingProviderImpl();
            // The selection uses the same drawing machinery as the time regions, but takes its
            // source from GetSelectionSource.
            SelectionDrawings = new TimeRegionDrawingsImpl(this, (o) => ((CellsDecorationPanel)o).GetSelectionSource());
            BorderPensCache = new Dictionary<int, Tuple<Pen, Pen>>();
        }

        /// <summary>
        /// Yields at most one item. It is the selection, or a CloneWithOffset copy using the
        /// negated RowIndexOffset when that offset is 0 or more. It is null when there is no
        /// selection or when any position of that copy is invalid for CellsInfo.
        /// </summary>
        IEnumerable<TimeRegionViewModelBase> GetSelectionSource() {
            if (Selection == null)
                return null;
            SelectionRegionViewModel selection = Selection;
            if (RowIndexOffset > -1)
                selection = (SelectionRegionViewModel)Selection.CloneWithOffset(-RowIndexOffset, 0);
            if (!selection.Positions.All((x) => CellsInfo.IsPositionValid(x)))
                selection = null;
            return selection != null ? selection.Yield() : null;
        }

        protected override void InvalidateTimeRegionsOverride() {
            SelectionDrawings.Invalidate();
            base.InvalidateTimeRegionsOverride();
        }

        /// <summary>
        /// Drops the cached pens so the next border draw rebuilds them.
        /// </summary>
        protected override void OnRowIndexOffsetChanged() {
            base.OnRowIndexOffsetChanged();
            this.BorderPensCache.Clear();
        }

        /// <summary>
        /// Measure is requested because MeasureOverrideCore rebuilds the invalidated selection
        /// drawings and asks for the repaint.
        /// </summary>
        void OnSelectionChanged() {
            this.SelectionDrawings.Invalidate();
            InvalidateMeasure();
            InvalidateArrange();
        }

        /// <summary>
        /// Both the selection fills and the border pens come from the provider, so both are
        /// refreshed here. The base call refreshes the region fills.
        /// </summary>
        protected override void OnSchedulerActualBrushProviderChanged() {
            base.OnSchedulerActualBrushProviderChanged();
            if (this.SelectionDrawings.RecalculateRegionsFill())
                this.InvalidateVisual();
            InvalidateBorderPens();
        }

        /// <summary>
        /// Repaints only when borders exist, since only border drawing uses these pens.
        /// </summary>
        protected void InvalidateBorderPens() {
            BorderPensCache.Clear();
            if (Borders != null)
                InvalidateVisual();
        }

        /// <summary>
        /// Resolves a border brush; Borders must be non-null, which holds when this runs through
        /// GetPen during border drawing. Odd indexes use the light-cell brush. Even indexes use the
        /// dark-cell brush only when AllowAlternateDecoration is on; otherwise every index gets the
        /// light-cell brush.
        /// </summary>
        protected virtual Brush GetBrushByIndex(IBrushProvider provider, int colorIndex) {
            if (provider == null)
                return null;
            ResourceItem resource = Borders.GetAssociatedResource(colorIndex);
            // The resource is read before reducing the index. Example: index 4 becomes 0 and, with
            // alternation on, gives the dark-cell brush; index 5 becomes 1 and gives the
            // light-cell brush.
            colorIndex %= 2;
            if (colorIndex == 1 || !AllowAlternateDecoration)
                return provider.GetLightCellDarkBorderBrush(resource, this);
            return provider.GetDarkCellDarkBorderBrush(resource, this);
        }

        /// <summary>
        /// The base rebuilds the region drawings first, then this rebuilds the selection drawings
        /// if they were invalidated.
        /// </summary>
        protected override Size MeasureOverrideCore(Size avSize) {
            base.MeasureOverrideCore(avSize);
            if (this.SelectionDrawings.EnsureDrawings()) {
                this.InvalidateVisual();
            }
            return avSize;
        }

        /// <summary>
        /// Layers are drawn in order: regions (by the base), then borders, then the selection. A
        /// cancelled base rendering skips the borders and selection too.
        /// </summary>
        protected internal override bool RenderDefaultDecoration(DrawingContext dc, Rect viewPort) {
            if (!base.RenderDefaultDecoration(dc, viewPort)) return false;
            if (Borders != null) {
                // Binds the provider to this panel for this draw only. Update(null) then releases
                // the borders, brush provider, cache and resolver references.
                BorderDrawing.Update(this);
                BorderDrawing.DecorationDrawing.Draw(dc, CellsInfo, viewPort);
                BorderDrawing.Update(null);
            }
            SelectionDrawings.GetDrawings().ForEach(x => x.Draw(dc, CellsInfo, viewPort));
            return true;
        }

        /// <summary>
        /// Answers the border drawing's color and pen queries from state copied in Update. It works
        /// only between Update(owner) and Update(null).
        /// </summary>
        class BordersDrawingProviderImpl : IBordersDrawingProvider {
            BordersDecorationInfo borders;
            IBrushProvider brushProvider;
            int rowIndexOffset;
            Dictionary<int, Tuple<Pen, Pen>> pensCache;
            Func<IBrushProvider, int, Brush> resolveBrushFunc;

            public bool HasComplexBorders { get { return borders != null && borders.HasComplexDrawing; } }
            public double VerticalBorderThickness { get; private set; }
            public double HorizontalBorderThickness { get; private set; }
            internal BordersDecorationDrawing DecorationDrawing { get; }

            public BordersDrawingProviderImpl() {
                DecorationDrawing = new BordersDecorationDrawing(this);
            }

            internal void Update(CellsDecorationPanel owner) {
                if (owner == null) {
                    this.borders = null;
                    this.brushProvider = null;
                    this.pensCache = null;
                    this.resolveBrushFunc = null;
                    return;
                }
                borders = owner.Borders;
                VerticalBorderThickness = owner.VerticalBorderThickness * ScreenHelper.DpiThicknessCorrection;
                HorizontalBorderThickness = owner.HorizontalBorderThickness * ScreenHelper.DpiThicknessCorrection;
                brushProvider = owner.BrushProvider;
                // Negative offsets become 0. Example: an offset of 3 makes visible row 0 use the
                // color of row 3.
                rowIndexOffset = Math.Max(0, owner.RowIndexOffset);
                pensCache = owner.BorderPensCache;
                resolveBrushFunc = owner.GetBrushByIndex;
            }
            public int GetColorIndex(int row, int column, bool isVertical) {
                return borders.GetColorIndex(row + rowIndexOffset, column, isVertical);
            }
            /// <summary>
            /// Creates both pens for a color index on the first request, so later edges of that
            /// color reuse them. Vertical edges get Item2 and horizontal edges get Item1. The
            /// returned pen may be null.
            /// </summary>
            public Pen GetPen(int colorIndex, bool isVertical) {
                Tuple<Pen, Pen> pens;
                if (!pensCache.TryGetValue(colorIndex, out pens)) {
                    Brush brush = resolveBrushFunc(brushProvider, colorIndex);
                    Pen horizontalPen = CreatePen(brush, HorizontalBorderThickness);
                    Pen verticalPen = CreatePen(brush, VerticalBorderThickness);
                    pens = new Tuple<Pen, Pen>(horizontalPen, verticalPen);
                    pensCache.Add(colorIndex, pens);
                }
                return isVertical ? pens.Item2 : pens.Item1;
            }
            public Pen GetPen(int row, int column, bool isVertical) {
                int colorIndex = GetColorIndex(row, column, isVertical);
                return GetPen(colorIndex, isVertical);
            }
            /// <summary>
            /// Returns null when there is no brush or the thickness is 0.1 or less. Pens are frozen
            /// before they are cached.
            /// </summary>
            static Pen CreatePen(Brush brush, double thickness) {
                Pen result = null;
                if (brush != null && thickness > 0.1) {
                    result = new Pen(brush, thickness);
                    result.Freeze();
                }
                return result;
            }
        }
    }
}
