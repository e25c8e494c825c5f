/*
 * Converts schedules built by the factory methods into STSchedule and checks the resulting run
 * type, interval, time and day masks. A second test checks that the factories reject values out of
 * range.
 */
using System;
using MELRERO.Deployment.Scheduling;
using Xunit;

namespace MELRERO.Deployment.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void ManagedSchedulesConvertToSchedulerRunTypes()
        {
            // A 14-day interval with chosen days becomes every-N-weeks with Interval 14 / 7 = 2,
            // and the 3-hour time of day becomes today's date at 03:00.
            var weekly = STSchedule.CreateFromManagedSchedule(
                CalvavexSchedule.CreateRecurringNotMonthly(TimeSpan.FromDays(14), TimeSpan.FromHours(3), new[] { DayOfWeek.Monday, DayOfWeek.Friday }));
            Assert.Equal(STScheduleRunType.RecurringEveryNWeeks, weekly.RunType);
            Assert.Equal(2, weekly.Interval);
            // Days form a bit mask with bit n for DayOfWeek value n: Monday (1) and Friday (5)
            // give 2 | 32 = 34.
            Assert.Equal((1 << (int)DayOfWeek.Monday) | (1 << (int)DayOfWeek.Friday), weekly.DaysToRun);
            Assert.Equal(DateTime.Today.AddHours(3), weekly.RunDateTime);

            // A 90-minute interval stays in minutes, giving Interval 90.
            var minutes = STSchedule.CreateFromManagedSchedule(
                CalvavexSchedule.CreateRecurringNotMonthly(TimeSpan.FromMinutes(90), TimeSpan.Zero, new[] { DayOfWeek.Sunday }));
            Assert.Equal(STScheduleRunType.RecurringEveryNMinutes, minutes.RunType);
            Assert.Equal(90, minutes.Interval);

            var byWeek = STSchedule.CreateFromManagedSchedule(
                CalvavexSchedule.CreateRecurringMonthlyByDayWeek(TimeSpan.FromHours(22), new[] { DayOfWeek.Tuesday }, ScheduleWeekOfMonth.Second));
            Assert.Equal(STScheduleRunType.RecurringMonthlyByDayWeek, byWeek.RunType);
            Assert.Equal(STScheduleWeekOfMonth.Second, byWeek.MonthlyWeek);
            // Tuesday is DayOfWeek 2, so the mask is 1 << 2 = 4.
            Assert.Equal(1 << (int)DayOfWeek.Tuesday, byWeek.MonthlyDayOfWeek);
        }

        [Fact]
        public void FactoriesRejectOutOfRangeInput()
        {
            // One tick past 31 days is rejected for a monthly-by-date schedule.
            Assert.Throws<ArgumentOutOfRangeException>(() => CalvavexSchedule.CreateRecurringMonthlyByDate(TimeSpan.FromDays(31).Add(TimeSpan.FromTicks(1))));
            // A time of day of 25 hours is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => CalvavexSchedule.CreateRecurringNotMonthly(TimeSpan.FromDays(1), TimeSpan.FromHours(25), new[] { DayOfWeek.Monday }));
            // An empty day list is rejected with some kind of ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => CalvavexSchedule.CreateRecurringNotMonthly(TimeSpan.FromDays(1), TimeSpan.Zero, new DayOfWeek[0]));
            // DateTime.MaxValue is rejected as a run-once time.
            Assert.Throws<ArgumentOutOfRangeException>(() => CalvavexSchedule.CreateRunOnceAtUtc(DateTime.MaxValue));
        }
    }
}
