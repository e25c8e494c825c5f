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
                    picker.SetSchedule(ScheduleBuilder.CreateRunHourly(TimeSpan.FromHours(2), 4));
                    Schedule hourly = picker.CreateSchedule();
                    Assert.Equal(IntervalType.FromTimeOfDay, hourly.IntervalType);
                    Assert.Equal(TimeSpan.FromHours(4), hourly.Interval);

                    picker.SetSchedule(ScheduleBuilder.CreateAtBoot());
                    Assert.Equal(IntervalType.OnNextReboot, picker.CreateSchedule().IntervalType);
                }
            });
        }
    }
}
