using System;
using System.Xml;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// How the Task Scheduler performs a task. This class cannot be inherited.
  /// </summary>
  public sealed class TaskSettings : IDisposable
  {
    private readonly ITaskSettings _settings;

    internal TaskSettings(ITaskSettings settings)
    {
      _settings = settings;
    }

    /// <summary>
    /// How long after its last trigger expires the task is deleted; null never deletes it.
    /// </summary>
    public TimeSpan? DeleteExpiredTaskAfter
    {
      get => string.IsNullOrEmpty(_settings.DeleteExpiredTaskAfter) ? null : XmlConvert.ToTimeSpan(_settings.DeleteExpiredTaskAfter);
      set => _settings.DeleteExpiredTaskAfter = value == null ? null : XmlConvert.ToString(value.Value);
    }

    public bool Enabled
    {
      get => _settings.Enabled;
      set => _settings.Enabled = value;
    }

    public bool Hidden
    {
      get => _settings.Hidden;
      set => _settings.Hidden = value;
    }

    public void Dispose()
    {
      ComRelease.Release(_settings);
    }
  }
}
