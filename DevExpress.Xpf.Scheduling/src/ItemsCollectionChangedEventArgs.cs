/*
 * Reports a change to a scheduler items collection of a given item type. It wraps the standard
 * NotifyCollectionChangedEventArgs together with the collection itself.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
namespace DevExpress.Xpf.Scheduling {
	public class ItemsCollectionChangedEventArgs : EventArgs {
		IEnumerable collection;
		NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs;
		ItemType itemType;
		public ItemsCollectionChangedEventArgs(ItemType itemType, NotifyCollectionChangedEventArgs e, IEnumerable collection) {
			this.itemType = itemType;
			this.collection = collection;
			this.notifyCollectionChangedEventArgs = e;
		}
		public ItemType ItemType { get { return itemType; } }
		public IEnumerable Collection { get { return collection; } }
		/// <summary>
		/// Each of these reads the wrapped arguments on demand, so a null e makes them throw. For a
		/// Reset action, NewItems and OldItems are null and both indices are -1.
		/// </summary>
		public NotifyCollectionChangedAction Action { get { return notifyCollectionChangedEventArgs.Action; } }
		public IList NewItems { get { return notifyCollectionChangedEventArgs.NewItems; } }
		public IList OldItems { get { return notifyCollectionChangedEventArgs.OldItems; } }
		public int NewStartingIndex { get { return notifyCollectionChangedEventArgs.NewStartingIndex; } }
		public int OldStartingIndex { get { return notifyCollectionChangedEventArgs.OldStartingIndex; } }
	}
}
