/*
 * Defines a ContentPresenter for the time ruler header that takes its default style by type and
 * reports the Ruler hit-test type.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeRulerHeaderControl : ContentPresenter {
		static TimeRulerHeaderControl() {
			DependencyPropertyRegistrator<TimeRulerHeaderControl>.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.Ruler, null, FrameworkPropertyMetadataOptions.None);
		}
	}
}
