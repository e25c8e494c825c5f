/*
 * Hands handlers the list of special dates, which they can edit in place or replace entirely
 * through the setter.
 */
using System;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling {
	public class CustomizeSpecialDatesEventArgs : EventArgs {
		public CustomizeSpecialDatesEventArgs(IList<DateTime> specialDates) {
			SpecialDates = specialDates;
		}
		public IList<DateTime> SpecialDates { get; set; }
	}
}
