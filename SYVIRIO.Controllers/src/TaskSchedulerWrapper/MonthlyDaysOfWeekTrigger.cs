using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a trigger that starts a task on the days of a week of a month. This class cannot be inherited.
  /// </summary>
  public sealed class MonthlyDaysOfWeekTrigger : Trigger
  {
    private readonly IMonthlyDOWTrigger _trigger;

    internal MonthlyDaysOfWeekTrigger(IMonthlyDOWTrigger trigger)
        : base(trigger)
    {
      _trigger = trigger;
    }

    /// <summary>
    /// The days of the week the task runs.
    /// </summary>
    public DaysOfWeek DaysOfWeek
    {
      get
      {
        // The COM flags are short bit masks and are cast straight to the wrapper enum, so both
        // enums must keep the same bit values.
        return (DaysOfWeek)_trigger.DaysOfWeek;
      }

      set
      {
        // Flag values above the short range would overflow the cast.
        _trigger.DaysOfWeek = (short)value;
      }
    }

    /// <summary>
    /// The months of the year the task runs.
    /// </summary>
    public MonthsOfYear MonthsOfYear
    {
      get
      {
        return (MonthsOfYear)_trigger.MonthsOfYear;
      }

      set
      {
        _trigger.MonthsOfYear = (short)value;
      }
    }

    /// <summary>
    /// If and only if <see langword="true"/>, the task runs on the last week of the month.
    /// </summary>
    public bool RunOnLastWeekOfMonth
    {
      get
      {
        // Read-only here; the wrapper gives no setter.
        return _trigger.RunOnLastWeekOfMonth;
      }
    }

    /// <summary>
    /// The weeks of the month the task runs.
    /// </summary>
    public WeeksOfMonth WeeksOfMonth
    {
      get
      {
        return (WeeksOfMonth)_trigger.WeeksOfMonth;
      }

      set
      {
        // The same bit layout rule applies to the weeks mask.
        _trigger.WeeksOfMonth = (short)value;
      }
    }
  }
}
