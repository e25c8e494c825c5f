// Stand-in for DevExpress.Mvvm's date and time ranges (outside code that no registry serves), written from 014's
// callers: a half-open range [Start, End) that computes its duration, containment, intersection and union.
using System;

namespace DevExpress.Mvvm {
	public struct DateTimeRange : IEquatable<DateTimeRange> {
		public static readonly DateTimeRange Empty = new DateTimeRange();
		public DateTimeRange(DateTime start, DateTime end) {
			if(end < start) { DateTime t = start; start = end; end = t; }
			Start = start;
			End = end;
		}
		public DateTimeRange(DateTime start, TimeSpan duration) : this(start, start + duration) { }
		public DateTime Start { get; }
		public DateTime End { get; }
		public TimeSpan Duration { get { return End - Start; } }
		public bool IsEmpty { get { return Start == End; } }
		public bool Contains(DateTime value) { return value >= Start && value < End; }
		/// <summary>As Contains(value); includeEnd also counts End itself.</summary>
		public bool Contains(DateTime value, bool includeEnd) { return value >= Start && (value < End || (includeEnd && value == End)); }
		public bool Contains(DateTimeRange range) { return range.Start >= Start && range.End <= End; }
		public bool IntersectsWith(DateTimeRange range) { return range.Start < End && Start < range.End; }
		public DateTimeRange Intersect(DateTimeRange range) {
			DateTime start = Start > range.Start ? Start : range.Start;
			DateTime end = End < range.End ? End : range.End;
			return start < end ? new DateTimeRange(start, end) : Empty;
		}
		public DateTimeRange Union(DateTimeRange range) {
			if(IsEmpty) return range;
			if(range.IsEmpty) return this;
			return new DateTimeRange(Start < range.Start ? Start : range.Start, End > range.End ? End : range.End);
		}
		public bool Equals(DateTimeRange other) { return Start == other.Start && End == other.End; }
		public override bool Equals(object obj) { return obj is DateTimeRange && Equals((DateTimeRange)obj); }
		public override int GetHashCode() { return Start.GetHashCode() ^ (End.GetHashCode() * 397); }
		public static bool operator ==(DateTimeRange a, DateTimeRange b) { return a.Equals(b); }
		public static bool operator !=(DateTimeRange a, DateTimeRange b) { return !a.Equals(b); }
		public override string ToString() { return Start + " - " + End; }
	}

	public struct TimeSpanRange : IEquatable<TimeSpanRange> {
		public static readonly TimeSpanRange Zero = new TimeSpanRange();
		public static readonly TimeSpanRange Day = new TimeSpanRange(TimeSpan.Zero, TimeSpan.FromDays(1));
		public TimeSpanRange(TimeSpan start, TimeSpan end) {
			if(end < start) { TimeSpan t = start; start = end; end = t; }
			Start = start;
			End = end;
		}
		public TimeSpan Start { get; }
		public TimeSpan End { get; }
		public TimeSpan Duration { get { return End - Start; } }
		public bool IsZero { get { return Start == End; } }
		public bool Contains(TimeSpan value) { return value >= Start && value < End; }
		public TimeSpanRange Intersect(TimeSpanRange range) {
			TimeSpan start = Start > range.Start ? Start : range.Start;
			TimeSpan end = End < range.End ? End : range.End;
			return start < end ? new TimeSpanRange(start, end) : Zero;
		}
		public TimeSpanRange Union(TimeSpanRange range) {
			return new TimeSpanRange(Start < range.Start ? Start : range.Start, End > range.End ? End : range.End);
		}
		public bool Equals(TimeSpanRange other) { return Start == other.Start && End == other.End; }
		public override bool Equals(object obj) { return obj is TimeSpanRange && Equals((TimeSpanRange)obj); }
		public override int GetHashCode() { return Start.GetHashCode() ^ (End.GetHashCode() * 397); }
		public static bool operator ==(TimeSpanRange a, TimeSpanRange b) { return a.Equals(b); }
		public static bool operator !=(TimeSpanRange a, TimeSpanRange b) { return !a.Equals(b); }
		public override string ToString() { return Start + " - " + End; }
	}
}
