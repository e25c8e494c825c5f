using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a trigger that starts a task on chosen days of the week. This class cannot be inherited.
  /// </summary>
  public sealed class WeeklyTrigger : Trigger
  {
    private readonly IWeeklyTrigger _trigger;

    internal WeeklyTrigger(IWeeklyTrigger trigger)
        : base(trigger)
    {
      _trigger = trigger;
    }

    /// <summary>
    /// The days of the week the task runs; the bits are those of the COM mask.
    /// </summary>
    public DaysOfWeek DaysOfWeek
    {
      get => (DaysOfWeek)_trigger.DaysOfWeek;
      set => _trigger.DaysOfWeek = (short)value;
    }
  }
}
