/*
 * Builds seven WeekDayViewModel entries over the current RecurrenceInfo, one per weekday, ordered
 * from FirstDayOfWeek, and publishes them as the read-only WeekDaysSource. The list is rebuilt
 * from scratch in the constructor and on each change of FirstDayOfWeek or RecurrenceInfo. While
 * RecurrenceInfo is null no rebuild happens, so any earlier list stays.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class WeekDaysCheckEdit : RecurrenceInfoControlBase {
		#region Dependency Properties

		public static readonly DependencyProperty FirstDayOfWeekProperty;
		public static readonly DependencyProperty WeekDaysSourceProperty;
		private static readonly DependencyPropertyKey WeekDaysSourcePropertyKey;

		#endregion
		#region Properties

		public DayOfWeek FirstDayOfWeek {
			get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
			set { SetValue(FirstDayOfWeekProperty, value); }
		}

		public IEnumerable<WeekDayViewModel> WeekDaysSource {
			get { return (IEnumerable<WeekDayViewModel>)GetValue(WeekDaysSourceProperty); }
			private set { SetValue(WeekDaysSourcePropertyKey, value); }
		}

		#endregion
		static WeekDaysCheckEdit() {
			var dProp = DependencyPropertyRegistrator<WeekDaysCheckEdit>.New();
			dProp.OverrideDefaultStyleKey()
				.Register(owner => owner.FirstDayOfWeek, out FirstDayOfWeekProperty, DayOfWeek.Sunday, (o, value, newValue) => o.GenerateWeekDays())
				.RegisterReadOnly(owner => owner.WeekDaysSource, out WeekDaysSourcePropertyKey, out WeekDaysSourceProperty, null);
		}
		public WeekDaysCheckEdit() {
			// RecurrenceInfo defaults to null, so at construction this returns early; the list
			// appears once RecurrenceInfo is set.
			GenerateWeekDays();
		}

		#region RecurrenceInfo
		protected override void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
			base.OnRecurrenceInfoChanged(oldValue, newValue);
			GenerateWeekDays();
		}
		#endregion

		void GenerateWeekDays() {
			if(RecurrenceInfo == null)
				return;

			// A new collection is built each time, so each rebuild assigns a different
			// WeekDaysSource.
			ObservableCollection<WeekDayViewModel> weekDaysList = new ObservableCollection<WeekDayViewModel>();
			int dayOfWeek = (int)FirstDayOfWeek;
			for(int i = 0; i < 7; i++) {
				weekDaysList.Add(new WeekDayViewModel(RecurrenceInfo, (DayOfWeek)dayOfWeek));
				dayOfWeek++;
				// Modulo 7 wraps past Saturday (6) to Sunday (0); starting at Wednesday (3) gives
				// 3, 4, 5, 6, 0, 1, 2.
				dayOfWeek = dayOfWeek % 7;
			}
			WeekDaysSource = weekDaysList;
		}

	}
}
