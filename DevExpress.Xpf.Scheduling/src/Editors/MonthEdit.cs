/*
 * Month picker registered through MonthEditSettings; Month reads the edit value as an int, giving
 * 1 when it is empty.
 */
using System;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class MonthEdit : NamedElementComboBoxEdit {
		static MonthEdit() {
			MonthEditSettings.RegisterCustomEdit();
		}
		/// <summary>
		/// Null and DBNull both give 1; any other value is cast directly, so EditValue must hold an
		/// int.
		/// </summary>
		public int Month { get { return (EditValue == null || EditValue == DBNull.Value) ? 1 : (int)EditValue; } }
	}
}
