/*
 * Month picker settings whose items are filled, from the base constructor, with the twelve month
 * names of the current UI culture.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.XtraScheduler.Native;
using System.Globalization;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class MonthEditSettings : NamedElementComboBoxEditSettings {
		internal static void RegisterCustomEdit() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(MonthEdit), typeof(MonthEditSettings),
				() => new MonthEdit(), () => new MonthEditSettings());
		}
		static MonthEditSettings() {
			RegisterCustomEdit();
		}
		protected override void PopulateItems() {
			Items.Clear();
			DateTimeFormatInfo info = DateTimeFormatHelper.CurrentUIDateTimeFormat;
			for (int i = 1; i <= 12; i++) {
				// Values are 1-based month numbers matching GetMonthName, so value 1 is the first
				// month.
				Items.Add(new NamedElement(i, info.GetMonthName(i)));
			}
		}
	}
}
