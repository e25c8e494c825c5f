/*
 * Defines a marker control that takes its default style by type, cannot take keyboard focus, and
 * reports the Ruler hit-test type when hit-tested.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeMarkerControl : Control {
		static TimeMarkerControl() {
			DependencyPropertyRegistrator<TimeMarkerControl>.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(FocusableProperty, false, null, FrameworkPropertyMetadataOptions.None)
				.OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.Ruler, null, FrameworkPropertyMetadataOptions.None);
		}
	}
}
