/*
 * Exposes one weekday as a checkable item bound to the WeekDays flags of a shared recurrence info,
 * with the day's name in the current UI culture as its text.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class WeekDayViewModel : BindableBase {
		private IRecurrenceInfo recurrenceInfo;
		private WeekDays day;
		public string Text { get; set; }
		public bool IsChecked { 
            // Checked when the day's bit is set. Example: Monday and Friday set, then Friday
            // unchecked, leaves only Monday.
            get { return (recurrenceInfo.WeekDays & day) == day; }
            set { 
                if(value) 
                    recurrenceInfo.WeekDays |= day; 
                else 
                    recurrenceInfo.WeekDays &= ~day;
            }
        }
        public WeekDayViewModel(IRecurrenceInfo recurrenceInfo, DayOfWeek dayOfWeek) {
            this.recurrenceInfo = recurrenceInfo;
            this.day = DateTimeHelper.ToWeekDays(dayOfWeek);
            Text = GetDayOfWeekCaption(dayOfWeek);
        }
        private string GetDayOfWeekCaption(DayOfWeek dayOfWeek) {
            return DateTimeFormatHelper.CurrentUIDateTimeFormat.GetDayName(dayOfWeek);
        }
    }
}
