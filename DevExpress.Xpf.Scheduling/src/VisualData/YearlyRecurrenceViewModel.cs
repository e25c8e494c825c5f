/*
 * Does for yearly recurrence what the monthly model does. The two flags reflect whether the stored
 * week of month is None, and checking either writes under the base class lock.
 */
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.VisualData {
    public class YearlyRecurrenceViewModel : RecurrenceControlWithWeekOfMonthViewModel {
        public YearlyRecurrenceViewModel(IRecurrenceInfo recurrenceInfo) : base(recurrenceInfo) { }
        public bool MonthDayChecked {
            get { return RecurrenceInfo.WeekOfMonth == WeekOfMonth.None; }
            set {
                if (value)
                    DoLockedAction(() => RecurrenceInfo.WeekOfMonth = WeekOfMonth.None);
            }
        }
        public bool WeekOfMonthChecked {
            get { return RecurrenceInfo.WeekOfMonth != WeekOfMonth.None; }
            set {
                // Unchecking writes nothing. Checking restores the remembered week rather than
                // leaving None.
                if (value)
                    DoLockedAction(() => RecurrenceInfo.WeekOfMonth = ActualWeekOfMonth);
            }
        }
        protected override void RaiseAllPropertiesChanged() {
            base.RaiseAllPropertiesChanged();
            RaisePropertyChanged(() => MonthDayChecked);
            RaisePropertyChanged(() => WeekOfMonthChecked);
        }
    }
}
