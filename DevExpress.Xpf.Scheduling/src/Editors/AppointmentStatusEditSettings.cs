/*
 * Settings pair for the status editor: registration maps both types to factories that create fresh
 * instances, and it runs from both static constructors, so first use of either type registers the
 * pair.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentStatusEditSettings : ItemComboBoxEditSettings {
		internal static void RegisterEditor() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(AppointmentStatusEdit), typeof(AppointmentStatusEditSettings),
				() => new AppointmentStatusEdit(), () => new AppointmentStatusEditSettings());
		}
		static AppointmentStatusEditSettings() {
			RegisterEditor();
		}
	}
}
