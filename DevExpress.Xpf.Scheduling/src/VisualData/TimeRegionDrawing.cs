/*
 * TimeRegionDrawing is a plain holder pairing a time region with its geometry and fill.
 * TimeRegionDecorationDrawing paints a region over the cell grid: it builds the geometry through
 * TimeRegionGeometryHelper, freezes it and reuses it until the grid size changes. Draw fills the
 * geometry when Fill is set, HitTest checks whether a point lies inside its fill, and
 * ToRegionDrawing exports the cached geometry with the current fill.
 */
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class TimeRegionDrawing {

        public TimeRegionViewModelBase Region { get; }
		public StreamGeometry Geometry { get; }
		public Brush Fill { get; set; }
		public TimeRegionDrawing(TimeRegionViewModelBase region, StreamGeometry geometry, Brush fill) {
			Region = region;
			Geometry = geometry;
            Fill = fill;
		}

    }

	internal class TimeRegionDecorationDrawing : DecorationDrawingBase {
		private TimeRegionBrushStretchDirection stretchDirection;
		/// <summary>
		/// The grid size the cached geometry was built for; the cache is keyed on size alone.
		/// </summary>
		private Size geometrySize;
		private StreamGeometry storedGeometry;

		public TimeRegionViewModelBase TimeRegion { get; }
		public Brush Fill { get; set; }
		internal TimeRegionDecorationDrawing(TimeRegionViewModelBase region, TimeRegionBrushStretchDirection stretchDirection) {
			this.TimeRegion = region;
			this.stretchDirection = stretchDirection;
		}

		internal TimeRegionDecorationDrawing(TimeRegionViewModelBase region) : this(region, TimeRegionBrushStretchDirection.None) { }

		private StreamGeometry GetGeometry(CellsGridInfo cellsInfo) {
			if(geometrySize == cellsInfo.Size) {
				return storedGeometry;
			}
			storedGeometry = TimeRegionGeometryHelper.CreateGeometry(TimeRegion, cellsInfo, stretchDirection);
			// Freezing makes the geometry unmodifiable, so it can be shared through
			// ToRegionDrawing; ?. skips a null result.
			storedGeometry?.Freeze();
			geometrySize = cellsInfo.Size;
			return storedGeometry;
		}

		public override void Draw(DrawingContext dc, CellsGridInfo info, Rect viewPort) {
			if(Fill != null) {
				// A null pen draws the fill with no outline.
				dc.DrawGeometry(Fill, null, GetGeometry(info));
			}
		}

		public override bool HitTest(Point point, CellsGridInfo info) {
			StreamGeometry geometry = GetGeometry(info);
			// A missing geometry counts as no hit.
			return geometry!=null && geometry.FillContains(point);
		}

		internal TimeRegionDrawing ToRegionDrawing(CellsGridInfo info) {
			return new TimeRegionDrawing(TimeRegion, GetGeometry(info), Fill);
		}
	}
}
