/*
 * Argument for custom drawing of time regions. It captures the viewport, extent size and cells
 * layout from the owning panel when it is built, and converts each region into a
 * TimeRegionDrawing.
 */
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling {
    public class TimeRegionsRenderingEventArgs : CancelEventArgs {
        private TimeRegionDecorationPanelBase owner;
        public IReadOnlyList<TimeRegionDrawing> TimeRegions { get; }
        public DrawingContext Context { get; }
        public Rect ViewPort { get; }
        public Size ExtentSize { get; }
        public CellsLayoutInfo CellsLayout { get; }
        internal TimeRegionsRenderingEventArgs(IList<TimeRegionDecorationDrawing> regions, TimeRegionDecorationPanelBase owner, DrawingContext context) {
            Context = context;
            this.owner = owner;
            ViewPort = owner.ViewPort;
            ExtentSize = owner.CellsInfo.Size;
            CellsLayout = owner.CreateCellsLayout();
            // Each region is converted against the panel's cells info. The results are copied into
            // a list and exposed read-only.
            TimeRegions = regions.Select(x => x.ToRegionDrawing(owner.CellsInfo)).ToList().AsReadOnly();
        }
        /// <summary>
        /// Lets a handler fall back to the panel's own rendering into the same context and
        /// viewport.
        /// </summary>
        public void DrawDefaultDecoration() {
            owner.RenderDefaultDecoration(Context, ViewPort);
        }
    }
}
