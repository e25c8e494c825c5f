/*
 * Assigns appointment view models to side-by-side columns and sets how far each one stretches to
 * the right. busyIntervals maps each column index, counted from 0, to that column's occupied time
 * ranges. The caller first calls CalculateFirstIndex for each appointment, which picks a column
 * and records its time there. It then calls CalculateLastIndex, which reads those same ranges to
 * set ColumnsCount and LastColumnPosition. Column keys must run from 0 with no gaps, because they
 * are read by loop counter.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	using System;
	using System.Collections.Generic;
	using Mvvm;
	using DevExpress.Xpf.Scheduling.VisualData;

	static class AppointmentIndexPositionsCalculator {
		public static void CalculateFirstIndex(AppointmentViewModel viewModel, int maxIndex, Dictionary<int, IList<DateTimeRange>> busyIntervals) {
			viewModel.Column = FindFirstIndexPosition(viewModel, maxIndex, busyIntervals);
		}
		public static bool CanCalculateLastIndex(IList<AppointmentViewModel> viewModels, AppointmentViewModel viewModel, DateTime endDate) {
			if(viewModels.Count == 0)
				return false;
			var timeInterval = viewModel.SelectableInterval;
			// True when the tracked end date falls before this appointment starts; a zero-length
			// appointment starting exactly at endDate does not count as past it.
			return endDate < timeInterval.Start || (endDate == timeInterval.Start && timeInterval.Start != timeInterval.End);
		}
		public static void CalculateLastIndex(IList<AppointmentViewModel> viewModels, int startIndex, Dictionary<int, IList<DateTimeRange>> busyIntervals, bool stretch) {
			int viewModelsCount = viewModels.Count;
			if(stretch) {
				// Nothing to do when startIndex is past the list.
				if(viewModelsCount <= startIndex)
					return;
				int columnsCount = busyIntervals.Count;
				var viewModel = viewModels[startIndex];
				for(int k = startIndex + 1; k < viewModelsCount; k++) {
					var nextViewModel = viewModels[k];
					// ColumnsCount must be set before FindLastIndexPosition runs, because the scan
					// reads it as its right bound.
					viewModel.ColumnsCount = columnsCount;
					viewModel.LastColumnPosition = FindLastIndexPosition(viewModel, nextViewModel, busyIntervals);
					viewModel = nextViewModel;
				}
				viewModel.ColumnsCount = columnsCount;
				viewModel.LastColumnPosition = FindLastIndexPosition(viewModel, busyIntervals);
			}
			else {
				int columnsCount = busyIntervals.Count;
				for(int k = startIndex; k < viewModelsCount; k++) {
					var viewModel = viewModels[k];
					// Without stretching, each appointment covers only its own column.
					viewModel.LastColumnPosition = viewModel.Column;
					viewModel.ColumnsCount = columnsCount;
				}
			}
		}
		static int FindFirstIndexPosition(AppointmentViewModel viewModel, int maxIndex, Dictionary<int, IList<DateTimeRange>> busyIntervals) {
			var timeInterval = viewModel.SelectableInterval;
			var start = timeInterval.Start;
			var end = timeInterval.End;
			int count = busyIntervals.Count;
			// Only the last range of each column is compared, so every column list must hold at
			// least one range.
			for(int k = 0; k < count; k++) {
				var busyInterval = busyIntervals[k];
				int index = busyInterval.Count - 1;
				var range = busyInterval[index];
				var currentEnd = range.End;
				// Skips a column whose last range ends after the start, or that a zero-length
				// appointment would touch. Example: last range 9:00–10:00 and an appointment
				// 10:00–11:00 merge into 9:00–11:00; an appointment 10:30–11:00 is appended as a
				// new range.
				if(start < currentEnd || (start == currentEnd && start == end))
					continue;
				if(start > currentEnd)
					busyInterval.Add(new DateTimeRange(start, end));
				else
					busyInterval[index] = new DateTimeRange(range.Start, end);
				return k;
			}
			// Past maxIndex, the returned column is count but no column is added. Example:
			// maxIndex 2 and three columns returns 3.
			if(count > maxIndex)
				return count;
			var list = new List<DateTimeRange>();
			list.Add(new DateTimeRange(start, end));
			busyIntervals.Add(count, list);
			return count;
		}
		static int FindLastIndexPosition(AppointmentViewModel viewModel, AppointmentViewModel nextViewModel, Dictionary<int, IList<DateTimeRange>> busyIntervals) {
			int startIndex = viewModel.Column;
			// An appointment whose next neighbour sits in the adjacent column keeps its own
			// column; otherwise the columns to its right are scanned.
			if(nextViewModel.Column - startIndex != 1)
				return FindLastIndexPosition(viewModel, busyIntervals);
			return startIndex;
		}
		static int FindLastIndexPosition(AppointmentViewModel viewModel, Dictionary<int, IList<DateTimeRange>> busyIntervals) {
			int columnsCount = viewModel.ColumnsCount - 1;
			var timeInterval = viewModel.SelectableInterval;
			// Widens column by column until a column's busy ranges overlap, and stops one short of
			// it.
			for(int k = viewModel.Column + 1; k <= columnsCount; k++) {
				if(IntersectsWithBusyIntervals(busyIntervals[k], timeInterval))
					return k - 1;
			}
			return columnsCount;
		}
		static bool IntersectsWithBusyIntervals(IList<DateTimeRange> busyIntervals, DateTimeRange timeInterval) {
			int count = busyIntervals.Count;
			// Quick exit when the interval starts after everything in this column has ended.
			if(timeInterval.Start >= busyIntervals[count - 1].End)
				return false;
			for(int k = 0; k < count; k++) {
				var range = busyIntervals[k];
				// Ranges are read in list order, so the first range starting at or after the
				// interval's end ends the search.
				if(timeInterval.End <= range.Start)
					return false;
				if(timeInterval.Start < range.End)
					return true;
			}
			return false;
		}
	}
}
