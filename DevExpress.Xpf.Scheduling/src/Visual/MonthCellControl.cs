/*
 * Draws one month-view day cell. It picks the cell brushes, builds the day caption and can add a
 * highlight strip on today's date. The caption lives in the read-only DateString. It is rebuilt
 * when bindings are set up and when any of the three format properties changes, choosing the year,
 * month or plain-day format from flags on the MonthCellViewModel. GetBrushes shades odd-month
 * cells dark when the active month view turns on HighlightEvenMonths. OnRender adds the today
 * strip over the base cell drawing.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	using System.Windows;
	using System.Windows.Media;
	using DevExpress.Xpf.Scheduling.Common;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.Xpf.Core.Native;
	using System.Windows.Controls;
	using DevExpress.Mvvm.UI.Native;
	using System.Linq.Expressions;
	using DevExpress.Mvvm.Native;
#pragma warning disable DX0002 
	public class MonthCellControl : CellControl {
		public static readonly DependencyProperty TodayBorderThicknessProperty;
		public static readonly DependencyProperty TodayBorderBackgroundProperty;
		public static readonly DependencyProperty FirstDayOfYearStringFormatProperty;
		public static readonly DependencyProperty FirstDayOfMonthStringFormatProperty;
		public static readonly DependencyProperty DayStringFormatProperty;
		public static readonly DependencyProperty DateStringProperty;
		static readonly DependencyPropertyKey DateStringPropertyKey;
		public double TodayBorderThickness { get { return (double)GetValue(TodayBorderThicknessProperty); } set { SetValue(TodayBorderThicknessProperty, value); } }
		public Brush TodayBorderBackground { get { return (Brush)GetValue(TodayBorderBackgroundProperty); } set { SetValue(TodayBorderBackgroundProperty, value); } }
		public string FirstDayOfYearStringFormat { get { return (string)GetValue(FirstDayOfYearStringFormatProperty); } set { SetValue(FirstDayOfYearStringFormatProperty, value); } }
		public string FirstDayOfMonthStringFormat { get { return (string)GetValue(FirstDayOfMonthStringFormatProperty); } set { SetValue(FirstDayOfMonthStringFormatProperty, value); } }
		public string DayStringFormat { get { return (string)GetValue(DayStringFormatProperty); } set { SetValue(DayStringFormatProperty, value); } }
		public string DateString { get { return (string)GetValue(DateStringProperty); } private set { SetValue(DateStringPropertyKey, value); } }
		static MonthCellControl() {
			DependencyPropertyRegistrator<MonthCellControl>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.TodayBorderThickness, out TodayBorderThicknessProperty, 0.0, FrameworkPropertyMetadataOptions.AffectsRender)
				.Register(x => x.TodayBorderBackground, out TodayBorderBackgroundProperty, (Brush)null, FrameworkPropertyMetadataOptions.AffectsRender)
				.Register(x => x.FirstDayOfYearStringFormat, out FirstDayOfYearStringFormatProperty, "{0: d MMM, yy}", x => x.UpdateDateString())
				.Register(x => x.FirstDayOfMonthStringFormat, out FirstDayOfMonthStringFormatProperty, "{0: d MMM}", x => x.UpdateDateString())
				.Register(x => x.DayStringFormat, out DayStringFormatProperty, "{0: d}", x => x.UpdateDateString())
				.RegisterReadOnly(x => x.DateString, out DateStringPropertyKey, out DateStringProperty, null);
		}
		/// <summary>
		/// Narrows the base view model by an explicit cast, so any view model of another type
		/// throws on access.
		/// </summary>
		protected internal new MonthCellViewModel ViewModel { get { return (MonthCellViewModel)base.ViewModel; } }
		protected override void GetBrushes(IBrushProvider brushProvider, ResourceItem resource, out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
			// With no scheduler, no active view or no month view, highlighting counts as off.
			bool HighlightEvenMonths = scheduler?.ActiveView?.MonthView?.HighlightEvenMonths ?? false;
			// A missing view model counts as odd. For example, a March date (month 3) gets the
			// dark brushes when highlighting is on, and an April date gets the light ones.
			bool isEvenCell = ViewModel != null && ViewModel.Date.Month % 2 == 0;
			if(HighlightEvenMonths && !isEvenCell) {
				background = brushProvider.GetDarkCellBackground(resource, this);
				leftBorderBrush = brushProvider.GetDarkCellDarkBorderBrush(resource, this);
				// Both borders share one brush, so the left and bottom lines always match.
				bottomBorderBrush = leftBorderBrush;
			} else {
				background = brushProvider.GetLightCellBackground(resource, this);
				leftBorderBrush = brushProvider.GetLightCellDarkBorderBrush(resource, this);
				bottomBorderBrush = leftBorderBrush;
			}
		}
		protected override void SetupBindings(IDataBinder<CellControl> binder) {
			base.SetupBindings(binder);
			// Format changes seen before a view model exists are ignored by UpdateDateString, so
			// the caption is built here once the bindings exist.
			UpdateDateString();
		}
		void UpdateDateString() {
			if (ViewModel == null)
				return;
			string stringFormat;
			// A year's first day also counts as a month's first day, so the year check must come
			// first to win. With the default formats, 1 January formats with "{0: d MMM, yy}"
			// rather than "{0: d MMM}".
			if (ViewModel.IsFirstDayOfYear)
				stringFormat = FirstDayOfYearStringFormat;
			else if (ViewModel.IsFirstDayOfMonth)
				stringFormat = FirstDayOfMonthStringFormat;
			else
				stringFormat = DayStringFormat;
			// Uses the current culture, so the same date can format differently under another
			// culture.
			DateString = string.Format(stringFormat, ViewModel.Date);
		}
		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			// The strip needs default decoration, a positive thickness, a view model and a cell
			// marked as today.
			if(ActualDrawDefaultDecoration && TodayBorderThickness > 0.0 && ViewModel != null && ViewModel.IsToday) {
				Brush brush = GetBrush(TodayBorderBackgroundProperty, p => p.GetCellTodayHighlightBrush(ViewModel.Resource, this));
				if(brush != null)
					drawingContext.DrawRectangle(brush, null, new Rect(new Point(), new Size(RenderSize.Width, TodayBorderThickness * ScreenHelper.DpiThicknessCorrection)));
			}
		}
	}
}
