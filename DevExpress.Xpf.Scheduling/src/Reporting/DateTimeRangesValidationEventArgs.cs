/*
 * Passes a list of date ranges to a validation handler. The list is the caller's own instance, so
 * in-place edits are visible to the caller.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class DateTimeRangesValidationEventArgs : EventArgs {
		List<DateTimeRange> dateTimeRanges;
		public List<DateTimeRange> DateTimeRanges { get { return dateTimeRanges; } }
		public DateTimeRangesValidationEventArgs(List<DateTimeRange> dateTimeRanges) {
			this.dateTimeRanges = dateTimeRanges;
		}
	}
}
