/*
 * Supplies arrow-key movement for a month view grouped by resource. Left and Right step one day.
 * When a plain move crosses a week row, it jumps to the neighbouring resource at the same week. Up
 * and Down move seven days within the current resource. Both paths end in CreateMovedSelection,
 * which scrolls by a week when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Internal {
    internal class MonthViewGroupByResourceSelectionManager : MonthViewCellSelectionManager {
        public MonthViewGroupByResourceSelectionManager(SchedulerControl scheduler, MonthView view) : base(scheduler, view) {
        }
        protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
            int step = (direction == SelectionAction.Right) ? 1 : -1;
            // Stepping left from DateTime.MinValue would fall below the smallest DateTime, so the
            // key is ignored.
            if (SelectionEnd == DateTime.MinValue && step < 0)
                return null;
            IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
            IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
            int weekNumber = GetWeekNumber(SelectionEnd);
            int resourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
            DateTime selectedDate;
            if (!View.HasLimitInterval) {
                selectedDate = GetValidDate(SelectionEnd.AddDays(step), step);
                // A plain move that leaves the week row goes right to the next resource at the
                // start of the same week, or left to the previous resource at its week end. At the
                // first or last resource, the date simply carries on into the adjacent week.
                if (weekNumber != GetWeekNumber(selectedDate) && !continueSelection) {
                    int newResourceIndex = resourceIndex + step;
                    if (newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
                        resourceIndex = newResourceIndex;
                        selectedDate = (step > 0) ? GetStartOfWeek(SelectionEnd) : GetEndOfWeek(SelectionEnd);
                    }
                }
            } else {
                DateTime currentSelectionEnd = SelectionEnd;
                // With a limit interval, the loop keeps stepping from each rejected date until one
                // falls inside the limit, which skips dates outside it. Extending a selection ends
                // with null instead. So does passing the last resource with an out-of-limit date.
                while (true) {
                    selectedDate = GetValidDate(currentSelectionEnd.AddDays(step), step);
                    if (weekNumber != GetWeekNumber(selectedDate) && !continueSelection) {
                        int newResourceIndex = resourceIndex + step;
                        if (newResourceIndex >= 0 && newResourceIndex < visibleResources.Count) {
                            resourceIndex = newResourceIndex;
                            selectedDate = (step > 0) ? GetStartOfWeek(currentSelectionEnd) : GetEndOfWeek(currentSelectionEnd);
                        } else if (!CheckValidDateCore(selectedDate, Scheduler.LimitInterval))
                            return null;
                    }
                    if (CheckValidDateCore(selectedDate, Scheduler.LimitInterval))
                        break;
                    if (continueSelection)
                        return null;
                    currentSelectionEnd = selectedDate;
                }
            }
            return CreateMovedSelection(visibleIntervals.First().Start.Date, visibleIntervals.Last().End.Date, selectedDate, visibleResources[resourceIndex]);
        }
        protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
            // Moves one week row down or up and keeps the resource; the move is refused if it
            // leaves the limit.
            int step = (direction == SelectionAction.Down) ? 7 : -7;
            if (SelectionEnd == DateTime.MinValue && step < 0)
                return null;
            DateTime selectedDate = SelectionEnd.AddDays(step);
            if (!CheckValidDate(selectedDate))
                return null;
            IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
            return CreateMovedSelection(visibleIntervals.First().Start.Date, visibleIntervals.Last().End.Date, selectedDate, Scheduler.SelectedResource);
        }
    }
}
