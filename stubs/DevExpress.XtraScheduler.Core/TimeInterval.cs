// Stand-in for the scheduler model's time intervals (DevExpress.XtraScheduler, outside code that no registry
// serves), written from 014's callers: an interval that computes, a collection of them, a time-of-day interval.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraScheduler {
	/// <summary>
	/// Stub of the scheduler's time intervals. A TimeInterval built with reversed bounds swaps
	/// them. While AllowValidateDuration is true, setting End earlier than Start clamps End to
	/// Start. The collections pass each added interval through the virtual RoundToStart and
	/// RoundToEnd in InsertItem. DayIntervalCollection widens intervals to whole days, so a 10:00
	/// to 11:00 interval becomes midnight to the next midnight. WeekIntervalCollection then widens
	/// them further to weeks that begin on FirstDayOfWeek, clamped at the DateTime limits. Clone
	/// creates the same collection subtype, so the copies are rounded the same way.
	/// </summary>
	public class TimeInterval {
		public static TimeInterval Empty { get { return new TimeInterval(DateTime.MinValue, TimeSpan.Zero); } }
		public TimeInterval() : this(DateTime.MinValue, TimeSpan.Zero) { }
		public TimeInterval(DateTime start, DateTime end) {
			if(end < start) { DateTime t = start; start = end; end = t; }
			Start = start;
			End = end;
		}
		public TimeInterval(DateTime start, TimeSpan duration) : this(start, start + duration) { }
		public DateTime Start { get; set; }
		DateTime end;
		/// <summary>While true (the default), an end before the start is moved to the start.</summary>
		public bool AllowValidateDuration { get; set; } = true;
		public DateTime End { get { return end; } set { end = AllowValidateDuration && value < Start ? Start : value; } }
		public TimeSpan Duration { get { return End - Start; } set { End = Start + value; } }
		public bool AllDay { get; set; }
		/// <summary>The stored start and duration, as kept before any all-day widening.</summary>
		public DateTime InnerStart { get { return Start; } }
		public TimeSpan InnerDuration { get { return Duration; } }
		public bool Contains(DateTime value) { return value >= Start && value < End; }
		public bool Contains(TimeInterval interval) { return interval.Start >= Start && interval.End <= End; }
		public bool IntersectsWith(TimeInterval interval) { return interval.Start < End && Start < interval.End; }
		/// <summary>True when the intervals share more than a bound.</summary>
		public bool IntersectsWithExcludingBounds(TimeInterval interval) { return interval.Start < End && Start < interval.End; }
		/// <summary>As IntersectsWithExcludingBounds; an interval of no length counts when it lies at the other's start or inside it.</summary>
		public bool IntersectsWithExcludingBoundsEx(TimeInterval interval) {
			if(Duration == TimeSpan.Zero) return interval.Contains(Start) || Start == interval.Start;
			if(interval.Duration == TimeSpan.Zero) return Contains(interval.Start) || interval.Start == Start;
			return IntersectsWithExcludingBounds(interval);
		}
		public TimeInterval Intersect(TimeInterval interval) {
			DateTime start = Start > interval.Start ? Start : interval.Start;
			DateTime end = End < interval.End ? End : interval.End;
			return start < end ? new TimeInterval(start, end) : Empty;
		}
		public TimeInterval Clone() { return new TimeInterval(Start, End) { AllDay = AllDay }; }
		public TimeInterval Clone(bool keepAllDay) { return new TimeInterval(Start, End) { AllDay = keepAllDay && AllDay }; }
		public override bool Equals(object obj) {
			TimeInterval other = obj as TimeInterval;
			return other != null && other.Start == Start && other.End == End && other.AllDay == AllDay;
		}
		public override int GetHashCode() { return Start.GetHashCode() ^ End.GetHashCode(); }
		public override string ToString() { return Start + " - " + End; }
	}

	public class TimeIntervalCollection : Collection<TimeInterval> {
		public DateTime Start { get { return Count == 0 ? DateTime.MinValue : this.Min(x => x.Start); } }
		public DateTime End { get { return Count == 0 ? DateTime.MinValue : this.Max(x => x.End); } }
		public TimeInterval Interval { get { return new TimeInterval(Start, End); } }
		public void AddRange(System.Collections.Generic.IEnumerable<TimeInterval> intervals) {
			foreach(TimeInterval interval in intervals) Add(interval);
		}
		public TimeSpan Duration { get { return End - Start; } }
		/// <summary>Moves every interval by offset.</summary>
		public void Shift(TimeSpan offset) {
			for(int i = 0; i < Count; i++) this[i] = new TimeInterval(this[i].Start + offset, this[i].End + offset);
		}
		public TimeIntervalCollection Clone() {
			TimeIntervalCollection copy = (TimeIntervalCollection)Activator.CreateInstance(GetType());
			foreach(TimeInterval interval in this) copy.Add(interval.Clone());
			return copy;
		}
		/// <summary>Replaces the content with the intervals of source.</summary>
		public void TransformTo(TimeIntervalCollection source) {
			TimeInterval[] intervals = source.ToArray();
			Clear();
			AddRange(intervals);
		}
		public virtual DateTime RoundToStart(TimeInterval interval) { return interval.Start; }
		public virtual DateTime RoundToEnd(TimeInterval interval) { return interval.End; }
		protected override void InsertItem(int index, TimeInterval item) {
			DateTime start = RoundToStart(item), end = RoundToEnd(item);
			base.InsertItem(index, start == item.Start && end == item.End ? item : new TimeInterval(start, end));
		}
	}

	/// <summary>Intervals widened to whole days.</summary>
	public class DayIntervalCollection : TimeIntervalCollection {
		public override DateTime RoundToStart(TimeInterval interval) { return interval.Start.Date; }
		public override DateTime RoundToEnd(TimeInterval interval) {
			DateTime end = interval.End;
			if(end == DateTime.MaxValue.Date || end == DateTime.MaxValue) return DateTime.MaxValue.Date;
			return end.TimeOfDay == TimeSpan.Zero && end > interval.Start ? end : end.Date.AddDays(1);
		}
	}

	/// <summary>Intervals widened to whole weeks that begin on FirstDayOfWeek.</summary>
	public class WeekIntervalCollection : DayIntervalCollection {
		public DayOfWeek FirstDayOfWeek { get; set; } = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		public override DateTime RoundToStart(TimeInterval interval) {
			DateTime day = base.RoundToStart(interval);
			int back = ((int)day.DayOfWeek - (int)FirstDayOfWeek + 7) % 7;
			return (day - DateTime.MinValue).TotalDays < back ? DateTime.MinValue : day.AddDays(-back);
		}
		public override DateTime RoundToEnd(TimeInterval interval) {
			DateTime end = base.RoundToEnd(interval);
			int forward = ((int)FirstDayOfWeek - (int)end.DayOfWeek + 7) % 7;
			return (DateTime.MaxValue - end).TotalDays <= forward ? DateTime.MaxValue.Date : end.AddDays(forward);
		}
	}

	public class TimeOfDayInterval {
		public TimeOfDayInterval() { }
		public TimeOfDayInterval(TimeSpan start, TimeSpan end) { Start = start; End = end; }
		public TimeSpan Start { get; set; }
		public TimeSpan End { get; set; }
		public TimeSpan Duration { get { return End - Start; } }
		public bool Contains(TimeSpan value) { return value >= Start && value < End; }
		/// <summary>The interval as times of the first day of the calendar.</summary>
		public TimeInterval ToTimeInterval() { return new TimeInterval(DateTime.MinValue + Start, DateTime.MinValue + End); }
	}
}
