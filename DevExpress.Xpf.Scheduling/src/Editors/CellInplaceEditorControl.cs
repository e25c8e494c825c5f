/*
 * In-place editor variant whose static constructor sets its own default style key; it inherits all
 * editing behavior from InplaceEditorControl.
 */
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class CellInplaceEditorControl : InplaceEditorControl {
		static CellInplaceEditorControl() {
			var dProp = DependencyPropertyRegistrator<CellInplaceEditorControl>.New();
			dProp.OverrideDefaultStyleKey();
		}
	}
}
