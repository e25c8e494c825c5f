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
		/// <summary>True when the range does not end before it starts.</summary>
		public bool IsValid { get { return Start <= End; } }
		public bool Contains(DateTime value) { return value >= Start && value < End; }
		/// <summary>As Contains(value); includeEnd also counts End itself.</summary>
		public bool Contains(DateTime value, bool includeEnd) { return value >= Start && (value < End || (includeEnd && value == End)); }
		public bool Contains(DateTimeRange range) { return range.Start >= Start && range.End <= End; }
		public bool IntersectsWith(DateTimeRange range) { return range.Start < End && Start < range.End; }
		/// <summary>As IntersectsWith(range); includeBounds also counts ranges that only touch.</summary>
		public bool IntersectsWith(DateTimeRange range, bool includeBounds) {
			return includeBounds ? range.Start <= End && Start <= range.End : IntersectsWith(range);
		}
		/// <summary>As Intersect(range); includeBounds gives ranges that only touch their meeting point, not Empty.</summary>
		public DateTimeRange Intersect(DateTimeRange range, bool includeBounds) {
			return includeBounds && IntersectsWith(range, true) && !IntersectsWith(range) ? new DateTimeRange(Start > range.Start ? Start : range.Start, TimeSpan.Zero) : Intersect(range);
		}
		/// <summary>The range with Start and End moved by the given parts of its duration.</summary>
		public DateTimeRange Modify(double startFactor, double endFactor) {
			return new DateTimeRange(Start + TimeSpan.FromTicks((long)(Duration.Ticks * startFactor)), End + TimeSpan.FromTicks((long)(Duration.Ticks * endFactor)));
		}
		public DateTimeRange ShiftForward(TimeSpan offset) { return new DateTimeRange(Start + offset, End + offset); }
		public DateTimeRange ShiftBackward(TimeSpan offset) { return new DateTimeRange(Start - offset, End - offset); }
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
		public string ToString(IFormatProvider provider) { return string.Format(provider, "{0} - {1}", Start, End); }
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
		/// <summary>True for a range within one day that does not end before it starts.</summary>
		public bool IsValid { get { return Start >= TimeSpan.Zero && Start <= End && End <= TimeSpan.FromDays(1); } }
		public bool Contains(TimeSpan value) { return value >= Start && value < End; }
		/// <summary>As Intersect(range); includeBounds gives ranges that only touch their meeting point.</summary>
		public TimeSpanRange Intersect(TimeSpanRange range, bool includeBounds) {
			TimeSpanRange result = Intersect(range);
			if(!result.IsZero || !includeBounds) return result;
			TimeSpan point = Start > range.Start ? Start : range.Start;
			return point <= End && point <= range.End ? new TimeSpanRange(point, point) : result;
		}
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
