/*
 * Tracks recurring series by recurrence id. Each entry pairs a pattern item with an
 * OccurrenceController, its exceptions keyed by occurrence index, and a time range covering both.
 * Occurrence items are made on demand through the createOccurrence callback and stored on the
 * cached occurrence. They are passed to disposeOccurrence when an exception takes their slot or
 * the series is cleared or reloaded. Queries merge generated occurrences with changed exceptions
 * and hide the slots taken by deleted or moved exceptions. Add, Reload and the exception methods
 * push the range to the pattern through SetQueryTime, but between BeginAddRange and EndAddRange
 * that push waits until the batch ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class PatternController<T> where T : SchedulerItemBase {
		readonly Func<T, int, DateTime, T> createOccurrence;
		readonly Action<T> disposeOccurrence;
		bool isUpdating;
		/// <summary>
		/// Entries touched while a batch is open. One is added on every lookup, so the same entry
		/// can appear several times.
		/// </summary>
		List<PatternInfo> toUpdate = new List<PatternInfo>();
		public PatternController(Func<T, int, DateTime, T> createOccurrence, Action<T> disposeOccurrence) {
			this.createOccurrence = createOccurrence;
			this.disposeOccurrence = disposeOccurrence;
			Patterns = new Dictionary<object, PatternInfo>();
		}
		/// <summary>
		/// Keyed by recurrence id. Entries are created on first lookup and are kept after Remove or
		/// Clear, with Pattern set back to null.
		/// </summary>
		Dictionary<object, PatternInfo> Patterns { get; set; }
		public T GetPattern(object recurrenceId) {
			if(recurrenceId == null)
				return null;
			return GetPatternInfo(recurrenceId).Pattern;
		}
		public IEnumerable<T> GetPatterns() {
			// Skips entries with no pattern, such as those holding only exceptions, and returns a
			// snapshot list.
			return Patterns.Values.Select(x => x.Pattern).Where(x => x != null).ToList();
		}
		public T GetItem(object recurrenceId, int index) {
			if(recurrenceId == null)
				return null;
			return GetPatternInfo(recurrenceId).GetOccurrenceOrException(index);
		}
		public IEnumerable<T> GetItems(object recurrenceId, DateTimeRange interval) {
			if(recurrenceId == null)
				return null;
			return GetPatternInfo(recurrenceId).GetItems(interval);
		}
		public IEnumerable<T> GetExceptions(object recurrenceId) {
			if(recurrenceId == null)
				return null;
			return GetPatternInfo(recurrenceId).GetExceptions();
		}
		public DateTime GetOccurrenceStart(object recurrenceId, int index) {
			return GetPatternInfo(recurrenceId).GetOriginalOccurrenceStart(index);
		}
		public void AttachOccurrence(object recurrenceId, int index, T item) {
			GetPatternInfo(recurrenceId).AttachOccurrence(index, item);
		}
		public void BeginAddRange() {
			isUpdating = true;
		}
		public void EndAddRange() {
			isUpdating = false;
			// isUpdating is cleared first so each queued entry's UpdateQueryTime call really runs.
			toUpdate.ForEach(x => UpdateQueryTime(x));
			toUpdate.Clear();
		}
		public void Add(object recurrenceId, T pattern) {
			if(recurrenceId == null)
				return;
			var info = GetPatternInfo(recurrenceId);
			// A second pattern for the same id is refused until Remove or Clear resets Pattern to
			// null.
			if(info.Pattern != null)
				throw new InvalidOperationException();
			info.SetPattern(pattern);
			UpdateQueryTime(info);
		}
		public void Remove(object recurrenceId, bool clearExceptions) {
			if(recurrenceId == null)
				return;
			var info = GetPatternInfo(recurrenceId);
			info.Clear(clearExceptions);
		}
		public void Reload(object recurrenceId) {
			if(recurrenceId == null)
				return;
			var info = GetPatternInfo(recurrenceId);
			info.Reload();
			UpdateQueryTime(info);
		}
		public void Clear(bool clearExceptions) {
			foreach(PatternInfo info in Patterns.Values) 
				info.Clear(clearExceptions);
		}
		public void AddException(object recurrenceId, int occIndex, T exception) {
			var info = GetPatternInfo(recurrenceId);
			info.AddException(occIndex, exception);
			UpdateQueryTime(info);
		}
		public void RemoveException(object recurrenceId, int occIndex) {
			var info = GetPatternInfo(recurrenceId);
			info.RemoveException(occIndex);
			UpdateQueryTime(info);
		}
		public T FindFirstOccurrenceOrException(object recurrenceId, DateTimeRange interval) {
			return GetPatternInfo(recurrenceId).FindFirstOccurrenceOrException(interval);
		}
		public T FindLastOccurrenceOrException(object recurrenceId, DateTimeRange interval) {
			return GetPatternInfo(recurrenceId).FindLastOccurrenceOrException(interval);
		}
		public T FindFirstOccurrence(object recurrenceId, DateTimeRange interval) {
			return GetPatternInfo(recurrenceId).FindFirstOccurrence(interval);
		}
		public T FindLastOccurrence(object recurrenceId, DateTimeRange interval) {
			return GetPatternInfo(recurrenceId).FindLastOccurrence(interval);
		}
		/// <summary>
		/// Any lookup, even a read-only query, creates an empty entry for an unknown id. Dictionary
		/// keys cannot be null, so most callers return early on a null id.
		/// </summary>
		PatternInfo GetPatternInfo(object key) {
			PatternInfo info;
			if(!Patterns.TryGetValue(key, out info)) {
				info = new PatternInfo(this);
				Patterns.Add(key, info);
			}
			if(isUpdating) toUpdate.Add(info);
			return info;
		}
		void UpdateQueryTime(PatternInfo info) {
			if(!isUpdating)
				info.UpdateQueryTime();
		}
		class PatternInfo {
			readonly PatternController<T> owner;
			readonly Dictionary<int, T> exceptions;
			OccurrenceController<T> occurrences;
			/// <summary>
			/// Covers the visible occurrences and the non-deleted exceptions; CalcInterval rebuilds
			/// it on each change, and it becomes the pattern's query time.
			/// </summary>
			DateTimeRange interval;
			public PatternInfo(PatternController<T> owner) {
				this.owner = owner;
				exceptions = new Dictionary<int, T>();
			}
			public T Pattern { get; private set; }
			public T GetOccurrenceOrException(int index) {
				// An exception at the index takes precedence over the generated occurrence.
				var item = GetException(index);
				if(item != null)
					return item;
				if(occurrences == null)
					return null;
				item = GetOccurrenceItem(occurrences.GetOccurrence(index));
				return item;
			}
			public void SetPattern(T pattern) {
				Pattern = pattern;
				Init();
			}
			public void AddException(int occIndex, T exception) {
				if(occurrences != null) {
					// The generated item in this slot is disposed, unless it is the exception
					// object itself, and then detached so the exception replaces it.
					OccurrenceInfoBase<T> info = occurrences.GetOccurrence(occIndex);
					if(info != null) {
						if(info.Item != null && info.Item != exception)
							owner.disposeOccurrence(info.Item);
						info.Item = null;
					}
				}
				// Dictionary.Add throws if the index already has an exception.
				exceptions.Add(occIndex, exception);
				// Without a pattern the exception is only stored; Init links it once a pattern is
				// set.
				if(Pattern == null)
					return;
				exception.AssignRecurrenceInfoFromPattern(Pattern);
				interval = CalcInterval();
			}
			public void RemoveException(int occIndex) {
				T exception;
				if(!exceptions.TryGetValue(occIndex, out exception))
					return;
				exceptions.Remove(occIndex);
				// The slot's Item was cleared by AddException, so the next lookup creates a fresh
				// occurrence item for this index.
				exception.AssignRecurrenceInfoFromPattern(null);
				interval = CalcInterval();
			}
			public void AttachOccurrence(int occIndex, T item) {
				OccurrenceInfoBase<T> info = occurrences.GetOccurrence(occIndex);
				// An externally created item can only fill an empty slot.
				if(info.Item != null)
					throw new InvalidOperationException();
				info.Item = item;
			}
			public void Reload() {
				if (Pattern == null)
					return;
				// The old items are disposed, and then the controller is rebuilt from the
				// pattern's current RecurrenceInfo, so rule changes take effect.
				ClearOccurrences();
				Init();
			}
			public DateTime GetOriginalOccurrenceStart(int index) {
				return occurrences.GetOccurrence(index).Start;
			}
			public IEnumerable<T> GetExceptions() {
				return exceptions.Values;
			}
			/// <summary>
			/// Changed exceptions come first, then generated occurrences in index order.
			/// GetOccurrences returns consecutive indices, so a changed exception with an index
			/// between the first and last of them always finds its slot to remove. Example:
			/// occurrences 3..6, a deleted exception at 4 and a changed exception at 5 moved out of
			/// the interval give items for 3 and 6 only.
			/// </summary>
			public IEnumerable<T> GetItems(DateTimeRange interval) {
				if(this.occurrences == null)
					throw new InvalidOperationException();
				List<OccurrenceInfoBase<T>> occurrences = this.occurrences.GetOccurrences(interval);
				Dictionary<int, T> deletedExceptions = new Dictionary<int, T>();
				Dictionary<int, T> changedExceptions = new Dictionary<int, T>();
				int firstItemIndex = occurrences.Count > 0 ? occurrences.First().Index : -1;
				int lastItemIndex = occurrences.Count > 0 ? occurrences.Last().Index : -1; 
				foreach(T exception in exceptions.Values) {
					if(exception.IsDeletedOccurrence) {
						if(exception.RecurrenceIndex >= firstItemIndex && exception.RecurrenceIndex <= lastItemIndex)
							deletedExceptions.Add(exception.RecurrenceIndex, exception);
					} else if(exception.IsChangedOccurrence) {
						if(interval.HasItem(exception))
							changedExceptions.Add(exception.RecurrenceIndex, exception);
						else if(exception.RecurrenceIndex >= firstItemIndex && exception.RecurrenceIndex <= lastItemIndex)
							occurrences.Remove(occurrences.First(x => x.Index == exception.RecurrenceIndex));
					}
				}
				List<T> items = new List<T>(changedExceptions.Values);
				foreach(OccurrenceInfoBase<T> info in occurrences) {
					if(changedExceptions.ContainsKey(info.Index) || deletedExceptions.ContainsKey(info.Index)) continue;
					items.Add(GetOccurrenceItem(info));
				}
				return items;
			}
			public T FindFirstOccurrenceOrException(DateTimeRange interval) {
				if(Pattern == null)
					return null;
				int firstOccurrenceIndex = occurrences.FindFirstOccurrenceIndex(interval);
				// Slots taken by exceptions are skipped; the exceptions themselves are weighed
				// below by their own start.
				while(exceptions.ContainsKey(firstOccurrenceIndex))
					firstOccurrenceIndex++;
				T firstOccurrence = firstOccurrenceIndex < 0 ? null : GetOccurrenceItem(occurrences.GetOccurrence(firstOccurrenceIndex));
				DateTime firstExceptionStart = DateTime.MaxValue;
				T firstException = null;
				foreach(T exception in exceptions.Values) {
					if(exception.IsDeletedOccurrence) continue;
					// Only non-deleted exceptions starting within [Start, End) count; on equal
					// starts the exception is returned.
					if(interval.Start <= exception.Start && interval.End > exception.Start && firstExceptionStart > exception.Start) {
						firstExceptionStart = exception.Start;
						firstException = exception;
					}
				}
				if(firstOccurrence == null)
					return firstException;
				if(firstException == null)
					return firstOccurrence;
				if(firstOccurrence.Start < firstException.Start)
					return firstOccurrence;
				return firstException;
			}
			public T FindLastOccurrenceOrException(DateTimeRange interval) {
				if(Pattern == null)
					return null;
				int lastOccurrenceIndex = occurrences.FindLastOccurrenceIndex(interval);
				// Same skip as in the first-occurrence search, moving backward through slots taken
				// by exceptions.
				while(exceptions.ContainsKey(lastOccurrenceIndex))
					lastOccurrenceIndex--;
				T lastOccurrence = lastOccurrenceIndex < 0 ? null : GetOccurrenceItem(occurrences.GetOccurrence(lastOccurrenceIndex));
				DateTime lastExceptionStart = DateTime.MinValue;
				T lastException = null;
				foreach(T exception in exceptions.Values) {
					if(exception.IsDeletedOccurrence) continue;
					if(interval.Start <= exception.Start && interval.End > exception.Start && lastExceptionStart < exception.Start) {
						lastExceptionStart = exception.Start;
						lastException = exception;
					}
				}
				if(lastOccurrence == null)
					return lastException;
				if(lastException == null)
					return lastOccurrence;
				// Equal starts again favour the exception.
				if(lastOccurrence.Start > lastException.Start)
					return lastOccurrence;
				return lastException;
			}
			public T FindFirstOccurrence(DateTimeRange interval) {
				if(Pattern == null)
					return null;
				int firstOccurrenceIndex = occurrences.FindFirstOccurrenceIndex(interval);
				while(exceptions.ContainsKey(firstOccurrenceIndex))
					firstOccurrenceIndex++;
				// Exceptions are never returned here. A negative index gives null, because
				// GetOccurrence rejects it and GetOccurrenceItem passes null through.
				return GetOccurrenceItem(occurrences.GetOccurrence(firstOccurrenceIndex));
			}
			public T FindLastOccurrence(DateTimeRange interval) {
				if(Pattern == null)
					return null;
				int lastOccurrenceIndex = occurrences.FindLastOccurrenceIndex(interval);
				while(exceptions.ContainsKey(lastOccurrenceIndex))
					lastOccurrenceIndex--;
				return GetOccurrenceItem(occurrences.GetOccurrence(lastOccurrenceIndex));
			}
			public void Clear(bool clearExceptions) {
				ClearOccurrences();
				// Exceptions are unlinked whether or not they are kept; kept ones are linked again
				// by Init when a pattern is set.
				exceptions.Values.ToList().ForEach(x => x.AssignRecurrenceInfoFromPattern(null));
				if(clearExceptions)
					exceptions.Clear();
				Pattern = null;
			}
			public void UpdateQueryTime() {
				if(Pattern != null)
					Pattern.SetQueryTime(interval);
			}
			void Init() {
				occurrences = new OccurrenceController<T>(Pattern.RecurrenceInfo, Pattern.Duration);
				// Links every stored exception, including ones added while no pattern was set.
				exceptions.Values.ToList().ForEach(x => x.AssignRecurrenceInfoFromPattern(Pattern));
				interval = CalcInterval();
			}
			void ClearOccurrences() {
				if(occurrences == null)
					return;
				foreach(var occurrence in occurrences.GetOccurrences()) {
					if(occurrence.Item != null)
						owner.disposeOccurrence(occurrence.Item);
				}
				occurrences = null;
			}
			T GetOccurrenceItem(OccurrenceInfoBase<T> occurrence) {
				if(occurrence == null)
					return null;
				T item = occurrence.Item;
				if(item == null)
					occurrence.Item = item = owner.createOccurrence(Pattern, occurrence.Index, occurrence.Start);
				return item;
			}
			T GetException(int index) {
				T item;
				exceptions.TryGetValue(index, out item);
				return item;
			}
			DateTimeRange CalcInterval() {
				if(Pattern == null)
					return DateTimeRange.Empty;
				DateTimeRange interval = GetActualOccurrencesInterval();
				foreach(T exception in exceptions.Values)
					if(!exception.IsDeletedOccurrence)
						interval = Union(interval, exception.Interval);
				return interval;
			}
			DateTimeRange GetActualOccurrencesInterval() {
				// Trims leading and trailing indices taken by exceptions from the controller's
				// range. With k non-negative exception indices, at least one of 0..k is free, so
				// the forward loop finds the first free slot; the backward loop checks at most k+1
				// slots down from last. Example: with last 5 and exceptions at 0 and 1, the range
				// runs from the start of 2 to the end of 5. With last 1 and the same exceptions,
				// the first free index is 2, beyond last, so the result is Empty.
				int last = occurrences.LastOccurrenceIndex;
				DateTimeRange range = occurrences.Interval;
				int firstOccIndex;
				int lastOccIndex;
				if(last == OccurrenceController<T>.Incorrect) {
					return range;
				} else if(last == OccurrenceController<T>.Infinite) {
					firstOccIndex = 0;
					for(int i = 0; i <= exceptions.Count; i++) {
						if(!exceptions.ContainsKey(i)) {
							firstOccIndex = i;
							break;
						}
					}
					// An unbounded series runs to DateTime.MaxValue; exceptions can only move its
					// start.
					return new DateTimeRange(occurrences.GetOccurrence(firstOccIndex).Start, DateTime.MaxValue);
				} else {
					firstOccIndex = last;
					lastOccIndex = 0;
					for(int i = 0; i <= exceptions.Count; i++) {
						if(!exceptions.ContainsKey(i)) {
							firstOccIndex = i;
							break;
						}
					}
					for(int i = last; i >= 0 && i >= last - exceptions.Count; i--) {
						if(!exceptions.ContainsKey(i)) {
							lastOccIndex = i;
							break;
						}
					}
					if(firstOccIndex > last || firstOccIndex > lastOccIndex)
						return DateTimeRange.Empty;
					return new DateTimeRange(occurrences.GetOccurrence(firstOccIndex).Start, occurrences.GetOccurrence(lastOccIndex).Start + Pattern.Duration);
				}
			}
			static DateTimeRange Union(DateTimeRange x, DateTimeRange y) {
				// An empty side is skipped, so it takes no part in the union and the other range
				// is returned as is.
				if(x.IsEmpty) return y;
				if(y.IsEmpty) return x;
				return x.Union(y);
			}
		}
	}
}
