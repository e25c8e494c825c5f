/*
 * Settings counterpart of AppointmentResourcesEdit. It registers the editor and settings pair with
 * the default editor settings provider, and each instance starts with checked combo box style
 * settings.
 */
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentResourcesEditSettings : ItemComboBoxEditSettings {
		internal static void RegisterEditor() {
			// Gives the provider both types and a factory for each.
			DevExpress.Xpf.Editors.Helpers.EditorSettingsProvider.Default.RegisterUserEditor(
				typeof(AppointmentResourcesEdit),
				typeof(AppointmentResourcesEditSettings),
				() => { return new AppointmentResourcesEdit(); },
				() => { return new AppointmentResourcesEditSettings(); }
				);
		}

		static AppointmentResourcesEditSettings() {
			AppointmentResourcesEditSettings.RegisterEditor();
		}

		public AppointmentResourcesEditSettings() {
			// SetCurrentValue supplies the checked style as the current value without making it a
			// local value, so a later binding or local set can replace it.
			SetCurrentValue(StyleSettingsProperty, new CheckedComboBoxStyleSettings());
		}
	}
}
