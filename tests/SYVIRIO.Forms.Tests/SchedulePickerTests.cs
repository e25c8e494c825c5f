using System;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class SchedulePickerTests
    {
        [Fact]
        public void MonthlyScheduleSetInThePickerComesBackAsItWas()
        {
            Ui.Run(() =>
            {
                using (var picker = new SchedulePicker())
                {
                    picker.SetSchedule(ScheduleBuilder.CreateRunWeekAndDayOfMonth(TimeSpan.FromHours(22), DaysOfWeek.Tuesday, WeeksOfMonth.Second));
                    Schedule relative = picker.CreateSchedule();
                    Assert.Equal(IntervalType.MonthlyOnRelativeDaysOfMonth, relative.IntervalType);
                    Assert.Equal(DaysOfWeek.Tuesday, relative.DaysOfWeek);
                    Assert.Equal(WeeksOfMonth.Second, relative.WeeksOfMonth);
                    Assert.Equal(TimeSpan.FromHours(22), relative.TimeOfDay);

                    picker.SetSchedule(ScheduleBuilder.CreateRunDayOfMonth(TimeSpan.FromHours(3), 12));
                    Assert.Equal(IntervalType.MonthlyOnSpecificDaysOfMonth, picker.CreateSchedule().IntervalType);
                }
            });
        }
    }
}
