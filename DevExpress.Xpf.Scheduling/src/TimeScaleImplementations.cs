/*
 * Defines timeline scales (month, week, day, work day, hour and work hour) and a collection that
 * builds the default set of scales. Each scale maps a date to the range of the scale cell that
 * holds it and reports through an out flag whether that cell is visible. Each static constructor
 * overrides the caption metadata with a localized string. The work-day and work-hour variants
 * reuse their parent's range math and ask WorkTimeHelper, given the owning Scheduler, whether the
 * cell counts as work time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Data;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public class TimeScaleMonth : TimeScaleBase {
		static TimeScaleMonth() {
			DependencyPropertyRegistrator<TimeScaleMonth>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleMonth));
		}
		/// <summary>
		/// Uses the base formats when they are set, and falls back to the month timeline formats
		/// when the base returns null.
		/// </summary>
		protected override IEnumerable<string> ActualDisplayFormats { get { return base.ActualDisplayFormats ?? FormatHelper.GetTimelineMonthFormats(); } }
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Month_GetTimeRange(date);
		}
		/// <summary>
		/// Months span 28 to 31 days, so cells of this scale do not share a single duration.
		/// </summary>
		protected override bool HasDifferentDurations { get { return true; } }
	}
	public class TimeScaleWeek : TimeScaleBase {
		static TimeScaleWeek() {
			DependencyPropertyRegistrator<TimeScaleWeek>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleWeek));
		}
		protected override IEnumerable<string> ActualDisplayFormats { get { return base.ActualDisplayFormats ?? FormatHelper.GetTimelineWeekFormats(); } }
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			// Week boundaries follow the scheduler's FirstDayOfWeek. With no scheduler attached,
			// the current UI culture's first day is used, for example Sunday under en-US.
			DayOfWeek weekStart = Scheduler == null ? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek : Scheduler.FirstDayOfWeek;
			return TimeScaleImplementor.Week_GetTimeRange(date, weekStart);
		}
	}
	public class TimeScaleDay : TimeScaleBase {
		static TimeScaleDay() {
			DependencyPropertyRegistrator<TimeScaleDay>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleDay));
		}
		protected override IEnumerable<string> ActualDisplayFormats { get { return base.ActualDisplayFormats ?? FormatHelper.GetTimelineDayFormats(); } }
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Day_GetTimeRange(date);
		}
	}
	/// <summary>
	/// Inherits the day ranges and display formats from TimeScaleDay, and changes only the
	/// visibility rule.
	/// </summary>
	public class TimeScaleWorkDay : TimeScaleDay {
		static TimeScaleWorkDay() {
			DependencyPropertyRegistrator<TimeScaleWorkDay>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleWorkDay));
		}
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			// A non-work day still returns its full day range; only the visible flag marks it.
			visible = WorkTimeHelper.IsWorkDay(date, Scheduler);
			return TimeScaleImplementor.Day_GetTimeRange(date);
		}
	}
	public class TimeScaleHour : TimeScaleBase {
		static TimeScaleHour() {
			DependencyPropertyRegistrator<TimeScaleHour>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleHour));
		}
		protected override IEnumerable<string> ActualDisplayFormats { get { return base.ActualDisplayFormats ?? FormatHelper.GetTimelineHourFormats(); } }
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Hour_GetTimeRange(date);
		}
	}
	public class TimeScaleWorkHour : TimeScaleHour {
		static TimeScaleWorkHour() {
			DependencyPropertyRegistrator<TimeScaleWorkHour>.New()
				.OverrideMetadata(CaptionProperty, SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleWorkHour));
		}
		protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			// The hour range is computed first because visibility is judged on the whole hour
			// interval rather than on the single date point.
			DateTimeRange range = TimeScaleImplementor.Hour_GetTimeRange(date);
			visible = WorkTimeHelper.IsWorkTimeRange(range, Scheduler);
			return range;
		}
	}
	public class TimeScaleCollection : SchedulerFrameworkComponentCollection<TimeScaleBase> {
		/// <summary>
		/// Builds a new collection on each call, so callers never share scale instances.
		/// </summary>
		internal static IEnumerable<ITimeScale> CreateDefaultScales() {
			var res = new TimeScaleCollection();
			res.LoadDefaults();
			return res;
		}
		/// <summary>
		/// IsEnabled is set before the scale is added, so the collection receives it already
		/// configured.
		/// </summary>
		static void AddScaleToCollection(IList<TimeScaleBase> scales, TimeScaleBase scale, bool enabled) {
			scale.IsEnabled = enabled;
			scales.Add(scale);
		}
		/// <summary>
		/// Returns the first scale of type T, or null if there is none. Because OfType also matches
		/// subclasses, GetScale&lt;TimeScaleDay&gt;() would return a TimeScaleWorkDay if one came
		/// earlier in the list.
		/// </summary>
		internal T GetScale<T>() where T : TimeScaleBase {
			return this.OfType<T>().FirstOrDefault();
		}
		/// <summary>
		/// Appends six scales from coarsest to finest, and of these only Week and Day start
		/// enabled. It does not clear the collection first, so each call adds another six.
		/// </summary>
		internal void LoadDefaults() {
			AddScaleToCollection(this, new TimeScaleYear(), false);
			AddScaleToCollection(this, new TimeScaleQuarter(), false);
			AddScaleToCollection(this, new TimeScaleMonth(), false);
			AddScaleToCollection(this, new TimeScaleWeek(), true);
			AddScaleToCollection(this, new TimeScaleDay(), true);
			AddScaleToCollection(this, new TimeScaleHour(), false);
		}
	}
}
