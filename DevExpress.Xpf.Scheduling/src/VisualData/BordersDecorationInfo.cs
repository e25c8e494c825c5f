/*
 * Base for per-view border coloring: subclasses turn a grid of Rows by Columns cells into a color
 * index for each border and map each index back to a resource.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
    public abstract class BordersDecorationInfo {
        public bool HasComplexDrawing { get; protected set; }
		protected int Rows { get; }
        protected int Columns { get; }
        protected BordersDecorationInfo(int rows, int columns) {
			this.Rows = rows;
            this.Columns = columns;
        }
        public abstract int GetColorIndex(int row, int column, bool isVertical);
        public abstract ResourceItem GetAssociatedResource(int colorIndex);
	}
}
