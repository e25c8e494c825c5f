using System;
using System.Globalization;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Specifies a Component Object Model (COM) handler to perform an action. This class cannot be inherited.
  /// </summary>
  public sealed class ComHandlerAction : Action
  {
    private readonly IComHandlerAction _action;

    internal ComHandlerAction(IComHandlerAction action)
        : base(action)
    {
      _action = action;
    }

    /// <summary>
    /// The CLSID of the COM handler component.
    /// </summary>
    public Guid ClassId
    {
      get
      {
        // Guid.Parse throws if the stored class id is null or not a GUID.
        return Guid.Parse(_action.ClassId);
      }

      set
      {
        // The "B" format writes the braced form, for example
        // {00000000-0000-0000-0000-000000000000}.
        _action.ClassId = value.ToString("B", CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Data to be passed to the COM handler instance.
    /// </summary>
    public string Data
    {
      get
      {
        // Passed through unchanged; this wrapper does not check the value.
        return _action.Data;
      }

      set
      {
        _action.Data = value;
      }
    }
  }
}
