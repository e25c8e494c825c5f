/*
 * Settable vertical and horizontal border thicknesses for a panel's cell items.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ICellDecorationContainerPanel {
		double ItemVerticalBorderThickness { get; set; }
		double ItemHorizontalBorderThickness { get; set; }
	}
}
