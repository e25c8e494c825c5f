/*
 * Monthly recurrence control that exposes a MonthlyRecurrenceViewModel built from the inherited
 * RecurrenceInfo, for its template to bind to.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class MonthlyRecurrenceControl : RecurrenceInfoControlBase {
		public static readonly System.Windows.DependencyProperty DataProperty;
		public MonthlyRecurrenceViewModel Data { 
			get { return (MonthlyRecurrenceViewModel) GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		static MonthlyRecurrenceControl() {
			var dProp = DependencyPropertyRegistrator<MonthlyRecurrenceControl>.New();
			dProp.OverrideDefaultStyleKey()
				.Register(owner => owner.Data, out DataProperty, null);

		}

		protected override void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
			base.OnRecurrenceInfoChanged(oldValue, newValue);
			// A fresh view model is built on each non-null change; setting RecurrenceInfo to null
			// leaves the previous Data in place.
			if(newValue != null)
				Data = new MonthlyRecurrenceViewModel(newValue);
		}
	}
}
