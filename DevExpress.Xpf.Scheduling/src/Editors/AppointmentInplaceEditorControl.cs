/*
 * In-place appointment editor whose static constructor points the default style key at this type;
 * all editing behavior comes from InplaceEditorControl.
 */
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentInplaceEditorControl : InplaceEditorControl {
		static AppointmentInplaceEditorControl() {
			var dProp = DependencyPropertyRegistrator<AppointmentInplaceEditorControl>.New();
			dProp.OverrideDefaultStyleKey();
		}

	}
}
