// Stand-in for DevExpress.Mvvm's items-source helper (DevExpress.Mvvm.UI.Native; outside code that no registry
// serves), written from 014's callers (the day view's time rulers, the timeline's time scales): an owner's
// collection of items made from a source list, one item per source object, kept in step with the source. The helper
// lives in an attached property of the owner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Mvvm.UI.Native {
	public class ItemsAttachedBehaviorCore<TOwner, TItem> where TOwner : DependencyObject where TItem : DependencyObject {
		/// <summary>
		/// Called when the owner's items source changes: the items made from the old source leave the target
		/// collection, and one item is made for each object of the new one. An item is the content of the owner's
		/// template (or of the template its selector picks) where that content is a TItem and useTemplateContent is
		/// set, else createItem's; it gets the owner's item style, and the source object as its data context where
		/// setDataContext is set. linkItem and unlinkItem are told of each item made and dropped; filter leaves out
		/// source objects; with keepInSync the items follow the source's changes.
		/// </summary>
		public static void OnItemsSourcePropertyChanged(TOwner owner, DependencyPropertyChangedEventArgs e, DependencyProperty behaviorProperty,
			DependencyProperty templateProperty, DependencyProperty templateSelectorProperty, DependencyProperty styleProperty,
			Func<TOwner, IList> getTarget, Func<TOwner, TItem> createItem,
			Action<TItem, object> linkItem = null, Action<TItem> unlinkItem = null, Func<object, bool> filter = null, Style defaultStyle = null,
			bool useTemplateContent = true, bool setDataContext = true, DataTemplate defaultTemplate = null, bool keepInSync = true) {
			ItemsAttachedBehaviorCore<TOwner, TItem> behavior = (ItemsAttachedBehaviorCore<TOwner, TItem>)owner.GetValue(behaviorProperty);
			if(behavior == null) {
				behavior = new ItemsAttachedBehaviorCore<TOwner, TItem>(owner, templateProperty, templateSelectorProperty, styleProperty, getTarget, createItem) {
					linkItem = linkItem, unlinkItem = unlinkItem, filter = filter, defaultStyle = defaultStyle,
					useTemplateContent = useTemplateContent, setDataContext = setDataContext, defaultTemplate = defaultTemplate, keepInSync = keepInSync
				};
				owner.SetValue(behaviorProperty, behavior);
			}
			behavior.SetSource(e.NewValue as IEnumerable);
		}
		/// <summary>Called when the owner's template (or selector, or style) changes: the items are made again.</summary>
		public static void OnItemsGeneratorTemplatePropertyChanged(TOwner owner, DependencyPropertyChangedEventArgs e, DependencyProperty behaviorProperty) {
			((ItemsAttachedBehaviorCore<TOwner, TItem>)owner.GetValue(behaviorProperty))?.Regenerate();
		}

		readonly TOwner owner;
		readonly DependencyProperty templateProperty, templateSelectorProperty, styleProperty;
		readonly Func<TOwner, IList> getTarget;
		readonly Func<TOwner, TItem> createItem;
		readonly List<TItem> items = new List<TItem>();
		Action<TItem, object> linkItem;
		Action<TItem> unlinkItem;
		Func<object, bool> filter;
		Style defaultStyle;
		DataTemplate defaultTemplate;
		bool useTemplateContent, setDataContext, keepInSync;
		IEnumerable source;
		ItemsAttachedBehaviorCore(TOwner owner, DependencyProperty templateProperty, DependencyProperty templateSelectorProperty, DependencyProperty styleProperty,
			Func<TOwner, IList> getTarget, Func<TOwner, TItem> createItem) {
			this.owner = owner;
			this.templateProperty = templateProperty;
			this.templateSelectorProperty = templateSelectorProperty;
			this.styleProperty = styleProperty;
			this.getTarget = getTarget;
			this.createItem = createItem;
		}
		void SetSource(IEnumerable newSource) {
			if(source is INotifyCollectionChanged oldNotifier)
				oldNotifier.CollectionChanged -= OnSourceCollectionChanged;
			source = newSource;
			if(keepInSync && source is INotifyCollectionChanged newNotifier)
				newNotifier.CollectionChanged += OnSourceCollectionChanged;
			Regenerate();
		}
		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			Regenerate();
		}
		void Regenerate() {
			IList target = getTarget(owner);
			foreach(TItem item in items) {
				target?.Remove(item);
				unlinkItem?.Invoke(item);
			}
			items.Clear();
			if(source == null || target == null) return;
			foreach(object sourceItem in source) {
				if(filter != null && !filter(sourceItem)) continue;
				TItem item = MakeItem(sourceItem);
				items.Add(item);
				target.Add(item);
				linkItem?.Invoke(item, sourceItem);
			}
		}
		TItem MakeItem(object sourceItem) {
			DataTemplate template = GetValue<DataTemplate>(templateProperty) ?? defaultTemplate;
			DataTemplateSelector selector = GetValue<DataTemplateSelector>(templateSelectorProperty);
			if(selector != null)
				template = selector.SelectTemplate(sourceItem, owner) ?? template;
			TItem item = (useTemplateContent && template != null ? template.LoadContent() as TItem : null) ?? createItem(owner);
			Style style = GetValue<Style>(styleProperty) ?? defaultStyle;
			if(item is FrameworkElement element) {
				if(style != null) element.Style = style;
				if(setDataContext) element.DataContext = sourceItem;
			} else if(item is FrameworkContentElement contentElement) {
				if(style != null) contentElement.Style = style;
				if(setDataContext) contentElement.DataContext = sourceItem;
			}
			return item;
		}
		T GetValue<T>(DependencyProperty property) where T : class {
			return property == null ? null : owner.GetValue(property) as T;
		}
	}
}
