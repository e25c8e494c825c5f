using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a trigger that starts a task once, at its start boundary. This class cannot be inherited.
  /// </summary>
  public sealed class TimeTrigger : Trigger
  {
    internal TimeTrigger(ITimeTrigger trigger)
        : base(trigger)
    {
    }
  }
}
