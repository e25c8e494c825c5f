/*
 * Sets schedules into a SchedulePicker on the shared UI thread and reads back the interval type
 * that CreateSchedule picks, first on a picker alone and then on one shown in a form.
 */
using System;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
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
                    // The integer 4 given here comes back as a four-hour Interval on a
                    // FromTimeOfDay schedule.
                    picker.SetSchedule(ScheduleBuilder.CreateRunHourly(TimeSpan.FromHours(2), 4));
                    Schedule hourly = picker.CreateSchedule();
                    Assert.Equal(IntervalType.FromTimeOfDay, hourly.IntervalType);
                    Assert.Equal(TimeSpan.FromHours(4), hourly.Interval);

                    picker.SetSchedule(ScheduleBuilder.CreateAtBoot());
                    Assert.Equal(IntervalType.OnNextReboot, picker.CreateSchedule().IntervalType);
                }

                // Shown, as in the schedulers: the run type, daily/monthly and day/ordinal choices are three groups.
                using (var form = new System.Windows.Forms.Form())
                using (var picker = new SchedulePicker())
                {
                    // A fresh picker with no schedule set yet produces DailyOnSpecifiedDays.
                    Assert.Equal(IntervalType.DailyOnSpecifiedDays, picker.CreateSchedule().IntervalType);
                    form.Controls.Add(picker);
                    form.Show();
                    // Day 15 of the month moves the picker to MonthlyOnSpecificDaysOfMonth, and
                    // the weekly schedule after it has to move it back to DailyOnSpecifiedDays.
                    picker.SetSchedule(ScheduleBuilder.CreateRunDayOfMonth(TimeSpan.FromHours(3), 15));
                    Assert.Equal(IntervalType.MonthlyOnSpecificDaysOfMonth, picker.CreateSchedule().IntervalType);
                    picker.SetSchedule(ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(1), DaysOfWeek.Monday));
                    Assert.Equal(IntervalType.DailyOnSpecifiedDays, picker.CreateSchedule().IntervalType);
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
                    // With 6 and 5 the result must still be a FromTimeOfDay schedule; only the
                    // type is checked, not the interval that is kept.
                    picker.SetSchedule(ScheduleBuilder.CreateRunHourly(TimeSpan.FromHours(6), 5));
                    Assert.Equal(IntervalType.FromTimeOfDay, picker.CreateSchedule().IntervalType);
                }
            });
        }
    }
}
