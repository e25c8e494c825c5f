/*
 * Walks a main time scale. It returns the next or previous range from a start time, moves a number
 * of intervals from a base start, and reports start, end and interval count.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.Internal {
	interface ITimeScaleController {
		DateTimeRange GetNextTimeRange(DateTime start);
		DateTimeRange GetPrevTimeRange(DateTime start);
		ITimeScale GetMainTimeScale();
		IEnumerable<ITimeScaleIntervalInfo> GetMainScaleIntervalInfos();
		int IntervalCount { get; }
		DateTime Start { get; }
		DateTime End { get; }
		DateTimeRange Move(int intervalsCount, DateTime baseStart);
	}
	public interface ITimeScaleIntervalInfo {
		DateTimeRange Interval { get; }
	}
}
