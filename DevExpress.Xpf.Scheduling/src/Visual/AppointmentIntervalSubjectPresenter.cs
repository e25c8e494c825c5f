/*
 * Renders one text line made of an appointment's time interval and subject, with a trailing
 * separator when a location is to be shown. Appointment interval, visible interval, subject and
 * location arrive through view-model bindings. The show-interval switch, both interval formats and
 * the show-location switch are cached from the appointment control. Each change reruns Update,
 * which rebuilds Text from the cached values.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Editors;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using static DevExpress.Xpf.Scheduling.SR;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AppointmentIntervalSubjectPresenter : FastTextBlock, INotifyDependencyPropertyChanged {
		readonly AppointmentViewModelProvider<AppointmentIntervalSubjectPresenter> vmProvider;
		readonly AppointmentControlProvider<AppointmentIntervalSubjectPresenter> acProvider;
		DateTimeRange aptInterval;
		DateTimeRange aptVisibleInterval;
		string aptSubject;
		string aptLocation;
		bool acShowInterval;
		string acIntervalStringFormat;
		string acFullIntervalStringFormat;
		bool acShowLocation;
		public AppointmentIntervalSubjectPresenter() {
			vmProvider = new AppointmentViewModelProvider<AppointmentIntervalSubjectPresenter>(this, binder => {
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Interval" }, (x, v) => {
					x.aptInterval = (DateTimeRange)v;
					Update();
				}, DateTimeRange.Empty);
				binder.BindOneWay(null, new[] { AppointmentViewModel.VisibleInterval }, (x, v) => {
					aptVisibleInterval = (DateTimeRange)v;
					Update();
				}, DateTimeRange.Empty);
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Subject" }, (x, v) => {
					x.aptSubject = v as string;
					Update();
				},null);
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Location" }, (x, v) => {
					x.aptLocation = v as string;
					Update();
				},null);
			});
			// Only the four format and visibility settings used by Update trigger a refresh from
			// the control.
			acProvider = new AppointmentControlProvider<AppointmentIntervalSubjectPresenter>(this, x => Update(x), (x, e) => {
				if(e.Property == AppointmentControlBase.ActualShowIntervalProperty || e.Property == AppointmentControlBase.ActualIntervalStringFormatProperty || e.Property == AppointmentControlBase.ActualFullIntervalStringFormatProperty || e.Property == AppointmentControlBase.ActualShowLocationProperty)
					Update(x);
			});
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		void Update(AppointmentControlBase ac) {
			acShowInterval = ac.ActualShowInterval;
			acIntervalStringFormat = ac.ActualIntervalStringFormat;
			acFullIntervalStringFormat = ac.ActualFullIntervalStringFormat;
			acShowLocation = ac.ActualShowLocation;
			Update();
		}
		void Update() {
			// The full format is chosen when the appointment starts before or ends after the
			// visible interval. For example, an appointment from 9:00 to 11:00 shown in a
			// 10:00–18:00 range uses the full format.
			string intervalFormat = (aptInterval.Start < aptVisibleInterval.Start) || (aptInterval.End > aptVisibleInterval.End) ? acFullIntervalStringFormat : acIntervalStringFormat;
			// The format receives the start as the first argument and the end as the second. With
			// the interval switch off, no interval text is produced.
			string aptIntervalString = acShowInterval ? FormatHelper.SafeStringFormat(intervalFormat, aptInterval.Start, aptInterval.End) : null;
			var aptLocationString = acShowLocation && !string.IsNullOrEmpty(aptLocation) ? aptLocation : null;
			// With interval text "10:00-11:00", subject "Meeting" and a shown location, Text
			// becomes "10:00-11:00 Meeting; ". Without interval text it is just the subject, plus
			// "; " when a location is shown.
			if(string.IsNullOrEmpty(aptIntervalString))
				Text = aptLocationString == null ? aptSubject : aptSubject + "; ";
			else 
				Text = aptLocationString == null ? aptIntervalString + " " + aptSubject : aptIntervalString + " " + aptSubject + "; ";
		}
	}
}
