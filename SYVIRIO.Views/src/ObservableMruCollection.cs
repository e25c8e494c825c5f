/*
 * Keeps a most-recently-used list: Add puts a new item at index 0 or moves an existing match
 * there, then trims the oldest items from the end until Count fits MaxSize. Matching uses the
 * supplied comparer when present, otherwise the base collection's default equality.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace SYVIRIO.Views
{
    [PublicAPI]
    public sealed class ObservableMruCollection<T> : ObservableCollection<T>
    {
        private readonly IEqualityComparer<T> _itemComparer;
        private readonly int _maxSize;

        public ObservableMruCollection(int maxSize, IEqualityComparer<T> itemComparer)
        {
            _maxSize = maxSize;
            _itemComparer = itemComparer;
        }

        public int MaxSize => _maxSize;

        /// <summary>
        /// Hides rather than overrides, so only calls made through this type get MRU behaviour.
        /// With MaxSize 3 and [A,B,C], Add(D) gives [D,A,B,C] then [D,A,B]; Add(B) instead moves B
        /// to give [B,A,C].
        /// </summary>
        public new void Add(T item)
        {
            var idx = IndexOf(item);

            if (idx < 0)
            {
                Insert(0, item);
            }
            else
            {
                Move(idx, 0);
            }

            RemoveOverflow();
        }

        public new int IndexOf(T item)
        {
            var result = -1;

            if (_itemComparer != null)
            {
                // The first match wins, so a later duplicate is never found.
                for (var i = 0; i < Count; i++)
                {
                    if (!_itemComparer.Equals(item, this[i]))
                    {
                        continue;
                    }

                    result = i;
                    break;
                }
            }
            else
            {
                result = base.IndexOf(item);
            }

            return result;
        }

        private void RemoveOverflow()
        {
            // A MaxSize of zero or less means no limit.
            if (MaxSize <= 0)
            {
                return;
            }

            while (Count > MaxSize)
            {
                RemoveAt(Count - 1);
            }
        }
    }
}
