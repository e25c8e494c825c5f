/*
 * Makes a date navigator treat a chosen date as "today": the bound scheduler's client date when a
 * scheduler is set, otherwise CustomToday, otherwise the system date. When the behavior attaches,
 * it replaces the navigator's style settings with the nested settings subclass and copies its own
 * Scheduler and CustomToday onto them. Any later change to either property is copied again. The
 * settings subclass registers an options provider service built over the navigator, writes the
 * computed date into its Today property and raises OptionsChanged so subscribers reread the
 * options. It also listens to the bound scheduler and recomputes today when the scheduler's time
 * zone changes, while the provider reads the navigator's other options live.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Common {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DateNavigatorCustomTodayBehavior : Behavior<DevExpress.Xpf.Editors.DateNavigator.DateNavigator> {
		public static readonly DependencyProperty SchedulerProperty;
		public static readonly DependencyProperty CustomTodayProperty;
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}
		public DateTime? CustomToday {
			get { return (DateTime?)GetValue(CustomTodayProperty); }
			set { SetValue(CustomTodayProperty, value); }
		}
		/// <summary>
		/// Both properties call Update on change, so a value bound after attaching still reaches
		/// the settings. Before attaching, Update returns early and OnAttached does the copy
		/// instead.
		/// </summary>
		static DateNavigatorCustomTodayBehavior() {
			PropertyMetadataRegistrator<DateNavigatorCustomTodayBehavior> registrator = DependencyPropertyRegistrator<DateNavigatorCustomTodayBehavior>.New()
				.Register(x => x.Scheduler, out SchedulerProperty, (SchedulerControl)null,
					(x) => x.Update())
				.Register(x => x.CustomToday, out CustomTodayProperty, null,
					(x) => x.Update());
		}
		protected override void OnAttached() {
			base.OnAttached();
			// Any style settings already set on the navigator are replaced here, because Update
			// writes only to settings of the nested type.
			this.AssociatedObject.StyleSettings = new DateNavigatorOutlookStyleSettingsEx();
			this.Update();
		}
		/// <summary>
		/// Copies Scheduler and CustomToday to the settings. It does nothing when the behavior is
		/// not attached or when StyleSettings no longer holds the nested settings type.
		/// </summary>
		void Update() {
			if(this.AssociatedObject == null)
				return;
			var settings = this.AssociatedObject.StyleSettings as DateNavigatorOutlookStyleSettingsEx;
			if(settings == null)
				return;
			settings.Scheduler = this.Scheduler;
			settings.CustomToday = this.CustomToday;
		}
		/// <summary>
		/// Style settings that own the options provider service and decide which date that service
		/// reports as today.
		/// </summary>
		internal class DateNavigatorOutlookStyleSettingsEx : DateNavigatorOutlookStyleSettings {
			public static readonly DependencyProperty SchedulerProperty;
			public static readonly DependencyProperty CustomTodayProperty;
			public SchedulerControl Scheduler {
				get { return (SchedulerControl)GetValue(SchedulerProperty); }
				set { SetValue(SchedulerProperty, value); }
			}
			public DateTime? CustomToday {
				get { return (DateTime?)GetValue(CustomTodayProperty); }
				set { SetValue(CustomTodayProperty, value); }
			}
			/// <summary>
			/// A new Scheduler goes through OnSchedulerChanged so the time-zone subscription moves
			/// with it. A new CustomToday only recomputes today.
			/// </summary>
			static DateNavigatorOutlookStyleSettingsEx() {
				PropertyMetadataRegistrator<DateNavigatorOutlookStyleSettingsEx> registrator = DependencyPropertyRegistrator<DateNavigatorOutlookStyleSettingsEx>.New()
					.Register(x => x.Scheduler, out SchedulerProperty, (SchedulerControl)null,
						(x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue))
					.Register(x => x.CustomToday, out CustomTodayProperty, null,
						(x) => x.Update());
			}
			/// <summary>
			/// Update must run after registration: earlier calls found no service and did nothing,
			/// so values set before this point are applied here.
			/// </summary>
			protected override void RegisterDefaultServices() {
				base.RegisterDefaultServices();
				this.RegisterService(typeof(IOptionsProviderService), new OptionsProviderService(this.Navigator));
				this.Update();
			}
			/// <summary>
			/// Moves the property-change handler from the old scheduler to the new one, so only the
			/// currently bound scheduler can trigger a refresh. Today is then recomputed.
			/// </summary>
			void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
				if(oldValue != null) {
					oldValue.DependencyPropertyChanged -= new DependencyPropertyChangedEventHandler(OnSchedulerDependencyPropertyChanged);
				}
				if(newValue != null) {
					newValue.DependencyPropertyChanged += new DependencyPropertyChangedEventHandler(OnSchedulerDependencyPropertyChanged);
				}
				this.Update();
			}
			/// <summary>
			/// Reacts only to TimeZoneProperty; changes to any other scheduler property leave today
			/// unchanged.
			/// </summary>
			void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
				if(e.Property == SchedulerControl.TimeZoneProperty)
					this.Update();
			}
			void Update() {
				var svc = (GetServiceInternal(typeof(IOptionsProviderService)) as OptionsProviderService);
				if(svc != null) {
					// A bound scheduler overrides CustomToday. With neither set, the system date
					// is used. The time part of the client time is dropped, so a client time of
					// 23:30 gives that day at midnight.
					if(Scheduler != null)
						svc.Today = Scheduler.GetClientTime().Date;
					else
						svc.Today = CustomToday ?? DateTime.Today;
					// Raised even when the date did not change, so every Update notifies
					// subscribers.
					svc.RaiseOnOptionsChanged();
				}
			}
		}
		/// <summary>
		/// Options source for the navigator's settings. Today is assigned from outside; every other
		/// option is read from the navigator each time it is requested.
		/// </summary>
		internal class OptionsProviderService : IOptionsProviderService {
			readonly DevExpress.Xpf.Editors.DateNavigator.DateNavigator navigator;
			public System.DateTime Today { get; set; }
			public System.DayOfWeek FirstDayOfWeek {
				get {
					// The navigator's FirstDayOfWeek is used when set. When it is null, the
					// current thread's culture supplies the value.
					var globalization = global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
					return navigator.FirstDayOfWeek ?? globalization.FirstDayOfWeek;
				}
			}
			public bool HighlightSpecialDates {
				get { return navigator.HighlightSpecialDates; }
				set { navigator.HighlightSpecialDates = value; }
			}
			public IList<DateTime> ExactWorkdays {
				// Each list getter returns a fresh ObservableCollection copy of the navigator's
				// list, or null when the navigator's list is null. Callers therefore cannot change
				// the navigator's lists through this service.
				get { return navigator.ExactWorkdays != null ? new ObservableCollection<DateTime>(navigator.ExactWorkdays) : null; }
			}
			public IList<DateTime> Holidays {
				get { return navigator.Holidays != null ? new ObservableCollection<DateTime>(navigator.Holidays) : null; }
			}
			public bool ScrollSelection {
				// Always false, whatever the navigator is set to.
				get { return false; }
			}
			public IList<DayOfWeek> Workdays {
				get { return navigator.Workdays != null ? new ObservableCollection<DayOfWeek>(navigator.Workdays) : null; }
			}
			public IList<DateTime> DisabledDates {
				get { return navigator.DisabledDates != null ? new ObservableCollection<DateTime>(navigator.DisabledDates) : null; }
			}
			public IList<DateTime> SpecialDates {
				get { return navigator.SpecialDates != null ? new ObservableCollection<DateTime>(navigator.SpecialDates) : null; }
			}
			public OptionsProviderService(DevExpress.Xpf.Editors.DateNavigator.DateNavigator navigator) {
				this.navigator = navigator;
				// Holds the system date until the settings' Update overwrites it.
				this.Today = DateTime.Today;
			}
			/// <summary>
			/// Start only raises OptionsChanged so subscribers read the current options; Stop does
			/// nothing.
			/// </summary>
			public void Start() {
				this.RaiseOnOptionsChanged();
			}
			public void Stop() { }
			public event EventHandler OptionsChanged;
			internal void RaiseOnOptionsChanged() {
				if(OptionsChanged != null)
					OptionsChanged(this, EventArgs.Empty);
			}
		}
	}
}
