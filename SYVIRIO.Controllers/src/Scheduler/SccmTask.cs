/*
 * Declares IntervalType, with None at 0 ahead of seven schedule kinds, and TaskComparison, ranging
 * from Unaltered at 0 to Unknown at 3.
 */
using Newtonsoft.Json;
using SYVIRIO.Controllers.TaskSchedulerWrapper;

namespace SYVIRIO.Controllers.Scheduler
{
    public enum IntervalType
    {
        None,
        FromLastOperation,
        FromTimeOfDay,
        DailyOnSpecifiedDays,
        MonthlyOnSpecificDaysOfMonth,
        MonthlyOnRelativeDaysOfMonth,
        OnNextReboot,
        OnEveryReboot
    }
    public enum TaskComparison
    {
        Unaltered,
        Altered,
        Deleted,
        Unknown
    }
}
