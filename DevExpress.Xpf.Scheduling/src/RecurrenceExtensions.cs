/*
 * Builds a recurrence rule that XAML can declare inline. Each subclass fixes the recurrence type
 * and can move the start minute or hour, while the shared base records which range properties have
 * been set so that conflicting ones are rejected. The finished rule is handed back in a form that
 * depends on where the markup is used.
 */
using System;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.DXBinding;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling {
	public abstract class RecurrenceExtensionBase : DXMarkupExtensionBase {
		/// <summary>
		/// Groups of property names that may not be combined: setting any member of a group after
		/// another member of that group has been recorded throws.
		/// </summary>
		readonly List<List<string>> conflictedProperties = new List<List<string>>();
		/// <summary>
		/// Names of the properties assigned so far, in order; CheckPropertiesCompatibility checks
		/// against this list.
		/// </summary>
		readonly List<string> settedProperties = new List<string>();
		protected abstract RecurrenceType InfoType { get; }
		protected List<List<String>> ConflictedProperties { get { return conflictedProperties; } }
		protected List<String> SettedProperties { get { return settedProperties; } }
		protected RecurrenceInfo Info { get; private set; }
		public DateTime Start {
			get { return Info.Start; }
			set { Info.Start = value; }
		}
		public DateTime End {
			get { return Info.End; }
			set {
				// Setting End also switches the range to end-by-date, so it is checked against
				// OccurrenceCount before anything changes.
				CheckPropertiesCompatibility("End");
				Info.End = value;
				Info.Range = RecurrenceRange.EndByDate;
				SettedProperties.Add("End");
			}
		}
		public int OccurrenceCount {
			get { return Info.OccurrenceCount; }
			set {
				CheckPropertiesCompatibility("OccurrenceCount");
				// Values of zero or less are ignored entirely: the range is not switched and the
				// name is not recorded, so a later End is still accepted.
				if (value > 0) {
					Info.OccurrenceCount = value;
					Info.Range = RecurrenceRange.OccurrenceCount;
					SettedProperties.Add("OccurrenceCount");
				}
			}
		}
		public int Interval {
			get { return Info.Periodicity; }
			set {
				// No default conflict group contains "Interval", so this check throws only if a
				// subclass adds a group with it.
				CheckPropertiesCompatibility("Interval");
				Info.Periodicity = value;
				SettedProperties.Add("Interval");
			}
		}
		protected RecurrenceExtensionBase() {
			Info = new RecurrenceInfo() {
				Type = InfoType
			};
			// Runs after Info exists because the conflict groups do not depend on it, but
			// subclasses overriding this method run before their own constructors.
			FillConflictedProperties();
		}
		BindingBase CreateBinding() {
			Binding b = new Binding();
			// OneTime, so the setter target reads the rule once and does not track later changes
			// to Info.
			b.Mode = BindingMode.OneTime;
			b.Source = Info;
			return b;
		}
		/// <summary>
		/// Example: after End is set, setting OccurrenceCount finds the group {End,
		/// OccurrenceCount} and throws "The End and OccurrenceCount properties cannot be set
		/// simultaneously."
		/// </summary>
		protected void CheckPropertiesCompatibility(string propertyName) {
			foreach (List<string> conflictProperties in ConflictedProperties) {
				if (conflictProperties.Contains(propertyName))
					foreach (string setterName in settedProperties) {
						if (conflictProperties.Contains(setterName))
							throw new NotSupportedException(String.Format("The {0} and {1} properties cannot be set simultaneously.", setterName, propertyName));
					}
			}
		}
		protected virtual void FillConflictedProperties() {
			List<string> props = new List<String>() { "End", "OccurrenceCount" };
			ConflictedProperties.Add(props);
		}
		protected void SetStartMinute(int minute) {
			// Rebuilds Start with only the minute replaced; this DateTime constructor produces an
			// Unspecified Kind.
			Info.Start = new DateTime(Info.Start.Year, Info.Start.Month, Info.Start.Day, Info.Start.Hour, minute, Info.Start.Second, Info.Start.Millisecond);
		}
		protected void SetStartHour(int hour) {
			Info.Start = new DateTime(Info.Start.Year, Info.Start.Month, Info.Start.Day, hour, Info.Start.Minute, Info.Start.Second, Info.Start.Millisecond);
		}
		protected override object ProvideValueCore() {
			// Inside a template the extension returns itself, so the value is produced later, when
			// the template is applied.
			if (IsInTemplate(TargetProvider))
				return this;
			if (IsInBinding(TargetProvider))
				return Info;
			if (IsInSetter(TargetProvider))
				return CreateBinding();
			return Info;
		}
	}
	public class RecurrenceMinutelyExtension : RecurrenceExtensionBase {
		public int ByMinute {
			get { return Info.Start.Minute; }
			set {
				// Out-of-range values are ignored; for example, 75 leaves Start unchanged.
				if (value >= 0 && value < 60)
					SetStartMinute(value);
			}
		}
		protected override RecurrenceType InfoType { get { return RecurrenceType.Minutely; } }
	}
	public class RecurrenceHourlyExtension : RecurrenceExtensionBase {
		public int ByMinute {
			get { return Info.Start.Minute; }
			set {
				if (value >= 0 && value < 60)
					SetStartMinute(value);
			}
		}
		public int ByHour {
			get { return Info.Start.Hour; }
			set {
				// Hours outside 0–23 are ignored rather than wrapped.
				if (value >= 0 && value < 24)
					SetStartHour(value);
			}
		}
		protected override RecurrenceType InfoType { get { return RecurrenceType.Hourly; } }
	}
}
