// Stand-in for DevExpress's WPF date navigator (DevExpress.Xpf.Editors.DateNavigator; outside code that no registry
// serves), written from 014's callers: the navigator control with its dates, the style settings that hold its
// services by type, and the default services (selection, navigation, validation, options, disabled dates). The
// navigator stands on WPF's Calendar and shows one month page; the mouse wheel scrolls it by a month.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors.DateNavigator {
	public enum DateNavigatorCalendarView { Month, Year, Years }

	/// <summary>The navigator's selected dates (shown in it where show is set) and the bounds of the page it shows (EndDate its last day).</summary>
	public interface IValueEditingService {
		IList<DateTime> SelectedDates { get; }
		DateTime StartDate { get; }
		DateTime EndDate { get; }
		void SetSelectedDates(IList<DateTime> selectedDates, bool show);
	}
	/// <summary>Selects dates (validated; with notify, the callback service hears of it), moves the focus, scrolls pages.</summary>
	public interface INavigationService {
		void Select(IList<DateTime> selectedDates, bool notify);
		void Move(DateTime date);
		void Scroll(int months);
	}
	public interface IValueValidatingService {
		IList<DateTime> Validate(IList<DateTime> selectedDates);
	}
	/// <summary>What the navigator tells its owner after a change.</summary>
	public interface INavigationCallbackService {
		void ChangeView(DateNavigatorCalendarView state);
		void Move(DateTime dateTime);
		void Scroll(TimeSpan offset);
		void Select(IList<DateTime> selectedDates);
		void VisibleDateRangeChanged(bool isScrolling);
	}
	public interface IOptionsProviderService {
		DateTime Today { get; }
		DayOfWeek FirstDayOfWeek { get; }
		bool HighlightSpecialDates { get; }
		IList<DateTime> ExactWorkdays { get; }
		IList<DateTime> Holidays { get; }
		bool ScrollSelection { get; }
		IList<DayOfWeek> Workdays { get; }
		IList<DateTime> DisabledDates { get; }
		IList<DateTime> SpecialDates { get; }
		void Start();
		void Stop();
		event EventHandler OptionsChanged;
	}
	public interface IDateCalculationService {
		bool IsDisabled(DateTime date);
	}

	/// <summary>
	/// The navigator on WPF's Calendar (many ranges selectable): a selection or a page move made in the calendar goes
	/// through the navigation service (which validates it and tells the callback service), and what the services set
	/// shows in the calendar.
	/// </summary>
	public class DateNavigator : Calendar {
		DateNavigatorOutlookStyleSettings styleSettings;
		IOptionsProviderService options;
		DayOfWeek? firstDayOfWeek;
		IList<DateTime> selectedDates = new ObservableCollection<DateTime>();
		bool syncing;
		public DateNavigator() {
			SelectionMode = CalendarSelectionMode.MultipleRange;
			StyleSettings = new DateNavigatorOutlookStyleSettings();
			SelectedDatesChanged += OnCalendarSelectedDatesChanged;
			DisplayDateChanged += OnCalendarDisplayDateChanged;
			DisplayModeChanged += OnCalendarDisplayModeChanged;
		}
		public DateNavigatorOutlookStyleSettings StyleSettings {
			get { return styleSettings; }
			set {
				if(styleSettings == value) return;
				if(options != null) options.OptionsChanged -= OnOptionsChanged;
				styleSettings = value;
				styleSettings?.Attach(this);
				options = GetService<IOptionsProviderService>();
				if(options != null) options.OptionsChanged += OnOptionsChanged;
			}
		}
		/// <summary>The first day of the week; null: the culture's.</summary>
		public new DayOfWeek? FirstDayOfWeek {
			get { return firstDayOfWeek; }
			set {
				firstDayOfWeek = value;
				base.FirstDayOfWeek = value ?? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			}
		}
		public IList<DateTime> ExactWorkdays { get; set; }
		public IList<DateTime> Holidays { get; set; }
		public IList<DayOfWeek> Workdays { get; set; }
		public IList<DateTime> DisabledDates { get; set; }
		public IList<DateTime> SpecialDates { get; set; }
		public bool HighlightSpecialDates { get; set; } = true;
		public new IList<DateTime> SelectedDates { get { return selectedDates; } }
		internal void SetSelectedDates(IList<DateTime> dates, bool show) {
			selectedDates = dates ?? new ObservableCollection<DateTime>();
			// The calendar is left alone while it already shows these dates (as after a pick made in it).
			if(!show || base.SelectedDates.OrderBy(x => x).SequenceEqual(selectedDates.Select(x => x.Date).OrderBy(x => x))) return;
			Synchronize(() => {
				base.SelectedDates.Clear();
				foreach(DateTime date in selectedDates)
					base.SelectedDates.Add(date);
			});
		}
		public DateNavigatorCalendarView CalendarView {
			get { return DisplayMode == CalendarMode.Decade ? DateNavigatorCalendarView.Years : DisplayMode == CalendarMode.Year ? DateNavigatorCalendarView.Year : DateNavigatorCalendarView.Month; }
			set { DisplayMode = value == DateNavigatorCalendarView.Years ? CalendarMode.Decade : value == DateNavigatorCalendarView.Year ? CalendarMode.Year : CalendarMode.Month; }
		}
		public DateTime FocusedDate { get; internal set; } = DateTime.Today;
		/// <summary>The most days one selection may hold; -1: no limit.</summary>
		public int MaxSelectionLength { get; set; } = -1;
		/// <summary>Today as the options service gives it.</summary>
		public DateTime Today { get; private set; } = DateTime.Today;
		/// <summary>The first day of the month page shown.</summary>
		internal DateTime PageStart {
			get { return new DateTime(DisplayDate.Year, DisplayDate.Month, 1); }
			set { Synchronize(() => DisplayDate = value); }
		}
		public T GetService<T>() {
			return styleSettings == null ? default(T) : (T)styleSettings.GetServiceInternal(typeof(T));
		}
		/// <summary>
		/// The page shown: its month (start inclusive, end exclusive), or with adjacent days the whole weeks that the
		/// month grid shows, from the week start on or before the 1st.
		/// </summary>
		public void CalculateVisibleDateRange(bool includeAdjacentDays, ref DateTime start, ref DateTime end) {
			start = PageStart;
			end = start.AddMonths(1);
			if(!includeAdjacentDays) return;
			DayOfWeek firstDay = options != null ? options.FirstDayOfWeek : base.FirstDayOfWeek;
			start = start.AddDays(-(((int)start.DayOfWeek - (int)firstDay + 7) % 7));
			end = start.AddDays(42);
		}
		protected override void OnMouseWheel(MouseWheelEventArgs e) {
			base.OnMouseWheel(e);
			GetService<INavigationService>()?.Scroll(e.Delta > 0 ? -1 : 1);
			e.Handled = true;
		}
		void Synchronize(Action action) {
			bool wasSyncing = syncing;
			syncing = true;
			try { action(); } finally { syncing = wasSyncing; }
		}
		void OnCalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e) {
			if(syncing) return;
			GetService<INavigationService>()?.Select(base.SelectedDates.ToList(), true);
		}
		void OnCalendarDisplayDateChanged(object sender, CalendarDateChangedEventArgs e) {
			if(syncing || e.RemovedDate == null || e.AddedDate == null) return;
			DateTime oldPage = new DateTime(e.RemovedDate.Value.Year, e.RemovedDate.Value.Month, 1);
			int months = (e.AddedDate.Value.Year - oldPage.Year) * 12 + e.AddedDate.Value.Month - oldPage.Month;
			if(months == 0) return;
			PageStart = oldPage;
			GetService<INavigationService>()?.Scroll(months);
		}
		void OnCalendarDisplayModeChanged(object sender, CalendarModeChangedEventArgs e) {
			GetService<INavigationCallbackService>()?.ChangeView(CalendarView);
		}
		void OnOptionsChanged(object sender, EventArgs e) {
			Today = options.Today;
			base.FirstDayOfWeek = options.FirstDayOfWeek;
		}
	}

	/// <summary>The navigator's look and behaviour settings: they hold its services, registered by type.</summary>
	public class DateNavigatorOutlookStyleSettings : DependencyObject {
		protected internal DateNavigator Navigator { get; private set; }
		protected internal ServiceContainer ServiceContainer { get; private set; }
		internal void Attach(DateNavigator navigator) {
			Navigator = navigator;
			ServiceContainer = new ServiceContainer();
			RegisterDefaultServices();
		}
		protected virtual void RegisterDefaultServices() {
			RegisterService(typeof(IValueEditingService), new ValueEditingService(Navigator));
			RegisterService(typeof(IValueValidatingService), new ValueValidatingService(Navigator));
			RegisterService(typeof(INavigationCallbackService), new NavigationCallbackService());
			RegisterService(typeof(INavigationService), new MultipleSelectionNavigationStrategy(Navigator));
			RegisterService(typeof(IOptionsProviderService), new OptionsProviderService(Navigator));
			RegisterService(typeof(IDateCalculationService), new DateCalculationService(Navigator));
		}
		/// <summary>A later registration of a type replaces the earlier one.</summary>
		protected void RegisterService(Type serviceType, object service) {
			ServiceContainer.RemoveService(serviceType);
			ServiceContainer.AddService(serviceType, service);
		}
		protected internal object GetServiceInternal(Type serviceType) {
			return ServiceContainer?.GetService(serviceType);
		}
	}

	public class ValueEditingService : IValueEditingService {
		readonly DateNavigator navigator;
		public ValueEditingService(DateNavigator navigator) { this.navigator = navigator; }
		public IList<DateTime> SelectedDates { get { return navigator.SelectedDates; } }
		public DateTime StartDate { get { return navigator.PageStart; } }
		public DateTime EndDate { get { return navigator.PageStart.AddMonths(1).AddDays(-1); } }
		public void SetSelectedDates(IList<DateTime> selectedDates, bool show) {
			navigator.SetSelectedDates(selectedDates, show);
		}
	}
	/// <summary>Takes the selection as it is, but for the most days the navigator allows.</summary>
	public class ValueValidatingService : IValueValidatingService {
		readonly DateNavigator navigator;
		public ValueValidatingService(DateNavigator navigator) { this.navigator = navigator; }
		public IList<DateTime> Validate(IList<DateTime> selectedDates) {
			if(selectedDates == null || navigator.MaxSelectionLength < 0 || selectedDates.Count <= navigator.MaxSelectionLength)
				return selectedDates;
			return new ObservableCollection<DateTime>(selectedDates.Take(navigator.MaxSelectionLength));
		}
	}
	public class NavigationCallbackService : INavigationCallbackService {
		public void ChangeView(DateNavigatorCalendarView state) { }
		public void Move(DateTime dateTime) { }
		public void Scroll(TimeSpan offset) { }
		public void Select(IList<DateTime> selectedDates) { }
		public void VisibleDateRangeChanged(bool isScrolling) { }
	}
	/// <summary>Selection of any set of dates (validated first), focus moves that bring the date's month page into view, and page scrolls.</summary>
	public class MultipleSelectionNavigationStrategy : INavigationService {
		public MultipleSelectionNavigationStrategy(DateNavigator navigator) { Navigator = navigator; }
		protected DateNavigator Navigator { get; }
		protected T GetService<T>() { return Navigator.GetService<T>(); }
		public virtual void Select(IList<DateTime> selectedDates, bool notify) {
			IValueValidatingService validating = GetService<IValueValidatingService>();
			IList<DateTime> dates = validating != null ? validating.Validate(selectedDates) : selectedDates;
			dates = new ObservableCollection<DateTime>((dates ?? new DateTime[0]).Select(x => x.Date).Distinct().OrderBy(x => x));
			GetService<IValueEditingService>().SetSelectedDates(dates, true);
			if(notify) GetService<INavigationCallbackService>()?.Select(dates);
		}
		public virtual void Move(DateTime date) {
			Navigator.FocusedDate = date.Date;
			GetService<INavigationCallbackService>()?.Move(date.Date);
			DateTime page = new DateTime(date.Year, date.Month, 1);
			if(page != Navigator.PageStart) {
				Navigator.PageStart = page;
				GetService<INavigationCallbackService>()?.VisibleDateRangeChanged(false);
			}
		}
		/// <summary>Moves the page by whole months, where CanScroll allows the new page.</summary>
		public virtual void Scroll(int months) {
			DateTime oldStart = Navigator.PageStart;
			DateTime oldEnd = oldStart.AddMonths(1).AddDays(-1);
			DateTime baseDate = oldStart.AddMonths(months);
			if(months == 0 || !CanScroll(baseDate, oldStart, oldEnd)) return;
			Navigator.PageStart = baseDate;
			INavigationCallbackService callback = GetService<INavigationCallbackService>();
			callback?.Scroll(baseDate - oldStart);
			callback?.VisibleDateRangeChanged(true);
		}
		protected virtual bool CanScroll(DateTime baseDate, DateTime oldStart, DateTime oldEnd) { return true; }
	}
	/// <summary>The navigator's options, read from the navigator, today being the machine's date.</summary>
	public class OptionsProviderService : IOptionsProviderService {
		readonly DateNavigator navigator;
		public OptionsProviderService(DateNavigator navigator) { this.navigator = navigator; }
		public virtual DateTime Today { get { return DateTime.Today; } }
		public DayOfWeek FirstDayOfWeek { get { return navigator.FirstDayOfWeek ?? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; } }
		public bool HighlightSpecialDates { get { return navigator.HighlightSpecialDates; } }
		public IList<DateTime> ExactWorkdays { get { return navigator.ExactWorkdays; } }
		public IList<DateTime> Holidays { get { return navigator.Holidays; } }
		public bool ScrollSelection { get { return false; } }
		public IList<DayOfWeek> Workdays { get { return navigator.Workdays; } }
		public IList<DateTime> DisabledDates { get { return navigator.DisabledDates; } }
		public IList<DateTime> SpecialDates { get { return navigator.SpecialDates; } }
		public void Start() { OptionsChanged?.Invoke(this, EventArgs.Empty); }
		public void Stop() { }
		public event EventHandler OptionsChanged;
	}
	public class DateCalculationService : IDateCalculationService {
		readonly DateNavigator navigator;
		public DateCalculationService(DateNavigator navigator) { this.navigator = navigator; }
		public bool IsDisabled(DateTime date) {
			IList<DateTime> disabled = GetOptions()?.DisabledDates ?? navigator.DisabledDates;
			return disabled != null && disabled.Contains(date.Date);
		}
		IOptionsProviderService GetOptions() { return navigator.GetService<IOptionsProviderService>(); }
	}
}
