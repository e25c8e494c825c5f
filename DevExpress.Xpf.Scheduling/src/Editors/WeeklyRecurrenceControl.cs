/*
 * Weekly recurrence control that carries the inherited RecurrenceInfo and a FirstDayOfWeek, Sunday
 * by default, for its template. It registers no change handler for either property.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class WeeklyRecurrenceControl : RecurrenceInfoControlBase {
		#region Dependency Properties

		public static readonly DependencyProperty FirstDayOfWeekProperty;

		#endregion
		#region Properties

		public DayOfWeek FirstDayOfWeek {
			get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
			set { SetValue(FirstDayOfWeekProperty, value); }
		}
		
		#endregion
		static WeeklyRecurrenceControl() {
			var dProp = DependencyPropertyRegistrator<WeeklyRecurrenceControl>.New();
			dProp.OverrideDefaultStyleKey()
				.Register(owner => owner.FirstDayOfWeek, out FirstDayOfWeekProperty, DayOfWeek.Sunday);
		}
	}
}
