/*
 * A combo box editor whose static constructor calls DurationEditSettings.RegisterCustomEdit before
 * the type is first used.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduling.Editors {
	[DXToolboxBrowsable]
	[ToolboxTabName("DX.20.1: Scheduling")]
	public class DurationEdit : ComboBoxEdit {
		static DurationEdit() {
			DurationEditSettings.RegisterCustomEdit();
		}
	}
}
