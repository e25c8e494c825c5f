using System;
using DevExpress.Xpf.Editors.DateNavigator;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// The date navigator's navigation under a scheduler: a page scroll is allowed only where the scheduler's limit
	/// interval lets it (SchedulerDateNavigatorStyleSettings.ValidateScroll), and is marked as a page scroll.
	/// </summary>
	public class SchedulerMultipleSelectionNavigationStrategy : MultipleSelectionNavigationStrategy {
		public SchedulerMultipleSelectionNavigationStrategy(DateNavigator navigator) : base(navigator) { }
		SchedulerDateNavigatorStyleSettings StyleSettings { get { return Navigator.StyleSettings as SchedulerDateNavigatorStyleSettings; } }
		public override void Scroll(int months) {
			StyleSettings?.OnScrollPage();
			base.Scroll(months);
		}
		protected override bool CanScroll(DateTime baseDate, DateTime oldStart, DateTime oldEnd) {
			return StyleSettings == null || StyleSettings.ValidateScroll(baseDate, oldStart, oldEnd);
		}
	}
}
