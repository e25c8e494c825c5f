/*
 * Computes and caches the occurrences of one recurrence rule, each identified by a zero-based
 * index and its start time. The constructor derives LastOccurrenceIndex and Interval from the
 * rule's range type. It does this with an index search that gets start times from the calculator
 * and stores each probed occurrence that fits in a per-index dictionary, so later lookups reuse
 * the same entry. The public finders map a date range to first or last indices and to cached
 * OccurrenceInfoBase entries, each of which can carry an attached item. A static helper rewrites a
 * RecurrenceInfo so that its end date and occurrence count agree.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class OccurrenceController<T> where T : SchedulerItemBase {
		/// <summary>
		/// Sentinels for LastOccurrenceIndex: Infinite when no last index is computed, Incorrect
		/// when an end-by-date rule has no occurrence before its end.
		/// </summary>
		public const int Infinite = -1;
		public const int Incorrect = -2;
		readonly IRecurrenceInfo recurrenceInfo;
		readonly TimeSpan patternDuration;
		readonly OccurrenceCalculator calculator;
		/// <summary>
		/// Keyed by occurrence index and filled lazily, so it holds only the indices that were
		/// requested or probed by the search.
		/// </summary>
		readonly Dictionary<int, OccurrenceInfoBase<T>> occurrences;
		public OccurrenceController(IRecurrenceInfo recurrenceInfo, TimeSpan patternDuration) {
			this.recurrenceInfo = recurrenceInfo;
			this.patternDuration = patternDuration;
			this.calculator = OccurrenceCalculator.CreateInstance(this.recurrenceInfo);
			this.occurrences = new Dictionary<int, OccurrenceInfoBase<T>>();
			// Runs last because it needs the calculator, patternDuration and the cache to be set.
			UpdateSequenceInterval();
		}
		public DateTimeRange Interval { get; private set; }
		public int LastOccurrenceIndex { get; private set; }
		public int FindFirstOccurrenceIndex(DateTimeRange interval) {
			return calculator.FindFirstOccurrenceIndex(interval.ToTimeInterval(), patternDuration);
		}
		public int FindLastOccurrenceIndex(DateTimeRange interval) {
			TimeInterval finderInterval = interval.ToTimeInterval();
			if(!calculator.CanContainOccurrence(finderInterval, patternDuration))
				return -1;
			// Clips the query to the rule's end so no occurrence after it is reported; if clipping
			// leaves zero length, the query lies after the series.
			if(this.recurrenceInfo.Range == RecurrenceRange.EndByDate) {
				DateTime actualEnd = calculator.GetActualRecurrenceEnd();
				if(finderInterval.End > actualEnd)
					finderInterval.End = actualEnd;
				if(finderInterval.Duration == TimeSpan.Zero && this.patternDuration != TimeSpan.Zero)
					return -1;
			} else if(this.recurrenceInfo.Range == RecurrenceRange.OccurrenceCount) {
				OccurrenceInfoBase<T> lastOccurrence = GetOccurrence(recurrenceInfo.OccurrenceCount - 1);
				if(lastOccurrence == null) return -1;
				DateTime end = lastOccurrence.Start + patternDuration;
				if(finderInterval.End > end) {
					finderInterval.End = end;
					if(finderInterval.Duration == TimeSpan.Zero && this.patternDuration != TimeSpan.Zero)
						return -1;
					else if(this.patternDuration == TimeSpan.Zero)
						finderInterval.End += TimeSpan.FromTicks(1);
				}
			}
			DateTime occStart;
			int index = FindLastOccurrenceIndexCore(finderInterval.End, out occStart);
			if(calculator.IsOccurrenceIncorrect(finderInterval, occStart, patternDuration, index))
				return -1;
			return index;
		}
		public IEnumerable<OccurrenceInfoBase<T>> GetOccurrences() {
			return occurrences.Values;
		}
		public List<OccurrenceInfoBase<T>> GetOccurrences(DateTimeRange interval) {
			// Clipping to Interval keeps the forward walk from running past the end of the series.
			interval = interval.Intersect(Interval, true);
			int index = FindFirstOccurrenceIndex(interval);
			var list = new List<OccurrenceInfoBase<T>>();
			if(index < 0)
				return list;
			// A zero-length query includes an occurrence that starts exactly at its point;
			// otherwise the end is exclusive. For example, [10:00,10:00] returns an occurrence at
			// 10:00, but [9:00,10:00] does not.
			bool zeroInterval = (interval.Duration == TimeSpan.Zero);
			while(IsIndexCorrect(index)) {
				OccurrenceInfoBase<T> info = GetOccurrence(index);
				DateTime occurrenceStart = info.Start;
				DateTime intervalEnd = interval.End;
				if(occurrenceStart > intervalEnd || (!zeroInterval && occurrenceStart == intervalEnd))
					break;
				list.Add(info);
				index++;
			}
			return list;
		}
		public OccurrenceInfoBase<T> GetOccurrence(int index) {
			if(!IsIndexCorrect(index))
				return null;
			// Start times are computed on first request and cached, so repeated calls return the
			// same instance together with its attached Item.
			return GetOccurrenceCore(index) ?? AddOccurrenceCore(index, calculator.CalcOccurrenceStartTime(index));
		}
		bool IsIndexCorrect(int index) {
			if(index < 0)
				return false;
			if(LastOccurrenceIndex == OccurrenceController<T>.Incorrect)
				return false;
			if(LastOccurrenceIndex == OccurrenceController<T>.Infinite)
				return true;
			return index <= LastOccurrenceIndex;
		}
		OccurrenceInfoBase<T> GetOccurrenceCore(int index) {
			OccurrenceInfoBase<T> info;
			occurrences.TryGetValue(index, out info);
			return info;
		}
		OccurrenceInfoBase<T> AddOccurrenceCore(int index, DateTime start) {
			var occurrence = new OccurrenceInfoBase<T>(index, start);
			occurrences[index] = occurrence;
			return occurrence;
		}
		void UpdateSequenceInterval() {
			// Set before CalcLastOccurrenceIndex runs, so during that computation IsIndexCorrect
			// accepts any non-negative index and the EndByDate branch of the core search is
			// unbounded.
			LastOccurrenceIndex = OccurrenceController<T>.Infinite;
			IRecurrenceInfo ri = recurrenceInfo;
			if(ri.Range == RecurrenceRange.NoEndDate) {
				Interval = new DateTimeRange(ri.Start, DateTime.MaxValue);
				return;
			}
			LastOccurrenceIndex = CalcLastOccurrenceIndex();
			// Writes the count that really fits back into the recurrence info. For example, a
			// count of 5 where only 3 starts fit before DateTime.MaxValue becomes 3.
			if(recurrenceInfo.Range == RecurrenceRange.OccurrenceCount && recurrenceInfo.OccurrenceCount > 0)
				recurrenceInfo.OccurrenceCount = LastOccurrenceIndex + 1;
			if(LastOccurrenceIndex == OccurrenceController<T>.Incorrect) {
				Interval = new DateTimeRange(ri.Start, ri.Start);
				return;
			}
			if(LastOccurrenceIndex == OccurrenceController<T>.Infinite) {
				Interval = new DateTimeRange(ri.Start, DateTime.MaxValue);
				return;
			}
			// A finite series ends where its last occurrence ends, not where it starts.
			Interval = new DateTimeRange(ri.Start, GetOccurrence(LastOccurrenceIndex).Start + patternDuration);
		}
		int CalcLastOccurrenceIndex() {
			IRecurrenceInfo ri = this.recurrenceInfo;
			if(ri.Range == RecurrenceRange.OccurrenceCount) {
				int lastIndex = ri.OccurrenceCount - 1;
				// For counts above one the search up to DateTime.MaxValue can lower the index when
				// later starts or ends would overflow; a count of one gives 0 directly.
				if(lastIndex > 0) {
					DateTime occurrenceStart;
					lastIndex = FindLastOccurrenceIndexCore(DateTime.MaxValue, out occurrenceStart);
				}
				return lastIndex;
			} else if(ri.Range == RecurrenceRange.EndByDate) {
				// Midnight of the end date plus one day, so occurrences anywhere on the end date
				// are included.
				DateTime actualEnd = DateTimeHelper.AddTimeSpanWithoutOverfull(ri.End.Date, DateTimeHelper.DaySpan);
				int index = FindLastOccurrenceIndex(new DateTimeRange(ri.Start, actualEnd));
				if(index < 0)
					return OccurrenceController<T>.Incorrect;
				return index;
			}
			return OccurrenceController<T>.Infinite;
		}
		/// <summary>
		/// Finds the largest index whose start is before intervalEnd and whose end does not
		/// overflow DateTime, relying on starts growing with the index. It strides forward from
		/// step-1; on an overshoot it halves the step and moves back, and it stops when a step of 1
		/// overshoots or startMaxValue is reached. Example with a count of 5: max 4, step 2, probes
		/// 1 and 3, then clamps to 4 with step 1; all fit, so the result is 4.
		/// </summary>
		int FindLastOccurrenceIndexCore(DateTime intervalEnd, out DateTime occurrenceStart) {
			const int LimitedStartMinStep = 16;
			const int InfinityMaxOccurrenceIndex = Int32.MaxValue - 1;
			int startMaxValue = InfinityMaxOccurrenceIndex;
			int startIndex = LimitedStartMinStep;
			occurrenceStart = DateTime.MinValue;
			if(recurrenceInfo.Range == RecurrenceRange.OccurrenceCount) {
				int occurrenceCount = recurrenceInfo.OccurrenceCount;
				if(occurrenceCount == 0)
					return -1;
				// A single occurrence is tested directly instead of being searched.
				if(occurrenceCount == 1) {
					OccurrenceInfoBase<T> occurrence = GetOccurrence(0);
					if(occurrence.Start < intervalEnd) {
						occurrenceStart = occurrence.Start;
						return 0;
					}
					return -1;
				}
				startMaxValue = occurrenceCount - 1;
				startIndex = Math.Min(LimitedStartMinStep, (startMaxValue + 1) / 2);
			}
			if(recurrenceInfo.Range == RecurrenceRange.EndByDate) {
				if(LastOccurrenceIndex == OccurrenceController<T>.Incorrect)
					return -1;
				if(LastOccurrenceIndex == 0) {
					OccurrenceInfoBase<T> occurrence = GetOccurrence(0);
					if(occurrence.Start < intervalEnd) {
						occurrenceStart = occurrence.Start;
						return 0;
					}
					return -1;
				}
				if(LastOccurrenceIndex > 0) {
					startMaxValue = LastOccurrenceIndex;
					startIndex = Math.Min(LimitedStartMinStep, (startMaxValue + 1) / 2);
				}
			}
			int number = startIndex - 1;
			bool isReached;
			while(true) {
				isReached = true;
				OccurrenceInfoBase<T> info = GetOccurrenceCore(number);
				if(info != null) {
					occurrenceStart = info.Start;
					if(occurrenceStart >= intervalEnd)
						isReached = false;
				}
				else {
					occurrenceStart = calculator.CalcOccurrenceStartTime(number);
					if(occurrenceStart >= intervalEnd || DateTime.MaxValue - occurrenceStart < this.patternDuration) 
						isReached = false;
					else
						AddOccurrenceCore(number, occurrenceStart);
				}
				if(!isReached) {
					if(startIndex == 1)
						break;
					startIndex /= 2;
					number -= startIndex;
				}
				else {
					if(number == startMaxValue)
						break;
					if(number + startIndex > startMaxValue) {
						number = startMaxValue;
						startIndex /= 2;
					}
					else
						number += startIndex;
				}
			}
			// When the loop ends on an overshoot, the answer is the index just below the last
			// probe.
			int index = isReached ? number : number - 1;
			occurrenceStart = index > -1 ? GetOccurrence(index).Start : DateTime.MinValue;
			return index;
		}
		public static void UpdateRange(RecurrenceInfo ri, T pattern) {
			UpdateRangeCore(ri, ri.Start, ri.End, ri.Range, ri.OccurrenceCount, pattern.Duration);
		}
		static void UpdateRangeCore(RecurrenceInfo ri, DateTime start, DateTime end, RecurrenceRange rangeType, int occurrencesCount, TimeSpan patternDuration) {
			// The assignments are batched, and finally ensures EndUpdate runs even if building a
			// controller throws.
			ri.BeginUpdate();
			try {
				ri.Start = start;
				ri.Range = rangeType;
				if(rangeType == RecurrenceRange.EndByDate) {
					ri.End = end;
					OccurrenceController<T> finder = new OccurrenceController<T>(ri.CreateValidRecurrenceInfoCopyCore(), patternDuration);
					DateTime firstOccStart = finder.Interval.Start;
					// An end date before the first start is moved up to that start.
					if(end < firstOccStart) {
						ri.End = firstOccStart;
					}
					if(finder.LastOccurrenceIndex == OccurrenceController<T>.Infinite) {
						ri.OccurrenceCount = 10000;
					} else if(finder.LastOccurrenceIndex == OccurrenceController<T>.Incorrect) {
						// With no occurrence up to the end date, the series becomes a single
						// occurrence, and End is set to where it ends, computed on a copy switched
						// to count mode.
						ri.OccurrenceCount = 1;
						RecurrenceInfo newRi = ri.CreateValidRecurrenceInfoCopyCore();
						newRi.Range = RecurrenceRange.OccurrenceCount;
						ri.End = new OccurrenceController<T>(newRi, patternDuration).Interval.End;
					} else {
						ri.OccurrenceCount = finder.LastOccurrenceIndex + 1;
					}
				} else if(rangeType == RecurrenceRange.OccurrenceCount) {
					ri.OccurrenceCount = occurrencesCount;
					OccurrenceController<T> finder = new OccurrenceController<T>(ri.CreateValidRecurrenceInfoCopyCore(), patternDuration);
					ri.End = finder.Interval.End;
					// Lowers the count when fewer occurrences fit than were requested.
					if(finder.LastOccurrenceIndex > 0)
						ri.OccurrenceCount = finder.LastOccurrenceIndex + 1;
				} else if(rangeType == RecurrenceRange.NoEndDate) {
					ri.OccurrenceCount = 10;
					ri.End = start.Date.AddDays(10);
				}
			} finally {
				ri.EndUpdate();
			}
		}
	}
	/// <summary>
	/// Index and Start are fixed when the entry is created; Item holds the scheduler item bound to
	/// this occurrence, or null until one is created or attached.
	/// </summary>
	internal class OccurrenceInfoBase<T> where T : SchedulerItemBase {
		public DateTime Start { get; private set; }
		public int Index { get; private set; }
		public T Item { get; set; }
		public OccurrenceInfoBase(int index, DateTime start) {
			Start = start;
			Index = index;
		}
	}
}
