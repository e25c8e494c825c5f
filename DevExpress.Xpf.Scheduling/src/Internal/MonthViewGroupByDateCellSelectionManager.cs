/*
 * Moves the month view's selection end by one day (left and right) or one week (up and down). When
 * a step leaves the visible date range and the selection is not being extended, it switches to the
 * neighbouring visible resource and re-enters the range from the opposite side. With a limit
 * interval, steps repeat until CheckValidDateCore accepts the date, and extending gives up at the
 * first rejected date. Both methods hand the result to CreateMovedSelection, or return null when
 * there is no valid target.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Linq;
namespace DevExpress.Xpf.Scheduling.Internal {
	class MonthViewGroupByDateCellSelectionManager : MonthViewCellSelectionManager {
		public MonthViewGroupByDateCellSelectionManager(SchedulerControl scheduler, MonthView view)
			: base(scheduler, view) {
		}
		protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
			int diff = direction == SelectionAction.Right ? 1 : -1;
			IList<DateTimeRange> headerIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int weekNumber = GetWeekNumber(SelectionEnd);
			int curResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			// minDate and maxDate bound the visible dates. maxDate is exclusive in the range
			// checks below.
			DateTime minDate = headerIntervals.First().Start.Date;
			DateTime maxDate = headerIntervals.Last().End.Date;
			DateTime newSelectionEnd;
			if(!View.HasLimitInterval) {
				// GetValidDate is given the step direction along with the date.
				newSelectionEnd = GetValidDate(SelectionEnd.AddDays(diff), diff);
				if((newSelectionEnd < minDate || maxDate <= newSelectionEnd) && !continueSelection) {
					int newResourceIndex = curResourceIndex + diff;
					if(newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
						curResourceIndex = newResourceIndex;
						// Enters the next resource at its first valid date, or the previous
						// resource at a valid date from its last cell.
						newSelectionEnd = diff > 0 ? GetValidDate(minDate, 1) : GetValidDate(TimeCellScale.GetPrevTimeRange(maxDate).Start, -1);
					}
				}
			}
			else {
				DateTime tempEnd = SelectionEnd;
				for(;;) {
					newSelectionEnd = GetValidDate(tempEnd.AddDays(diff), diff);
					if(newSelectionEnd < minDate || maxDate <= newSelectionEnd) {
						if(!continueSelection) {
							int newResourceIndex = curResourceIndex + diff;
							if(newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
								curResourceIndex = newResourceIndex;
								newSelectionEnd = diff > 0 ? GetValidDate(minDate, 1) : GetValidDate(TimeCellScale.GetPrevTimeRange(maxDate).Start, -1);
							}
							else
								if(!CheckValidDateCore(newSelectionEnd, Scheduler.LimitInterval))
									return null;
						}
					}
					if(CheckValidDateCore(newSelectionEnd, Scheduler.LimitInterval))
						break;
					if(continueSelection)
						return null;
					// Skipping continues from the rejected date.
					tempEnd = newSelectionEnd;
				}
			}
			return CreateMovedSelection(minDate, maxDate, newSelectionEnd, visibleResources[curResourceIndex]);
		}
		protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
			int diff = direction == SelectionAction.Down ? 1 : -1;
			IList<DateTimeRange> headerIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int curResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime minDate = headerIntervals.First().Start.Date;
			DateTime maxDate = headerIntervals.Last().End.Date;
			DateTime newSelectionEnd;
			if(!View.HasLimitInterval) {
				// Each row step is seven days.
				newSelectionEnd = SelectionEnd.AddDays(7 * diff);
				if((newSelectionEnd < minDate || maxDate <= newSelectionEnd) && !continueSelection) {
					int newResourceIndex = curResourceIndex + diff;
					if(newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
						curResourceIndex = newResourceIndex;
						// Jumps to the opposite end of the neighbouring resource. With 6 visible
						// intervals, moving down shifts back 5*7 = 35 days, which lands on the
						// same weekday.
						newSelectionEnd = SelectionEnd.AddDays(-diff * (headerIntervals.Count - 1) * 7);
					}
				}
			}
			else {
				DateTime tempEnd = SelectionEnd;
				for(;;) {
					newSelectionEnd = tempEnd.AddDays(7 * diff);
					if(newSelectionEnd < minDate || maxDate <= newSelectionEnd) {
						if(!continueSelection) {
							int newResourceIndex = curResourceIndex + diff;
							if(newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
								curResourceIndex = newResourceIndex;
								newSelectionEnd = tempEnd.AddDays(-diff * (headerIntervals.Count - 1) * 7);
							}
							else
								if(!CheckValidDateCore(newSelectionEnd, Scheduler.LimitInterval))
									return null;
						}
					}
					if(CheckValidDateCore(newSelectionEnd, Scheduler.LimitInterval))
						break;
					if(continueSelection)
						return null;
					// Skipping continues a week further from the rejected date.
					tempEnd = newSelectionEnd;
				}
			}
			return CreateMovedSelection(minDate, maxDate, newSelectionEnd, visibleResources[curResourceIndex]);
		}
	}
}
