/*
 * Abstract base, derived from ControlIScrollPanel, that adds a View reference and two item border
 * thickness values as dependency properties. All three are registered once in the static
 * constructor, which also turns keyboard focus off for every instance of the panel.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	using System.Windows;
	using DevExpress.Mvvm.UI.Native;
	public abstract class GroupPanelBase : ControlIScrollPanel {
		public static readonly DependencyProperty ViewProperty;
		public static readonly DependencyProperty ItemVerticalBorderThicknessProperty;
		public static readonly DependencyProperty ItemHorizontalBorderThicknessProperty;
		public ViewBase View {
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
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
		/// View defaults to null and both thicknesses default to 1.0. None of them has a change
		/// callback here, so setting them does not by itself trigger any work in this class.
		/// </summary>
		static GroupPanelBase() {
			DependencyPropertyRegistrator<GroupPanelBase>.New()
			   .OverrideMetadata(FocusableProperty, false)
			   .Register(x => x.View, out ViewProperty, (ViewBase)null)
			   .Register(x => x.ItemVerticalBorderThickness, out ItemVerticalBorderThicknessProperty, 1.0)
			   .Register(x => x.ItemHorizontalBorderThickness, out ItemHorizontalBorderThicknessProperty, 1.0);
		}
		protected GroupPanelBase() {
		}
	}
}
