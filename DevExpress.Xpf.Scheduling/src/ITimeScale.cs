/*
 * Contract for a time scale: caption, description, enabled and header flags, a date mapped to a
 * range with an out visibility flag, display texts per range, and change events for both flags.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public interface ITimeScale {
		string Caption { get; }
		string Description { get; }
		bool IsEnabled { get; }
		bool ShowHeaders { get; }
		bool HasDifferentDurations { get; }
		DateTimeRange GetTimeRange(DateTime date, out bool visible);
		IEnumerable<string> GetDisplayTexts(DateTimeRange timeRange);

		event DevExpress.Xpf.Core.ValueChangedEventHandler<bool> IsEnabledChanged;
		event DevExpress.Xpf.Core.ValueChangedEventHandler<bool> ShowHeadersChanged;
	}
}
