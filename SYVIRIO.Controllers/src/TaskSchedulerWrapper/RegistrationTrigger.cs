using System;
using System.Globalization;
using System.Xml;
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
        // The stored delay is parsed as a duration and returned as ticks from DateTime.MinValue, and parsing throws when no delay is set.
        return new DateTime(XmlConvert.ToTimeSpan(_trigger.Delay).Ticks);
      }

      set
      {
        // The setter writes the ticks of the value as a duration.
        _trigger.Delay = XmlConvert.ToString(new TimeSpan(value.Ticks));
      }
    }
  }
}
