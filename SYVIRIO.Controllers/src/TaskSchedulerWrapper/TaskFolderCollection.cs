using System;
using System.Collections.Generic;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// The sub-folders of a task folder. This class cannot be inherited.
  /// </summary>
  public sealed class TaskFolderCollection : IReadOnlyCollection<TaskFolder>, IDisposable
  {
    private readonly ITaskFolderCollection _folders;

    internal TaskFolderCollection(ITaskFolderCollection folders)
    {
      _folders = folders;
    }

    public int Count => _folders.Count;

    /// <summary>
    /// Each folder handed out is the caller's to dispose.
    /// </summary>
    public IEnumerator<TaskFolder> GetEnumerator()
    {
      foreach (ITaskFolder folder in _folders)
      {
        yield return new TaskFolder(folder);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
      ComRelease.Release(_folders);
    }
  }
}
