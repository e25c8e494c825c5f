using System;
using System.Runtime.InteropServices;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Represents a task that is registered and contains information about the last time it ran. This class cannot be inherited.
  /// </summary>
  public sealed class RegisteredTask : IDisposable
  {
    private readonly IRegisteredTask _registeredTask;
    private TaskDefinition _definition;

    internal RegisteredTask(IRegisteredTask registeredTask)
    {
      _registeredTask = registeredTask;
    }

    /// <summary>
    /// Gets the task definition.
    /// </summary>
    public TaskDefinition Definition
    {
      get
      {
        // Created once on first access and disposed with this task.
        return _definition ?? (_definition = new TaskDefinition(_registeredTask.Definition));
      }
    }

    /// <summary>
    /// Indicates the result returned by the last run of this task. The meanings of this property's values are also contained in the ResultCodes class.
    /// </summary>
    public int LastRunResult
    {
      get
      {
        return _registeredTask.LastTaskResult;
      }
    }

    /// <summary>
    /// The time when the task was started. The time is local. The time is set to <see langword="null"/> if the task has never ran before.
    /// </summary>
    public DateTime? LastRunTime
    {
      get
      {
        // The COM side reports "never ran" as the OLE date zero (30 December 1899), which is
        // mapped to null; other times are marked local.
        return _registeredTask.LastRunTime != DateTime.FromOADate(0) ? DateTime.SpecifyKind(_registeredTask.LastRunTime, DateTimeKind.Local) : null;
      }
    }

    /// <summary>
    /// The name of the task.
    /// </summary>
    public string Name
    {
      get
      {
        return _registeredTask.Name;
      }
    }

    /// <summary>
    /// The time when the task is scheduled to run next. The time is local. The time is set to <see langword="null"/> if the task does not have any triggers that will start it again.
    /// </summary>
    public DateTime? NextRunTime
    {
      get
      {
        // The same zero-date rule means "no next run".
        return _registeredTask.NextRunTime != DateTime.FromOADate(0) ? DateTime.SpecifyKind(_registeredTask.NextRunTime, DateTimeKind.Local) : null;
      }
    }

    /// <summary>
    /// The path to where the task is stored.
    /// </summary>
    public string Path
    {
      get
      {
        return _registeredTask.Path;
      }
    }

    /// <summary>
    /// The state of the task. This is a value from the <see cref="TaskState"/> enumeration.
    /// </summary>
    public string State
    {
      get
      {
        // The numeric state is turned into a localized display string, so the returned text
        // depends on the UI culture.
        return ((TaskState)_registeredTask.State).Localized();
      }
    }

    /// <summary>
    /// Gets the times the registered task will run during the time period you specify.
    /// </summary>
    /// <param name="start">The date and time of the start of the period to get the task run times.
    /// Note that both DateTime values are entered as a local time, not as a UTC time.</param>
    /// <param name="end">The date and time of the end of the period to get the task run times.
    /// Note that both DateTime values are entered as a local time, not as a UTC time.</param>
    /// <param name="count">The number of runtimes to retrieve.</param>
    /// <returns>An array of DateTime values that specify the time a registered task will run.</returns>
    public DateTime[] GetRunTimes(DateTime start, DateTime end, int count)
    {
      _SYSTEMTIME startSystemTime = ToSystemTime(start);
      _SYSTEMTIME endSystemTime = ToSystemTime(end);
      // A negative count wraps to a very large unsigned value in this cast.
      uint c = (uint)count;
      IntPtr runTime = IntPtr.Zero;

      // A pinned slot receives the pointer to the array that the task scheduler allocates; the
      // array is freed with FreeCoTaskMem in the finally block.
      GCHandle runTimesHandle = GCHandle.Alloc(runTime, GCHandleType.Pinned);
      DateTime[] result;
      try
      {
        _registeredTask.GetRunTimes(ref startSystemTime, ref endSystemTime, ref c, runTimesHandle.AddrOfPinnedObject());
        // On return c holds the number of times actually filled in, which can be fewer than
        // requested.
        result = new DateTime[c];
        runTime = (IntPtr)runTimesHandle.Target;

        for (uint i = 0; i < c; ++i)
        {
          result[i] = ToDateTime(Marshal.PtrToStructure<_SYSTEMTIME>(runTime));
          // Moves the pointer forward by one SYSTEMTIME record to reach the next entry.
          runTime += Marshal.SizeOf<_SYSTEMTIME>();
        }
      }
      finally
      {
        Marshal.FreeCoTaskMem((IntPtr)runTimesHandle.Target);
        runTimesHandle.Free();
      }

      return result;
    }

    /// <summary>
    /// Runs the task immediately using the identification and security configuration values of the registered task definition.
    /// </summary>
    public RunningTask Run()
    {
      // Passing null runs the task without parameters. The caller owns the returned RunningTask
      // and must dispose it.
      return new RunningTask(_registeredTask.Run(null));
    }

    /// <summary>
    /// Instructs the Task Scheduler service to stop the registered task.
    /// </summary>
    public void Stop()
    {
      // The argument 0 is the reserved flags value.
      _registeredTask.Stop(0);
    }

    /// <summary>
    /// Releases all resources used by this <see cref="RegisteredTask"/> instance.
    /// </summary>
    public void Dispose()
    {
      // The cached definition is released before the task that produced it.
      _definition?.Dispose();

      ComRelease.Release(_registeredTask);
    }

    private static DateTime ToDateTime(_SYSTEMTIME sysTime)
    {
      // SYSTEMTIME fields are taken as local time, matching what GetRunTimes documents for its
      // inputs.
      return new DateTime(sysTime.wYear, sysTime.wMonth, sysTime.wDay, sysTime.wHour, sysTime.wMinute, sysTime.wSecond, sysTime.wMilliseconds, DateTimeKind.Local);
    }

    private static _SYSTEMTIME ToSystemTime(DateTime dateTime)
    {
      // Every field, including the weekday, is set, so the struct counts as definitely assigned.
      _SYSTEMTIME result;  // No need to zero initialize it, because we set all items
      result.wYear = (ushort)dateTime.Year;
      result.wMonth = (ushort)dateTime.Month;
      result.wDay = (ushort)dateTime.Day;
      result.wDayOfWeek = (ushort)dateTime.DayOfWeek;
      result.wHour = (ushort)dateTime.Hour;
      result.wMinute = (ushort)dateTime.Minute;
      result.wSecond = (ushort)dateTime.Second;
      result.wMilliseconds = (ushort)dateTime.Millisecond;
      return result;
    }
  }
}
