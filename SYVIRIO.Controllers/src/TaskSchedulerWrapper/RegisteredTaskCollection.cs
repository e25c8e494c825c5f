using System;
using System.Collections.Generic;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Represents a collection of registered tasks.
  /// </summary>
  public sealed class RegisteredTaskCollection : IReadOnlyCollection<RegisteredTask>, IDisposable
  {
    /// <summary>
    /// The wrappers from the last enumeration are kept here so they can be disposed later.
    /// </summary>
    private readonly IRegisteredTaskCollection _registeredTasks;
    private readonly List<RegisteredTask> _boundRegisteredTasks = new List<RegisteredTask>();

    internal RegisteredTaskCollection(IRegisteredTaskCollection registeredTasks)
    {
      _registeredTasks = registeredTasks;
    }

    /// <summary>
    /// Releases all resources used by this <see cref="RegisteredTaskCollection"/> instance.
    /// </summary>
    public void Dispose()
    {
      ResetRegisteredTasks();

      ComRelease.Release(_registeredTasks);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="IEnumerator{T}"/> object that can be used to iterate through the collection.</returns>
    public IEnumerator<RegisteredTask> GetEnumerator()
    {
      // Enumerating again disposes the tasks from the previous pass, and their definitions with
      // them.
      ResetRegisteredTasks();
      _boundRegisteredTasks.Capacity = _registeredTasks.Count;

      // Every registered task is wrapped eagerly, so one pass holds a COM reference per task until
      // the next reset or Dispose.
      foreach (IRegisteredTask registeredTask in _registeredTasks)
      {
        _boundRegisteredTasks.Add(new RegisteredTask(registeredTask));
      }

      return _boundRegisteredTasks.GetEnumerator();
    }

    /// <summary>
    /// Gets the number of items in the collection.
    /// </summary>
    public int Count
    {
      get
      {
        // Read live from COM, so the count can differ from the number of wrappers bound during the
        // last enumeration.
        return _registeredTasks.Count;
      }
    }

    private void ResetRegisteredTasks()
    {
      for (int i = 0; i < _boundRegisteredTasks.Count; ++i)
      {
        _boundRegisteredTasks[i].Dispose();
      }

      _boundRegisteredTasks.Clear();
    }
  }
}
