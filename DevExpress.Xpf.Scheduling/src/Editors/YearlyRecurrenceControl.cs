/*
 * Yearly recurrence control that exposes a YearlyRecurrenceViewModel built from the inherited
 * RecurrenceInfo, for its template to bind to.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class YearlyRecurrenceControl : RecurrenceInfoControlBase {
		public static readonly System.Windows.DependencyProperty DataProperty;
		public YearlyRecurrenceViewModel Data {
			get { return (YearlyRecurrenceViewModel) GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		static YearlyRecurrenceControl() {
			var dProp = DependencyPropertyRegistrator<YearlyRecurrenceControl>.New();
			dProp.OverrideDefaultStyleKey()
				.Register(owner => owner.Data, out DataProperty, null);

		}
		#region RecurrenceInfo
		protected override void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
			base.OnRecurrenceInfoChanged(oldValue, newValue);
			// A fresh view model is built on each non-null change; clearing RecurrenceInfo leaves
			// the old Data in place.
			if(newValue != null)
				Data = new YearlyRecurrenceViewModel(newValue);
		}
		#endregion
	}
}
