/*
 * Turns a keyboard selection action in a month view into a new cell selection and applies it to
 * the scheduler. The constructor records the current selection and works out its moving end,
 * SelectionEnd. MoveSelection hands the action to MoveSelectionCore, which sends arrow keys to the
 * abstract methods a subclass supplies and handles Page Up/Down and Home/End itself. Those paths
 * return null when the key is ignored, or a one-cell range from CreateMovedSelectionCore; paging
 * beyond the visible weeks calls UpdateStart first so the view scrolls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
    internal abstract class MonthViewCellSelectionManager {
        protected abstract DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection);
        protected abstract DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection);
        protected MonthViewCellSelectionManager(SchedulerControl scheduler, MonthView view) {
            Scheduler = scheduler;
            View = view;
            TimeCellScale = View.GetBaseTimeScale();
            SelectedInterval = Scheduler.SelectedInterval;
            SelectedResource = Scheduler.SelectedResource;
            // SelectionStart is the anchor kept by the cell selection controller, and SelectionEnd
            // is the end that moves. If the interval begins before the anchor, the selection was
            // extended backwards, so its first cell is the moving end. Otherwise the moving end is
            // the start of the last cell, the range just before SelectedInterval.End. These are
            // set only here, so later moves read the selection as it was at construction.
            SelectionStart = Scheduler.CellSelectionController.SelectedInterval.Start;
            SelectionEnd = (SelectedInterval.Start < SelectionStart) ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
        }
        protected SchedulerControl Scheduler { get; set; }
        protected MonthView View { get; set; }
        protected ITimeScale TimeCellScale { get; private set; }
        protected DateTimeRange SelectedInterval { get; private set; }
        protected ResourceItem SelectedResource { get; private set; }
        protected DateTime SelectionStart { get; private set; }
        protected DateTime SelectionEnd { get; private set; }
        public void MoveSelection(SelectionAction direction, bool continueSelection) {
            DateTimeRangeResource selection = MoveSelectionCore(direction, continueSelection);
            if (selection == null)
                return;

            // Extending keeps the anchor and moves only the far end. A plain move replaces the
            // selection with the new cell and resource, then scrolls that resource into view.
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
        /// Shifts the visible start by exactly one week when the target falls outside
        /// [visibleStart, visibleEnd). With the start at day 0 and the end at day 35, a target at
        /// day 36 gives day 7 and a target at day -2 gives day -7.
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
        /// Compares calendar dates only, with an exclusive end: a limit from day 10 to day 20
        /// accepts days 10 through 19 at any time of day.
        /// </summary>
        protected bool CheckValidDateCore(DateTime date, DateTimeRange limitedRange) {
            return date.Date >= limitedRange.Start.Date && date.Date < limitedRange.End.Date;
        }
        DateTimeRangeResource MoveSelectionPageUpDown(SelectionAction direction) {
            IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
            // One week per visible interval, so five visible intervals give a page step of 35
            // days.
            int visibleIntervalCount = DaysHelper.DaysInWeek * visibleIntervals.Count;
            int step = (direction == SelectionAction.PageDown) ? visibleIntervalCount : -visibleIntervalCount;
            DateTime selectedDate = SelectionEnd.AddDays(step);
            // The else below pairs with the step test, so clamping happens only when the paged
            // date breaks the limit. Paging down lands on the limit's actual end and paging up on
            // its start; the key is ignored if the selection already sits at that edge.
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
            DateTime visibleStart = start;
            // A target outside the visible span moves the visible start by the full page step.
            // Otherwise the current start is applied again unchanged.
            if (selectedDate >= visibleIntervals.Last().End.Date)
                visibleStart = visibleStart.AddDays(step);
            else if (selectedDate < start)
                visibleStart = visibleStart.AddDays(step);
            UpdateStart(visibleStart);
            return CreateMovedSelectionCore(selectedDate, Scheduler.SelectedResource);
        }
        DateTimeRangeResource MoveSelectionHomeEnd(SelectionAction direction) {
            DateTime selectedDate;
            if (direction == SelectionAction.Home) {
                // Home goes to the first day of SelectionEnd's week, the first work day when only
                // work days are shown. A result outside the limit is pulled to the limit's start
                // unless the selection is already there; End mirrors this.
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
            // The scale widens the date to the whole cell containing it, so the result always
            // spans one cell.
            DateTimeRange selectedRange = TimeCellScale.GetTimeRange(selectedDate);
            return new DateTimeRangeResource(selectedRange, selectedResource);
        }
        protected DateTimeRangeResource CreateMovedSelection(DateTime visibleStart, DateTime visibleEnd, DateTime selectedDate, ResourceItem selectedResource) {
            DateTime start = CreateStart(visibleStart, visibleEnd, selectedDate);
            UpdateStart(start);
            return CreateMovedSelectionCore(selectedDate, selectedResource);
        }
        protected DateTime GetValidDate(DateTime date, int step) {
            if (!View.ShowWorkDaysOnly)
                return date;
            WeekDays workDays = Scheduler.WorkDays;
            while (!DaysHelper.IsWorkDay(date.DayOfWeek, workDays))
                date = date.AddDays(step);
            return date;
        }
        protected int GetWeekNumber(DateTime date) {
            // Floors the day distance from the first visible interval into a week row index. The
            // correction is needed because integer division truncates toward zero: -1 day divides
            // to 0 and is corrected to -1, while -7 divides straight to -1.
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
                case  SelectionAction.End:
                    return MoveSelectionHomeEnd(direction);
            }
            // Any other action returns the current selection, which MoveSelection applies again.
            return new DateTimeRangeResource(Scheduler.SelectedInterval, Scheduler.SelectedResource);
        }
    }
}
