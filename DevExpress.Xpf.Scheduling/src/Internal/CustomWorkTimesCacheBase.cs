/*
 * Caches merged work-time ranges under an int key that each subclass derives from an interval and
 * a resource. TotalRange grows to the union of every non-zero range stored and is reset only by
 * Clear. AddRanges merges the input with UnionRanges and replaces any earlier entry under the same
 * key. FindRanges returns the stored list, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	abstract class CustomWorkTimesCacheBase {
		readonly Dictionary<int, List<TimeSpanRange>> innerTable = new Dictionary<int, List<TimeSpanRange>>();
		TimeSpanRange totalRange = TimeSpanRange.Zero;
		public bool IsEmpty {
			get { return innerTable.Count == 0; }
		}
		public TimeSpanRange TotalRange {
			get { return totalRange; }
		}
		protected Dictionary<int, List<TimeSpanRange>> InnerTable {
			get { return innerTable; }
		}
		public List<TimeSpanRange> FindRanges(DateTimeRange interval, ResourceItem resource) {
			if(IsEmpty || resource == null)
				return null;
			int key = CreateUniqueKey(interval, resource);
			List<TimeSpanRange> result;
			if(innerTable.TryGetValue(key, out result))
				return result;
			return null;
		}
		public void AddRanges(DateTimeRange interval, ResourceItem resource, IEnumerable<TimeSpanRange> ranges) {
			if(resource == null || ranges == null)
				return;
			var unitedRanges = UnionRanges(ranges);
			// An empty merge result stores nothing, so FindRanges keeps returning null for that
			// key.
			if(unitedRanges.Count == 0)
				return;
			int key = CreateUniqueKey(interval, resource);
			innerTable[key] = unitedRanges;
		}
		protected abstract int CreateUniqueKey(DateTimeRange interval, ResourceItem resource);
		public void Clear() {
			innerTable.Clear();
			totalRange = TimeSpanRange.Zero;
		}
		/// <summary>
		/// Invalid ranges are skipped. A Zero range seen while the result is empty sets a flag, and
		/// only a later valid range that arrives once the result has an entry clears it. Examples:
		/// [Zero] gives [Zero], [Zero, 9-17] gives [9-17, Zero], and [Zero, 9-17, 13-18] gives
		/// [9-18].
		/// </summary>
		protected List<TimeSpanRange> UnionRanges(IEnumerable<TimeSpanRange> ranges) {
			var result = new List<TimeSpanRange>();
			bool workTimesZero = false;
			foreach(var range in ranges) {
				if(!range.IsValid)
					continue;
				if(result.Count == 0) {
					if(range.IsZero)
						workTimesZero = true;
					else {
						result.Add(range);
						if(totalRange.IsZero)
							totalRange = range;
						else
							totalRange = totalRange.Union(range);
					}
				}
				else {
					workTimesZero = false;
					if(!range.IsZero)
						UnionRangesCore(result, range);
				}
			}
			if(workTimesZero)
				result.Add(TimeSpanRange.Zero);
			return result;
		}
		/// <summary>
		/// The incoming range absorbs every stored range it overlaps and grows as it goes. Those
		/// ranges are then removed from the highest index down, so the remaining indexes stay
		/// correct, and the merged range is appended.
		/// </summary>
		private void UnionRangesCore(List<TimeSpanRange> ranges, TimeSpanRange range) {
			int rangesCount = ranges.Count;
			var indexesToRemove = new List<int>();
			for(Int32 i = 0; i < rangesCount; i++) {
				TimeSpanRange r = ranges[i];
				if(!r.Intersect(range, true).IsZero) {
					range = r.Union(range);
					indexesToRemove.Add(i);
				}
			}
			int count = indexesToRemove.Count;
			for(Int32 i = count - 1; i >= 0; i--) {
				ranges.RemoveAt(indexesToRemove[i]);
			}
			totalRange = totalRange.Union(range);
			ranges.Add(range);
		}
	}
}
