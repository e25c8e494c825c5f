/*
 * Lays out a multi-row time ruler. Enabled scales are sorted by duration, and the shortest becomes
 * the main scale. Its intervals, starting at a requested time, become the columns. Each coarser
 * scale gets intervals covering those columns. Update and Move both rebuild the layout by calling
 * InitScaleInfos, BalanceIntervals and InitIntervalPositions in that order, because each step
 * reads what the previous one stored: `scales`, the private `start`, Start/End and ScaleInfos. The
 * results live in TimeScaleIntervalInfo objects, each holding clipped bounds and a fractional grid
 * position.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace DevExpress.Xpf.Scheduling.Internal {
   
		internal class TimeScaleController : ITimeScaleController {
		readonly Func<IEnumerable<TimeScaleBase>> getActualTimeScalesFunc;
		readonly Func<IEnumerable<ITimeScale>> getDefaultTimeScalesFunc;
		/// <summary>
		/// Scales used by the last rebuild, shortest first, after dropping every non-main scale
		/// whose headers are hidden.
		/// </summary>
		IList<ITimeScale> scales;
		/// <summary>
		/// Requested start; Start can be later, because it is the start of the first interval
		/// actually accepted.
		/// </summary>
		DateTime start;
		public DateTime Start { get; private set; }
		public DateTime End { get; private set; }
		public int IntervalCount { get; private set; }
		public List<TimeScaleInfo> ScaleInfos { get; private set; }
		/// <summary>
		/// Index 0 is the shortest scale, so this is null until a rebuild has produced at least one
		/// scale.
		/// </summary>
		public TimeScaleInfo MainScaleInfo { get { return ScaleInfos == null || ScaleInfos.Count <= 0 ? null : ScaleInfos[0]; } }
		public IEnumerable<TimeScaleBase> ActualScales { get { return getActualTimeScalesFunc.Invoke().OrderByDescending(x => x.GetDuration()); } }
		public TimeScaleController(Func<IEnumerable<TimeScaleBase>> getActualTimeScalesFunc, Func<IEnumerable<ITimeScale>> getDefaultTimeScalesFunc) {
			this.getActualTimeScalesFunc = getActualTimeScalesFunc;
			this.getDefaultTimeScalesFunc = getDefaultTimeScalesFunc;
		}
		/// <summary>
		/// Keeps only enabled scales, shortest first unless orderByDesc is set. If the actual
		/// scales yield nothing enabled, the default scales are filtered and sorted the same way
		/// instead, so the result can still be empty.
		/// </summary>
		public IList<ITimeScale> GetSortedAndEnabledScales(bool orderByDesc = false) {
			Func<IEnumerable<ITimeScale>, IList<ITimeScale>> getList = s => {
				var q = s.Where(x => x.IsEnabled);
				return (orderByDesc ? q.OrderByDescending(x => x.GetDuration()) : q.OrderBy(x => x.GetDuration())).ToList();
			};
			IList<ITimeScale> list = ActualScales == null ? null : getList(ActualScales);
			if(list == null || list.Count == 0)
				list = getList(getDefaultTimeScalesFunc.Invoke());
			return list;
		}
		/// <summary>
		/// Skips the rebuild only when the scales are the same reference, the start matches either
		/// the requested or the effective start, the count is unchanged and force is false.
		/// </summary>
		public void Update(DateTime start, int intervalCount, bool force = false) {
			if(ActualScales == scales)
				if(start == this.start || Start == start)
					if(intervalCount == IntervalCount && !force)
						return;
			scales = GetSortedAndEnabledScales();
			// The main scale is kept even with hidden headers, because its intervals define the
			// columns every other row is measured against.
			scales = scales.Except(scales.Skip(1).Where(x => !x.ShowHeaders)).ToList();
			this.start = start;
			IntervalCount = intervalCount;
			// Without scales or with a non-positive count, the layout is cleared, but End keeps
			// its previous value.
			if(scales == null || !scales.Any() || IntervalCount <= 0) {
				ScaleInfos = null;
				Start = this.start;
				return;
			}
			InitScaleInfos();
			BalanceIntervals();
			InitIntervalPositions();
		}
		/// <summary>
		/// Shifts a selection along the main scale while keeping its length, measured as a count of
		/// exact main-scale ranges. For example, a selection covering 3 exact ranges with
		/// changeIntervals = 2 starts 2 exact ranges later and ends 3 exact ranges after that.
		/// Requires a prior rebuild, since MainScaleInfo is dereferenced.
		/// </summary>
		public DateTimeRange MoveSelection(int changeIntervals, DateTimeRange selectedRange) {
			var startInitial = selectedRange.Start;
			int numIntervalsInSelection = 0;
			var mainScale = MainScaleInfo.Scale;
			// The walk stops only when a range end lands exactly on selectedRange.End.
			while(startInitial != selectedRange.End) {
				bool rangeExactness;
				var range = mainScale.GetTimeRange(startInitial, out rangeExactness);
				if(rangeExactness)
					numIntervalsInSelection++;
				startInitial = range.End;
			}
			startInitial = selectedRange.Start;
			if(changeIntervals > 0) {
				for(int i = 0; i < changeIntervals; ) {
					bool rangeExactness;
					var range = mainScale.GetTimeRange(startInitial, out rangeExactness);
					if(rangeExactness)
						i++;
					startInitial = range.End;
				}
			} else {
				// Moving back counts every previous range, exact or not, unlike the forward walk.
				for(int i = changeIntervals; i < 0; i++)
					startInitial = mainScale.GetPrevTimeRange(startInitial).Start;
			}
			var startFinal = startInitial;
			for(int i = 0; i < numIntervalsInSelection; ) { 
				bool rangeExactness;
				var range = mainScale.GetTimeRange(startFinal, out rangeExactness);
				if(rangeExactness)
					i++;
				startFinal = range.End;
			}
			return new DateTimeRange(startInitial, startFinal);
		}
		/// <summary>
		/// Steps Start by the given number of main-scale ranges. Only ranges whose start is exact
		/// in every coarser scale are used. The layout is then rebuilt with the same scales and
		/// count.
		/// </summary>
		public void Move(int intervalCount) {
			if(intervalCount == 0)
				return;
			var start = Start;
			if(intervalCount > 0) {
				for(int i = 0; i < intervalCount; i++)
					start = GetNextTimeRange(start).Start;
			} else {
				for(int i = 0; i < -intervalCount; i++)
					start = GetPrevTimeRange(start).Start;
			}
			this.start = start;
			InitScaleInfos();
			BalanceIntervals();
			InitIntervalPositions();
		}
		/// <summary>
		/// Returns the range visible after the move.
		/// </summary>
		public DateTimeRange Move(int intervalCount, DateTime baseStart) {
			Move(intervalCount);
			return new DateTimeRange(Start, End);
		}
		public DateTimeRange GetNextTimeRange(DateTime start) {
			var mainScale = MainScaleInfo == null ? null : MainScaleInfo.Scale;
			if(mainScale == null)
				return DateTimeRange.Empty;
			return mainScale.GetNextTimeRange(start, interval => IsVisibleInAllEnabledTimeScales(interval.Start));
		}
		public DateTimeRange GetPrevTimeRange(DateTime start) {
			var mainScale = MainScaleInfo == null ? null : MainScaleInfo.Scale;
			if(mainScale == null)
				return DateTimeRange.Empty;
			return mainScale.GetPrevTimeRange(start, interval => IsVisibleInAllEnabledTimeScales(interval.Start));
		}
		public ITimeScale GetMainTimeScale() {
			return MainScaleInfo == null ? null : MainScaleInfo.Scale;
		}
		/// <summary>
		/// Rebuilds the enabled list on each call and skips the shortest scale, so it returns true
		/// when only one scale is enabled.
		/// </summary>
		bool IsVisibleInAllEnabledTimeScales(DateTime start) {
			bool rangeExactness;
			var scales = GetSortedAndEnabledScales().Skip(1).ToList();
			bool visibleInAll = true;
			foreach(var scale in scales) {
				scale.GetTimeRange(start, out rangeExactness);
				visibleInAll = visibleInAll && rangeExactness;
			}
			return visibleInAll;
		}
		/// <summary>
		/// Collects IntervalCount main-scale intervals, skipping any whose start is not exact in
		/// the main scale and in every coarser one. The loop needs at least one scale and a
		/// positive count, which Update guarantees.
		/// </summary>
		void InitScaleInfos() {
			List<DateTimeRange> intervals = new List<DateTimeRange>();
			DateTime curStart = start;
			while(intervals.Count < IntervalCount) {
				DateTimeRange curInterval;
				bool rangeExactness;
				curInterval = scales.First().GetTimeRange(curStart, out rangeExactness);
				if(!rangeExactness) {
					curStart = curInterval.End;
					continue;
				}
				foreach(var scale in scales.Skip(1)) {
					scale.GetTimeRange(curStart, out rangeExactness);
					if(!rangeExactness)
						break;
				}
				if(!rangeExactness) {
					curStart = curInterval.End;
					continue;
				}
				intervals.Add(curInterval);
				curStart = curInterval.End;
			}
			// Start and End come from the accepted intervals, so skipped ranges at the front move
			// Start past the requested start.
			Start = intervals.First().Start;
			End = intervals.Last().End;
			ScaleInfos = new List<TimeScaleInfo>();
			var current = scales.First();
			ScaleInfos.Add(new TimeScaleInfo(current, intervals.Select(x => new TimeScaleIntervalInfo(x, current.GetDisplayTexts(x)))));
			foreach(var scale in scales.Skip(1)) {
				DateTimeRange currentRange = DateTimeRange.Empty;
				List<DateTimeRange> curIntervals = new List<DateTimeRange>();
				// Each main interval start maps to the coarser range containing it, and only
				// changes from the previous range are kept. Contiguous main columns therefore
				// share one coarse interval.
				foreach(var interval in MainScaleInfo.IntervalInfos) {
					var intv = scale.GetTimeRange(interval.Start);
					if(currentRange == DateTimeRange.Empty) {
						currentRange = intv;
						curIntervals.Add(currentRange);
					}
					else {
						if(intv == currentRange) continue;
						currentRange = intv;
						curIntervals.Add(currentRange);
					}
				}
				DateTime scaleEnd = MainScaleInfo.IntervalInfos[MainScaleInfo.IntervalInfos.Count - 1].End;
				// If the coarse ranges stop short of the last main end, the range containing that
				// end is added so the row covers the whole ruler.
				if(scaleEnd > curIntervals[curIntervals.Count - 1].End) {
					bool temp;
					var range = scale.GetTimeRange(scaleEnd, out temp);
					if(range != DateTimeRange.Empty)
						curIntervals.Add(range);
				}
				ScaleInfos.Add(new TimeScaleInfo(scale, curIntervals.Select(x => new TimeScaleIntervalInfo(x, scale.GetDisplayTexts(x)))));
			}
		}
		/// <summary>
		/// Computes balanced bounds. Main intervals keep their own bounds. Coarse intervals are
		/// clipped to [Start, End]. A coarse start that falls in a gap left by skipped main ranges
		/// snaps forward to the next main start, and a coarse end in a gap snaps back to the
		/// previous main end. If no such main interval exists, the balanced value stays unset.
		/// </summary>
		void BalanceIntervals() {
			foreach(var interval in MainScaleInfo.IntervalInfos) {
				interval.SetBalancedStart(interval.Start);
				interval.SetBalancedEnd(interval.End);
			}
			foreach(var scaleInfo in ScaleInfos.Skip(1)) {
				foreach(var intervalInfo in scaleInfo.IntervalInfos) {
					if(intervalInfo.Start <= Start)
						intervalInfo.SetBalancedStart(Start);
					else {
						if(MainScaleInfo.IntervalInfos.Any(x => intervalInfo.Start >= x.Start && intervalInfo.Start <= x.End)) {
							intervalInfo.SetBalancedStart(intervalInfo.Start);
						}
						else {
							var containsIntervalInfo = MainScaleInfo.IntervalInfos.FirstOrDefault(x => intervalInfo.Start <= x.Start);
							if(containsIntervalInfo != null)
								intervalInfo.SetBalancedStart(containsIntervalInfo.Start);
						}
					}
				}
				foreach(var intervalInfo in scaleInfo.IntervalInfos) {
					if(intervalInfo.End >= End)
						intervalInfo.SetBalancedEnd(End);
					else {
						if(MainScaleInfo.IntervalInfos.Any(x => intervalInfo.End >= x.Start && intervalInfo.End <= x.End)) {
							intervalInfo.SetBalancedEnd(intervalInfo.End);
						}
						else {
							var containsIntervalInfo = MainScaleInfo.IntervalInfos.LastOrDefault(x => intervalInfo.End >= x.End);
							if(containsIntervalInfo != null)
								intervalInfo.SetBalancedEnd(containsIntervalInfo.End);
						}
					}
				}
			}
		}
		/// <summary>
		/// Rows run bottom-up: the main scale takes row ScaleInfos.Count - 1, and each coarser
		/// scale takes the row above. The row counter drops even when main headers are hidden.
		/// Columns are measured in main-interval units.
		/// </summary>
		void InitIntervalPositions() {
			int rowInit = ScaleInfos.Count - 1;
			var mainScaleInfo = MainScaleInfo;
			if(mainScaleInfo.Scale.ShowHeaders)
				for(int col = 0; col < mainScaleInfo.IntervalInfos.Count; col++)
					mainScaleInfo.IntervalInfos[col].SetPosition(rowInit, 1, col, 1, IntervalCount);
			rowInit--;
			foreach(var scaleInfo in ScaleInfos.Skip(1)) {
				for(int col = 0; col < scaleInfo.IntervalInfos.Count; col++) {
					var seconds = new Func<TimeSpan, double>(time => time.TotalSeconds);
					var intervalInfo = scaleInfo.IntervalInfos[col];
					double offsetInPixels = 0;
					// Start offset is the index of the first main interval starting at or after
					// the coarse start, adjusted by a fraction. With hourly columns and a coarse
					// start of 2:30, that interval is 3:00 at index 3, and 3 + (2:30 - 3:00)/1h =
					// 2.5.
					var containsIntervalInfoStart = mainScaleInfo.IntervalInfos.FirstOrDefault(x => intervalInfo.Start <= x.Start);
					if(containsIntervalInfoStart != null) {
						offsetInPixels = mainScaleInfo.IntervalInfos.IndexOf(containsIntervalInfoStart);
						if(containsIntervalInfoStart.Start != intervalInfo.BalancedStart) {
							if(containsIntervalInfoStart.End == intervalInfo.BalancedStart)
								offsetInPixels++;
							else
								offsetInPixels += seconds(intervalInfo.BalancedStart - containsIntervalInfoStart.Start) / seconds(containsIntervalInfoStart.End - containsIntervalInfoStart.Start);
						}
					}
					// This value is the end column, not a width. For example, a coarse interval
					// ending at End with n main columns gives index n - 1, and since that
					// interval's End equals BalancedEnd, the result is n.
					double columnSpan = IntervalCount - 1;
					var containsIntervalInfoEnd = mainScaleInfo.IntervalInfos.LastOrDefault(x => intervalInfo.End >= x.End);
					if(containsIntervalInfoEnd != null) {
						columnSpan = mainScaleInfo.IntervalInfos.IndexOf(containsIntervalInfoEnd);
						if(containsIntervalInfoEnd.Start != intervalInfo.BalancedEnd) {
							if(containsIntervalInfoEnd.End == intervalInfo.BalancedEnd)
								columnSpan++;
							else
								columnSpan += seconds(intervalInfo.BalancedEnd - containsIntervalInfoEnd.Start) / seconds(containsIntervalInfoEnd.End - containsIntervalInfoEnd.Start);
						}
					}
					// Fallbacks when the start offset stayed 0. With no main interval starting
					// after the coarse start, the offset is derived from the end column minus the
					// balanced length. With no main interval ending before the coarse end, the end
					// is derived from the start side instead.
					if(offsetInPixels == 0)
						if(containsIntervalInfoStart == null) {
							if(intervalInfo.BalancedEnd != intervalInfo.End)
								offsetInPixels = columnSpan - seconds(intervalInfo.BalancedEnd - intervalInfo.BalancedStart) / seconds(containsIntervalInfoEnd.End - containsIntervalInfoEnd.Start);
						}
						else if(containsIntervalInfoEnd == null)
							if(intervalInfo.BalancedStart != intervalInfo.Start)
								columnSpan = 1 - seconds(intervalInfo.BalancedEnd - intervalInfo.BalancedStart) / seconds(containsIntervalInfoStart.End - containsIntervalInfoStart.Start);
					// The width passed is the end column minus the start column.
					intervalInfo.SetPosition(rowInit, 1, offsetInPixels, columnSpan - offsetInPixels, IntervalCount);
				}
				rowInit--;
			}
		}
		/// <summary>
		/// Returns an empty sequence instead of null when no layout exists.
		/// </summary>
		public IEnumerable<ITimeScaleIntervalInfo> GetMainScaleIntervalInfos() {
			if(MainScaleInfo != null)
				return MainScaleInfo.IntervalInfos.AsEnumerable();
			return new List<TimeScaleIntervalInfo>();
		}
	}
	/// <summary>
	/// Pairs a scale with a copy of its intervals; in ScaleInfos, entry 0 is always the main scale.
	/// </summary>
	internal class TimeScaleInfo {
		public ITimeScale Scale { get; private set; }
		public ObservableCollection<TimeScaleIntervalInfo> IntervalInfos { get; private set; }
		public TimeScaleInfo(ITimeScale scale, IEnumerable<TimeScaleIntervalInfo> intervals) {
			Scale = scale;
			IntervalInfos = new ObservableCollection<TimeScaleIntervalInfo>(intervals);
		}
	}
	internal class TimeScaleIntervalInfoBase : ITimeScaleIntervalInfo {
		public TimeScaleIntervalInfoBase(DateTimeRange interval) {
			Interval = interval;
		}
		public DateTimeRange Interval { get; private set; }
		public DateTime Start { get { return Interval.Start; } }
		public DateTime End { get { return Interval.End; } }
	}
	/// <summary>
	/// One cell of the ruler. A value of -1 in the position fields means SetPosition has not run.
	/// The balanced bounds stay at the DateTime default until BalanceIntervals sets them.
	/// </summary>
	internal class TimeScaleIntervalInfo : TimeScaleIntervalInfoBase {
		public TimeScaleIntervalInfo(DateTimeRange interval, IEnumerable<string> displayTexts)
			: base(interval) {
			DisplayTexts = displayTexts;
			Row = -1;
			RowSpan = -1;
			Column = -1;
			ColumnSpan = -1;
			ColumnsCount = -1;
		}
		public IEnumerable<string> DisplayTexts { get; private set; }
		public DateTime BalancedStart { get; private set; }
		public DateTime BalancedEnd { get; private set; }
		public double Row { get; private set; }
		public double RowSpan { get; private set; }
		public double Column { get; private set; }
		public double ColumnSpan { get; private set; }
		public double ColumnsCount { get; private set; }
		public void SetBalancedStart(DateTime balancedStart) {
			BalancedStart = balancedStart;
		}
		public void SetBalancedEnd(DateTime balancedEnd) {
			BalancedEnd = balancedEnd;
		}
		/// <summary>
		/// Column and columnSpan are fractional main-interval units, so a cell can begin or end
		/// partway through a column.
		/// </summary>
		public void SetPosition(double row, double rowSpan, double column, double columnSpan, double columnsCount) {
			Row = row;
			RowSpan = rowSpan;
			Column = column;
			ColumnSpan = columnSpan;
			ColumnsCount = columnsCount;
		}
	}
}
