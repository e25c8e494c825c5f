/*
 * Settings pair for the label editor: registration maps both types to factories that create fresh
 * instances, and it runs from both static constructors, so first use of either type registers the
 * pair.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentLabelEditSettings : ItemComboBoxEditSettings {
		internal static void RegisterEditor() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(AppointmentLabelEdit), typeof(AppointmentLabelEditSettings),
				() => new AppointmentLabelEdit(), () => new AppointmentLabelEditSettings());
		}
		static AppointmentLabelEditSettings() {
			RegisterEditor();
		}
	}
}
