/*
 * Holds the settings of a time ruler as dependency properties: caption, time zone, time designator
 * and minute display. It reports each change of them through a PropertyChanged event. Each
 * property is registered in the static constructor with a callback that forwards to
 * RaisePropertyChanged, which takes the property name from a lambda rather than a string literal.
 * Caption defaults to an empty string, TimeZone to null and both flags to false.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public class TimeRuler : SchedulerFrameworkComponent {
		public static readonly DependencyProperty AlwaysShowTimeDesignatorProperty;
		public static readonly DependencyProperty CaptionProperty;
		public static readonly DependencyProperty ShowMinutesProperty;
		public static readonly DependencyProperty TimeZoneProperty;
		public string Caption {
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		[TypeConverter(typeof(TimeZoneInfoTypeConverter))]
		public TimeZoneInfo TimeZone {
			get { return (TimeZoneInfo)GetValue(TimeZoneProperty); }
			set { SetValue(TimeZoneProperty, value); }
		}
		public bool AlwaysShowTimeDesignator {
			get { return (bool)GetValue(AlwaysShowTimeDesignatorProperty); }
			set { SetValue(AlwaysShowTimeDesignatorProperty, value); }
		}
		public bool ShowMinutes {
			get { return (bool)GetValue(ShowMinutesProperty); }
			set { SetValue(ShowMinutesProperty, value); }
		}
		static TimeRuler() {
			DependencyPropertyRegistrator<TimeRuler>.New()
				.Register(x => x.Caption, out CaptionProperty, string.Empty, (x, oldValue, newValue) => x.OnCaptionChanged())
				.Register(x => x.TimeZone, out TimeZoneProperty, null, (x, oldValue, newValue) => x.OnTimeZoneChanged())
				.Register(x => x.AlwaysShowTimeDesignator, out AlwaysShowTimeDesignatorProperty, false, (x, oldValue, newValue) => x.OnAlwaysShowTimeDesignatorChanged())
				.Register(x => x.ShowMinutes, out ShowMinutesProperty, false, (x, oldValue, newValue) => x.OnShowMinutesChanged());
		}
		/// <summary>
		/// Raised only from the change callbacks below. It carries the name of the changed
		/// property, so listeners can tell which setting moved.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnCaptionChanged() {
			RaisePropertyChanged(() => Caption);
		}
		private void OnTimeZoneChanged() {
			RaisePropertyChanged(() => TimeZone);
		}
		private void OnAlwaysShowTimeDesignatorChanged() {
			RaisePropertyChanged(() => AlwaysShowTimeDesignator);
		}
		private void OnShowMinutesChanged() {
			RaisePropertyChanged(() => ShowMinutes);
		}
		/// <summary>
		/// The expression is read only for its member name, so () =&gt; ShowMinutes yields
		/// "ShowMinutes" and a renamed property keeps its event name in step. Returning early when
		/// nothing listens skips building the name and the event args.
		/// </summary>
		private void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> expression) {
			if(PropertyChanged == null)
				return;
			PropertyChanged(this, new PropertyChangedEventArgs(DevExpress.Mvvm.BindableBase.GetPropertyName(expression)));
		}
	}
}
