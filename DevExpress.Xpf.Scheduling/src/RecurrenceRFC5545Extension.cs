using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Contains methods used to create a recurring event with user-defined time pattern.
	/// </summary>
	public class RecurrenceRFC5545Extension : MarkupExtension {
		/// <summary>
		/// Gets or sets a <see cref="String"/> which defines recurrence pattern.
		/// </summary>
		public string String { get; set; }
		/// <summary>
		/// This returns null when String is null or cannot be parsed as an RRULE.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// The text is parsed each time ProvideValue runs, and every call yields a new
			// RecurrenceInfo.
			return RecurrenceBuilder.FromRFC5545RRule(String);
		}
	}
}
