using System;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Represents a task definition. This class cannot be inherited.
  /// </summary>
  public sealed class TaskDefinition : IDisposable
  {
    private readonly ITaskDefinition _taskDefinition;
    private ActionCollection _actions;
    private Principal _principal;
    private RegistrationInfo _registrationInfo;
    private TaskSettings _settings;
    private TriggerCollection _triggers;

    internal TaskDefinition(ITaskDefinition taskDefinition)
    {
      _taskDefinition = taskDefinition;
    }

    /// <summary>
    /// The actions that are performed by the task.
    /// </summary>
    public ActionCollection Actions
    {
      get
      {
        // Each child wrapper is created lazily and cached, so repeated reads return the same
        // instance, and Dispose releases it.
        return _actions ?? (_actions = new ActionCollection(_taskDefinition.Actions));
      }
    }

    /// <summary>
    /// Gets the COM object.
    /// </summary>
    /// <returns>The COM object.</returns>
    internal ITaskDefinition ComObject
    {
      get
      {
        // The raw COM object is still owned by this wrapper and is released when the wrapper is
        // disposed.
        return _taskDefinition;
      }
    }

    /// <summary>
    /// Custom data that is associated with a task.
    /// </summary>
    public string Data
    {
      get
      {
        return _taskDefinition.Data;
      }

      set
      {
        _taskDefinition.Data = value;
      }
    }

    /// <summary>
    /// The principal for the task which provides the security credentials for the task.
    /// </summary>
    public Principal Principal
    {
      get
      {
        return _principal ?? (_principal = new Principal(_taskDefinition.Principal));
      }
    }

    /// <summary>
    /// The information that is used to describe the task.
    /// </summary>
    public RegistrationInfo RegistrationInfo
    {
      get
      {
        return _registrationInfo ?? (_registrationInfo = new RegistrationInfo(_taskDefinition.RegistrationInfo));
      }
    }

    /// <summary>
    /// Defines how the Task Scheduler performs the task.
    /// </summary>
    public TaskSettings Settings
    {
      get
      {
        return _settings ?? (_settings = new TaskSettings(_taskDefinition.Settings));
      }
    }

    /// <summary>
    /// The triggers that define when the task will be run.
    /// </summary>
    public TriggerCollection Triggers
    {
      get
      {
        return _triggers ?? (_triggers = new TriggerCollection(_taskDefinition.Triggers));
      }
    }

    /// <summary>
    /// The XML-formatted definition of the task.
    /// </summary>
    public string XmlText
    {
      get
      {
        return _taskDefinition.XmlText;
      }

      set
      {
        _taskDefinition.XmlText = value;
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="TaskDefinition"/> instance.
    /// </summary>
    public void Dispose()
    {
      // Child wrappers are released first, then the definition's own COM object.
      _actions?.Dispose();
      _principal?.Dispose();
      _registrationInfo?.Dispose();
      _settings?.Dispose();
      _triggers?.Dispose();
      ComRelease.Release(_taskDefinition);
    }
  }
}
