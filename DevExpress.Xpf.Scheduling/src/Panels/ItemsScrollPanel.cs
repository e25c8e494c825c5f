/*
 * Base for a scrolling panel that creates child elements for items and keeps its own ordered view
 * of them on top of the panel's Children. Derived panels supply CreateChildCore and handle list
 * changes in OnItemsSourceCollectionChanged, which is reached through a weak
 * CollectionChangedEventManager listener attached whenever ItemsSource is set. CreateChild
 * attaches item data and a binder, then InitChildProperties applies ItemStyle and the content
 * template or selector. Changing any of these later re-applies it to the current children through
 * UpdateChildProperties. MeasureOverride raises Measured after each pass, and static helpers
 * compute item sizes with optional stretching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class ItemsScrollPanel<TChild> : ScrollPanelBase, IWeakEventListener, IItemsScrollPanel where TChild : FrameworkElement {
		public static readonly DependencyProperty ItemsSourceProperty;
		public static readonly DependencyProperty ItemStyleProperty;
		public static readonly DependencyProperty ItemContentTemplateProperty;
		public static readonly DependencyProperty ItemContentTemplateSelectorProperty;
		/// <summary>
		/// ItemsSource is registered with AffectsMeasure, so assigning a new list triggers a new
		/// measure pass. The other three properties only re-apply their value to the existing
		/// children.
		/// </summary>
		static ItemsScrollPanel() {
			DependencyPropertyRegistrator<ItemsScrollPanel<TChild>>.New()
				.Register(x => x.ItemsSource, out ItemsSourceProperty, null, (x, oldValue, newValue) => x.OnItemsSourceChanged(oldValue, newValue), FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.ItemStyle, out ItemStyleProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(x.InitItemStyle))
				.Register(x => x.ItemContentTemplate, out ItemContentTemplateProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(x.InitItemContentTemplateAndContentTemplateSelector))
				.Register(x => x.ItemContentTemplateSelector, out ItemContentTemplateSelectorProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(x.InitItemContentTemplateAndContentTemplateSelector))
				;
		}
		/// <summary>
		/// Holds an ordered list of children in actual while mirroring additions and removals into
		/// source, so the order in actual can differ from the order in source. Connect and
		/// Disconnect change only actual, letting an element stay in source while it leaves or
		/// rejoins the ordered view.
		/// </summary>
		public class UIElementCollectionWrapper<T> : IList<T>, IList {
			readonly IList source;
			List<T> actual;
			public UIElementCollectionWrapper(IList source, IEnumerable<T> baseItems) {
				this.source = source;
				actual = new List<T>();
				if (baseItems != null) {
					foreach (var item in baseItems) actual.Add(item);
				}
			}
			#region IList<T>
			public int Count { get { return actual.Count; } }
			public T this[int index] {
				get { return actual[index]; }
				set {
					actual[index] = value;
					// The slot in source is found by looking up the element itself rather than by
					// index, because the two lists may be ordered differently.
					source[source.IndexOf(value)] = value;
				}
			}
			/// <summary>
			/// The item must already be in source, otherwise InvalidOperationException is thrown.
			/// An index of -1 appends to actual; any other index inserts at that position in actual
			/// only.
			/// </summary>
			public void Connect(T item, int index = -1) {
				if (!source.Contains(item))
					throw new InvalidOperationException();
				if (index == -1)
					actual.Add(item);
				else
					actual.Insert(index, item);
			}
			/// <summary>
			/// Removes the element from actual only, leaving it in source.
			/// </summary>
			public T Disconnect(int index) {
				var item = actual[index];
				actual.Remove(item);
				return item;
			}
			public T Disconnect(T item) {
				actual.Remove(item);
				return item;
			}
			public void Add(T item) {
				actual.Add(item);
				source.Add(item);
			}
			/// <summary>
			/// The index applies only to actual; source always receives the item at its end.
			/// </summary>
			public void Insert(int index, T item) {
				actual.Insert(index, item);
				source.Add(item);
			}
			/// <summary>
			/// Source is changed only when the item was found in actual, so an element disconnected
			/// earlier stays in source.
			/// </summary>
			public bool Remove(T item) {
				var result = actual.Remove(item);
				if (result) source.Remove(item);
				return result;
			}
			public void RemoveAt(int index) { Remove(this[index]); }
			/// <summary>
			/// Removes from source only the items listed in actual; disconnected elements remain in
			/// source.
			/// </summary>
			public void Clear() {
				foreach (var item in actual)
					source.Remove(item);
				actual.Clear();
			}
			public bool Contains(T item) { return actual.Contains(item); }
			public int IndexOf(T item) { return actual.IndexOf(item); }
			#endregion
			#region IList
			object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
			bool IList.IsReadOnly { get { return source.IsReadOnly; } }
			bool IList.IsFixedSize { get { return source.IsFixedSize; } }
			/// <summary>
			/// Returns the item's position in actual, which is the last index after the append
			/// unless an equal item appears earlier.
			/// </summary>
			int IList.Add(object value) {
				Add((T)value);
				return IndexOf((T)value);
			}
			void IList.Remove(object value) {
				Remove((T)value);
			}
			bool IList.Contains(object value) {
				return Contains((T)value);
			}
			int IList.IndexOf(object value) {
				return IndexOf((T)value);
			}
			void IList.Insert(int index, object value) {
				Insert(index, (T)value);
			}
			object System.Collections.ICollection.SyncRoot { get { return source.SyncRoot; } }
			bool System.Collections.ICollection.IsSynchronized { get { return source.IsSynchronized; } }
			void System.Collections.ICollection.CopyTo(Array array, int index) {
				((ICollection)actual).CopyTo(array, index);
			}
			#endregion
			#region IEnumerable<T>
			bool ICollection<T>.IsReadOnly { get { return source.IsReadOnly; } }
			void ICollection<T>.CopyTo(T[] array, int arrayIndex) { actual.CopyTo(array, arrayIndex); }
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return actual.GetEnumerator(); }
			IEnumerator<T> IEnumerable<T>.GetEnumerator() { return actual.GetEnumerator(); }
			#endregion
		}
		protected ItemsScrollPanel() {
			// Starts with an empty ordered view over Children; a null baseItems means nothing is
			// copied in.
			ChildrenCore = new UIElementCollectionWrapper<TChild>(Children, null);
		}
		protected internal UIElementCollectionWrapper<TChild> ChildrenCore { get; private set; }
		public IList ItemsSource { get { return (IList)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
		public Style ItemStyle { get { return (Style)GetValue(ItemStyleProperty); } set { SetValue(ItemStyleProperty, value); } }
		public DataTemplate ItemContentTemplate { get { return (DataTemplate)GetValue(ItemContentTemplateProperty); } set { SetValue(ItemContentTemplateProperty, value); } }
		public DataTemplateSelector ItemContentTemplateSelector { get { return (DataTemplateSelector)GetValue(ItemContentTemplateSelectorProperty); } set { SetValue(ItemContentTemplateSelectorProperty, value); } }
		public event EventHandler Measured;
		/// <summary>
		/// With non-null data, the item data is attached to the element and given a binder for the
		/// new child before style and template are applied. With null data only InitChildProperties
		/// runs. The casts require CreateChildCore to return a TChild.
		/// </summary>
		protected TChild CreateChild(IItemData data) {
			var uiElement = (FrameworkElement)CreateChildCore();
			if (data != null) {
				ItemData.SetItemData(uiElement, data);
				data.SetDataBinder(CreateItemDataBinder((TChild)uiElement, data));
			}
			InitChildProperties((TChild)uiElement);
			return (TChild)uiElement;
		}
		protected virtual IItemData CreateItemData() {
			return new ItemData();
		}
		protected virtual void ClearChild(TChild child) {
			var itemData = ItemData.GetItemData(child);
			itemData.Clear();
		}
		protected virtual ItemDataBinder CreateItemDataBinder(TChild child, IItemData data) {
			return new ItemDataBinder(child, data, true);
		}
		/// <summary>
		/// Iterates the ordered view, so elements disconnected from it but still in Children are
		/// not updated.
		/// </summary>
		protected void UpdateChildProperties(Action<TChild> updateChild) {
			foreach (TChild child in ChildrenCore) {
				updateChild(child);
			}
		}
		/// <summary>
		/// Style is set only when ItemStyle is non-null, and the templates only when either
		/// template property is set, so otherwise a new child keeps its own values.
		/// </summary>
		protected virtual void InitChildProperties(TChild child) {
			if (ItemStyle != null) InitItemStyle(child);
			if (ItemContentTemplate != null || ItemContentTemplateSelector != null) InitItemContentTemplateAndContentTemplateSelector(child);
		}
		private void InitItemStyle(TChild child) {
			child.Style = ItemStyle;
		}
		/// <summary>
		/// Template and selector are always written together, so a null one overwrites the child's
		/// value. A child that is neither a ContentPresenter nor a ContentControl makes this throw.
		/// </summary>
		private void InitItemContentTemplateAndContentTemplateSelector(TChild child) {
			var frameworkElement = child as ContentPresenter;
			if (frameworkElement != null) {
				frameworkElement.ContentTemplate = ItemContentTemplate;
				frameworkElement.ContentTemplateSelector = ItemContentTemplateSelector;
				return;
			}
			ContentControl contentControl = child as ContentControl;
			if (contentControl != null) {
				contentControl.ContentTemplate = ItemContentTemplate;
				contentControl.ContentTemplateSelector = ItemContentTemplateSelector;
				return;
			}
			throw new InvalidOperationException();
		}
		/// <summary>
		/// Builds a new wrapper whose actual list follows newOrder; Children itself is not
		/// reordered, and code still holding the old wrapper keeps the old order.
		/// </summary>
		protected void SortChildrenCoreCollection(IEnumerable<TChild> newOrder) {
			ChildrenCore = new UIElementCollectionWrapper<TChild>(Children, newOrder);
		}
		/// <summary>
		/// Moves the weak subscription from the old list to the new one. The as-cast gives null for
		/// a list that raises no change notifications, and no listener is attached to it.
		/// </summary>
		protected virtual void OnItemsSourceChanged(IList oldValue, IList newValue) {
			(oldValue as INotifyCollectionChanged).Do(x => CollectionChangedEventManager.RemoveListener(x, this));
			(newValue as INotifyCollectionChanged).Do(x => CollectionChangedEventManager.AddListener(x, this));
		}
		/// <summary>
		/// Only events from CollectionChangedEventManager are forwarded; any other manager type
		/// gets false.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			if (managerType != typeof(CollectionChangedEventManager)) return false;
			OnItemsSourceCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
			return true;
		}
		protected abstract TChild CreateChildCore();
		protected abstract void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e);
		/// <summary>
		/// Measured is raised after the base pass, so handlers run once this pass's sizes are
		/// computed.
		/// </summary>
		protected override Size MeasureOverride(Size avSize) {
			var result = base.MeasureOverride(avSize);
			if (Measured != null)
				Measured(this, EventArgs.Empty);
			return result;
		}
		void IItemsScrollPanel.InvalidateMeasureInternal() {
			InvalidateMeasureInternal();
		}
		protected abstract void InvalidateMeasureInternal();
		/// <summary>
		/// With autoSize off, the minimum size is returned unchanged. With it on, the size for
		/// childIndex comes from RotatablePanelBase.StretchHelper.
		/// </summary>
		protected static double GetNormalizedSize(double itemMinSize, double avSize, double childsCount, double childIndex, bool autoSize) {
			if (autoSize)
				return RotatablePanelBase.StretchHelper.GetStretchedSize(itemMinSize, avSize, childsCount, childIndex);
			return itemMinSize;
		}
		/// <summary>
		/// Example with autoSize: avSize 300, 4 children, minimum 50 gives max(50, 75) = 75, while
		/// avSize 100 gives max(50, 25) = 50. Zero children give a share of 0, so the minimum is
		/// used.
		/// </summary>
		protected static double GetNormalizedCommonSize(double avSize, double childsCount, double itemMinSize, bool autoSize) {
			double result = itemMinSize;
			if (autoSize)
				result = Math.Max(result, childsCount != 0 ? avSize / childsCount : 0);
			// An infinite avSize, as in an unbounded measure, makes the share infinite, so the
			// result falls back to itemMinSize.
			if (Double.IsPositiveInfinity(result)) result = itemMinSize;
			return result;
		}
	}
}
