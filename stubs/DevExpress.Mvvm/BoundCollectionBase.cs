// Stand-in for DevExpress.Mvvm's bound collection (DevExpress WPF, outside code that no registry serves), written
// from 014's callers: a collection of items made from the objects of a source list and kept in step with it.
// Without a source it is a plain collection. With one, it holds one item per source object (CreateItemCore), follows
// the source's INotifyCollectionChanged or IBindingList changes, and writes its own Add/Remove through to the source
// list. Optional caches find items by id and by source object, and keep each item's index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Mvvm.Native {
	public abstract class BoundCollectionBase<T> : DXObservableCollection<T> where T : class {
		object sourceCore;
		readonly Dictionary<object, T> idCache = new Dictionary<object, T>();
		readonly Dictionary<object, T> sourceObjectCache = new Dictionary<object, T>(new ReferenceComparer());
		readonly Dictionary<object, T> pendingItems = new Dictionary<object, T>(new ReferenceComparer());
		bool writingToSource;

		protected abstract T CreateItemCore(object sourceObject);
		protected abstract object GetSourceObjectCore(T item);
		protected abstract object GetIdCore(T item);
		protected abstract int GetIndexCore(T item);
		protected abstract void SetIndexCore(T item, int value);
		protected virtual bool UseIdCache { get { return false; } }
		protected virtual bool UseIndexCache { get { return false; } }
		protected virtual bool UseSourceObjectCache { get { return false; } }
		/// <summary>Items of a new source may be made on several threads (in source order).</summary>
		protected virtual bool UseParallelGeneration { get { return false; } }

		public bool IsBound { get { return sourceCore != null; } }
		/// <summary>True when bound to a source that can't take new or removed objects.</summary>
		public bool IsReadOnly { get { return IsBound && (!(SourceList is IList list) || list.IsReadOnly || list.IsFixedSize); } }
		IList SourceList { get { return sourceCore as IList ?? (sourceCore as IListSource)?.GetList(); } }

		/// <summary>The source objects' list (or IListSource); null unbinds. Setting it remakes every item.</summary>
		protected object SourceCore {
			get { return sourceCore; }
			set {
				if(Equals(sourceCore, value)) return;
				OnSourceChanging(sourceCore, value);
				Unsubscribe(sourceCore);
				sourceCore = value;
				Reload();
				Subscribe(sourceCore);
			}
		}
		protected virtual void OnSourceChanging(object oldValue, object newValue) { }
		protected virtual void OnCollectionClearing() { }

		/// <summary>A new source object of the source list's element type (null without a source).</summary>
		protected virtual object CreateSourceObjectCore() {
			IList list = SourceList;
			if(list == null) return null;
			Type type = GetSourceObjectType(list.GetType(), false);
			return type == null ? null : Activator.CreateInstance(type);
		}
		/// <summary>The element type of a list or sequence type; object counts only when allowObject.</summary>
		public static Type GetSourceObjectType(Type listType, bool allowObject) {
			if(listType == null) return null;
			Type type = listType.IsArray ? listType.GetElementType()
				: new[] { listType }.Concat(listType.GetInterfaces())
					.Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>))
					.Select(x => x.GetGenericArguments()[0]).FirstOrDefault();
			if(type == null || (type == typeof(object) && !allowObject)) return null;
			return type;
		}

		protected T GetByIdCore(object id) {
			if(id == null) return null;
			if(UseIdCache) return idCache.TryGetValue(id, out T item) ? item : null;
			return this.FirstOrDefault(x => Equals(GetIdCore(x), id));
		}
		protected T GetBySourceObjectCore(object sourceObject) {
			if(sourceObject == null) return null;
			if(UseSourceObjectCache) return sourceObjectCache.TryGetValue(sourceObject, out T item) ? item : null;
			return this.FirstOrDefault(x => ReferenceEquals(GetSourceObjectCore(x), sourceObject));
		}
		protected void UpdateItemIdCore(T item, object oldId) {
			if(!UseIdCache) return;
			if(oldId != null && idCache.TryGetValue(oldId, out T cached) && cached == item)
				idCache.Remove(oldId);
			object id = GetIdCore(item);
			if(id != null) idCache[id] = item;
		}

		/// <summary>Remakes every item from the source objects.</summary>
		public void Refresh() { Reload(); }
		void Reload() {
			RaiseBeforeClear();
			OnCollectionClearing();
			ClearCaches();
			Items.Clear();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			IEnumerable source = SourceList ?? sourceCore as IEnumerable;
			if(source == null) return;
			List<object> sourceObjects = source.Cast<object>().ToList();
			List<T> items = UseParallelGeneration
				? sourceObjects.AsParallel().AsOrdered().Select(CreateItemCore).ToList()
				: sourceObjects.Select(CreateItemCore).ToList();
			InsertRange(0, items);
		}
		void InsertRange(int index, IList<T> items) {
			if(items.Count == 0) return;
			for(int i = 0; i < items.Count; i++) {
				Items.Insert(index + i, items[i]);
				AddToCaches(items[i]);
			}
			UpdateIndexes(index);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)items.ToList(), index));
		}
		void RemoveRange(int index, int count) {
			if(count <= 0) return;
			List<T> removed = Items.Skip(index).Take(count).ToList();
			for(int i = 0; i < count; i++) {
				RemoveFromCaches(Items[index]);
				Items.RemoveAt(index);
			}
			UpdateIndexes(index);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, (IList)removed, index));
		}

		void Subscribe(object source) {
			if(source is INotifyCollectionChanged notify)
				notify.CollectionChanged += OnSourceCollectionChanged;
			else if(SourceList is IBindingList bindingList)
				bindingList.ListChanged += OnSourceListChanged;
		}
		void Unsubscribe(object source) {
			if(source is INotifyCollectionChanged notify)
				notify.CollectionChanged -= OnSourceCollectionChanged;
			else if(((source as IList) ?? (source as IListSource)?.GetList()) is IBindingList bindingList)
				bindingList.ListChanged -= OnSourceListChanged;
		}
		bool NotifiesChanges { get { return sourceCore is INotifyCollectionChanged || SourceList is IBindingList; } }
		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					InsertRange(e.NewStartingIndex < 0 ? Count : e.NewStartingIndex, e.NewItems.Cast<object>().Select(TakeOrCreateItem).ToList());
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveSourceObjects(e.OldItems.Cast<object>());
					break;
				case NotifyCollectionChangedAction.Replace:
					RemoveSourceObjects(e.OldItems.Cast<object>());
					InsertRange(Math.Min(Math.Max(e.NewStartingIndex, 0), Count), e.NewItems.Cast<object>().Select(TakeOrCreateItem).ToList());
					break;
				case NotifyCollectionChangedAction.Move:
					T moved = Items[e.OldStartingIndex];
					Items.RemoveAt(e.OldStartingIndex);
					Items.Insert(e.NewStartingIndex, moved);
					UpdateIndexes(Math.Min(e.OldStartingIndex, e.NewStartingIndex));
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, moved, e.NewStartingIndex, e.OldStartingIndex));
					break;
				default:
					Reload();
					break;
			}
		}
		void OnSourceListChanged(object sender, ListChangedEventArgs e) {
			IList list = SourceList;
			switch(e.ListChangedType) {
				case ListChangedType.ItemAdded:
					InsertRange(e.NewIndex, new[] { TakeOrCreateItem(list[e.NewIndex]) });
					break;
				case ListChangedType.ItemDeleted:
					RemoveRange(e.NewIndex, 1);
					break;
				case ListChangedType.ItemChanged:
					break;
				default:
					Reload();
					break;
			}
		}
		void RemoveSourceObjects(IEnumerable<object> sourceObjects) {
			foreach(object sourceObject in sourceObjects) {
				T item = GetBySourceObjectCore(sourceObject);
				int index = item == null ? -1 : IndexOf(item);
				if(index >= 0) RemoveRange(index, 1);
			}
		}
		T TakeOrCreateItem(object sourceObject) {
			if(sourceObject != null && pendingItems.TryGetValue(sourceObject, out T item)) {
				pendingItems.Remove(sourceObject);
				return item;
			}
			return CreateItemCore(sourceObject);
		}

		protected override void InsertItem(int index, T item) {
			IList list = SourceList;
			object sourceObject = GetSourceObjectCore(item);
			if(list != null && sourceObject != null && !writingToSource && NotifiesChanges) {
				// The source list raises the change that brings the item in.
				pendingItems[sourceObject] = item;
				writingToSource = true;
				try {
					if(index >= list.Count) list.Add(sourceObject);
					else list.Insert(index, sourceObject);
				} finally {
					writingToSource = false;
					pendingItems.Remove(sourceObject);
				}
				return;
			}
			if(list != null && sourceObject != null && !list.Contains(sourceObject))
				list.Insert(Math.Min(index, list.Count), sourceObject);
			InsertRange(index, new[] { item });
		}
		protected override void RemoveItem(int index) {
			IList list = SourceList;
			object sourceObject = GetSourceObjectCore(Items[index]);
			if(list != null && sourceObject != null && NotifiesChanges && list.Contains(sourceObject)) {
				list.Remove(sourceObject);
				return;
			}
			if(list != null && sourceObject != null)
				list.Remove(sourceObject);
			RemoveRange(index, 1);
		}
		protected override void SetItem(int index, T item) {
			RemoveItem(index);
			InsertItem(index, item);
		}
		protected override void ClearItems() {
			IList list = SourceList;
			if(list != null) {
				foreach(object sourceObject in Items.Select(GetSourceObjectCore).Where(x => x != null).ToList())
					list.Remove(sourceObject);
				if(NotifiesChanges && Count == 0) return;
			}
			RaiseBeforeClear();
			OnCollectionClearing();
			ClearCaches();
			Items.Clear();
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		void AddToCaches(T item) {
			if(UseIdCache) {
				object id = GetIdCore(item);
				if(id != null) idCache[id] = item;
			}
			if(UseSourceObjectCache) {
				object sourceObject = GetSourceObjectCore(item);
				if(sourceObject != null) sourceObjectCache[sourceObject] = item;
			}
		}
		void RemoveFromCaches(T item) {
			if(UseIdCache) {
				object id = GetIdCore(item);
				if(id != null && idCache.TryGetValue(id, out T cached) && cached == item) idCache.Remove(id);
			}
			if(UseSourceObjectCache) {
				object sourceObject = GetSourceObjectCore(item);
				if(sourceObject != null) sourceObjectCache.Remove(sourceObject);
			}
		}
		void ClearCaches() {
			idCache.Clear();
			sourceObjectCache.Clear();
		}
		void UpdateIndexes(int from) {
			if(!UseIndexCache) return;
			for(int i = Math.Max(0, from); i < Items.Count; i++)
				SetIndexCore(Items[i], i);
		}

		class ReferenceComparer : IEqualityComparer<object> {
			bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
			int IEqualityComparer<object>.GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
		}
	}
}
