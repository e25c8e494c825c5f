using System;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Provides the methods to get information about a running task. This class cannot be inherited, however the task is still disposable, so util the class can be shared.
  /// </summary>
  public sealed class RunningTask : IDisposable
  {
    private readonly IRunningTask _runningTask;

    internal RunningTask(IRunningTask runningTask)
    {
      // The caller owns this reference and must call Dispose to release it.
      _runningTask = runningTask;
    }

    /// <summary>
    /// Releases all resources used by this <see cref="RunningTask"/> instance.
    /// </summary>
    public void Dispose()
    {
      ComRelease.Release(_runningTask);
    }
  }
}
