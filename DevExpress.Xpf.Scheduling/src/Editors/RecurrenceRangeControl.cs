/*
 * Recurrence range control whose own code only points its default style key at this type.
 */
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class RecurrenceRangeControl : RecurrenceInfoControlBase {
		static RecurrenceRangeControl() {
			DependencyPropertyRegistrator<RecurrenceRangeControl>.New()
				.OverrideDefaultStyleKey();
		}
	}
}
