/*
 * Non-editable combo box base whose items display their Caption and supply their Id as the value.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class NamedElementComboBoxEdit : ComboBoxEdit {
		protected NamedElementComboBoxEdit() {
			DisplayMember = "Caption";
			ValueMember = "Id";
			IsTextEditable = false;
		}
	}
}
