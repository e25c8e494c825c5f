using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a trigger that starts a task on specific months and associated days. This class cannot be inherited.
  /// </summary>
  public sealed class MonthlyTrigger : Trigger
  {
    private readonly IMonthlyTrigger _trigger;

    internal MonthlyTrigger(IMonthlyTrigger trigger)
        : base(trigger)
    {
      _trigger = trigger;
    }

    /// <summary>
    /// The days of the month the task runs.
    /// </summary>
    public DaysOfMonth DaysOfMonth
    {
      get
      {
        // The days are a 32-bit mask, one bit per day, cast straight to DaysOfMonth.
        return (DaysOfMonth)_trigger.DaysOfMonth;
      }

      set
      {
        _trigger.DaysOfMonth = (int)value;
      }
    }
  }
}
