using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
	/// <summary>
	/// Settings of the week-days editor: every day, work days, weekend days, then each day of the week by its name in
	/// the current culture, with the WeekDays value as each item's id.
	/// </summary>
	public class WeekDaysEditSettings : NamedElementComboBoxEditSettings {
		internal static void RegisterCustomEdit() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(WeekDaysEdit), typeof(WeekDaysEditSettings),
				() => new WeekDaysEdit(), () => new WeekDaysEditSettings());
		}
		static WeekDaysEditSettings() {
			RegisterCustomEdit();
		}
		protected override void PopulateItems() {
			Items.Clear();
			Items.Add(new NamedElement(WeekDays.EveryDay, SchedulerLocalizer.GetString(SchedulerStringId.Caption_WeekDaysEveryDay)));
			Items.Add(new NamedElement(WeekDays.WorkDays, SchedulerLocalizer.GetString(SchedulerStringId.Caption_WeekDaysWorkDays)));
			Items.Add(new NamedElement(WeekDays.WeekendDays, SchedulerLocalizer.GetString(SchedulerStringId.Caption_WeekDaysWeekendDays)));
			for(int i = 0; i < 7; i++) {
				System.DayOfWeek day = (System.DayOfWeek)i;
				Items.Add(new NamedElement(day.ToWeekDays(), DateTimeFormatHelper.CurrentUIDateTimeFormat.GetDayName(day)));
			}
		}
	}
}
