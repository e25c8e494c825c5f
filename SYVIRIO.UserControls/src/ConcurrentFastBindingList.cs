/*
 * A BindingList that tracks its items by a key from the supplied key function, with a
 * ConcurrentDictionary mapping each key to its current item so an update finds the old entry
 * without scanning the list. ListChanged notifications can be routed to a dispatcher's thread
 * through BindInvokeContext. Batch updates turn notifications off and can fire a single reset
 * afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
    public sealed class ConcurrentFastBindingList<TKey, TValue> : BindingList<TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> _dict = new ConcurrentDictionary<TKey, TValue>();
        private readonly Func<TValue, TKey> _keyFunc;
        private DispatcherObject _invokeContext;

        public ConcurrentFastBindingList(Func<TValue, TKey> keyFunc) :
            this(keyFunc, Array.Empty<TValue>())
        { }

        public ConcurrentFastBindingList(Func<TValue, TKey> keyFunc, DispatcherObject context) :
            this(keyFunc, Array.Empty<TValue>())
        {
            BindInvokeContext(context);
        }

        public ConcurrentFastBindingList(Func<TValue, TKey> keyFunc, IEnumerable<TValue> items)
        {
            Argument.NotNull(keyFunc, nameof(keyFunc));
            Argument.NotNull(items, nameof(items));

            _keyFunc = keyFunc;
            // Notifications are off while the initial items load, so listeners see no per-item
            // events during construction.
            RaiseListChangedEvents = false;
            AddOrUpdate(items);
            RaiseListChangedEvents = true;
        }

        public void AddOrUpdate(TValue item)
        {
            var key = _keyFunc(item);

            // An item already stored under the same key is taken out first, so an update moves the
            // item to the end; e.g. updating A in [A, C] gives [C, A'].
            if (_dict.TryGetValue(key, out var value))
            {
                Remove(value);
            }

            _dict[key] = item;
            Add(item);
        }

        public void AddOrUpdate(IEnumerable<TValue> items)
        {
            Argument.NotNull(items, nameof(items));

            foreach (var item in items)
            {
                AddOrUpdate(item);
            }
        }

        public void AddOrUpdateBatch(IEnumerable<TValue> items, bool refreshBindingAfterUpdate)
        {
            Argument.NotNull(items, nameof(items));
            // The previous flag is restored in finally, so an exception from the key function
            // doesn't leave notifications switched off.
            var raiseListChangedEvents = RaiseListChangedEvents;
            try
            {
                RaiseListChangedEvents = false;
                AddOrUpdate(items);
            }
            finally
            {
                RaiseListChangedEvents = raiseListChangedEvents;
            }
            if (refreshBindingAfterUpdate)
            {
                ResetBindings();
            }
        }

        public void BindInvokeContext(DispatcherObject context) => _invokeContext = context;

        public void RemoveItem(TValue item)
        {
            var key = _keyFunc(item);
            // If the key isn't tracked, the given item itself is removed by equality.
            Remove(_dict.TryRemove(key, out var value) ? value : item);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Raised directly when no context is bound or the caller is already on its thread;
            // otherwise this method re-enters itself synchronously on the dispatcher thread, where
            // CheckAccess then passes.
            if (_invokeContext is null || _invokeContext.CheckAccess())
            {
                base.OnListChanged(e);
                return;
            }
            try
            {
                // An ObjectDisposedException from the invoke is swallowed, so that notification is
                // dropped.
                _invokeContext?.Dispatcher.Invoke(new Action<ListChangedEventArgs>(OnListChanged), e);
            }
            catch (ObjectDisposedException) { }
        }
    }
}
