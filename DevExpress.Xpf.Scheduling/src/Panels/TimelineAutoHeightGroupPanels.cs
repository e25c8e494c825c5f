/*
 * Two panels that add nothing to their shared base except their own default style key, so each can
 * be given a separate default style.
 */
using DevExpress.Mvvm.UI.Native;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class TimelineAutoHeightGroupPanel : TimelineAutoHeightGroupPanelBase {
		static TimelineAutoHeightGroupPanel() {
			DependencyPropertyRegistrator<TimelineAutoHeightGroupPanel>.New()
				.OverrideDefaultStyleKey();
		}
		public TimelineAutoHeightGroupPanel() {
		}
	}
	public class ScheduleGroupContainer : TimelineAutoHeightGroupPanelBase {
		static ScheduleGroupContainer() {
			DependencyPropertyRegistrator<ScheduleGroupContainer>.New()
				.OverrideDefaultStyleKey();
		}
		public ScheduleGroupContainer() {
		}
	}
}
