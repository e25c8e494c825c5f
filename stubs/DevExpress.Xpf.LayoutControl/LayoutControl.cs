// Stand-in for DevExpress.Xpf.LayoutControl (DevExpress WPF, outside code that no registry serves): the layout
// control, groups and items that 014's xaml names, as stack panels that lay their children out in order.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "dxlc")]

namespace DevExpress.Xpf.LayoutControl {
	public class LayoutGroup : StackPanel { }
	public class LayoutControl : LayoutGroup { }
	public class LayoutItem : ContentControl { }
}
