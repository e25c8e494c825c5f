using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Specifies the path to an executable file.
  /// </summary>
  public sealed class ExecAction : Action
  {
    private readonly IExecAction _action;

    internal ExecAction(IExecAction action)
        : base(action)
    {
      _action = action;
    }

    /// <summary>
    /// The command-line arguments.
    /// </summary>
    public string Arguments
    {
      get
      {
        // All three properties pass values straight to the COM action without validation.
        return _action.Arguments;
      }

      set
      {
        _action.Arguments = value;
      }
    }

    /// <summary>
    /// The path to an executable file.
    /// </summary>
    public string Path
    {
      get
      {
        return _action.Path;
      }

      set
      {
        // No check is made here that the path exists.
        _action.Path = value;
      }
    }

    /// <summary>
    /// The directory to start in.
    /// </summary>
    public string WorkingDirectory
    {
      get
      {
        return _action.WorkingDirectory;
      }

      set
      {
        _action.WorkingDirectory = value;
      }
    }
  }
}
