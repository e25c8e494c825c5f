using System;
using System.Xml;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines the repetition pattern of the task. This class cannot be inherited, however the task is still disposable, so util the class can be shared.
  /// </summary>
  public sealed class RepetitionPattern : IDisposable
  {
    private readonly IRepetitionPattern _repetitionPattern;

    internal RepetitionPattern(IRepetitionPattern repetitionPattern)
    {
      _repetitionPattern = repetitionPattern;
    }

    /// <summary>
    /// The amount of time between each restart of the task. Set to <see langword="null"/> for no interval.
    /// </summary>
    public TimeSpan? Interval
    {
      get
      {
        // The interval is an XML duration, for example PT1H for one hour; null means no
        // repetition.
        return _repetitionPattern.Interval != null ? XmlConvert.ToTimeSpan(_repetitionPattern.Interval) : null;
      }

      set
      {
        _repetitionPattern.Interval = value == null ? null : XmlConvert.ToString(value.Value);
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="RepetitionPattern"/> instance.
    /// </summary>
    public void Dispose()
    {
      // Releases only this pattern's COM reference.
      ComRelease.Release(_repetitionPattern);
    }
  }
}
