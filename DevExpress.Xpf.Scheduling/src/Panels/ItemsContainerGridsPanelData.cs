/*
 * Routes grid item-source requests to per-data managers. GlobalItemsSourceManager keeps one
 * LocalItemsSourceManager for each item of an outer items source, picks the one whose Data equals
 * what getData returns for the calling element, and forwards Init and GetItemsSourceInfo to it.
 * When getData returns non-null data, OnItemsSourceChanged must already have filled the managers,
 * or no match can be found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Panels {
    public static class ItemsContainerGridsPanelData {
        public class LocalItemsSourceManager : ItemsContainerGridPanelData.ItemsSourceManager {
            /// <summary>
            /// The match key that GetManager compares using object.Equals.
            /// </summary>
            public readonly object Data;
            public LocalItemsSourceManager(object data) {
                this.Data = data;
            }
        }
        public class GlobalItemsSourceManager : ItemsContainerGridPanelData.IItemsSourceManager {
            readonly Func<FrameworkElement, object> getData;
            readonly List<LocalItemsSourceManager> managers;
            IDisposable collectionBinding;
            public GlobalItemsSourceManager(Func<FrameworkElement, object> getData) {
                this.getData = getData;
                managers = new List<LocalItemsSourceManager>();
            }
            public void OnItemsSourceChanged(IEnumerable itemsSource) {
                // The old binding is disposed and dropped before managers is cleared and refilled
                // for the new source.
                if(collectionBinding != null) {
                    collectionBinding.Dispose();
                    collectionBinding = null;
                }
                managers.Clear();
                if(itemsSource == null) return;
                // BindOneWay receives managers and a factory that wraps each source item in a
                // LocalItemsSourceManager; the returned IDisposable is kept for the next change.
                collectionBinding = CollectionBindingHelper.BindOneWay<LocalItemsSourceManager, object>(managers, x => new LocalItemsSourceManager(x), itemsSource, false, true);
            }
            void ItemsContainerGridPanelData.IItemsSourceManager.Init(FrameworkElement owner, Func<object, ItemsContainerGridPanelData.Position> getPosition, IList itemsSource) {
                var manager = GetManager(owner);
                // When the element has no data, Init does nothing.
                if(manager == null) return;
                manager.Init(owner, getPosition, itemsSource);
            }
            void ItemsContainerGridPanelData.IItemsSourceManager.GetItemsSourceInfo(FrameworkElement owner, out List<ItemsContainerGridPanelData.ItemInfo> orderByRow, out List<int> orderByRowIndexes, out List<ItemsContainerGridPanelData.ItemInfo> orderByRowPlusRowSpan, out List<int> orderByRowPlusRowSpanIndexes) {
                var manager = GetManager(owner);
                // Without a manager, fresh empty lists are returned instead of null.
                if(manager == null) {
                    orderByRow = new List<ItemsContainerGridPanelData.ItemInfo>();
                    orderByRowIndexes = new List<int>();
                    orderByRowPlusRowSpan = new List<ItemsContainerGridPanelData.ItemInfo>();
                    orderByRowPlusRowSpanIndexes = new List<int>();
                    return;
                }
                manager.GetItemsSourceInfo(owner, out orderByRow, out orderByRowIndexes, out orderByRowPlusRowSpan, out orderByRowPlusRowSpanIndexes);
            }
            ItemsContainerGridPanelData.IItemsSourceManager GetManager(FrameworkElement owner) {
                var data = getData(owner);
                if(data == null) return null;
                // First throws InvalidOperationException when no manager's Data equals the
                // element's data; with duplicates it returns the earliest match, so equal data
                // items share one manager's lists.
                return managers.First(x => object.Equals(x.Data, data));
            }
        }
    }
}
