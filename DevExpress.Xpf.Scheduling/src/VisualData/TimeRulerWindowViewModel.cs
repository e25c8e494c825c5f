/*
 * Edits a time ruler's caption and time zone, showing the current time in the chosen zone. Edits
 * stay in the view model's own properties and reach the TimeRuler only when Save runs; Cancel
 * leaves the ruler unchanged. A one-minute DispatcherTimer and every TimeZone assignment refresh
 * CurrentTime.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
    using System;
    using System.Windows.Threading;
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.XtraScheduler.Native;
    public class TimeRulerWindowViewModel : BindableBase {
        readonly TimeRuler timeRuler;
        readonly DispatcherTimer timer;
        public TimeRulerWindowViewModel(TimeRuler timeRuler, TimeZoneInfo defaultTimeZone) {
            Guard.ArgumentNotNull(timeRuler, "timeRuler");
            this.timeRuler = timeRuler;
            Caption = timeRuler.Caption;
            // Falls back to defaultTimeZone when the ruler has none. This assignment already fills
            // CurrentTime, before the timer starts.
            TimeZone = timeRuler.TimeZone ?? defaultTimeZone;
            timer = new DispatcherTimer() { Interval = TimeSpan.FromMinutes(1) };
            timer.Tick += OnTimerTick;
            timer.Start();
            SaveCommand = new DelegateCommand(Save);
            CancelCommand = new DelegateCommand(Cancel);
        }
        public string Caption {
            get { return GetProperty(() => Caption); }
            set { SetProperty(() => Caption, value); }
        }
        public string CurrentTime {
            get { return GetProperty(() => CurrentTime); }
            private set { SetProperty(() => CurrentTime, value); }
        }
        public TimeZoneInfo TimeZone {
            get { return GetProperty(() => TimeZone); }
            set {
                SetProperty(() => TimeZone, value);
                UpdateCurrentTime();
            }
        }
        public DelegateCommand SaveCommand {
            get { return GetProperty(() => SaveCommand); }
            set { SetProperty(() => SaveCommand, value); }
        }
        public DelegateCommand CancelCommand {
            get { return GetProperty(() => CancelCommand); }
            set { SetProperty(() => CancelCommand, value); }
        }
        protected virtual void Save() {
            timeRuler.Caption = Caption;
            timeRuler.TimeZone = TimeZone;
        }
        /// <summary>
        /// Does nothing here; derived classes can override it, as they can Save.
        /// </summary>
        protected virtual void Cancel() { }
        void UpdateCurrentTime() {
            // Leaves CurrentTime unchanged when no time zone is set. Otherwise it converts the
            // local clock time into TimeZone and shows it as a short date followed by a short
            // time.
            if(TimeZone == null)
                return;
            DateTime currentTime = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, TimeZone);
            CurrentTime = string.Format("{0} {1}", currentTime.ToShortDateString(), DateTimeFormatHelper.DateToShortTimeString(currentTime));
        }
        void OnTimerTick(object sender, EventArgs e) {
            UpdateCurrentTime();
        }
    }
}
