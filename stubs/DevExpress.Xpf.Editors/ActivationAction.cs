// Stand-in for DevExpress.Xpf.Editors' editor activation kinds (DevExpress WPF, outside code that no registry
// serves), written from 014's callers.
namespace DevExpress.Xpf.Editors {
	/// <summary>What starts a cell editor.</summary>
	public enum ActivationAction { MouseLeftButtonDown, MouseLeftButtonUp, KeyDown, TextInput, ActivateEditor }
}
