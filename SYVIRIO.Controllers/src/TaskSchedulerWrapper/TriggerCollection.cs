using System;
using System.Collections.Generic;
using SYVIRIO.Controllers.Properties;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// The triggers of a task definition. This class cannot be inherited.
  /// </summary>
  public sealed class TriggerCollection : IReadOnlyCollection<Trigger>, IDisposable
  {
    private static readonly Dictionary<Type, _TASK_TRIGGER_TYPE2> TriggerTypes = new Dictionary<Type, _TASK_TRIGGER_TYPE2>
    {
      { typeof(BootTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_BOOT },
      { typeof(MonthlyDaysOfWeekTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLYDOW },
      { typeof(MonthlyTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_MONTHLY },
      { typeof(RegistrationTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_REGISTRATION },
      { typeof(TimeTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME },
      { typeof(WeeklyTrigger), _TASK_TRIGGER_TYPE2.TASK_TRIGGER_WEEKLY },
    };

    private readonly ITriggerCollection _triggers;
    private readonly List<Trigger> _boundTriggers = new List<Trigger>();

    internal TriggerCollection(ITriggerCollection triggers)
    {
      _triggers = triggers;
    }

    public int Count => _triggers.Count;

    public void Clear() => _triggers.Clear();

    /// <summary>
    /// Creates a trigger of the given kind and adds it to the end of the collection.
    /// </summary>
    public TTrigger Create<TTrigger>()
        where TTrigger : Trigger
    {
      if (!TriggerTypes.TryGetValue(typeof(TTrigger), out _TASK_TRIGGER_TYPE2 type))
      {
        throw new ArgumentException(Resources.InvalidTriggerType);
      }

      return (TTrigger)Trigger.Bind(_triggers.Create(type));
    }

    /// <summary>
    /// As with the actions, enumerating again disposes the triggers of the last enumeration.
    /// </summary>
    public IEnumerator<Trigger> GetEnumerator()
    {
      ResetTriggers();
      foreach (ITrigger trigger in _triggers)
      {
        _boundTriggers.Add(Trigger.Bind(trigger));
      }

      return _boundTriggers.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
      ResetTriggers();
      ComRelease.Release(_triggers);
    }

    private void ResetTriggers()
    {
      foreach (Trigger trigger in _boundTriggers)
      {
        trigger.Dispose();
      }

      _boundTriggers.Clear();
    }
  }
}
