/*
 * Daily recurrence control whose own code only points its default style key at this type.
 */
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class DailyRecurrenceControl : RecurrenceInfoControlBase {
		static DailyRecurrenceControl() {
			DependencyPropertyRegistrator<DailyRecurrenceControl>.New()
				.OverrideDefaultStyleKey();
		}
	}
}
