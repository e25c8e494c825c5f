/*
 * Year and quarter time scales for scheduler timelines. Each overrides the base caption with a
 * localized string, falls back to built-in display formats when none are set, and delegates cell
 * ranges to TimeScaleImplementor with every cell visible. HasDifferentDurations returns true
 * because years and quarters differ in length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling {
	public class TimeScaleYear : TimeScaleBase {
		static TimeScaleYear() {
			DependencyPropertyRegistrator<TimeScaleYear>.New()
				.OverrideMetadata(TimeScaleBase.CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleYear));
		}
		/// <summary>
		/// Formats set on the base take precedence; null falls back to the yearly timeline formats.
		/// </summary>
		protected override IEnumerable<string> ActualDisplayFormats {
			get { return base.ActualDisplayFormats ?? FormatHelper.TimelineYear; }
		}
		protected override bool HasDifferentDurations { get { return true; } }
		/// <summary>
		/// Every year cell is shown, so visible is always true.
		/// </summary>
		protected override DevExpress.Mvvm.DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Year_GetTimeRange(date);
		}
	}
	public class TimeScaleQuarter : TimeScaleBase {
		static TimeScaleQuarter() {
			DependencyPropertyRegistrator<TimeScaleQuarter>.New()
				.OverrideMetadata(TimeScaleBase.CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleQuarter));
		}
		protected override IEnumerable<string> ActualDisplayFormats {
			// Quarter formats are built from a localized display-format string only when the base
			// supplies none.
			get { return base.ActualDisplayFormats ?? FormatHelper.GetTimelineQuarterFormats(SchedulerLocalizer.GetString(SchedulerStringId.DisplayFormat_TimeScaleQuarter)); }
		}
		protected override DevExpress.Mvvm.DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Quarter_GetTimeRange(date);
		}
		/// <summary>
		/// Quarter captions come from TimeScaleImplementor using the resolved formats; the year
		/// scale keeps the base behavior.
		/// </summary>
		protected override IEnumerable<string> GetDisplayTexts(DevExpress.Mvvm.DateTimeRange timeRange) {
			return TimeScaleImplementor.Quarter_GetDisplayTexts(timeRange, ActualDisplayFormats);
		}
		protected override bool HasDifferentDurations { get { return true; } }
	}
}
