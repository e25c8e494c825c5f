// Stand-in for DevExpress.Xpf.Bars.Native's converting collection (DevExpress WPF, outside code that no registry
// serves), written from 014's callers: a collection that holds Selector(x) for every x of Source, in order, and
// follows Source's changes when Source raises them.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace DevExpress.Xpf.Bars.Native {
	public class ObservableCollectionConverter<TSource, TTarget> : ObservableCollection<TTarget> {
		IEnumerable source;
		Func<TSource, TTarget> selector;
		public IEnumerable Source {
			get { return source; }
			set {
				if(source == value) return;
				if(source is INotifyCollectionChanged oldNotify) oldNotify.CollectionChanged -= OnSourceCollectionChanged;
				source = value;
				if(source is INotifyCollectionChanged newNotify) newNotify.CollectionChanged += OnSourceCollectionChanged;
				OnReset();
			}
		}
		public Func<TSource, TTarget> Selector {
			get { return selector; }
			set { selector = value; OnReset(); }
		}
		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add: OnAdd(e.NewStartingIndex, e.NewItems); break;
				case NotifyCollectionChangedAction.Remove: OnRemove(e.OldStartingIndex, e.OldItems); break;
				case NotifyCollectionChangedAction.Replace:
					OnRemove(e.OldStartingIndex, e.OldItems);
					OnAdd(e.NewStartingIndex, e.NewItems);
					break;
				default: OnReset(); break;
			}
		}
		/// <summary>Inserts the converted items at index (at the end when index is outside the collection).</summary>
		protected virtual void OnAdd(int index, IList items) {
			if(selector == null) return;
			int at = index >= 0 && index <= Count ? index : Count;
			foreach(TSource item in items.Cast<TSource>())
				Insert(at++, selector(item));
		}
		protected virtual void OnRemove(int index, IList items) {
			for(int i = 0; i < items.Count && index >= 0 && index < Count; i++)
				RemoveAt(index);
		}
		/// <summary>Rebuilds the collection from Source.</summary>
		protected virtual void OnReset() {
			Clear();
			if(source == null || selector == null) return;
			foreach(TSource item in source.Cast<TSource>())
				Add(selector(item));
		}
	}
}
