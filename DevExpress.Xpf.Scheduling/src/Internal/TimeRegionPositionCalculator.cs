/*
 * Converts a time region item into CellPositionInfo rectangles in fractional cell units for the
 * day, month and timeline views. The day view measures time along rows and places resources in
 * columns. The timeline view does the reverse, with time along columns and resources as rows. The
 * month view turns interval indexes into a row and column grid of weekDayCount columns. Snapping,
 * when ShouldSnapToCells allows it, widens fractional edges out to whole cells.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	using Mvvm;
	using Mvvm.Native;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.Xpf.Scheduling;

	public static class TimeRegionDayViewPositionCalculator {
		public static List<CellPositionInfo> CalculatePositionsByDate(TimeRegionItem item, IList<CellInfo> cellInfo, TimeRegionSnapToCellsMode snapMode) {
			var positions = new List<CellPositionInfo>();
			// Only the X of each returned point is used, as the position along the time axis.
			double startColumnPosition = TimeRegionPositionCalculatorBase.CalculateStartPosition(item.Start, cellInfo, x => x.Row).X;
			double endColumnPosition = TimeRegionPositionCalculatorBase.CalculateEndPosition(item.End, cellInfo, x => x.Row).X;
			if(TimeRegionPositionCalculatorBase.ShouldSnapToCells(endColumnPosition - startColumnPosition, snapMode)) {
				// Edges widen outward. Example: 2.25 and 4.5 become 2 and 5.
				startColumnPosition = Math.Floor(startColumnPosition);
				endColumnPosition = Math.Ceiling(endColumnPosition);
			}
			if(item.ResourceIds.Count > 0) {
				foreach(var resourceId in item.ResourceIds) {
					// Each matching resource gets exactly one column; resources with no cell are
					// left out.
					var info = cellInfo.FirstOrDefault(x => x.Resource.Id.Equals(resourceId));
					if(info != null)
						positions.Add(new CellPositionInfo(startColumnPosition, endColumnPosition, info.Column, info.Column + 1, CellPositionFillMode.Column));
				}
			}
			else {
				// A region with no resources spans from column 0 through the column of the last
				// cell.
				positions.Add(new CellPositionInfo(startColumnPosition, endColumnPosition, 0, cellInfo.Last().Column + 1, CellPositionFillMode.Row));
			}
			return positions;
		}
		public static List<CellPositionInfo> CalculatePositionsByResource(TimeRegionItem item, IList<CellInfo> cellInfo, TimeRegionSnapToCellsMode snapMode) {
			Point startPosition = TimeRegionPositionCalculatorBase.CalculateStartPosition(item.Start, cellInfo, x => x.Row);
			Point endPosition = TimeRegionPositionCalculatorBase.CalculateEndPosition(item.End, cellInfo, x => x.Row);
			double startColumnPositon = startPosition.X;
			double endColumnPosition = endPosition.X;
			var startColumn = startPosition.Y;
			var endColumn = endPosition.Y;
			// Y is read as the column. A region whose start and end fall in the same column
			// returns null, not an empty list.
			if(startColumn == endColumn) {
				return null;
			}
			var lastColumn = cellInfo.Last(x => x.Column == startColumn);
			double visibleTimeRegionEndRow = lastColumn.Row + 1;
			// When the region spans two or more columns, only the part in the start column is
			// measured, down to its last row plus one. Example: start 3.5 and last row 7 gives 8 -
			// 3.5 = 4.5.
			double actualEndPosition = endColumn - startColumn < 2 ? (endColumnPosition - startColumnPositon) : visibleTimeRegionEndRow - startColumnPositon;
			if(TimeRegionPositionCalculatorBase.ShouldSnapToCells(actualEndPosition, snapMode))
				startColumnPositon = Math.Floor(startColumnPositon);

			// For wide spans, the end side is measured from the top of the end column, which is
			// endColumnPosition itself.
			double cutOutDistance = endColumn - startColumn < 2 ? (endColumnPosition - startColumnPositon) : endColumnPosition;
			if(TimeRegionPositionCalculatorBase.ShouldSnapToCells(cutOutDistance, snapMode))
				endColumnPosition = Math.Ceiling(endColumnPosition);
			return new List<CellPositionInfo> { new CellPositionInfo(startColumnPositon, endColumnPosition, startColumn, endColumn, CellPositionFillMode.Column) };
		}
	}
	public static class TimeRegionMonthViewPositionCalculator {
		public static IEnumerable<CellPositionInfo> CalculatePositions(TimeRegionItem item, IList<DateTimeRange> intervals, int weekDayCount) {
			// If no interval contains the start, the first interval that begins after it is used.
			int startRowIndex = intervals.IndexOf(x => x.Contains(item.Start, false));
			if(startRowIndex < 0)
				startRowIndex = intervals.IndexOf(x => x.Start > item.Start);
			// Subtracting one tick keeps an end that lies exactly on a boundary inside the earlier
			// interval.
			int endIndex = intervals.IndexOf(x => x.Contains(item.End.AddTicks(-1), false));
			if(endIndex < 0)
				endIndex = intervals.IndexOf(intervals.Last(x => x.End < item.End));
			// Integer division happens before conversion to double. Example: index 9 with 7 days
			// gives row 1 and column 9 - 7 = 2.
			double startRow = startRowIndex / weekDayCount;
			double endRow = endIndex / weekDayCount + 1;

			double startColumn = startRowIndex - startRow * weekDayCount;
			// Example: endIndex 15 with 7 days gives endRow 3 and endColumn 15 - 14 + 1 = 2, an
			// exclusive bound.
			double endColumn = (endIndex - (endRow - 1) * weekDayCount) + 1;

			return new List<CellPositionInfo> { new CellPositionInfo(startRow, endRow, startColumn, endColumn, CellPositionFillMode.Row) };
		}
	}
	public static class TimeRegionTimelineViewPositionCalculator {
		#region static
		/// <summary>
		/// The column plus the elapsed fraction of the containing cell. Example: cell column 4
		/// covering 8:00–9:00 and position 8:15 give 4.25. With no containing cell, the column of
		/// the first later cell is used.
		/// </summary>
		static double CalculateStartColumnPosition(DateTime position, IList<CellInfo> cellInfo) {
			double result = -1;
			CellInfo cell = cellInfo.FirstOrDefault(x => x.Interval.Contains(position, false));
			if(cell == null) {
				cell = cellInfo.First(x => x.Interval.Start > position);
				result = cell.Column;
			}
			else
				result = cell.Column + (double)(position - cell.Interval.Start).Ticks / cell.Interval.Duration.Ticks;
			return result;
		}
		static double CalculateEndColumnPosition(DateTime position, IList<CellInfo> cellInfo) {
			double result = -1;
			// The match uses Start < position <= End, so 9:00 in a cell 8:00–9:00 at column 4
			// resolves to 4 + 1 = 5, not the next cell's start.
			CellInfo cell = cellInfo.FirstOrDefault(x => x.Interval.Start < position && x.Interval.End >= position);
			if(cell == null) {
				cell = cellInfo.Last(x => x.Interval.End <= position);
				result = cell.Column + 1;
			}
			else
				result = cell.Column + (double)(position - cell.Interval.Start).Ticks / cell.Interval.Duration.Ticks;
			return result;
		}
		#endregion
		public static List<CellPositionInfo> CalculatePositions(TimeRegionItem item, ResourceItem resource, TimelineView view, IList<CellInfo> cellInfo) {
			var baseTimeScale = view.GetBaseTimeScale();
			var baseTimeScaleDuration = baseTimeScale.GetDuration();
			var retVal = new List<CellPositionInfo>();
			double startColumnPosition = TimeRegionPositionCalculatorBase.CalculateStartPosition(item.Start, cellInfo, X => X.Column).X;
			double endColumnPosition = TimeRegionPositionCalculatorBase.CalculateEndPosition(item.End, cellInfo, x => x.Column).X;
			if(TimeRegionPositionCalculatorBase.ShouldSnapToCells(endColumnPosition - startColumnPosition, view.TimeRegionSnapToCellsMode)) {
				startColumnPosition = Math.Floor(startColumnPosition);
				endColumnPosition = Math.Ceiling(endColumnPosition);
			}
			if(item.ResourceIds.Count > 0) {
				foreach(object resourceId in item.ResourceIds) {
					// An unknown resource id returns -1 and is skipped.
					double index = view.VisibleResources.Select(x => x.Id).IndexOf(x => x.Equals(resourceId));
					if(index < 0)
						continue;
					// The resource index gives a one-row band, and the time positions give the
					// columns.
					retVal.Add(new CellPositionInfo(index, index + 1, startColumnPosition, endColumnPosition, CellPositionFillMode.Row));
				}
			}
			else {
				// A resource that is not found falls back to row 0.
				double index = Math.Max(0, view.VisibleResources.IndexOf(resource));
				retVal.Add(new CellPositionInfo(index, index + 1, startColumnPosition, endColumnPosition, CellPositionFillMode.Row));
			}
			return retVal;
		}

	}
}
