// Stand-in for the scheduler model's iCalendar objects (DevExpress.XtraScheduler.iCalendar; outside code that no
// registry serves), written from 014's callers (its importer, exporter and RecurrenceBuilder): the RFC 5545 text
// format read into calendars of components and properties and written back, with the recurrence rule (RRULE) parsed
// into its parts and built from a scheduler RecurrenceInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.iCalendar.Components;

namespace DevExpress.XtraScheduler.iCalendar {
	public class iCalendarParameterCollection : Dictionary<string, string> {
		public iCalendarParameterCollection() : base(StringComparer.OrdinalIgnoreCase) { }
	}

	/// <summary>One item of a calendar's body: a property line or a component.</summary>
	public abstract class iCalendarBodyItem {
		protected iCalendarBodyItem(string name) { Name = name.ToUpperInvariant(); }
		public string Name { get; }
	}

	/// <summary>A property: its name, parameters and value text (escapes of TEXT values undone by Text).</summary>
	public class iCalendarPropertyBase : iCalendarBodyItem {
		public iCalendarPropertyBase(string name, iCalendarParameterCollection parameters, string rawValue) : base(name) {
			Parameters = parameters ?? new iCalendarParameterCollection();
			RawValue = rawValue ?? string.Empty;
		}
		public iCalendarParameterCollection Parameters { get; }
		public string RawValue { get; set; }
		public string Text { get { return iCalendarText.Unescape(RawValue); } }
		public string GetParameter(string name) { string value; return Parameters.TryGetValue(name, out value) ? value : null; }
	}

	public class TextProperty : iCalendarPropertyBase {
		public TextProperty(string name, string value) : base(name, null, iCalendarText.Escape(value)) { }
		public string Value { get { return Text; } }
	}

	public class RecurrenceRuleProperty : iCalendarPropertyBase {
		public RecurrenceRuleProperty(iCalendarParameterCollection parameters, string rawValue) : base("RRULE", parameters, rawValue) {
			Value = VRecurrenceRule.Parse(rawValue);
		}
		/// <summary>The parsed rule; null where the text is no rule.</summary>
		public VRecurrenceRule Value { get; }
	}

	public static class iCalendarObjectFactory {
		/// <summary>The property of that name: an RRULE parsed into its rule, any other as its text.</summary>
		public static iCalendarBodyItem CreateBodyItem(string name, iCalendarParameterCollection parameters, string value) {
			if(string.Equals(name, "RRULE", StringComparison.OrdinalIgnoreCase)) return new RecurrenceRuleProperty(parameters, value);
			return new iCalendarPropertyBase(name, parameters, value);
		}
	}

	public enum VRecurrenceFrequency { Secondly, Minutely, Hourly, Daily, Weekly, Monthly, Yearly }

	public class VDayOfWeek {
		public VDayOfWeek(DayOfWeek weekDay, int ordinal) { WeekDay = weekDay; Ordinal = ordinal; }
		public DayOfWeek WeekDay { get; }
		/// <summary>The week in the month or year (1 the first, -1 the last); 0 for every such day.</summary>
		public int Ordinal { get; }
	}
	public class VDayOfWeekCollection : List<VDayOfWeek> { }

	public class VRecurrenceParam<T> {
		public VRecurrenceParam(T value) { Value = value; }
		public T Value { get; }
	}
	public class VRecurrenceListParam<T, TList> where TList : List<T>, new() {
		public TList Values { get; } = new TList();
	}

	/// <summary>A recurrence rule: FREQ, COUNT, UNTIL, INTERVAL, BYDAY, BYMONTHDAY, BYMONTH, BYYEARDAY, WKST.</summary>
	public class VRecurrenceRule {
		static readonly string[] DayNames = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
		public VRecurrenceParam<VRecurrenceFrequency> FrequencyParam { get; set; }
		public VRecurrenceParam<int> CountParam { get; set; }
		public VRecurrenceParam<DateTime> UntilParam { get; set; }
		public VRecurrenceParam<int> IntervalParam { get; set; }
		public VRecurrenceListParam<VDayOfWeek, VDayOfWeekCollection> ByDayParam { get; set; }
		public VRecurrenceListParam<int, List<int>> ByMonthDayParam { get; set; }
		public VRecurrenceListParam<int, List<int>> ByMonthParam { get; set; }
		public VRecurrenceListParam<int, List<int>> ByYearDayParam { get; set; }
		public VRecurrenceParam<DayOfWeek> WeekStartParam { get; set; }

		/// <summary>The rule of an RRULE value; null where it has no known FREQ or a part does not read.</summary>
		public static VRecurrenceRule Parse(string text) {
			if(string.IsNullOrEmpty(text)) return null;
			var rule = new VRecurrenceRule();
			try {
				foreach(string part in text.Split(';')) {
					int eq = part.IndexOf('=');
					if(eq <= 0) continue;
					string key = part.Substring(0, eq).Trim().ToUpperInvariant(), value = part.Substring(eq + 1).Trim();
					switch(key) {
						case "FREQ": rule.FrequencyParam = new VRecurrenceParam<VRecurrenceFrequency>((VRecurrenceFrequency)Enum.Parse(typeof(VRecurrenceFrequency), value, true)); break;
						case "COUNT": rule.CountParam = new VRecurrenceParam<int>(int.Parse(value, CultureInfo.InvariantCulture)); break;
						case "UNTIL": rule.UntilParam = new VRecurrenceParam<DateTime>(iCalendarText.ParseDateTime(value).Value); break;
						case "INTERVAL": rule.IntervalParam = new VRecurrenceParam<int>(int.Parse(value, CultureInfo.InvariantCulture)); break;
						case "BYDAY":
							rule.ByDayParam = new VRecurrenceListParam<VDayOfWeek, VDayOfWeekCollection>();
							foreach(string day in value.Split(',')) {
								string name = day.Substring(day.Length - 2).ToUpperInvariant();
								int index = Array.IndexOf(DayNames, name);
								if(index < 0) return null;
								string ordinal = day.Substring(0, day.Length - 2);
								rule.ByDayParam.Values.Add(new VDayOfWeek((DayOfWeek)index, ordinal.Length == 0 ? 0 : int.Parse(ordinal, CultureInfo.InvariantCulture)));
							}
							break;
						case "BYMONTHDAY": rule.ByMonthDayParam = ParseNumbers(value); break;
						case "BYMONTH": rule.ByMonthParam = ParseNumbers(value); break;
						case "BYYEARDAY": rule.ByYearDayParam = ParseNumbers(value); break;
						case "WKST":
							int start = Array.IndexOf(DayNames, value.ToUpperInvariant());
							if(start < 0) return null;
							rule.WeekStartParam = new VRecurrenceParam<DayOfWeek>((DayOfWeek)start);
							break;
					}
				}
			} catch(FormatException) { return null; } catch(ArgumentException) { return null; } catch(OverflowException) { return null; }
			return rule.FrequencyParam == null ? null : rule;
		}
		static VRecurrenceListParam<int, List<int>> ParseNumbers(string value) {
			var result = new VRecurrenceListParam<int, List<int>>();
			result.Values.AddRange(value.Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)));
			return result;
		}

		/// <summary>The rule that states a scheduler recurrence; until is the caller's text of the last moment (UTC or a date).</summary>
		public static string Format(IRecurrenceInfo info, string until) {
			var parts = new List<string> { "FREQ=" + info.Type.ToString().ToUpperInvariant() };
			if(info.Periodicity > 1) parts.Add("INTERVAL=" + info.Periodicity.ToString(CultureInfo.InvariantCulture));
			if(info.Range == RecurrenceRange.OccurrenceCount) parts.Add("COUNT=" + info.OccurrenceCount.ToString(CultureInfo.InvariantCulture));
			else if(info.Range == RecurrenceRange.EndByDate) parts.Add("UNTIL=" + until);
			string ordinal = info.WeekOfMonth == WeekOfMonth.None ? string.Empty : info.WeekOfMonth == WeekOfMonth.Last ? "-1" : ((int)info.WeekOfMonth).ToString(CultureInfo.InvariantCulture);
			bool byWeekDays = info.Type == RecurrenceType.Weekly || (info.Type == RecurrenceType.Daily && info.WeekDays != WeekDays.EveryDay && info.WeekDays != WeekDays.None)
				|| ((info.Type == RecurrenceType.Monthly || info.Type == RecurrenceType.Yearly) && info.WeekOfMonth != WeekOfMonth.None);
			if(info.Type == RecurrenceType.Yearly) parts.Add("BYMONTH=" + info.Month.ToString(CultureInfo.InvariantCulture));
			if(byWeekDays)
				parts.Add("BYDAY=" + string.Join(",", Enumerable.Range(0, 7).Where(d => (info.WeekDays & (WeekDays)(1 << d)) != 0).Select(d => ordinal + DayNames[d])));
			else if(info.Type == RecurrenceType.Monthly || info.Type == RecurrenceType.Yearly)
				parts.Add("BYMONTHDAY=" + info.DayNumber.ToString(CultureInfo.InvariantCulture));
			if(info.Type == RecurrenceType.Weekly) parts.Add("WKST=" + DayNames[(int)info.FirstDayOfWeek]);
			return string.Join(";", parts);
		}

		/// <summary>Fills a scheduler recurrence from the rule (the start is the caller's); until is taken as given.</summary>
		public void AssignTo(IRecurrenceInfo info, DateTime until) {
			if(FrequencyParam.Value == VRecurrenceFrequency.Secondly) throw new NotSupportedException("A secondly recurrence has no scheduler form.");
			info.Type = (RecurrenceType)Enum.Parse(typeof(RecurrenceType), FrequencyParam.Value.ToString());
			info.Periodicity = IntervalParam == null ? 1 : IntervalParam.Value;
			info.Range = UntilParam != null ? RecurrenceRange.EndByDate : CountParam != null ? RecurrenceRange.OccurrenceCount : RecurrenceRange.NoEndDate;
			if(CountParam != null) info.OccurrenceCount = CountParam.Value;
			if(UntilParam != null) info.End = until;
			if(WeekStartParam != null) info.FirstDayOfWeek = WeekStartParam.Value;
			if(ByMonthParam != null) info.Month = ByMonthParam.Values[0];
			if(ByMonthDayParam != null) { info.DayNumber = ByMonthDayParam.Values[0]; info.WeekOfMonth = WeekOfMonth.None; }
			if(ByDayParam != null) {
				WeekDays days = WeekDays.None;
				foreach(VDayOfWeek day in ByDayParam.Values) days |= (WeekDays)(1 << (int)day.WeekDay);
				info.WeekDays = days;
				int ordinal = ByDayParam.Values[0].Ordinal;
				if(ordinal != 0) info.WeekOfMonth = ordinal < 0 ? WeekOfMonth.Last : (WeekOfMonth)Math.Min(ordinal, 4);
			} else if(info.Type == RecurrenceType.Daily)
				info.WeekDays = WeekDays.EveryDay;
		}
	}

	/// <summary>The text rules of the format: escapes, dates, folded lines.</summary>
	public static class iCalendarText {
		public static string Escape(string value) {
			if(value == null) return string.Empty;
			return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
		}
		public static string Unescape(string value) {
			var text = new StringBuilder();
			for(int i = 0; i < value.Length; i++) {
				if(value[i] == '\\' && i + 1 < value.Length) {
					char next = value[++i];
					text.Append(next == 'n' || next == 'N' ? '\n' : next);
				} else text.Append(value[i]);
			}
			return text.ToString();
		}
		public static string FormatUtc(DateTime utc) { return utc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture); }
		public static string FormatDate(DateTime date) { return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
		/// <summary>A DATE or DATE-TIME value; its kind is Utc for a value ending in Z, else Unspecified. Null where it does not read.</summary>
		public static DateTime? ParseDateTime(string value) {
			string[] formats = { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd" };
			DateTime result;
			if(!DateTime.TryParseExact(value.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)) return null;
			return value.Trim().EndsWith("Z", StringComparison.OrdinalIgnoreCase) ? DateTime.SpecifyKind(result, DateTimeKind.Utc) : result;
		}

		/// <summary>The logical lines of the text: folded lines (starting with a space or tab) joined to the one before.</summary>
		public static IEnumerable<string> ReadLines(TextReader reader) {
			string pending = null, line;
			while((line = reader.ReadLine()) != null) {
				if(line.Length > 0 && (line[0] == ' ' || line[0] == '\t') && pending != null) { pending += line.Substring(1); continue; }
				if(pending != null) yield return pending;
				pending = line;
			}
			if(pending != null) yield return pending;
		}
		/// <summary>Writes a line folded at 75 characters, as the format asks.</summary>
		public static void WriteLine(TextWriter writer, string line) {
			int start = 0;
			while(line.Length - start > 75) {
				int length = start == 0 ? 75 : 74;
				writer.Write(line.Substring(start, length));
				writer.Write("\r\n ");
				start += length;
			}
			writer.Write(line.Substring(start));
			writer.Write("\r\n");
		}
		/// <summary>Splits "NAME;PARAM=x;P2=\"y\":value" into its parts; false where the line has no colon.</summary>
		public static bool SplitLine(string line, out string name, out iCalendarParameterCollection parameters, out string value) {
			name = value = null;
			parameters = new iCalendarParameterCollection();
			int i = 0;
			bool quoted = false;
			var token = new StringBuilder();
			string paramName = null;
			for(; i < line.Length; i++) {
				char c = line[i];
				if(c == '"') { quoted = !quoted; continue; }
				if(!quoted && (c == ';' || c == ':')) {
					if(name == null) name = token.ToString();
					else if(paramName != null) parameters[paramName] = token.ToString();
					token.Clear();
					paramName = null;
					if(c == ':') { value = line.Substring(i + 1); return name.Length > 0; }
					continue;
				}
				if(!quoted && c == '=' && name != null && paramName == null) { paramName = token.ToString(); token.Clear(); continue; }
				token.Append(c);
			}
			return false;
		}
	}
}

namespace DevExpress.XtraScheduler.iCalendar.Components {
	/// <summary>A component (VCALENDAR, VEVENT, VALARM, VTIMEZONE, ...): its properties and the components inside it.</summary>
	public class iCalendarComponent : iCalendarBodyItem {
		public iCalendarComponent(string name) : base(name) { }
		public List<iCalendarPropertyBase> Properties { get; } = new List<iCalendarPropertyBase>();
		public List<iCalendarComponent> Components { get; } = new List<iCalendarComponent>();
		public iCalendarPropertyBase GetProperty(string name) { return Properties.FirstOrDefault(p => p.Name == name); }
		public IEnumerable<iCalendarPropertyBase> GetProperties(string name) { return Properties.Where(p => p.Name == name); }
		public string GetText(string name) { return GetProperty(name)?.Text; }
		public void AddProperty(iCalendarPropertyBase property) { Properties.Add(property); }
		public void AddText(string name, string value) { if(!string.IsNullOrEmpty(value)) Properties.Add(new TextProperty(name, value)); }

		internal void Write(TextWriter writer) {
			iCalendarText.WriteLine(writer, "BEGIN:" + Name);
			foreach(var property in Properties) {
				var line = new StringBuilder(property.Name);
				foreach(var parameter in property.Parameters)
					line.Append(';').Append(parameter.Key).Append('=').Append(parameter.Value.IndexOfAny(new[] { ';', ':', ',' }) >= 0 ? "\"" + parameter.Value + "\"" : parameter.Value);
				line.Append(':').Append(property.RawValue);
				iCalendarText.WriteLine(writer, line.ToString());
			}
			foreach(var component in Components) component.Write(writer);
			iCalendarText.WriteLine(writer, "END:" + Name);
		}
	}

	public class VEvent : iCalendarComponent {
		public VEvent() : base("VEVENT") { }
		public TextProperty UniqueIdentifier {
			get { var uid = GetProperty("UID"); return uid == null ? null : new TextProperty("UID", uid.Text); }
		}
		/// <summary>The first series of the event, where it has one.</summary>
		public VRecurrenceRule RecurrenceRule {
			get { var rule = GetProperty("RRULE"); return rule == null ? null : VRecurrenceRule.Parse(rule.RawValue); }
		}
		public bool IsPattern { get { return RecurrenceRule != null && !IsChangedOccurrence; } }
		/// <summary>A changed occurrence of another event's series: it names the occurrence by RECURRENCE-ID.</summary>
		public bool IsChangedOccurrence { get { return GetProperty("RECURRENCE-ID") != null; } }
	}

	/// <summary>The calendars that one text holds, in order.</summary>
	public class iCalendarContainer : List<iCalendarComponent> {
		public IEnumerable<VEvent> Events { get { return this.SelectMany(c => c.Components.OfType<VEvent>()); } }

		/// <summary>Reads every VCALENDAR of the text; lines outside a component and unknown lines are passed over.</summary>
		public void Read(TextReader reader) {
			var open = new Stack<iCalendarComponent>();
			foreach(string line in iCalendarText.ReadLines(reader)) {
				if(line.Trim().Length == 0) continue;
				string name, value;
				iCalendarParameterCollection parameters;
				if(!iCalendarText.SplitLine(line, out name, out parameters, out value)) continue;
				if(string.Equals(name, "BEGIN", StringComparison.OrdinalIgnoreCase)) {
					string componentName = value.Trim().ToUpperInvariant();
					var component = componentName == "VEVENT" ? new VEvent() : new iCalendarComponent(componentName);
					if(open.Count > 0) open.Peek().Components.Add(component);
					else if(componentName == "VCALENDAR") Add(component);
					else continue;
					open.Push(component);
				} else if(string.Equals(name, "END", StringComparison.OrdinalIgnoreCase)) {
					if(open.Count > 0) open.Pop();
				} else if(open.Count > 0)
					open.Peek().AddProperty((iCalendarPropertyBase)iCalendarObjectFactory.CreateBodyItem(name, parameters, value));
			}
		}
		public void Write(TextWriter writer) {
			foreach(var calendar in this) calendar.Write(writer);
		}
	}
}
