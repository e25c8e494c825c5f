/*
 * Combo-box editor for appointment labels that fills its items from an appointment label item
 * collection; its static constructor overrides the default style key and registers the editor.
 */
using DevExpress.Xpf.Core;
using DevExpress.Utils;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
	[DXToolboxBrowsable]
	[ToolboxTabName("DX.20.1: Scheduling")]
	public class AppointmentLabelEdit : ItemComboBoxEdit {
		static AppointmentLabelEdit() {
			DependencyPropertyRegistrator<AppointmentLabelEdit>.New()
				.OverrideDefaultStyleKey();
			AppointmentLabelEditSettings.RegisterEditor();
		}
		protected override ItemObservableCollection CreateItemCollection() {
			return new AppointmentLabelItemObservableCollection();
		}
	}
}
