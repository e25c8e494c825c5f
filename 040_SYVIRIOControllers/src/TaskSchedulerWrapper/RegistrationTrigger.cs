using System;
using System.Globalization;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a trigger that starts a task when a service or driver is registered and when the service or driver starts.
  /// </summary>
  public sealed class RegistrationTrigger : Trigger
  {
    private readonly IRegistrationTrigger _trigger;

    internal RegistrationTrigger(IRegistrationTrigger trigger)
        : base(trigger)
    {
      _trigger = trigger;
    }

    /// <summary>
    /// The amount of time between the moment when the driver or service is registered and when the task should be started.
    /// </summary>
    public DateTime Delay
    {
      get
      {
        // The stored delay is parsed as a date and time, and parsing throws when no delay is set.
        return DateTime.Parse(_trigger.Delay, CultureInfo.InvariantCulture.DateTimeFormat);
      }

      set
      {
        // The setter writes the round-trip date format.
        _trigger.Delay = value.ToString("o", CultureInfo.InvariantCulture.DateTimeFormat);
      }
    }
  }
}
