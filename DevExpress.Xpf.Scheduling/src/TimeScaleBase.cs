/*
 * Provides the shared state of scheduler time scales as dependency properties: enabled and header
 * flags, caption, description and display formats. It also implements the ITimeScale members
 * through which the scheduler reads them. Subclasses supply GetTimeRange and may override
 * ActualDisplayFormats and HasDifferentDurations; the explicit ITimeScale members just forward to
 * these protected members. Changes of IsEnabled and ShowHeaders reach subscribers through private
 * events that can be subscribed to only through an ITimeScale reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public abstract class TimeScaleBase : SchedulerFrameworkComponent, ITimeScale {
		public static readonly DependencyProperty CaptionProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty ShowHeadersProperty;
		public static readonly DependencyProperty DisplayFormatProperty;
		public static readonly DependencyProperty DisplayFormatsProperty;
		[EditorBrowsable(EditorBrowsableState.Always)]
		public static readonly DependencyProperty IsEnabledProperty;
		/// <summary>
		/// IsEnabled and ShowHeaders default to true and have change callbacks. The text and format
		/// properties default to null and have none, so changing them raises no event here.
		/// </summary>
		static TimeScaleBase() {
			DependencyPropertyRegistrator<TimeScaleBase>.New()
				.Register(x => x.IsEnabled, out IsEnabledProperty, true, (x, oldValue, newValue) => x.OnIsEnabledChanged(oldValue, newValue))
				.Register(x => x.Caption, out CaptionProperty, null)
				.Register(x => x.Description, out DescriptionProperty, null)
				.Register(x => x.ShowHeaders, out ShowHeadersProperty, true, (x, oldValue, newValue) => x.OnShowHeadersChanged(oldValue, newValue))
				.Register(x => x.DisplayFormat, out DisplayFormatProperty, null)
				.Register(x => x.DisplayFormats, out DisplayFormatsProperty, null);
		}
		/// <summary>
		/// These stay null until a handler is added through ITimeScale, which is why both change
		/// callbacks check for null before raising.
		/// </summary>
		private event ValueChangedEventHandler<bool> isEnabledChanged;
		private event ValueChangedEventHandler<bool> showHeadersChanged;
		protected TimeScaleBase() { }
		#region Exposed Properties
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool IsEnabled {
			get { return (bool)GetValue(IsEnabledProperty); }
			set { SetValue(IsEnabledProperty, value); }
		}
		public string Caption {
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		public string Description {
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}
		public bool ShowHeaders {
			get { return (bool)GetValue(ShowHeadersProperty); }
			set { SetValue(ShowHeadersProperty, value); }
		}
		public string DisplayFormat {
			get { return (string)GetValue(DisplayFormatProperty); }
			set { SetValue(DisplayFormatProperty, value); }
		}
		public IEnumerable<string> DisplayFormats {
			get { return (IEnumerable<string>)GetValue(DisplayFormatsProperty); }
			set { SetValue(DisplayFormatsProperty, value); }
		}
		protected virtual IEnumerable<string> ActualDisplayFormats {
			// DisplayFormats wins over DisplayFormat. A lone DisplayFormat is wrapped in a
			// one-element array, and with neither set the result is null.
			get { return DisplayFormats ?? (DisplayFormat != null ? new[] { DisplayFormat } : (IEnumerable<string>)null); }
		}
		#endregion
		/// <summary>
		/// Each format gets the range start as {0} and the end minus one tick as {1}, so the text
		/// names the last instant inside the range. For 9:00–9:15 the end is 9:14:59.9999999, and
		/// an hour-minute format prints 9:14 instead of 9:15. With no formats, only the caption is
		/// returned, and it may be null. Select is lazy, so the formatting runs each time the
		/// result is enumerated.
		/// </summary>
		protected virtual IEnumerable<string> GetDisplayTexts(DevExpress.Mvvm.DateTimeRange timeRange) {
			if(ActualDisplayFormats == null)
				return new string[] { Caption };
			return ActualDisplayFormats.Select(x => string.Format(x, timeRange.Start, timeRange.End.AddTicks(-1)));
		}
		/// <summary>
		/// Maps a date to the range of the cell that holds it. isVisible reports whether that cell
		/// is shown; FixedTimeScale always sets it to true.
		/// </summary>
		protected abstract DevExpress.Mvvm.DateTimeRange GetTimeRange(DateTime date, out bool isVisible);
		private void OnIsEnabledChanged(bool oldValue, bool newValue) {
			if(isEnabledChanged != null)
				isEnabledChanged(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
		}
		private void OnShowHeadersChanged(bool oldValue, bool newValue) {
			if(showHeadersChanged != null)
				showHeadersChanged(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
		}
		bool ITimeScale.IsEnabled { get { return IsEnabled; } }
		event ValueChangedEventHandler<bool> ITimeScale.IsEnabledChanged {
			add { isEnabledChanged += value; }
			remove { isEnabledChanged -= value; }
		}
		event ValueChangedEventHandler<bool> ITimeScale.ShowHeadersChanged {
			add { showHeadersChanged += value; }
			remove { showHeadersChanged -= value; }
		}
		DevExpress.Mvvm.DateTimeRange ITimeScale.GetTimeRange(DateTime date, out bool visible) {
			return GetTimeRange(date, out visible);
		}
		IEnumerable<string> ITimeScale.GetDisplayTexts(DevExpress.Mvvm.DateTimeRange timeRange) {
			return GetDisplayTexts(timeRange);
		}
		/// <summary>
		/// Null when the scale has no owner. Otherwise Owner must be a ViewBase, or the cast
		/// throws.
		/// </summary>
		internal SchedulerControl Scheduler {
			get { return Owner != null ? ((ViewBase)Owner).Scheduler : null; }
		}
		/// <summary>
		/// Reports false unless a subclass overrides it. ITimeScale passes the value on unchanged.
		/// </summary>
		protected virtual bool HasDifferentDurations { get { return false; } }
		bool ITimeScale.HasDifferentDurations { get { return HasDifferentDurations; } }
	}
}
