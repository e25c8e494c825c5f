/*
 * Keeps the left and bottom border thickness of each cell child in step with two panel-level
 * dependency properties. When a property changes, its callback pushes the new value onto the
 * children already present through UpdateChildProperties. InitChildProperties copies the current
 * values onto each child as it is set up, so children created later match too.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Visual;
namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class CellsContainerPanelBase<TChild> : ItemsContainerPanel<TChild>, ICellDecorationContainerPanel where TChild : CellControl {
		public static readonly DependencyProperty ItemVerticalBorderThicknessProperty;
		public static readonly DependencyProperty ItemHorizontalBorderThicknessProperty;
		static CellsContainerPanelBase() {
			// Both properties default to 1. The vertical thickness always feeds a child's left
			// border and the horizontal thickness its bottom border.
			DependencyPropertyRegistrator<CellsContainerPanelBase<TChild>>.New()
				.Register(x => x.ItemVerticalBorderThickness, out ItemVerticalBorderThicknessProperty, 1d, (d, oldValue, newValue) => d.UpdateChildProperties(o => o.LeftBorderThicknessInternal = newValue))
				.Register(x => x.ItemHorizontalBorderThickness, out ItemHorizontalBorderThicknessProperty, 1d, (d, oldValue, newValue) => d.UpdateChildProperties(o => o.BottomBorderThicknessInternal = newValue))
				;
		}
		public double ItemVerticalBorderThickness {
			get { return (double)GetValue(ItemVerticalBorderThicknessProperty); }
			set { SetValue(ItemVerticalBorderThicknessProperty, value); }
		}
		public double ItemHorizontalBorderThickness {
			get { return (double)GetValue(ItemHorizontalBorderThicknessProperty); }
			set { SetValue(ItemHorizontalBorderThicknessProperty, value); }
		}
		/// <summary>
		/// Runs the base setup first, then copies the two current values onto the new child using
		/// the same mapping as the change callbacks.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			base.InitChildProperties(child);
			child.BottomBorderThicknessInternal = ItemHorizontalBorderThickness;
			child.LeftBorderThicknessInternal = ItemVerticalBorderThickness;
		}
	}
}
