/*
 * Defines a time scale whose cells all span one fixed TimeSpan, 15 minutes by default, and keeps
 * its caption in step with that span until the caption is set from outside. A change of Scale runs
 * UpdateCaption, which writes a localized caption built from the total minutes. Two flags tell
 * that internal write apart from an outside one. The display formats are chosen from the size of
 * the scale unless formats were set explicitly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public class FixedTimeScale : TimeScaleBase {
		public static readonly DependencyProperty ScaleProperty;
		/// <summary>
		/// Once true, this is never reset, so every later Scale change leaves the caption alone.
		/// </summary>
		bool captionIsSetExternally = false;
		bool isInternalCaptionSet = false;
		static FixedTimeScale() {
			DependencyPropertyRegistrator<FixedTimeScale>.New()
				.Register(x => x.Scale, out ScaleProperty, TimeSpan.FromMinutes(15d), x => x.OnScaleChanged())
				.OverrideMetadata(CaptionProperty, GetCaption(TimeSpan.FromMinutes(15d)), x => x.OnCaptionChanged());
		}
		public TimeSpan Scale {
			get { return (TimeSpan)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		protected override IEnumerable<string> ActualDisplayFormats {
			get {
				IEnumerable<string> formats = FormatHelper.GetTimelineMinuteFormats();
				// Exactly one hour still gets minute formats. A 36-hour scale passes this test,
				// fails the day test and passes the last one, ending with week formats.
				if(Scale > TimeSpan.FromHours(1))
					formats = FormatHelper.GetTimelineHourFormats();
				if(Scale == TimeSpan.FromDays(1))
					formats = FormatHelper.GetTimelineDayFormats();
				if(Scale > TimeSpan.FromDays(1))
					formats = FormatHelper.GetTimelineWeekFormats();
				// Formats set through DisplayFormats or DisplayFormat take precedence over the
				// choice based on the scale size.
				return base.ActualDisplayFormats ?? formats;
			}
		}
		public FixedTimeScale() { }
		public FixedTimeScale(TimeSpan scale) {
			Scale = scale;
		}
		protected override DevExpress.Mvvm.DateTimeRange GetTimeRange(DateTime date, out bool visible) {
			visible = true;
			return TimeScaleImplementor.Fixed_GetTimeRange(date, Scale);
		}
		#region Auto Caption
		private void OnScaleChanged() {
			UpdateCaption();
		}
		private void OnCaptionChanged() {
			if(isInternalCaptionSet)
				return;
			captionIsSetExternally = true;
		}
		private void UpdateCaption() {
			if(captionIsSetExternally)
				return;
			// The flag keeps OnCaptionChanged from treating this write as an outside one.
			// SetCurrentValue also leaves any binding on Caption in place.
			isInternalCaptionSet = true;
			SetCurrentValue(CaptionProperty, GetCaption(Scale));
			isInternalCaptionSet = false;
		}
		/// <summary>
		/// Static so the static constructor can use it for the default caption. A 15-minute scale
		/// passes 15 to the localized format, and a two-hour scale passes 120.
		/// </summary>
		static string GetCaption(TimeSpan scale) {
			string format = SchedulerLocalizer.GetString(SchedulerStringId.Caption_TimeScaleMinutes);
			double minutes = scale.TotalMinutes;
			return string.Format(format, minutes);
		}
		#endregion
	}
}
