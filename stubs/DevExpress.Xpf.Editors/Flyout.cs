// Stand-in for DevExpress's WPF flyout (DevExpress.Xpf.Editors.Flyout; outside code that no registry serves), written
// from 014's callers: a popup opened beside its placement target (an appointment), on WPF's Popup.
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors.Flyout {
	public class FlyoutControl : Popup { }
}
