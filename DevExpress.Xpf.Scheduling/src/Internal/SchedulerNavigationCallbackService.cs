/*
 * Passes date navigator callbacks on to the scheduler's navigator style settings. A selection
 * change synchronizes the scheduler, and a visible-range change is forwarded only while the
 * navigator is in Month view. View changes, moves and scrolls do nothing.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class SchedulerNavigationCallbackService : INavigationCallbackService {
		SchedulerDateNavigatorStyleSettings styleSettings;
		public SchedulerNavigationCallbackService(SchedulerDateNavigatorStyleSettings styleSettings) {
			// A null settings object throws here, at construction, so the callbacks below can use
			// it without checks.
			DevExpress.Utils.Guard.ArgumentNotNull(styleSettings, "styleSettings");
			this.styleSettings = styleSettings;
		}

		public void ChangeView(DateNavigatorCalendarView state) {}
		public void Move(DateTime dateTime) { }
		public void Scroll(TimeSpan offset) { }
		public void Select(IList<DateTime> selectedDates) {
			styleSettings.SyncSchedulerWithNavigator(selectedDates);
		}
		public void VisibleDateRangeChanged(bool isScrolling) {
			if(styleSettings.DateNavigator.CalendarView == DateNavigatorCalendarView.Month)
				styleSettings.NavigatorVisibleDateRangeChanged(isScrolling);
		}
	}
}
