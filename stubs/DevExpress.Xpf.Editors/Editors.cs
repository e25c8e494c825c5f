// Stand-in for DevExpress.Xpf.Editors (DevExpress WPF, outside code that no registry serves): only the editors that
// 014's xaml and code name, each on the nearest WPF control.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/editors", "dxe")]

namespace DevExpress.Xpf.Editors {
	public class TextEdit : TextBox { }
	public class ListBoxEdit : ListBox { }
	public class DateEdit : DatePicker { }
}
