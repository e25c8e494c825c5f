/*
 * Lists cell fill modes; ByRow aliases Row at 0, so Column is 1.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	public enum CellPositionFillMode {
		Row,
		ByRow = Row,
		Column,
		Rectangle
	}
}
