// Stand-in for DevExpress.Mvvm's collection binding (DevExpress WPF, outside code that no registry serves), written
// from 014's callers: keeps a target list equal to a source sequence with each item converted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DevExpress.Mvvm {
	public static class CollectionBindingHelper {
		/// <summary>
		/// Fills target with itemConverter(x) for every x of source (at once unless fillNow is false) and keeps it so
		/// while source raises changes; weakSubscription holds the target weakly. Disposing ends the binding.
		/// </summary>
		public static IDisposable BindOneWay<TTarget, TSource>(IList<TTarget> target, Func<TSource, TTarget> itemConverter, IEnumerable<TSource> source, bool weakSubscription = false, bool fillNow = true) {
			return BindOneWay(target, itemConverter, (IEnumerable)source, weakSubscription, fillNow);
		}
		public static IDisposable BindOneWay<TTarget, TSource>(IList<TTarget> target, Func<TSource, TTarget> itemConverter, IEnumerable source, bool weakSubscription = false, bool fillNow = true) {
			Binding<TTarget, TSource> binding = new Binding<TTarget, TSource>(target, itemConverter, source, weakSubscription);
			if(fillNow) binding.Reset();
			return binding;
		}
		/// <summary>As BindOneWay, called on the source.</summary>
		public static IDisposable BindOneWay<TTarget, TSource>(this IEnumerable<TSource> source, IList<TTarget> target, Func<TSource, TTarget> itemConverter) {
			return BindOneWay(target, itemConverter, source);
		}
		/// <summary>
		/// Keeps target and source lists alike both ways: a change of either remakes the other through convert or
		/// convertBack. fillNow fills target from source at once; both lists are held strongly, whatever weakSubscription
		/// says. Disposing ends the binding.
		/// </summary>
		public static IDisposable Bind<TTarget>(this IList<TTarget> target, Func<object, TTarget> convert, Func<TTarget, object> convertBack, IList source, bool weakSubscription, bool fillNow) {
			TwoWayBinding<TTarget> binding = new TwoWayBinding<TTarget>(target, convert, convertBack, source);
			if(fillNow) binding.FillTarget();
			return binding;
		}
		class TwoWayBinding<TTarget> : IDisposable {
			readonly IList<TTarget> target;
			readonly Func<object, TTarget> convert;
			readonly Func<TTarget, object> convertBack;
			readonly IList source;
			bool syncing;
			public TwoWayBinding(IList<TTarget> target, Func<object, TTarget> convert, Func<TTarget, object> convertBack, IList source) {
				this.target = target; this.convert = convert; this.convertBack = convertBack; this.source = source;
				if(source is INotifyCollectionChanged sourceNotify) sourceNotify.CollectionChanged += OnSourceChanged;
				if(target is INotifyCollectionChanged targetNotify) targetNotify.CollectionChanged += OnTargetChanged;
			}
			void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) { FillTarget(); }
			void OnTargetChanged(object sender, NotifyCollectionChangedEventArgs e) {
				if(syncing) return;
				syncing = true;
				try {
					source.Clear();
					foreach(TTarget item in target.ToList()) source.Add(convertBack(item));
				} finally { syncing = false; }
			}
			public void FillTarget() {
				if(syncing) return;
				syncing = true;
				try {
					target.Clear();
					foreach(object item in source.Cast<object>().ToList()) target.Add(convert(item));
				} finally { syncing = false; }
			}
			public void Dispose() {
				if(source is INotifyCollectionChanged sourceNotify) sourceNotify.CollectionChanged -= OnSourceChanged;
				if(target is INotifyCollectionChanged targetNotify) targetNotify.CollectionChanged -= OnTargetChanged;
			}
		}
		class Binding<TTarget, TSource> : IDisposable, IWeakEventListener {
			readonly object target;
			readonly Func<TSource, TTarget> itemConverter;
			readonly IEnumerable source;
			readonly bool weak;
			public Binding(IList<TTarget> target, Func<TSource, TTarget> itemConverter, IEnumerable source, bool weak) {
				this.target = weak ? new WeakReference(target) : (object)target;
				this.itemConverter = itemConverter;
				this.source = source;
				this.weak = weak;
				if(source is INotifyCollectionChanged notify) {
					if(weak) CollectionChangedEventManager.AddListener(notify, this);
					else notify.CollectionChanged += OnSourceChanged;
				}
			}
			IList<TTarget> Target { get { return target is WeakReference w ? (IList<TTarget>)w.Target : (IList<TTarget>)target; } }
			public void Reset() {
				IList<TTarget> list = Target;
				if(list == null) return;
				list.Clear();
				foreach(TSource item in source.Cast<TSource>()) list.Add(itemConverter(item));
			}
			void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) {
				IList<TTarget> list = Target;
				if(list == null) return;
				switch(e.Action) {
					case NotifyCollectionChangedAction.Add:
						int index = e.NewStartingIndex < 0 ? list.Count : e.NewStartingIndex;
						foreach(TSource item in e.NewItems) list.Insert(index++, itemConverter(item));
						break;
					case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
						for(int i = 0; i < e.OldItems.Count; i++) list.RemoveAt(e.OldStartingIndex);
						break;
					default:
						Reset();
						break;
				}
			}
			bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
				OnSourceChanged(sender, (NotifyCollectionChangedEventArgs)e);
				return true;
			}
			public void Dispose() {
				if(source is INotifyCollectionChanged notify) {
					if(weak) CollectionChangedEventManager.RemoveListener(notify, this);
					else notify.CollectionChanged -= OnSourceChanged;
				}
			}
		}
	}
}
