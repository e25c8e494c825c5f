/*
 * Builds and caches one TimeRegionDecorationDrawing per time region that getRegionsFunc returns
 * for the owner panel, each filled with a resolved brush. Invalidate only marks the cache stale;
 * EnsureDrawings, also run by GetDrawings, rebuilds it, while RecalculateRegionsFill refreshes
 * fills on the existing drawings without rebuilding. GetDrawings returns the same list instance
 * every time.
 */
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.VisualData;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Panels {
    internal class TimeRegionDrawingsImpl {
        bool isDrawingsValid;
        Func<TimeRegionDecorationPanelBase, IEnumerable<TimeRegionViewModelBase>> getRegionsFunc;
        IList<TimeRegionDecorationDrawing> DrawingRegions { get; }
        TimeRegionDecorationPanelBase Owner { get; }
        public TimeRegionDrawingsImpl(TimeRegionDecorationPanelBase owner,
            Func<TimeRegionDecorationPanelBase, IEnumerable<TimeRegionViewModelBase>> getRegionsFunc) {
            DrawingRegions = new List<TimeRegionDecorationDrawing>();
            Owner = owner;
            this.getRegionsFunc = getRegionsFunc;
        }
        public void Invalidate() {
            isDrawingsValid = false;
        }
        /// <summary>
        /// Returns false when already valid; otherwise true if drawings existed before or the
        /// region source is non-null, so an empty list with null regions reports no change.
        /// </summary>
        public bool EnsureDrawings() {
            if(isDrawingsValid) return false;
            bool hasChanges = DrawingRegions.Count > 0;
            DrawingRegions.Clear();
            IEnumerable<TimeRegionViewModelBase> regions = getRegionsFunc(Owner);
            if(regions != null) {
                hasChanges = true;
                IBrushProvider brush = Owner.BrushProvider;
                foreach(TimeRegionViewModelBase region in regions) {
                    Brush regionBrush = ResolveTimeRegionBackgroundBrush(region, brush);
                    DrawingRegions.Add(new TimeRegionDecorationDrawing(region, Owner.StretchDirection) { Fill = regionBrush });
                }
            }
            isDrawingsValid = true;
            return hasChanges;
        }
        public bool RecalculateRegionsFill() {
            IBrushProvider provider = Owner.BrushProvider;
            bool hasChanges = false;
            foreach(TimeRegionDecorationDrawing drawing in DrawingRegions) {
                Brush fill = ResolveTimeRegionBackgroundBrush(drawing.TimeRegion, provider);
                // A change is reported if any drawing's resolved fill differs from its current
                // one.
                hasChanges |= drawing.Fill != fill;
                drawing.Fill = fill;
            }
            return hasChanges;
        }
        public IList<TimeRegionDecorationDrawing> GetDrawings() {
            EnsureDrawings();
            return DrawingRegions;
        }
        /// <summary>
        /// Precedence: the region's own brush, then null without a provider; background regions get
        /// the dark brush only when not alternate and the owner is a CellsDecorationPanel allowing
        /// alternate decoration, otherwise the light brush; selection regions get the selection
        /// brush; any other region gets null.
        /// </summary>
        Brush ResolveTimeRegionBackgroundBrush(TimeRegionViewModelBase region, IBrushProvider provider) {
            if(region.Brush != null)
                return region.Brush;
            if(provider == null)
                return null;
            if(region is CellBackgroundRegionViewModel backgroundRegion) {
                return (!backgroundRegion.IsAlternateBackground && (Owner as CellsDecorationPanel)?.AllowAlternateDecoration == true) ?
                    provider.GetDarkCellBackground(backgroundRegion.Resource, Owner) :
                    provider.GetLightCellBackground(backgroundRegion.Resource, Owner);
            }
            if(region is SelectionRegionViewModel)
                return provider.GetCellSelectionBrush(((SelectionRegionViewModel)region).Resource, Owner);
            return null;
        }
    }
}
