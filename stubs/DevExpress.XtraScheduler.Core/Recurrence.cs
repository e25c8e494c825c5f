// Stand-in for the scheduler model's recurrence rule and its calculator (DevExpress.XtraScheduler, outside code
// that no registry serves), written from 014's callers: the rule holds its pattern, the calculator expands it
// into occurrence starts and finds the occurrences that meet an interval.
using System;
using System.ComponentModel;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	/// <summary>
	/// Stub of the scheduler's recurrence rule and its expansion. RecurrenceInfo stores the pattern
	/// and raises PropertyChanged only when a value actually changes; between BeginUpdate and the
	/// matching EndUpdate it raises nothing, then raises one change with an empty name.
	/// OccurrenceCalculator steps through candidate starts for the rule's type and periodicity. It
	/// skips candidates before Start and stops at the day after End or after OccurrenceCount
	/// occurrences, as the range requires. It gives up after 100000 steps, so an index past the
	/// last occurrence found yields DateTime.MaxValue and a failed search yields -1.
	/// </summary>
	public interface IRecurrenceInfo : INotifyPropertyChanged {
		object Id { get; }
		RecurrenceType Type { get; set; }
		RecurrenceRange Range { get; set; }
		DateTime Start { get; set; }
		DateTime End { get; set; }
		bool AllDay { get; set; }
		int Periodicity { get; set; }
		int OccurrenceCount { get; set; }
		WeekDays WeekDays { get; set; }
		WeekOfMonth WeekOfMonth { get; set; }
		int DayNumber { get; set; }
		int Month { get; set; }
		DayOfWeek FirstDayOfWeek { get; set; }
		/// <summary>The length of each occurrence.</summary>
		TimeSpan Duration { get; set; }
		void Assign(IRecurrenceInfo source);
		void Assign(IRecurrenceInfo source, bool assignId);
		void Reset(RecurrenceType type);
	}

	/// <summary>The time zone a rule's dates are in.</summary>
	public interface IInternalRecurrenceInfo {
		void SetTimeZoneId(string timeZoneId);
		TimeZoneEngine TimeZoneEngine { get; set; }
	}

	public class RecurrenceInfo : IRecurrenceInfo, IInternalRecurrenceInfo {
		object id = Guid.NewGuid();
		TimeSpan duration;
		public RecurrenceInfo() { }
		public RecurrenceInfo(object id) { this.id = id; }
		public TimeSpan Duration { get { return duration; } set { Set(ref duration, value, nameof(Duration)); } }
		public string TimeZoneId { get; private set; }
		void IInternalRecurrenceInfo.SetTimeZoneId(string timeZoneId) { TimeZoneId = timeZoneId; }
		TimeZoneEngine IInternalRecurrenceInfo.TimeZoneEngine { get; set; }
		RecurrenceType type = RecurrenceType.Daily;
		RecurrenceRange range = RecurrenceRange.NoEndDate;
		DateTime start = DateTime.Today, end = DateTime.Today;
		bool allDay;
		int periodicity = 1, occurrenceCount = 1, dayNumber = 1, month = 1;
		WeekDays weekDays = WeekDays.Monday;
		WeekOfMonth weekOfMonth = WeekOfMonth.None;
		DayOfWeek firstDayOfWeek = DayOfWeek.Sunday;

		public event PropertyChangedEventHandler PropertyChanged;
		int updateCount;
		bool changedInUpdate;
		void Set<T>(ref T field, T value, string name) {
			if(Equals(field, value)) return;
			field = value;
			if(updateCount > 0) changedInUpdate = true;
			else PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		/// <summary>Holds change notifications until the matching EndUpdate, which then reports one change of all properties.</summary>
		public void BeginUpdate() { updateCount++; }
		public void EndUpdate() {
			if(updateCount == 0 || --updateCount > 0 || !changedInUpdate) return;
			changedInUpdate = false;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
		}
		public object Id { get { return id; } }
		public RecurrenceType Type { get { return type; } set { Set(ref type, value, nameof(Type)); } }
		public RecurrenceRange Range { get { return range; } set { Set(ref range, value, nameof(Range)); } }
		public DateTime Start { get { return start; } set { Set(ref start, value, nameof(Start)); } }
		public DateTime End { get { return end; } set { Set(ref end, value, nameof(End)); } }
		public bool AllDay { get { return allDay; } set { Set(ref allDay, value, nameof(AllDay)); } }
		public int Periodicity { get { return periodicity; } set { Set(ref periodicity, Math.Max(1, value), nameof(Periodicity)); } }
		public int OccurrenceCount { get { return occurrenceCount; } set { Set(ref occurrenceCount, value, nameof(OccurrenceCount)); } }
		public WeekDays WeekDays { get { return weekDays; } set { Set(ref weekDays, value, nameof(WeekDays)); } }
		public WeekOfMonth WeekOfMonth { get { return weekOfMonth; } set { Set(ref weekOfMonth, value, nameof(WeekOfMonth)); } }
		public int DayNumber { get { return dayNumber; } set { Set(ref dayNumber, value, nameof(DayNumber)); } }
		public int Month { get { return month; } set { Set(ref month, value, nameof(Month)); } }
		public DayOfWeek FirstDayOfWeek { get { return firstDayOfWeek; } set { Set(ref firstDayOfWeek, value, nameof(FirstDayOfWeek)); } }

		public void Assign(IRecurrenceInfo source) { Assign(source, false); }
		public void Assign(IRecurrenceInfo source, bool assignId) {
			if(source == null) return;
			if(assignId) id = source.Id;
			Type = source.Type; Range = source.Range; Start = source.Start; End = source.End; AllDay = source.AllDay;
			Periodicity = source.Periodicity; OccurrenceCount = source.OccurrenceCount; WeekDays = source.WeekDays;
			WeekOfMonth = source.WeekOfMonth; DayNumber = source.DayNumber; Month = source.Month; FirstDayOfWeek = source.FirstDayOfWeek;
			Duration = source.Duration;
		}
		/// <summary>A copy whose values a calculation can rely on: a count of at least one, an end not before the start, a day to recur on.</summary>
		public RecurrenceInfo CreateValidRecurrenceInfoCopyCore() {
			RecurrenceInfo copy = new RecurrenceInfo(id);
			copy.Assign(this);
			copy.OccurrenceCount = Math.Max(1, OccurrenceCount);
			if(copy.End < copy.Start) copy.End = copy.Start;
			if(copy.WeekDays == 0) copy.WeekDays = DayToWeekDays(Start.DayOfWeek);
			return copy;
		}
		/// <summary>Puts the rule back to the defaults of the given type, keeping its start.</summary>
		public void Reset(RecurrenceType type) {
			Type = type; Range = RecurrenceRange.NoEndDate; End = Start; Periodicity = 1; OccurrenceCount = 1;
			WeekOfMonth = WeekOfMonth.None; DayNumber = Start.Day; Month = Start.Month;
			WeekDays = type == RecurrenceType.Daily ? WeekDays.EveryDay : DayToWeekDays(Start.DayOfWeek);
		}
		internal static WeekDays DayToWeekDays(DayOfWeek day) { return (WeekDays)(1 << (int)day); }
	}
}

namespace DevExpress.XtraScheduler.Native {
	/// <summary>Expands a recurrence rule: the start of each occurrence by index, and the occurrences meeting an interval.</summary>
	public class OccurrenceCalculator {
		const int MaxSteps = 100000;
		readonly IRecurrenceInfo info;
		OccurrenceCalculator(IRecurrenceInfo info) { this.info = info; }
		public static OccurrenceCalculator CreateInstance(IRecurrenceInfo info) { return new OccurrenceCalculator(info); }

		/// <summary>The first moment after the series: the end of the end day for a series ended by date.</summary>
		public DateTime GetActualRecurrenceEnd() {
			if(info.Range == RecurrenceRange.EndByDate) return info.End.Date.AddDays(1);
			return DateTime.MaxValue;
		}
		public DateTime CalcOccurrenceStartTime(int index) {
			int i = 0;
			foreach(DateTime start in Occurrences()) {
				if(i++ == index) return start;
			}
			return DateTime.MaxValue;
		}
		public bool CanContainOccurrence(TimeInterval interval, TimeSpan duration) {
			if(interval.End < info.Start) return false;
			return info.Range != RecurrenceRange.EndByDate || interval.Start < GetActualRecurrenceEnd() + duration;
		}
		public int FindFirstOccurrenceIndex(TimeInterval interval, TimeSpan duration) {
			int index = 0;
			foreach(DateTime start in Occurrences()) {
				if(start > interval.End) return -1;
				if(Meets(interval, start, duration)) return index;
				index++;
			}
			return -1;
		}
		public bool IsOccurrenceIncorrect(TimeInterval interval, DateTime occurrenceStart, TimeSpan duration, int index) {
			return index < 0 || !Meets(interval, occurrenceStart, duration);
		}
		static bool Meets(TimeInterval interval, DateTime start, TimeSpan duration) {
			DateTime end = start + duration;
			if(duration == TimeSpan.Zero) return start >= interval.Start && start <= interval.End;
			return start < interval.End && end > interval.Start || start == interval.Start;
		}

		System.Collections.Generic.IEnumerable<DateTime> Occurrences() {
			DateTime seriesEnd = GetActualRecurrenceEnd();
			int count = 0;
			foreach(DateTime start in Candidates()) {
				if(start < info.Start) continue;
				if(info.Range == RecurrenceRange.EndByDate && start >= seriesEnd) yield break;
				if(info.Range == RecurrenceRange.OccurrenceCount && count >= info.OccurrenceCount) yield break;
				count++;
				yield return start;
			}
		}
		bool OnDay(DateTime day) { return (info.WeekDays & RecurrenceInfo.DayToWeekDays(day.DayOfWeek)) != 0; }
		System.Collections.Generic.IEnumerable<DateTime> Candidates() {
			DateTime start = info.Start;
			TimeSpan time = start.TimeOfDay;
			int period = Math.Max(1, info.Periodicity);
			for(int step = 0; step < MaxSteps; step++) {
				switch(info.Type) {
					case RecurrenceType.Minutely:
						yield return start.AddMinutes((double)step * period); break;
					case RecurrenceType.Hourly:
						yield return start.AddHours((double)step * period); break;
					case RecurrenceType.Daily:
						if(info.WeekDays == WeekDays.EveryDay || info.WeekDays == WeekDays.None)
							yield return start.AddDays((double)step * period);
						else if(OnDay(start.Date.AddDays(step)))
							yield return start.Date.AddDays(step) + time;
						break;
					case RecurrenceType.Weekly: {
						int shift = ((int)start.DayOfWeek - (int)info.FirstDayOfWeek + 7) % 7;
						DateTime weekStart = start.Date.AddDays(-shift).AddDays(7.0 * step * period);
						for(int d = 0; d < 7; d++)
							if(OnDay(weekStart.AddDays(d))) yield return weekStart.AddDays(d) + time;
						break;
					}
					case RecurrenceType.Monthly: {
						DateTime month = new DateTime(start.Year, start.Month, 1).AddMonths(step * period);
						DateTime? day = DayInMonth(month);
						if(day.HasValue) yield return day.Value + time;
						break;
					}
					case RecurrenceType.Yearly: {
						DateTime month = new DateTime(start.Year + step * period, Math.Min(Math.Max(info.Month, 1), 12), 1);
						DateTime? day = DayInMonth(month);
						if(day.HasValue) yield return day.Value + time;
						break;
					}
				}
			}
		}
		DateTime? DayInMonth(DateTime firstOfMonth) {
			int days = DateTime.DaysInMonth(firstOfMonth.Year, firstOfMonth.Month);
			if(info.WeekOfMonth == WeekOfMonth.None)
				return firstOfMonth.AddDays(Math.Min(Math.Max(info.DayNumber, 1), days) - 1);
			if(info.WeekOfMonth == WeekOfMonth.Last) {
				for(int d = days - 1; d >= 0; d--)
					if(OnDay(firstOfMonth.AddDays(d))) return firstOfMonth.AddDays(d);
				return null;
			}
			int wanted = (int)info.WeekOfMonth, found = 0;
			for(int d = 0; d < days; d++)
				if(OnDay(firstOfMonth.AddDays(d)) && ++found == wanted) return firstOfMonth.AddDays(d);
			return null;
		}
	}
}
