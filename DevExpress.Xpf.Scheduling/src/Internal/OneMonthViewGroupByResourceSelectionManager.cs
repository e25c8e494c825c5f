/*
 * Moves the keyboard cell selection in a one-month view grouped by resource, returning the new
 * cell and resource or null when the move is refused. Left and right step one day and, when that
 * day leaves the current week, switch to the neighbouring resource's copy of the same week. Up and
 * down step seven days and keep the selected resource. Every result must fall inside the visible
 * intervals.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Utils;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	class OneMonthViewGroupByResourceSelectionManager : OneMonthViewCellSelectionManager {
		public OneMonthViewGroupByResourceSelectionManager(SchedulerControl scheduler, OneMonthView view) : base(scheduler, view) {
		}
		protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
			int value = direction == SelectionAction.Right ? 1 : -1;
			// Subtracting days from DateTime.MinValue would throw, so a backward move from there
			// returns null.
			if(SelectionEnd == DateTime.MinValue && value < 0)
				return null;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			IList<DevExpress.Mvvm.DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			int weekNumber = GetWeekNumber(SelectionEnd);
			int selectedResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime date;
			if(!View.HasLimitInterval) {
				date = GetValidDate(SelectionEnd.AddDays(value), value);
				// Leaving the week means leaving this resource's row. Unless the selection is
				// being extended, the move enters the adjacent resource at the start of the same
				// week (moving right) or its end (moving left).
				if(weekNumber != GetWeekNumber(date) && !continueSelection) {
					int nextResourceIndex = selectedResourceIndex + value;
					if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
						selectedResourceIndex = nextResourceIndex;
						date = value > 0 ? GetStartOfWeek(SelectionEnd) : GetEndOfWeek(SelectionEnd);
					}
				}
			}
			else {
				DateTime newStartTime = SelectionEnd;
				// Days rejected by the limit interval are stepped over until one passes. When
				// extending the selection, the first rejected day returns null instead.
				while(true) {
					date = GetValidDate(newStartTime.AddDays(value), value);
					if(weekNumber != GetWeekNumber(date) && !continueSelection) {
						int nextResourceIndex = selectedResourceIndex + value;
						if(nextResourceIndex >= 0 && nextResourceIndex < visibleResources.Count) {
							selectedResourceIndex = nextResourceIndex;
							date = value > 0 ? GetStartOfWeek(newStartTime) : GetEndOfWeek(newStartTime);
						}
						else if(!CheckValidDateCore(date, Scheduler.LimitInterval))
							return null;
					}
					if(CheckValidDateCore(date, Scheduler.LimitInterval))
						break;
					if(continueSelection)
						return null;
					newStartTime = date;
				}
			}
			// The visible range runs from the first interval's start date up to, but not
			// including, the last interval's end date.
			DateTime start = visibleIntervals.First().Start.Date;
			if(start <= date) {
				DateTime end = visibleIntervals.Last().End.Date;
				if(date < end) {
					return CreateMovedSelectionCore(date, visibleResources[selectedResourceIndex]);
				}
			}
			return null;
		}
		protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
			// A vertical move is one week, and it never changes the resource.
			int value = direction == SelectionAction.Down ? 7 : -7;
			if(SelectionEnd == DateTime.MinValue && value < 0)
				return null;
			DateTime newStartTime = SelectionEnd.AddDays(value);
			if(!CheckValidDate(newStartTime))
				return null;
			IList<DevExpress.Mvvm.DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			DateTime start = visibleIntervals.First().Start.Date;
			DateTime end = visibleIntervals.Last().End.Date;
			if(start <= newStartTime) {
				if(newStartTime < end) {
					return CreateMovedSelectionCore(newStartTime, Scheduler.SelectedResource);
				}
			}
			return null;
		}
	}
}
