/*
 * Turns a keyboard selection action in a single-month view into a new cell selection and applies
 * it to the scheduler. The constructor records the current selection and its moving end,
 * SelectionEnd. MoveSelection passes the action to MoveSelectionCore, which gives arrow keys to a
 * subclass and handles Page Up/Down and Home/End here. Page moves never scroll: a target outside
 * the visible weeks is ignored. Null from any path means the key has no effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
    internal abstract class OneMonthViewCellSelectionManager {
        protected abstract DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection);
        protected abstract DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection);
        protected OneMonthViewCellSelectionManager(SchedulerControl scheduler, OneMonthView view) {
            Scheduler = scheduler;
            View = view;
            TimeCellScale = View.GetBaseTimeScale();
            SelectedInterval = Scheduler.SelectedInterval;
            SelectedResource = Scheduler.SelectedResource;
            // The controller's interval start is the anchor. When the scheduler's interval begins
            // before it, the selection grew backwards and its first cell is the moving end.
            // Otherwise the moving end is the last cell, the range just before
            // SelectedInterval.End. These values are set only here and do not track later moves.
            SelectionStart = Scheduler.CellSelectionController.SelectedInterval.Start;
            SelectionEnd = (SelectedInterval.Start < SelectionStart) ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
        }
        protected SchedulerControl Scheduler { get; set; }
        protected OneMonthView View { get; set; }
        protected ITimeScale TimeCellScale { get; private set; }
        protected DateTimeRange SelectedInterval { get; private set; }
        protected ResourceItem SelectedResource { get; private set; }
        protected DateTime SelectionStart { get; private set; }
        protected DateTime SelectionEnd { get; private set; }
        public void MoveSelection(SelectionAction direction, bool continueSelection) {
            DateTimeRangeResource selection = MoveSelectionCore(direction, continueSelection);
            if (selection == null)
                return;

            // Extending moves only the far end from the anchor. A plain move replaces the
            // selection with one cell and resource and brings that resource into view.
            if (continueSelection)
                Scheduler.CellSelectionController.ContinueSelection(selection.Interval, false);
            else {
                Scheduler.CellSelectionController.SetSelection(selection.Interval, selection.Resource);
                View.EnsureResourceVisible(selection.Resource);
            }
        }
        protected void UpdateStart(DateTime start) {
            Scheduler.UpdateStart(start);
        }
        /// <summary>
        /// Moves the start one week forward when the target is at or past visibleEnd, and one week
        /// back when it is before visibleStart. With a start at day 0 and an end at day 35, day 35
        /// gives day 7.
        /// </summary>
        protected DateTime CreateStart(DateTime visibleStart, DateTime visibleEnd, DateTime selectedDate) {
            if (selectedDate >= visibleEnd)
                return visibleStart.AddDays(DaysHelper.DaysInWeek);
            if (selectedDate < visibleStart)
                return visibleStart.AddDays(-DaysHelper.DaysInWeek);
            return visibleStart;
        }
        protected bool CheckValidDate(DateTime date) {
            return !View.HasLimitInterval || CheckValidDateCore(date, Scheduler.LimitInterval);
        }
        /// <summary>
        /// Only calendar dates are compared, and the limit end is exclusive.
        /// </summary>
        protected bool CheckValidDateCore(DateTime date, DateTimeRange limitedRange) {
            return date.Date >= limitedRange.Start.Date && date.Date < limitedRange.End.Date;
        }
        DateTimeRangeResource MoveSelectionPageUpDown(SelectionAction direction) {
            IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
            // The page step is seven days per visible interval; six intervals make 42 days.
            int visibleIntervalCount = DaysHelper.DaysInWeek * visibleIntervals.Count;
            int step = (direction == SelectionAction.PageDown) ? visibleIntervalCount : -visibleIntervalCount;
            DateTime selectedDate = SelectionEnd.AddDays(step);
            // The else pairs with the step test, so these branches run only when the paged date
            // breaks the limit. The date is clamped to the limit's edge, or the key is ignored if
            // the selection is already at that edge.
            if (!CheckValidDate(selectedDate))
                if (step > 0) {
                    DateTime limitIntervalEnd = DaysHelper.GetActualEnd(Scheduler.LimitInterval.End);
                    if (SelectionEnd.Date < limitIntervalEnd.Date)
                        selectedDate = limitIntervalEnd;
                    else
                        return null;
                } else {
                    DateTime limitIntervalStart = Scheduler.LimitInterval.Start;
                    if (SelectionEnd.Date > limitIntervalStart.Date)
                        selectedDate = limitIntervalStart;
                    else
                        return null;
                }
            DateTime start = visibleIntervals.First().Start.Date;
            DateTime end = visibleIntervals.Last().End.Date;
            // Page moves that leave the visible weeks are cancelled instead of scrolling. The end
            // date is compared exclusively.
            if(selectedDate < start ||selectedDate >= end)
                return null;
            return CreateMovedSelectionCore(selectedDate, Scheduler.SelectedResource);
        }
        DateTimeRangeResource MoveSelectionHomeEnd(SelectionAction direction) {
            DateTime selectedDate;
            // Home targets the first day, or first work day, of SelectionEnd's week, clamped to
            // the limit start when needed; End mirrors this at the week's last day.
            if (direction == SelectionAction.Home) {
                selectedDate = GetStartOfWeek(SelectionEnd);
                if (!CheckValidDate(selectedDate)) {
                    DateTime limitIntervalStart = Scheduler.LimitInterval.Start;
                    if (SelectionEnd.Date > limitIntervalStart.Date)
                        selectedDate = limitIntervalStart;
                    else
                        return null;
                }
            } else {
                selectedDate = GetEndOfWeek(SelectionEnd);
                if (!CheckValidDate(selectedDate)) {
                    DateTime limitIntervalEnd = DaysHelper.GetActualEnd(Scheduler.LimitInterval.End);
                    if (SelectionEnd.Date < limitIntervalEnd.Date)
                        selectedDate = limitIntervalEnd;
                    else
                        return null;
                }
            }
            return CreateMovedSelectionCore(selectedDate, Scheduler.SelectedResource);
        }
        protected DateTimeRangeResource CreateMovedSelectionCore(DateTime selectedDate, ResourceItem selectedResource) {
            // The date is widened to its whole cell, so the new selection is a single cell.
            DateTimeRange selectedRange = TimeCellScale.GetTimeRange(selectedDate);
            return new DateTimeRangeResource(selectedRange, selectedResource);
        }
        /// <summary>
        /// When only work days are shown, the date moves by step days until it lands on a work day.
        /// Callers pass 1 to search forward or -1 to search backward.
        /// </summary>
        protected DateTime GetValidDate(DateTime date, int step) {
            if (!View.ShowWorkDaysOnly)
                return date;
            WeekDays workDays = Scheduler.WorkDays;
            while (!DaysHelper.IsWorkDay(date.DayOfWeek, workDays))
                date = date.AddDays(step);
            return date;
        }
        protected int GetWeekNumber(DateTime date) {
            // Day distance from the first visible interval, floored to a week row. Truncation
            // toward zero needs the decrement for partial negative weeks: -3 days gives 0,
            // corrected to -1.
            int daysFromVisibleStart = (date - Scheduler.VisibleIntervals[0].Start).Days;
            int weekNumber = daysFromVisibleStart / DaysHelper.DaysInWeek;
            if (daysFromVisibleStart < 0 && daysFromVisibleStart % DaysHelper.DaysInWeek != 0)
                weekNumber--;
            return weekNumber;
        }
        protected DateTime GetStartOfWeek(DateTime date) {
            return GetValidDate(DaysHelper.CreateWeekStart(date, Scheduler.FirstDayOfWeek), 1);
        }
        protected DateTime GetEndOfWeek(DateTime date) {
            return GetValidDate(DaysHelper.CreateWeekStart(date, Scheduler.FirstDayOfWeek).AddDays(DaysHelper.DaysInWeek - 1), -1);
        }
        DateTimeRangeResource MoveSelectionCore(SelectionAction direction, bool continueSelection) {
            switch (direction) {
                case SelectionAction.Left:
                case SelectionAction.Right:
                    return MoveSelectionLeftRight(direction, continueSelection);
                case SelectionAction.Up:
                case SelectionAction.Down:
                    return MoveSelectionUpDown(direction, continueSelection);
                case SelectionAction.PageUp:
                case SelectionAction.PageDown:
                    return MoveSelectionPageUpDown(direction);
                case SelectionAction.Home:
                case SelectionAction.End:
                    return MoveSelectionHomeEnd(direction);
            }
            // Unhandled actions return the current selection unchanged.
            return new DateTimeRangeResource(Scheduler.SelectedInterval, Scheduler.SelectedResource);
        }
    }
}
