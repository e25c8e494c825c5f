/*
 * Base for combo settings whose items come from PopulateItems, which runs in this constructor
 * before any derived constructor body.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class NamedElementComboBoxEditSettings : ComboBoxEditSettings {
		protected abstract void PopulateItems();
		protected NamedElementComboBoxEditSettings() {
			PopulateItems();
		}
	}
}
