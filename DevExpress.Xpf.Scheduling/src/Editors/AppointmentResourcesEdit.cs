/*
 * A combo box editor for an appointment's resources. It is fed by a list that mirrors the
 * scheduler's resource items, and it uses checked combo box style settings so several items can be
 * checked.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Editors {
	[DXToolboxBrowsable]
	[ToolboxTabName("DX.20.1: Scheduling")]
	public class AppointmentResourcesEdit : ItemComboBoxEdit {
		static AppointmentResourcesEdit() {
			var dProp = DependencyPropertyRegistrator<AppointmentResourcesEdit>.New();
			dProp.OverrideDefaultStyleKey();
			// This registration also runs from the settings type's static constructor, so the
			// pairing exists whichever of the two classes is used first.
			AppointmentResourcesEditSettings.RegisterEditor();
		}
		protected override ItemObservableCollection CreateItemCollection() {
			return new AppointmentResourcesItemObservableCollection();
		}

		protected override BaseEditStyleSettings CreateStyleSettings() {
			return new CheckedComboBoxStyleSettings();
		}
	}
}
