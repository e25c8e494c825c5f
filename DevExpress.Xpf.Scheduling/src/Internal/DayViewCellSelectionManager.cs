/*
 * Moves the day view's cell selection for the SelectionAction commands, either replacing the
 * selection or extending it from its anchor. The constructor takes a snapshot of the scheduler's
 * selected interval and resource and works out the anchor (SelectionStart) and the moving edge
 * (SelectionEnd). That snapshot is not refreshed after a move. MoveSelection picks a helper that
 * computes the target range, and MoveSelectionCore passes non-empty results to SetSelection, which
 * updates the cell selection controller and scrolls the target into view. Column moves treat every
 * resource and day as one flat column index, and its order depends on the group type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Commands handled by MoveSelection. Left and Right may move to another resource, while the
	/// other commands keep the current one.
	/// </summary>
	public enum SelectionAction {
		Left,
		Right,
		Up,
		Down,
		Home,
		End,
		PageUp,
		PageDown
	}
	class DayViewCellSelectionManager {
		#region Properties
		SchedulerControl Scheduler { get; set; }
		DayViewBase View { get; set; }
		ITimeScale TimeCellScale { get; set; }
		DateTimeRange SelectedInterval { get; set; }
		ResourceItem SelectedResource { get; set; }
		/// <summary>
		/// An all-day selection makes the manager use day-sized cells and use
		/// Scheduler.InnerVisibleIntervals for column lookups.
		/// </summary>
		bool IsAllDaySelection { get { return SelectedInterval.IsAllDayInterval(); } }
		DateTime SelectionStart { get; set; }
		DateTime SelectionEnd { get; set; }
		#endregion
		public DayViewCellSelectionManager(SchedulerControl scheduler, DayViewBase view) {
			Scheduler = scheduler;
			View = view;
			SelectedInterval = Scheduler.SelectedInterval;
			SelectedResource = Scheduler.SelectedResource;
			TimeCellScale = View.GetBaseTimeScale();
			// In the all-day area each cell is a whole day, so steps use a day scale instead of
			// the view's base scale.
			if(IsAllDaySelection)
				TimeCellScale = new TimeScaleDay();
			DateTimeRange selectedInterval = Scheduler.CellSelectionController.SelectedInterval;
			SelectionStart = selectedInterval.Start;
			// SelectionEnd is the edge that the next move starts from. It is the interval start
			// when the scheduler's interval begins before the controller's anchor, and otherwise
			// the start of the last cell. Example: with 30-minute cells, 9:00-10:00 selected from
			// anchor 9:00 gives SelectionEnd 9:30.
			SelectionEnd = SelectedInterval.Start < SelectionStart ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
		}
		internal void MoveSelection(SelectionAction direction, bool continueSelection) {
			// Appointment selection is cleared first, so only cells stay selected after the move.
			Scheduler.AppointmentSelectionController.ClearSelection();
			switch(direction) {
				case SelectionAction.Left:
					MoveSelectionCore(TryChangeSelectionColumn(true, continueSelection), continueSelection);
					break;
				case SelectionAction.Right:
					MoveSelectionCore(TryChangeSelectionColumn(false, continueSelection), continueSelection);
					break;
				case SelectionAction.Up:
					MoveSelectionCore(MoveSelectionUpDown(true, continueSelection), continueSelection);
					break;
				case SelectionAction.Down:
					MoveSelectionCore(MoveSelectionUpDown(false, continueSelection), continueSelection);
					break;
				case SelectionAction.Home:
					// Home, End and the page actions never change the resource, so the current one
					// is passed along.
					MoveSelectionCore(MoveSelectionHome(), SelectedResource, continueSelection);
					break;
				case SelectionAction.End:
					MoveSelectionCore(MoveSelectionEnd(), SelectedResource, continueSelection);
					break;
				case SelectionAction.PageDown:
					MoveSelectionCore(MoveSelectionPageDown(), SelectedResource, continueSelection);
					break;
				case SelectionAction.PageUp:
					MoveSelectionCore(MoveSelectionPageUp(), SelectedResource, continueSelection);
					break;
			}
		}
		/// <summary>
		/// Column and vertical moves give null when no move is possible, and an empty interval when
		/// nothing should change. Both leave the selection as it is.
		/// </summary>
		void MoveSelectionCore(DateTimeRangeResource selection, bool continueSelection) {
			if(selection != null) {
				if(!selection.Interval.IsEmpty)
					SetSelection(selection.Interval, selection.Resource, continueSelection);
			}
		}
		void MoveSelectionCore(DateTimeRange selectedInterval, ResourceItem selectedResource, bool continueSelection) {
			if(!selectedInterval.IsEmpty)
				SetSelection(selectedInterval, selectedResource, continueSelection);
		}
		DateTimeRange MoveSelectionEnd() {
			// Builds the one-cell range at SelectionEnd and shifts it by a time-of-day difference,
			// so its end lands on the end of the visible work hours. Example: a cell at
			// 14:00-14:30 with visible work time ending at 18:00 gives diff 3:30 and the result
			// 17:30-18:00.
			DateTimeRange res = new DateTimeRange(SelectionEnd, TimeCellScale.GetNextTimeRange(SelectionEnd).Start);
			TimeSpan timeOfDay = res.End.TimeOfDay;
			TimeSpan diff = View.ActualVisibleTime.Intersect(View.ActualWorkTime, true).End - timeOfDay;
			return new DateTimeRange(res.Start.Add(diff), res.End.Add(diff));
		}
		DateTimeRange MoveSelectionHome() {
			// Works like MoveSelectionEnd, but aligns the cell's start with the start of the
			// visible work hours.
			DateTimeRange res = new DateTimeRange(SelectionEnd, TimeCellScale.GetNextTimeRange(SelectionEnd).Start);
			TimeSpan timeOfDay = res.Start.TimeOfDay;
			TimeSpan diff = View.ActualVisibleTime.Intersect(View.ActualWorkTime, true).Start - timeOfDay;
			return new DateTimeRange(res.Start.Add(diff), res.End.Add(diff));
		}
		/// <summary>
		/// Selects the cell one page below the selection, where a page is the span currently shown
		/// (BottomRowTime minus TopRowTime). As a side effect it sets View.TopRowTime. Example:
		/// rows 8:00-12:00 shown, the selection at 9:00, 30-minute cells and a visible end of 24:00
		/// give the target 13:00-13:30, and TopRowTime becomes min(20:00, 12:00) = 12:00.
		/// </summary>
		DateTimeRange MoveSelectionPageDown() {
			DateTime baseColumnDate = CalculateBaseColumnDate();
			// No day column overlaps the selection, so no move is made.
			if(baseColumnDate == DateTime.MinValue)
				return DateTimeRange.Empty;
			ITimeScale scale = View.GetBaseTimeScale();
			TimeSpan usedInterval = View.BottomRowTime - View.TopRowTime;
			// selStart is an offset from the column's date, so the target stays in the same day
			// column.
			TimeSpan selStart = Scheduler.SelectedInterval.Start + usedInterval - baseColumnDate;
			if(!Scheduler.SelectedInterval.IsAllDayInterval()) {
				// Snaps the offset to a cell boundary. Past the last visible row, it clamps to the
				// last cell that ends at the visible end.
				selStart = scale.Floor(baseColumnDate + selStart) - baseColumnDate;
				if(selStart >= View.ActualVisibleTime.End)
					selStart = scale.GetPrevTimeRange(baseColumnDate + View.ActualVisibleTime.End).Start - baseColumnDate;
			} else {
				// From the all-day area, Page Down drops into the first visible time row of the
				// column.
				selStart = View.ActualVisibleTime.Start;
			}
			DateTime nextSelStart = baseColumnDate + selStart;
			TimeSpan maxTopRowTime = View.ActualVisibleTime.End - usedInterval;
			// The viewport scrolls by as much as the selection moved, but not past the point where
			// the last visible row would go below the bottom. If the target is still off screen,
			// it becomes the top row.
			TimeSpan newTopRowTime = DateTimeHelper.Min(maxTopRowTime, View.TopRowTime + (nextSelStart - Scheduler.SelectedInterval.Start));
			if(selStart < newTopRowTime || selStart > newTopRowTime + usedInterval)
				newTopRowTime = selStart;
			View.TopRowTime = newTopRowTime;
			return new DateTimeRange(nextSelStart, scale.GetNextTimeRange(nextSelStart).Start);
		}
		DateTimeRange MoveSelectionPageUp() {
			// Page Up from the all-day area returns an empty range, so the selection stays
			// unchanged.
			if(Scheduler.SelectedInterval.IsAllDayInterval())
				return DateTimeRange.Empty;
			DateTime baseColumnDate = CalculateBaseColumnDate();
			if(baseColumnDate == DateTime.MinValue)
				return DateTimeRange.Empty;
			ITimeScale scale = View.GetBaseTimeScale();
			TimeSpan usedInterval = View.BottomRowTime - View.TopRowTime;
			// Uses the Page Down arithmetic in reverse: one page up, snapped to a cell boundary
			// and clamped to the first visible row.
			TimeSpan selStart = Scheduler.SelectedInterval.Start - usedInterval - baseColumnDate;
			selStart = scale.Floor(baseColumnDate + selStart) - baseColumnDate;
			if(selStart < View.ActualVisibleTime.Start)
				selStart = View.ActualVisibleTime.Start;
			DateTime nextSelStart = baseColumnDate + selStart;
			TimeSpan maxTopRowTime = View.ActualVisibleTime.End - usedInterval;
			// The top row moves up by the same distance as the selection. If the target falls
			// outside the resulting viewport, the target becomes the top row.
			TimeSpan newTopRowTime = View.TopRowTime + (nextSelStart - Scheduler.SelectedInterval.Start);
			if(selStart < newTopRowTime || selStart > newTopRowTime + usedInterval)
				newTopRowTime = selStart;
			View.TopRowTime = newTopRowTime;
			return new DateTimeRange(nextSelStart, scale.GetNextTimeRange(nextSelStart).Start);
		}
		/// <summary>
		/// Returns the start of the first day column whose rows overlap the selection. It first
		/// checks only the rows scrolled into view (TopRowTime up to BottomRowTime), then the whole
		/// visible time range. DateTime.MinValue means no column matched.
		/// </summary>
		DateTime CalculateBaseColumnDate() {
			TimeSpan usedInterval = View.BottomRowTime;
			DateTime baseColumnDate = DateTime.MinValue;
			foreach(TimeInterval visibleInterval in Scheduler.InnerVisibleIntervals) {
				TimeInterval actualVisibleInterval = new TimeInterval(visibleInterval.Start.Add(View.TopRowTime), visibleInterval.Start.Add(usedInterval));
				if(actualVisibleInterval.IntersectsWith(Scheduler.SelectedInterval.ToTimeInterval())) {
					baseColumnDate = visibleInterval.Start;
					break;
				}
			}
			if(baseColumnDate == DateTime.MinValue) {
				foreach(TimeInterval visibleInterval in Scheduler.InnerVisibleIntervals) {
					TimeInterval actualVisibleInterval = new TimeInterval(visibleInterval.Start.Add(View.ActualVisibleTime.Start), visibleInterval.Start.Add(View.ActualVisibleTime.End));
					if(actualVisibleInterval.IntersectsWith(Scheduler.SelectedInterval.ToTimeInterval())) {
						baseColumnDate = visibleInterval.Start;
						break;
					}
				}
			}
			return baseColumnDate;
		}
		/// <summary>
		/// Extending passes only the range to ContinueSelection, so the resource is not changed
		/// here, while a plain move replaces both range and resource. All-day ranges skip the
		/// vertical scroll.
		/// </summary>
		void SetSelection(DateTimeRange newSelectedRange, ResourceItem newSelectedResource, bool continueSelection) {
			if(continueSelection)
				Scheduler.CellSelectionController.ContinueSelection(newSelectedRange, false);
			else
				Scheduler.CellSelectionController.SetSelection(newSelectedRange, newSelectedResource);
			if(!newSelectedRange.IsAllDayInterval())
				((DayViewVisualDataBase)View.VisualData).EnsureIntervalVisible(newSelectedRange);
			View.EnsureResourceVisible(newSelectedResource);
		}
		/// <summary>
		/// Computes the cell above or below the moving edge. Without extending, the edge is the
		/// side being moved toward: the selection start when moving up, and the start of its last
		/// cell when moving down. The anchor is then the opposite end.
		/// </summary>
		protected DateTimeRangeResource MoveSelectionUpDown(bool moveUp, bool continueSelection) {
			DateTime startInterval = this.SelectionStart;
			DateTime endInterval = this.SelectionEnd;
			if(!continueSelection) {
				startInterval = moveUp ? TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start : SelectedInterval.Start;
				endInterval = moveUp ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
			}
			int resourceIndex = Scheduler.VisibleResources.FindIndex(x => ReferenceEquals(x, this.SelectedResource));
			int startIntervalColumnIndex = CalculateColumnIndex(startInterval, resourceIndex);
			int endIntervalColumnIndex = CalculateColumnIndex(endInterval, resourceIndex);
			DateTimeRange newEnd = (moveUp) ? TimeCellScale.GetPrevTimeRange(endInterval) : TimeCellScale.GetNextTimeRange(endInterval);
			int newEndIndex = CalculateColumnIndex(newEnd.Start, resourceIndex);
			// If the step would land in a column farther from the anchor's column than the current
			// edge, it crossed into another day. The range is then rebuilt between the cells next
			// to SelectionEnd instead of leaving the column.
			if(Math.Abs(newEndIndex - startIntervalColumnIndex) > Math.Abs(endIntervalColumnIndex - startIntervalColumnIndex)) {
				newEnd = new DateTimeRange(TimeCellScale.GetPrevTimeRange(SelectionEnd).End, TimeCellScale.GetNextTimeRange(SelectionEnd).Start);
			}
			if(IsAllDaySelection) {
				// Moving down out of the all-day area selects the first base-scale cell of the day
				// column that holds the edge.
				if(!moveUp && !continueSelection) {
					System.DateTime newDate = View.InnerActualVisibleIntervals[CalculateIntervalIndex(endIntervalColumnIndex)].Start;
					newEnd = View.GetBaseTimeScale().GetTimeRange(newDate);
				}
			}
			else {
				int startIntervalIndex = CalculateIntervalIndex(startIntervalColumnIndex);
				// Moving up from a single cell at the top of the column's visible rows goes into
				// that day's all-day cell, if the all-day area is shown.
				if(moveUp && !continueSelection
					&& this.SelectionEnd == this.SelectionStart
					&& this.SelectionEnd == View.InnerActualVisibleIntervals[startIntervalIndex].Start
					&& View.ShowAllDayArea)
					newEnd = new DateTimeRange(Scheduler.InnerVisibleIntervals[startIntervalIndex].Start, Scheduler.InnerVisibleIntervals[startIntervalIndex].Start.AddDays(1));
			}
			// Vertical moves keep the current resource.
			return new DateTimeRangeResource(newEnd, this.SelectedResource);
		}
		protected DateTimeRangeResource TryChangeSelectionColumn(bool moveLeft, bool continueSelection) {
			// With a limit interval, columns whose range fails CheckValidRange are skipped.
			// Otherwise exactly one step is taken.
			if(View.HasLimitInterval)
				return TryChangeSelectionColumnByLimitInterval(moveLeft, continueSelection);
			else
				return TryChangeSelectionColumnCore(moveLeft, continueSelection);
		}
		DateTimeRangeResource TryChangeSelectionColumnCore(bool moveLeft, bool continueSelection) {
			DateTimeRange newSelectedInterval;
			ResourceItem newSelectedResource;
			if(!TryCalculateNewSelectedInterval(moveLeft, continueSelection, SelectedInterval, SelectionEnd, SelectedResource, out newSelectedInterval, out newSelectedResource))
				return null;
			return new DateTimeRangeResource(newSelectedInterval, newSelectedResource);
		}
		/// <summary>
		/// Steps repeatedly from a working copy of the selection until CheckValidRange accepts the
		/// target. Extending stops at the first rejected column, and so does a step that stays on
		/// the same resource. The loop continues only while each step lands on another resource.
		/// </summary>
		DateTimeRangeResource TryChangeSelectionColumnByLimitInterval(bool moveLeft, bool continueSelection) {
			DateTimeRange curSelectedInterval = this.SelectedInterval;
			ResourceItem curSelectedResource = this.SelectedResource;
			DateTime curSelectedEnd = this.SelectionEnd;
			for(;;) {
				DateTimeRange newSelectedInterval;
				ResourceItem newSelectedResource;
				if(!TryCalculateNewSelectedInterval(moveLeft, continueSelection, curSelectedInterval, curSelectedEnd, curSelectedResource, out newSelectedInterval, out newSelectedResource))
					return null;
				if(Scheduler.CheckValidRange(newSelectedInterval))
					return new DateTimeRangeResource(newSelectedInterval, newSelectedResource);
				if(continueSelection)
					return null;
				if(newSelectedResource.Equals(curSelectedResource))
					return null;
				curSelectedInterval = newSelectedInterval;
				curSelectedResource = newSelectedResource;
				// The next step starts from the rejected range's end. CreateActualSelectionEnd
				// ignores that value unless extending, and an extending search has already
				// returned.
				curSelectedEnd = curSelectedInterval.End;
			}
		}
		/// <summary>
		/// Steps one column left or right in the flat column space 0..lastIndex. When the step
		/// leaves that space, it asks the view to navigate to the previous or next interval.
		/// Returns false when extending from an edge outside the columns, or when the recomputed
		/// index shows the navigation had no effect.
		/// </summary>
		bool TryCalculateNewSelectedInterval(bool moveLeft, bool continueSelection, DateTimeRange oldSelectedInterval, DateTime oldSelectedEnd, ResourceItem oldSelectedResource, out DateTimeRange newSelectedInterval, out ResourceItem newSelectedResource) {
			int sign = moveLeft ? -1 : 1;
			// Example: 3 resources and 5 days give columns 0 to 14.
			int lastIndex = Scheduler.VisibleResources.Count * View.InnerActualVisibleIntervals.Count - 1;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int resourceIndex = visibleResources.FindIndex(x => ReferenceEquals(x, oldSelectedResource));
			DateTime actualSelectionEnd = CreateActualSelectionEnd(oldSelectedInterval, oldSelectedEnd, moveLeft, continueSelection);
			DateTime baseColumnStart = FloorToDayColumnStart(actualSelectionEnd);
			int columnIndex = CalculateColumnIndex(actualSelectionEnd, resourceIndex);
			int newColumnIndex = columnIndex + sign;
			if(continueSelection && (columnIndex < 0 || columnIndex > lastIndex)) {
				newSelectedInterval = DateTimeRange.Empty;
				newSelectedResource = null;
				return false;
			}
			if(newColumnIndex < 0) {
				int curColumnIndex = newColumnIndex;
				// The old column start is captured before navigating, so the target can still be
				// measured against it after the visible days change.
				DateTime oldBaseColumnStart = FloorToDayColumnStart(TimeCellScale.GetPrevTimeRange(oldSelectedInterval.End).Start);
				View.NavigatePrevInterval();
				ResourceItem firstResource = visibleResources.First();
				// After navigation, the old start's column is recomputed for the first resource,
				// and the target is the column just left of it. If that is still negative, the old
				// start is no longer visible, so the target wraps to the last column and is offset
				// from the old column start.
				newColumnIndex = CalculateColumnIndex(oldSelectedInterval.Start, visibleResources.FindIndex(x => ReferenceEquals(x, firstResource))) - 1;
				if(curColumnIndex == newColumnIndex) {
					newSelectedInterval = DateTimeRange.Empty;
					newSelectedResource = null;
					return false;
				}
				if(newColumnIndex < 0) {
					baseColumnStart = oldBaseColumnStart;
					newColumnIndex = lastIndex;
				}
			}
			else
				if(newColumnIndex > lastIndex) {
					int curColumnIndex = newColumnIndex;
					DateTime oldBaseColumnStart = FloorToDayColumnStart(oldSelectedInterval.Start);
					View.NavigateNextInterval();
					ResourceItem lastResource = visibleResources.Last();
					// Mirrors the left case: the target is the column just right of the last
					// cell's column for the last resource. It wraps to column 0 if the index is
					// out of range or below 1.
					newColumnIndex = CalculateColumnIndex(TimeCellScale.GetPrevTimeRange(oldSelectedInterval.End).Start, visibleResources.FindIndex(x => ReferenceEquals(x, lastResource))) + 1;
					if(curColumnIndex == newColumnIndex) {
						newSelectedInterval = DateTimeRange.Empty;
						newSelectedResource = null;
						return false;
					}
					if(newColumnIndex > lastIndex || newColumnIndex < 1) {
						baseColumnStart = oldBaseColumnStart;
						newColumnIndex = 0;
					}
				}
			newSelectedInterval = CreateSelectedInterval(oldSelectedInterval, oldSelectedEnd, baseColumnStart, newColumnIndex, continueSelection);
			// The resource comes from the flat index, so crossing a resource boundary changes it.
			newSelectedResource = visibleResources[CalculateResourceIndex(newColumnIndex)];
			return true;
		}
		DateTime CreateActualSelectionEnd(DateTimeRange selectedInterval, DateTime selectionEnd, bool moveLeft, bool continueSelection) {
			// The edge measured from is the side moved toward: the selection start when moving
			// left, the last cell's start when moving right, or SelectionEnd when extending.
			if(!continueSelection)
				return moveLeft ? selectedInterval.Start : TimeCellScale.GetPrevTimeRange(selectedInterval.End).Start;
			else
				return selectionEnd;
		}
		DateTimeRange CreateSelectedInterval(DateTimeRange selectedInterval, DateTime selectionEnd, DateTime baseColumnStart, int newColumnIndex, bool continueSelection) {
			int intervalIndex = CalculateIntervalIndex(newColumnIndex);
			// Shifts by the distance between the target column's day and the base column's day.
			// Extending moves only the one-cell range at SelectionEnd, and otherwise the whole
			// selection moves. Example: Monday 9:00-10:00 moved to Tuesday's column gives a
			// one-day span and Tuesday 9:00-10:00.
			TimeSpan span = GetActualVisibleIntervals()[intervalIndex].Start - baseColumnStart;
			if(continueSelection)
				return new DateTimeRange(selectionEnd + span, TimeCellScale.GetNextTimeRange(selectionEnd).Start + span);
			else
				return new DateTimeRange(selectedInterval.Start + span, selectedInterval.End + span);
		}
		DateTime FloorToDayColumnStart(DateTime dateTime) {
			TimeIntervalCollection visibleIntervals = IsAllDaySelection ? Scheduler.InnerVisibleIntervals : View.InnerActualVisibleIntervals;
			return visibleIntervals[FindIndexByDate(dateTime, visibleIntervals)].Start;
		}
		int FindIndexByDate(DateTime dateTime, TimeIntervalCollection visibleIntervals) {
			// Adding one tick places a moment that lies exactly on a column boundary in the column
			// that starts there.
			return visibleIntervals.FindIndex(x => x.Contains(dateTime.AddTicks(1)));
		}
		/// <summary>
		/// Example with 3 resources and 5 days: resource 2 on day 1 is column 1*3+2 = 5 when
		/// grouped by date (days outer), and 2*5+1 = 11 otherwise (resources outer).
		/// </summary>
		int CalculateColumnIndex(DateTime selectedIntervalEdge, int selectedResourceIndex) {
			int intervalIndex = GetActualVisibleIntervals().FindIndex(x => x.Contains(selectedIntervalEdge.AddTicks(1)));
			if(Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return intervalIndex * Scheduler.VisibleResources.Count + selectedResourceIndex;
			else
				return selectedResourceIndex * View.InnerActualVisibleIntervals.Count + intervalIndex;
		}
		TimeIntervalCollection GetActualVisibleIntervals() {
			return IsAllDaySelection ? Scheduler.InnerVisibleIntervals : View.InnerActualVisibleIntervals;
		}
		/// <summary>
		/// Recovers the day part of a flat index. With 3 resources and 5 days, column 5 grouped by
		/// date gives day 5/3 = 1, and column 11 otherwise gives day 11%5 = 1.
		/// </summary>
		int CalculateIntervalIndex(int generalIndex) {
			if(Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return generalIndex / Scheduler.VisibleResources.Count;
			else
				return generalIndex % View.InnerActualVisibleIntervals.Count;
		}
		/// <summary>
		/// Recovers the resource part. Column 5 grouped by date gives 5%3 = 2, and column 11
		/// otherwise gives 11/5 = 2.
		/// </summary>
		int CalculateResourceIndex(int generalIndex) {
			if(Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return generalIndex % Scheduler.VisibleResources.Count;
			else
				return generalIndex / View.InnerActualVisibleIntervals.Count;
		}
	}
}
