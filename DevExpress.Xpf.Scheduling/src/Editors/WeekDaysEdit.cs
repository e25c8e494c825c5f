/*
 * Combo box that keeps its selected item and its WeekDays-typed DayOfWeek property (EveryDay by
 * default) in step. Picking an item whose Id is a WeekDays copies that Id into DayOfWeek. Changing
 * DayOfWeek selects the item that the lookup settings map to the new value.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using System;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class WeekDaysEdit : NamedElementComboBoxEdit {
		public static readonly System.Windows.DependencyProperty DayOfWeekProperty;
		public WeekDays DayOfWeek {
			get { return (WeekDays)GetValue(DayOfWeekProperty); }
			set { SetValue(DayOfWeekProperty, value); }
		}

		public WeekDaysEdit() {
		}
		static WeekDaysEdit() {
			var dProp = DependencyPropertyRegistrator<WeekDaysEdit>.New();
			dProp.Register(owner => owner.DayOfWeek, out DayOfWeekProperty, WeekDays.EveryDay, (o, value, newValue) => o.OnDayOfWeekChanged(value, newValue));
			WeekDaysEditSettings.RegisterCustomEdit();
		}
		protected override void OnSelectedItemChanged(object oldValue, object newValue) {
			base.OnSelectedItemChanged(oldValue, newValue);
			NamedElement newItem = newValue as NamedElement;
			// Items with an Id of another type are ignored, so DayOfWeek stays unchanged.
			if(newItem != null && newItem.Id != null && newItem.Id is WeekDays)
				this.DayOfWeek = (WeekDays)newItem.Id;
		}
		private void OnDayOfWeekChanged(WeekDays oldValue, WeekDays newValue) {
			// Settings must be a LookUpEditSettingsBase for this cast. The resulting selection
			// change calls back into OnSelectedItemChanged, but assigning DayOfWeek its current
			// value raises no further change.
			SelectedItem = ((LookUpEditSettingsBase)this.Settings).GetItemFromValue(newValue);
		}
	}
}
