/*
 * Describes one time ruler cell: its start time, its scale, and whether it falls on an hour or a
 * 12-hour boundary. Its ISelectableInterval members return an empty interval and resource and are
 * never selected.
 */
using System;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;


namespace DevExpress.Xpf.Scheduling.VisualData {
    public class TimeRulerCellViewModel : NotifyPropertyChangedBase, ISelectableInterval {
        public TimeRulerCellViewModel(TimeRulerViewModel owner, DateTime time, TimeSpan timeScale) {
            Owner = owner;
            Time = time;
            TimeScale = timeScale;
            IsHourBoundary = DateTimeHelper.IsHourStartBoundary(new XtraScheduler.TimeInterval(Time, TimeScale));
            // DateTime ticks count from midnight, so a multiple of twelve hours falls exactly at
            // 00:00 or 12:00. For example, 12:00 gives true and 12:30 gives false.
            IsTimeDesignatorBoundary = Time.Ticks % TimeSpan.FromHours(12).Ticks == 0;
        }
        public TimeRulerViewModel Owner { get; private set; }
        public TimeRuler TimeRuler { get { return Owner == null ? null : Owner.TimeRuler; } }
        public TimeSpan TimeScale { get; private set; }
        public DateTime Time { get; private set; }
        public bool IsHourBoundary { get; private set; }
        public bool IsTimeDesignatorBoundary { get; private set; }

        #region ISelectableInterval
        DateTimeRange ISelectableInterval.Interval { get { return DateTimeRange.Empty; } }
        ResourceItem ISelectableInterval.Resource { get { return ResourceItemEmpty.Resource; } }
        bool ISelectableInterval.IsSelected { get { return false; } }
        #endregion
    }
}
