/*
 * Converts the scheduler's ITimeScale objects into XtraScheduler time scales of the matching kind.
 * ShowHeaders becomes Visible and IsEnabled becomes Enabled.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public static class TimeScaleHelper {
		public static XtraScheduler.TimeScale ConvertToXtraTimeScale(ITimeScale scale) {
			if(scale is TimeScaleYear) {
				return new XtraScheduler.TimeScaleYear {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is TimeScaleQuarter) {
				return new XtraScheduler.TimeScaleQuarter {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is TimeScaleMonth) {
				return new XtraScheduler.TimeScaleMonth {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is TimeScaleWeek) {
				return new XtraScheduler.TimeScaleWeek {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is TimeScaleDay || scale is TimeScaleWorkDay) {
				return new XtraScheduler.TimeScaleDay {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is TimeScaleHour || scale is TimeScaleWorkHour) {
				return new XtraScheduler.TimeScaleHour {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else if(scale is FixedTimeScale) {
				// A fixed scale passes its Scale value to the fixed-interval constructor.
				return new XtraScheduler.TimeScaleFixedInterval(((FixedTimeScale)scale).Scale) {
					Visible = scale.ShowHeaders,
					Enabled = scale.IsEnabled
				};
			} else
				return null;
		}
		public static IEnumerable<XtraScheduler.TimeScale> ConvertToXtraTimeScales(this IEnumerable<ITimeScale> scales) {
			// Scales with no matching kind come back as null and are removed here. The result is
			// materialized into a list, so the conversion runs only once.
			return scales.Select(x => ConvertToXtraTimeScale(x)).Where(x => x != null).ToList();
		}
	}
}
