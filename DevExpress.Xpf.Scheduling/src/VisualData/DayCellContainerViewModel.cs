/*
 * Builds the time-slot cells of one day column for one resource, each flagged with work time and
 * selection, then lays out that column's timed appointments. Scroll state comes from the shared
 * visualData: UpdateMoreButtons compares each appointment's Row and RowSpan with
 * VerticalScrollOffset and ViewportHeight, and the go-up and go-down actions write that offset
 * back. CreateAppointments refreshes the buttons after every layout. The binary-search helpers
 * depend on the cells being in ascending order, which CreateCells produces.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Input;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.Native;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Internal;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	public class DayCellContainerViewModel : CellContainerViewModel<DayCellViewModel> {
		bool showTimeIndicator;
		bool showUpMoreButton;
		bool showDownMoreButton;
		ICommand goUpCommand;
		ICommand goDownCommand;
		DateTime baseDate;
		/// <summary>
		/// Supplies the View at construction, and its scroll offset and viewport height are read
		/// and written by the more-button logic.
		/// </summary>
		DayViewVisualDataBase visualData;
		public DayCellContainerViewModel(DayViewVisualDataBase visualData, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource, DateTime baseDate)
			: base(visualData.View, intervals, interval, resource) {
			this.visualData = visualData;
			this.baseDate = baseDate;
			SetDirtyState();
		}
		/// <summary>
		/// Hides the base View with a DayViewBase cast, so TimeScale, work times and the day-view
		/// layout settings can be reached.
		/// </summary>
		new DayViewBase View { get { return (DayViewBase)base.View; } }
		public bool ShowTimeIndicator {
			get { return showTimeIndicator; }
			set { this.SetProperty(ref showTimeIndicator, value, () => ShowTimeIndicator); }
		}
		public bool ShowUpMoreButton {
			get { return showUpMoreButton; }
			set { this.SetProperty(ref showUpMoreButton, value, () => ShowUpMoreButton); }
		}
		public bool ShowDownMoreButton {
			get { return showDownMoreButton; }
			set { this.SetProperty(ref showDownMoreButton, value, () => ShowDownMoreButton); }
		}
		public ICommand GoUpCommand {
			get { return goUpCommand; }
			set { this.SetProperty(ref goUpCommand, value, () => GoUpCommand); }
		}
		public ICommand GoDownCommand {
			get { return goDownCommand; }
			set { this.SetProperty(ref goDownCommand, value, () => GoDownCommand); }
		}
		internal DateTime BaseDate { get { return baseDate; } }
		/// <summary>
		/// Hides both buttons when there are no appointments or when the visibility setting is
		/// Never. Up means some appointment ends above the scroll offset; down means some
		/// appointment starts below the viewport bottom. With offset 100 and height 300, an
		/// appointment at Row 450 turns on down. In Always mode both buttons stay visible, but each
		/// command's CanExecute is fixed at the moment of this call. Otherwise a command is
		/// replaced only when its button is shown, and the previous command is kept.
		/// </summary>
		internal void UpdateMoreButtons() {
			MoreButtonVisibility visibility = View.MoreButtonsVisibility;
			if (Appointments == null || visibility == MoreButtonVisibility.Never) {
				ShowUpMoreButton = false;
				ShowDownMoreButton = false;
				return;
			}
			double verticalScrollOffset = visualData.VerticalScrollOffset;
			double lastPosition = verticalScrollOffset + visualData.ViewportHeight;
			AppointmentViewModel firstUnvisibleAppointment = Appointments.FirstOrDefault(x => x.Row + x.RowSpan < verticalScrollOffset);
			AppointmentViewModel nextAppearanceAppointment = Appointments.FirstOrDefault(x => x.Row > lastPosition);
			ShowUpMoreButton = firstUnvisibleAppointment != null;
			ShowDownMoreButton = nextAppearanceAppointment != null;
			if (visibility == MoreButtonVisibility.Always) {
				Func<bool> isTrueExecute = () => true;
				Func<bool> isFalseExecute = () => false;
				GoUpCommand = new DelegateCommand(() => GoUpMoreButton(), ShowUpMoreButton ? isTrueExecute : isFalseExecute, false);
				GoDownCommand = new DelegateCommand(() => GoDownMoreButton(), ShowDownMoreButton ? isTrueExecute : isFalseExecute, false);
				ShowUpMoreButton = true;
				ShowDownMoreButton = true;
			} else {
				if (ShowUpMoreButton)
					GoUpCommand = new DelegateCommand(() => GoUpMoreButton(), false);
				if (ShowDownMoreButton)
					GoDownCommand = new DelegateCommand(() => GoDownMoreButton(), false);
			}
		}
		/// <summary>
		/// Returns -1 while there are no cells. Otherwise it searches with a probe cell compared
		/// only by start time, so the probe's 30-minute length and its empty resource play no part.
		/// </summary>
		internal int BinarySearchStartDate(DateTime date) {
			if (Cells == null)
				return -1;
			DayCellViewModel rect = CreateCellViewModel(new DateTimeRange(date, TimeSpan.FromMinutes(30)), ResourceItemEmpty.Resource, false);
			return Cells.BinarySearch(rect, (x, y) => x.Interval.Start.CompareTo(y.Interval.Start));
		}
		/// <summary>
		/// Same as BinarySearchStartDate, but compares end times. The probe's start of
		/// DateTime.MinValue plays no part.
		/// </summary>
		internal int BinarySearchEndDate(DateTime date) {
			if (Cells == null)
				return -1;
			DayCellViewModel rect = CreateCellViewModel(new DateTimeRange(DateTime.MinValue, date), ResourceItemEmpty.Resource, false);
			return Cells.BinarySearch(rect, (x, y) => x.Interval.End.CompareTo(y.Interval.End));
		}
		internal override IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache) {
			return CreateAppointmentsCore((i, r, apt) =>
				AppointmentViewModelCalculator.CreateDragResizeViewModel(View.Scheduler, i, r, apt),
				(i, r) => GetLayoutAppointments(cache.GetAppointments(i, r.Id)));
		}
		/// <summary>
		/// With the all-day area hidden, every appointment is drawn here. With it shown, only
		/// appointments that are neither all-day nor longer than a day are drawn here.
		/// </summary>
		internal IEnumerable<AppointmentItem> GetLayoutAppointments(IEnumerable<AppointmentItem> cachedAppointments) {
			if (!View.ShowAllDayArea)
				return cachedAppointments;
			return cachedAppointments.Where(x => !x.AllDay && !x.LongerThanADay);
		}
		/// <summary>
		/// Steps by TimeScale from Start. With 08:00 to 10:00 and 30 minutes this gives 08:00,
		/// 08:30, 09:00 and 09:30. When the length is not a multiple of the step, the last cell
		/// runs past End. Near DateTime.MaxValue the step is cut to the time left, so adding it
		/// cannot overflow, and the loop stops at MaxValue. A cell is selected only if the
		/// selection intersects this container and contains the whole cell.
		/// </summary>
		protected override void CreateCells() {
			DXObservableCollection<DayCellViewModel> cells = new DXObservableCollection<DayCellViewModel>();
			DayViewBase view = View;
			TimeSpan timeScale = view.TimeScale;
			DateTime start = Interval.Start;
			DateTime end = Interval.End;
			DateTimeRange interval = new DateTimeRange(start, end);
			List<TimeSpanRange> timeSpans = view.TryGetWorkTimes(interval, Resource);
			bool rectangleIntersectsContainer = CellSelection != null && CellSelection.IntersectsWith(Interval.ToTimeInterval());
			for (DateTime date = start; date < end; date += timeScale) {
				TimeSpan dtLeft = DateTime.MaxValue - date;
				if (dtLeft < timeScale)
					timeScale = dtLeft;
				TimeInterval timeInterval = new TimeInterval(date, timeScale);
				DayCellViewModel viewModel = CreateCellViewModel(timeInterval.ToDateTimeRange(), Resource, DaysHelper.IsWorkTime(timeSpans, timeInterval));
				viewModel.IsSelected = rectangleIntersectsContainer && CellSelection.Contains(timeInterval);
				cells.Add(viewModel);
			}
			Cells = cells;
		}
		/// <summary>
		/// The more buttons are refreshed here because they depend on the Appointments that were
		/// just built.
		/// </summary>
		protected override void CreateAppointments() {
			if (Cells != null) {
				Appointments = CreateAppointmentsCore((i, r, apt) => AppointmentViewModelCalculator.CreateViewModel(View.Scheduler, i, r, apt),
					(i, r) => GetLayoutAppointments(View.GetCachedAppointments(i, r)));
				ChangeLayoutContextStateToActual();
				UpdateMoreButtons();
			}
		}
		/// <summary>
		/// Unlike the all-day row, this uses the view's snap mode and its minimum appointment and
		/// cell heights.
		/// </summary>
		IEnumerable<AppointmentViewModel> CreateAppointmentsCore(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments) {
			DayViewBase view = View;
			return AppointmentViewModelsCalculator.CreateSchedulerViewModels(
				(i, r, apt) => createViewModel(i, r, apt),
				(i, r) => getAppointments(i, r),
				Intervals,
				Interval,
				Resource, Cells,
				view.SnapToCellsMode,
				view.AppointmentMinHeight,
				view.CellMinHeight,
				true);
		}
		DayCellViewModel CreateCellViewModel(DateTimeRange interval, ResourceItem resource, bool isWorkTime) {
			return new DayCellViewModel(interval, resource, isWorkTime);
		}
		/// <summary>
		/// Takes the last appointment, in Appointments order, that ends above the current offset,
		/// and scrolls so that its top Row is at the top of the viewport.
		/// </summary>
		void GoUpMoreButton() {
			AppointmentViewModel topmostIncompleteAppointment = Appointments.LastOrDefault(x => x.Row + x.RowSpan < visualData.VerticalScrollOffset);
			if (topmostIncompleteAppointment != null)
				visualData.VerticalScrollOffset = topmostIncompleteAppointment.Row;
		}
		/// <summary>
		/// Takes the first appointment that starts below the viewport and scrolls so that its
		/// bottom edge meets the viewport bottom. For example, Row 450, RowSpan 50 and height 300
		/// give an offset of 200.
		/// </summary>
		void GoDownMoreButton() {
			double bottomBoundaries = visualData.VerticalScrollOffset + visualData.ViewportHeight;
			AppointmentViewModel lowermostIncompleteAppointment = Appointments.FirstOrDefault(x => x.Row > bottomBoundaries);
			if (lowermostIncompleteAppointment != null)
				visualData.VerticalScrollOffset = lowermostIncompleteAppointment.Row + lowermostIncompleteAppointment.RowSpan - visualData.ViewportHeight;
		}
	}
}
