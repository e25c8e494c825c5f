/*
 * Base for layers painted over the cell grid: Draw renders into a DrawingContext for a viewport,
 * and HitTest reports no hit unless a subclass overrides it.
 */
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.VisualData {
	internal abstract class DecorationDrawingBase {

		public abstract void Draw(DrawingContext dc, CellsGridInfo info, Rect viewPort);

		public virtual bool HitTest(Point point, CellsGridInfo info) { return false;  }

	}
}
