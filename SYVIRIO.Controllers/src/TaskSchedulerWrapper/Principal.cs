using System;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Defines the security context of the task. This class cannot be inherited, however the task is still disposable, so util the class can be shared.
  /// </summary>
  public sealed class Principal : IDisposable
  {
    /// <summary>
    /// The wrapper owns one COM reference, which Dispose releases.
    /// </summary>
    private readonly IPrincipal _principal;

    internal Principal(IPrincipal principal)
    {
      _principal = principal;
    }

    /// <summary>
    /// The security logon method that is required to run the tasks.
    /// </summary>
    public TaskLogOnType LogOnType
    {
      // The value passes through without conversion.
      get
      {
        return (TaskLogOnType)_principal.LogonType;
      }

      set
      {
        _principal.LogonType = (_TASK_LOGON_TYPE)value;
      }
    }

    /// <summary>
    /// The identifier of the principal.
    /// </summary>
    public string UserId
    {
      get
      {
        return _principal.UserId;
      }

      set
      {
        _principal.UserId = value;
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="Principal"/> instance.
    /// </summary>
    public void Dispose()
    {
      // After Dispose any property access on this wrapper reaches a released COM object.
      ComRelease.Release(_principal);
    }
  }
}
