using System;
using System.Xml;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines a boot trigger. This class cannot be inherited.
  /// </summary>
  public sealed class BootTrigger : Trigger
  {
    private readonly IBootTrigger _trigger;

    internal BootTrigger(IBootTrigger trigger)
        : base(trigger)
    {
      _trigger = trigger;
      // A new boot trigger with no delay gets the 30 second default; an empty string counts as no
      // delay.
      if (string.IsNullOrEmpty(trigger.Delay))
      {
        Delay = DefaultDelay;
      }
    }

    /// <summary>
    /// Default task delay as in this class' constructor
    /// </summary>
    public static readonly TimeSpan? DefaultDelay = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Gets or sets the time the trigger waits after the system starts, before the task starts. Set to <see langword="null"/> to remove.
    /// </summary>
    public TimeSpan? Delay
    {
      get
      {
        // The delay is stored as an XML duration, so 30 seconds reads back from "PT30S".
        return _trigger.Delay != null ? XmlConvert.ToTimeSpan(_trigger.Delay) : null;
      }

      set
      {
        // Null clears the delay on the COM object.
        _trigger.Delay = value == null ? null : XmlConvert.ToString(value.Value);
      }
    }
  }
}
