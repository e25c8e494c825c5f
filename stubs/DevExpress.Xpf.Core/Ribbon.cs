// Stand-in for DevExpress's WPF ribbon (DevExpress.Xpf.Ribbon; outside code that no registry serves), written from
// 014's callers: the ribbon control that the scheduler's ribbon behaviour attaches to, and a page category that can
// be shown or hidden. Neither draws anything of its own.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon {
	public class RibbonControl : Control { }
	public class RibbonPageCategory : FrameworkContentElement {
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(RibbonPageCategory), new PropertyMetadata(true));
		public bool IsVisible {
			get { return (bool)GetValue(IsVisibleProperty); }
			set { SetValue(IsVisibleProperty, value); }
		}
	}
}
