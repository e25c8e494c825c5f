/*
 * Carries the candidate and available time scales to handlers choosing timeline rulers. It also
 * maps times to fractional cell positions for time regions. A position's X is the cell value plus
 * the fraction of the cell elapsed, and its Y is the cell's column.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	public sealed class RequestTimeScaleRulersEventArgs : RoutedEventArgs {
		internal RequestTimeScaleRulersEventArgs(IList<ITimeScale> scales, IReadOnlyList<ITimeScale> scalesSource, System.TimeSpan timeSpanPerPixel) {
			VisibleTimeScales = scales;
			TimeSpanPerPixel = timeSpanPerPixel;
			AvailableTimeScales = scalesSource;
		}
		/// <summary>
		/// Handlers may edit this list; the strategy adopts it afterwards.
		/// </summary>
		public IList<ITimeScale> VisibleTimeScales { get; }
		public IReadOnlyList<ITimeScale> AvailableTimeScales { get; }
		public System.TimeSpan TimeSpanPerPixel { get; }
	}

	public static class TimeRegionPositionCalculatorBase {
		public static bool ShouldSnapToCells(double visibleLenght, TimeRegionSnapToCellsMode snapToCells) {
			// Snaps when the mode is Always, or when it is Default and the visible length is under
			// 2.
			return snapToCells == TimeRegionSnapToCellsMode.Always || (snapToCells == TimeRegionSnapToCellsMode.Default && visibleLenght < 2);
		}
		public static Point CalculateStartPosition(System.DateTime position, IList<CellInfo> cellInfo, System.Func<CellInfo, double> getCellValue) {
			double pennedPosition = -1;
			// Example: cell value 3 for a 6-hour cell, position 1.5 h in, gives 3.25. Outside
			// every cell, the start snaps to the first later cell, and First throws if there is
			// none.
			var cell = cellInfo.FirstOrDefault(x => x.Interval.Contains(position, false));
			if (cell == null) {
				cell = cellInfo.First(x => x.Interval.Start > position);
				pennedPosition = getCellValue(cell);
			} else {
				pennedPosition = getCellValue(cell) + ((double)((position - cell.Interval.Start).Ticks) / cell.Interval.Duration.Ticks);
			}
			return new Point(pennedPosition, cell.Column);
		}
		public static Point CalculateEndPosition(System.DateTime position, IList<CellInfo> cellInfo, System.Func<CellInfo, double> getCellValue) {
			double pennedPosition = -1;
			// A start-exclusive, end-inclusive match puts an end on a boundary in the earlier cell
			// with fraction 1. Otherwise the end snaps past the last cell ending at or before it,
			// and the column is also advanced by one.
			var cell = cellInfo.FirstOrDefault(x => x.Interval.Start < position && x.Interval.End >= position);
			if (cell == null) {
				cell = cellInfo.Last(x => x.Interval.End <= position);
				pennedPosition = getCellValue(cell) + 1;
			} else {
				pennedPosition = getCellValue(cell) + ((double)((position - cell.Interval.Start).Ticks) / cell.Interval.Duration.Ticks);
			}
			return new Point(pennedPosition, cell.Column + 1);
		}
	}
}
