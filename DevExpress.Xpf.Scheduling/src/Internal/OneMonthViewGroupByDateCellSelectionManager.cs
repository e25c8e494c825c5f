using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
#if !SL
using System.Windows;
#endif

namespace DevExpress.Xpf.Scheduling.Internal {
	class OneMonthViewGroupByDateCellSelectionManager : OneMonthViewCellSelectionManager {
		public OneMonthViewGroupByDateCellSelectionManager(SchedulerControl scheduler, OneMonthView view) : base(scheduler, view) {
		}
		protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
			int value = direction == SelectionAction.Right ? 1 : -1;
			IList<DevExpress.Mvvm.DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int selectedResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime firstRangeStart = visibleIntervals.First().Start.Date;
			DateTime lastRangeEnd = visibleIntervals.Last().End.Date;
			DateTime date;
			if(!View.HasLimitInterval) {
				date = GetValidDate(SelectionEnd.AddDays(value), value);
				if((date < firstRangeStart || lastRangeEnd <= date) && !continueSelection) {
					int nextResourceIndex = selectedResourceIndex + value;
					if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
						selectedResourceIndex = nextResourceIndex;
						date = value > 0 ? GetValidDate(firstRangeStart, 1) : GetValidDate(TimeCellScale.GetPrevTimeRange(lastRangeEnd).Start, -1);
					}
				}
			}
			else {
				DateTime newStartTime = SelectionEnd;
				while(true) {
					date = GetValidDate(newStartTime.AddDays(value), value);
					if(date < firstRangeStart || lastRangeEnd <= date) {
						if(!continueSelection) {
							int nextResourceIndex = selectedResourceIndex + value;
							if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
								selectedResourceIndex = nextResourceIndex;
								date = value > 0 ? GetValidDate(firstRangeStart, 1) : GetValidDate(TimeCellScale.GetPrevTimeRange(lastRangeEnd).Start, -1);
							}
							else if(!CheckValidDateCore(date, Scheduler.LimitInterval))
								return null;
						}
					}
					if(CheckValidDateCore(date, Scheduler.LimitInterval))
						break;
					if(continueSelection)
						return null;
					newStartTime = date;
				}
			}
			return CreateMovedSelectionCore(date, visibleResources[selectedResourceIndex]);
		}
		protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
			int dayDelta = direction == SelectionAction.Down ? 1 : -1;
			IList<DevExpress.Mvvm.DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int selectedResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime firstStart = visibleIntervals.First().Start.Date;
			DateTime lastEnd = visibleIntervals.Last().End.Date;
			DateTime date;
			if(!View.HasLimitInterval) {
				date = SelectionEnd.AddDays(7 * dayDelta);
				if((date < firstStart || lastEnd <= date) && !continueSelection) {
					int nextResourceIndex = selectedResourceIndex + dayDelta;
					if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
						selectedResourceIndex = nextResourceIndex;
						date = SelectionEnd.AddDays(-dayDelta * (visibleIntervals.Count - 1) * 7);
					}
				}
			}
			else {
				DateTime newStartTime = SelectionEnd;
				while(true) {
					date = newStartTime.AddDays(7 * dayDelta);
					if(date < firstStart || lastEnd <= date) {
						if(!continueSelection) {
							int nextResourceIndex = selectedResourceIndex + dayDelta;
							if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
								selectedResourceIndex = nextResourceIndex;
								date = newStartTime.AddDays(-dayDelta * (visibleIntervals.Count - 1) * 7);
							}
							else if(!CheckValidDateCore(date, Scheduler.LimitInterval))
								return null;
						}
					}
					if(CheckValidDateCore(date, Scheduler.LimitInterval))
						break;
					if(continueSelection)
						return null;
					newStartTime = date;
				}
			}
			return CreateMovedSelectionCore(date, visibleResources[selectedResourceIndex]);
		}
	}
}
