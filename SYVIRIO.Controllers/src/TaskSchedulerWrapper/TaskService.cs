using System;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Connects to the Task Scheduler service of this computer. This class cannot be inherited.
  /// </summary>
  public sealed class TaskService : IDisposable
  {
    private readonly ITaskService _taskService;

    public TaskService()
    {
      _taskService = new TaskSchedulerClass();
      _taskService.Connect(null, null, null, null);
    }

    /// <summary>
    /// The root folder of the task scheduler; the caller disposes it.
    /// </summary>
    public TaskFolder RootFolder => new TaskFolder(_taskService.GetFolder("\\"));

    /// <summary>
    /// Creates an empty task definition to be filled and registered.
    /// </summary>
    public TaskDefinition NewTask() => new TaskDefinition(_taskService.NewTask(0));

    public void Dispose()
    {
      ComRelease.Release(_taskService);
    }
  }
}
