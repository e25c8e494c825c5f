using System;
using System.Collections.Generic;
using SYVIRIO.Controllers.Properties;
using TaskSchd.Interop;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
  /// <summary>
  /// Represents a collection of actions. This class cannot be inherited.
  /// </summary>
  public sealed class ActionCollection : IReadOnlyCollection<Action>, IDisposable
  {
    /// <summary>
    /// Wrapper objects handed out by the last enumeration; they are disposed on the next
    /// enumeration or on Dispose.
    /// </summary>
    private readonly IActionCollection _actions;
    private readonly List<Action> _boundActions = new List<Action>();

    internal ActionCollection(IActionCollection actions)
    {
      _actions = actions;
    }

    /// <summary>
    /// Removes all the actions from the collection.
    /// </summary>
    public void Clear()
    {
      _actions.Clear();
    }

    /// <summary>
    /// Creates an action and adds it to the end of the action collection.
    /// </summary>
    /// <typeparam name="TAction">The type of the action. This can be either <see cref="ComHandlerAction"/> or <see cref="ExecAction"/>.</typeparam>
    /// <returns>The new <see cref="Action"/> object.</returns>
    public TAction Create<TAction>()
        where TAction : Action
    {
      // Only the two action kinds below are supported; any other Action subtype throws
      // ArgumentException.
      if (typeof(TAction) == typeof(ComHandlerAction))
      {
        return (TAction)(Action)new ComHandlerAction((IComHandlerAction)_actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_COM_HANDLER));
      }

      if (typeof(TAction) == typeof(ExecAction))
      {
        return (TAction)(Action)new ExecAction((IExecAction)_actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC));
      }

      throw new ArgumentException(Resources.InvalidActionType);
    }

    /// <summary>
    /// Releases all resources used by this <see cref="ActionCollection"/>.
    /// </summary>
    public void Dispose()
    {
      // Bound wrappers are released before the collection's own COM object.
      ResetActions();

      ComRelease.Release(_actions);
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
    public IEnumerator<Action> GetEnumerator()
    {
      // Enumerating disposes the wrappers from any earlier enumeration, so items kept from an
      // older pass must not be used after enumerating again.
      ResetActions();
      // Sized to the live COM count to avoid regrowth while the list fills.
      _boundActions.Capacity = _actions.Count;

      foreach (IAction action in _actions)
      {
        _boundActions.Add(Action.Bind(action));
      }

      return _boundActions.GetEnumerator();
    }

    /// <summary>
    /// Gets the number of items in the collection.
    /// </summary>
    public int Count
    {
      get
      {
        return _actions.Count;
      }
    }

    private void ResetActions()
    {
      for (int i = 0; i < _boundActions.Count; ++i)
      {
        _boundActions[i].Dispose();
      }

      _boundActions.Clear();
    }
  }
}
