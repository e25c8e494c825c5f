using System;
using System.Globalization;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Provides information about a registered task. This class cannot be inherited, however the task is still disposable, so util the class can be shared.
  /// </summary>
  public sealed class RegistrationInfo : IDisposable
  {
    private readonly IRegistrationInfo _registrationInfo;

    internal RegistrationInfo(IRegistrationInfo registrationInfo)
    {
      _registrationInfo = registrationInfo;
    }

    /// <summary>
    /// The author of the task.
    /// </summary>
    public string Author
    {
      get
      {
        return _registrationInfo.Author;
      }

      set
      {
        // Author and description are passed through unchanged.
        _registrationInfo.Author = value;
      }
    }

    /// <summary>
    /// The date and time when the task was registered.
    /// </summary>
    public DateTime? Date
    {
      get
      {
        // A null date gives null; the text is parsed with invariant rules, so a round-trip value
        // such as 2020-01-01T00:00:00 reads back.
        return _registrationInfo.Date != null ? DateTime.Parse(_registrationInfo.Date, CultureInfo.InvariantCulture.DateTimeFormat) : null;
      }

      set
      {
        // Round-trip "o" format; null clears the date.
        _registrationInfo.Date = value?.ToString("o", CultureInfo.InvariantCulture.DateTimeFormat);
      }
    }

    /// <summary>
    /// The description of the task.
    /// </summary>
    public string Description
    {
      get
      {
        return _registrationInfo.Description;
      }

      set
      {
        _registrationInfo.Description = value;
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="RegistrationInfo"/> instance.
    /// </summary>
    public void Dispose()
    {
      ComRelease.Release(_registrationInfo);
    }
  }
}
