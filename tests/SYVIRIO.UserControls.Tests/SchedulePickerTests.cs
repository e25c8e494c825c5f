/*
 * Round-trips schedules through the SchedulePicker: each is set with SetSchedule and rebuilt with
 * CreateSchedule, and its interval type and fields are compared. Weekly input comes back as
 * DailyOnSpecifiedDays with the same days and time, and last-Sunday monthly input as
 * MonthlyOnRelativeDaysOfMonth. An hourly schedule whose interval the picker's list lacks still
 * yields a FromTimeOfDay schedule.
 */
using System;
using SYVIRIO.Controllers.Scheduler;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class SchedulePickerTests
    {
        [Fact]
        public void ScheduleSetInThePickerComesBackAsItWas()
        {
            Ui.Run(() =>
            {
                using (var picker = new SchedulePicker())
                {
                    // One picker is reused, so the second SetSchedule must replace what the first
                    // one set.
                    picker.SetSchedule(ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(6), DaysOfWeek.Monday | DaysOfWeek.Friday));
                    Schedule weekly = picker.CreateSchedule();
                    Assert.Equal(IntervalType.DailyOnSpecifiedDays, weekly.IntervalType);
                    Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Friday, weekly.DaysOfWeek);
                    Assert.Equal(TimeSpan.FromHours(6), weekly.TimeOfDay);

                    picker.SetSchedule(ScheduleBuilder.CreateRunWeekAndDayOfMonth(TimeSpan.FromHours(22), DaysOfWeek.Sunday, WeeksOfMonth.Last));
                    Schedule monthly = picker.CreateSchedule();
                    Assert.Equal(IntervalType.MonthlyOnRelativeDaysOfMonth, monthly.IntervalType);
                    Assert.Equal(DaysOfWeek.Sunday, monthly.DaysOfWeek);
                    Assert.Equal(WeeksOfMonth.Last, monthly.WeeksOfMonth);
                }
            });
        }

        [Fact]
        public void HourlyScheduleWithAnIntervalNotInTheListStillGivesASchedule()
        {
            Ui.Run(() =>
            {
                using (var picker = new SchedulePicker())
                {
                    picker.SetSchedule(ScheduleBuilder.CreateRunHourly(TimeSpan.FromHours(6), 5));
                    Assert.Equal(IntervalType.FromTimeOfDay, picker.CreateSchedule().IntervalType);
                }
            });
        }
    }
}
