using System.Collections.Generic;
using System.Windows.Markup;
using DevExpress.Xpf.Scheduling.Native;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create minutely and hourly recurrence patterns and apply them to the <see cref="IRecurrenceInfo"/> object.
	/// </summary>
	public class RecurrenceHourlyExtension : RecurrenceExtension {
		/// <summary>
		/// Minutely and hourly markup both go through this class, and it yields Hourly.
		/// </summary>
		protected override XtraScheduler.RecurrenceType InfoType { 
			get { return XtraScheduler.RecurrenceType.Hourly; }
		}
		/// <summary>
		/// Gets or sets an integer representing the time interval that must pass before the recurring appointment occurs again.
		/// </summary>
		public int Interval {
			get { return Info.Periodicity; }
			set { 
				// The value is assigned as given, with no check that it is positive.
				CheckPropertiesCompatibility("Interval");
				Info.Periodicity = value;
				SettedProperties.Add("Interval");
			}
		}
		protected override void FillConflictedProperties() {
			base.FillConflictedProperties();
			// Interval is placed in its own group, and derived classes add their groups on top of
			// it.
			ConflictedProperties.Add(new List<string> { "Interval" });
		}
	}
}
