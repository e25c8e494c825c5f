/*
 * Lists cell layout directions: by row or by column.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	public enum CellsLayoutDirection {
		Row,
		Column
	}
}
