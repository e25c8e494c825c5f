/*
 * Provides a vertical, virtualizing items panel whose scroll offset is counted in items, with a
 * fraction for a partly hidden first item, and a presenter that turns wheel pixels into item
 * offsets. Measure compares the scroll offset with the range realized last time and realizes or
 * recycles containers until the height is filled. It then writes ItemsOffset and ItemsViewport
 * back to the vertical scroll info. Arrange stacks the realized containers from a negative top.
 * Released containers are collapsed and cached for reuse. Source changes shift or release the
 * index mappings before the next measure.
 */
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
    /// <summary>
    /// Scrolls by pixels instead of whole items when the hosted panel can convert between the two.
    /// With any other panel, both wheel handlers do nothing.
    /// </summary>
    public class ScrollPanelPresenterEx : ScrollPanelPresenter {
        IItemsPerPixelScrollPanel PxScrollPanel { get { return ScrollPanel as IItemsPerPixelScrollPanel; } }
        public override void OnMouseWheelUp() {
            if (PxScrollPanel != null) {
                // VWheelScrollLines is passed as a pixel distance, negated for upward scrolling.
                // The converted item delta is then added to the current offset.
                SetVOffset(VOffset + PxScrollPanel.GetItemsOffsetFromPxOffset(-VWheelScrollLines), true);
                InvalidateScrollInfo();
            }
        }
        public override void OnMouseWheelDown() {
            if (PxScrollPanel != null) {
                SetVOffset(VOffset + PxScrollPanel.GetItemsOffsetFromPxOffset(VWheelScrollLines), true);
                InvalidateScrollInfo();
            }
        }
    }

    /// <summary>
    /// Only realized containers have entries in indexToChild and childToIndex, and every method
    /// that changes one of these maps changes the other in the same way.
    /// </summary>
    public abstract class ItemsScrollPanelExtended<TChild> : ItemsScrollPanel<TChild>, IItemsScrollPanel, IScrollPanel, IItemsPerPixelScrollPanel where TChild : FrameworkElement {
        static ItemsScrollPanelExtended() {
            // ItemMaxSize is the height limit used to measure each child and is infinite by
            // default. ItemMinSize is a floor for every height the panel uses. Changing AutoSize
            // forces a new measure.
            DependencyPropertyRegistrator<ItemsScrollPanelExtended<TChild>>.New()
                .Register(d => d.ItemMinSize, out ItemMinSizeProperty, 0.0)
                .Register(d => d.ItemMaxSize, out ItemMaxSizeProperty, Double.PositiveInfinity)
                .Register(d => d.AutoSize, out AutoSizeProperty, false, (d, e) => { d.InvalidateMeasure(); })
                .OverrideMetadata(RotatablePanelBase.OrientationProperty,
                    DefaultValues.ItemsContainerPanel.Orientation, null, FrameworkPropertyMetadataOptions.None);
        }

        public static readonly DependencyProperty ItemMinSizeProperty;
        public static readonly DependencyProperty ItemMaxSizeProperty;
        public static readonly DependencyProperty AutoSizeProperty;

        protected ItemsScrollPanelExtended() {
        }

        #region Dependency properties

        /// <summary>
        /// ItemsOffset is the fractional index at the top edge, so 2.5 means half of item 2 is
        /// scrolled off. ItemsViewport is the number of items, possibly fractional, that fit. Both
        /// are -1 until the first measure and again after ResetPanel, and that state sends measure
        /// into its initial branch.
        /// </summary>
        public double ItemsOffset { get; protected set; } = -1;
        public double ItemsViewport { get; protected set; } = -1;
        public double ItemMinSize {
            get { return (double)GetValue(ItemMinSizeProperty); }
            set { SetValue(ItemMinSizeProperty, value); }
        }
        public bool AutoSize {
            get { return (bool)GetValue(AutoSizeProperty); }
            set { SetValue(AutoSizeProperty, value); }
        }
        public double ItemMaxSize {
            get { return (double)GetValue(ItemMaxSizeProperty); }
            set { SetValue(ItemMaxSizeProperty, value); }
        }

        #endregion

        protected override Orientation LogicalOrientation { get { return Orientation.Vertical; } }

        #region Helper fields and properties

        /// <summary>
        /// Collapsed containers waiting for reuse. InitNewChildAtIndex takes them from the end of
        /// the list.
        /// </summary>
        internal List<TChild> childrenCache = new List<TChild>();
        internal Dictionary<int, TChild> indexToChild = new Dictionary<int, TChild>();
        internal Dictionary<TChild, int> childToIndex = new Dictionary<TChild, int>();
        /// <summary>
        /// Stores the last arranged height for each data item, keyed by the item rather than its
        /// index. Pixel-to-item conversion uses it for items whose containers are no longer
        /// realized.
        /// </summary>
        internal Dictionary<object, double> heightsCache = new Dictionary<object, double>();
        /// <summary>
        /// Heights that AutoSize stretching assigned in the latest measure; arrange reads them
        /// back.
        /// </summary>
        Dictionary<TChild, double> itemsStretchedHeights = new Dictionary<TChild, double>();

        internal Size childMeasureSize = Size.Empty;
        internal Size lastMeasureSize = Size.Empty;
        double totalVisibleItemsHeight = 0;

        /// <summary>
        /// Index of the item cut by the top edge of the viewport.
        /// </summary>
        internal int FirstVisibleIndex { get { return (int)Math.Floor(ItemsOffset); } }
        /// <summary>
        /// Index of the last item that touches the viewport. Offset 2.5 with viewport 3 ends at
        /// 5.5, which gives 5. Offset 2 with viewport 3 ends exactly at 5, so item 5 is not visible
        /// and the result is 4.
        /// </summary>
        internal int LastVisibleIndex {
            get {
                return (int)((ItemsOffset + ItemsViewport) % 1 == 0 ? ItemsOffset + ItemsViewport - 1 : Math.Floor(ItemsOffset + ItemsViewport));
            }
        }
        #endregion

        #region Containers management

        /// <summary>
        /// Every height the panel works with is at least ItemMinSize, even when the child asks for
        /// less.
        /// </summary>
        public virtual double GetDesiredItemMinSize(FrameworkElement child) {
            return Math.Max(ItemMinSize, GetDesiredSize(child, false).Height);
        }
        /// <summary>
        /// Converts a pixel distance into a signed item count by walking from the current offset,
        /// one item at a time, in the direction of px. Each height comes from the realized
        /// container if there is one, else from heightsCache, else from the average minimum height
        /// over ChildrenCore. The average is also used for indexes outside the source. An empty
        /// source gives 0.
        /// </summary>
        public virtual double GetItemsOffsetFromPxOffset(double px) {
            if (ItemsSource.Count == 0)
                return 0;
            double avgItemHeight = 0;
            foreach (FrameworkElement child in ChildrenCore)
                avgItemHeight += GetDesiredItemMinSize(child);
            avgItemHeight /= ChildrenCore.Count;
            var firstVisibleIndex = (int)Math.Floor(ItemsOffset);
            var childSize = GetDesiredItemMinSize(GetChildAt(firstVisibleIndex));
            var itemsCount = ItemsOffset;
            var result = 0.0;
            var dir = Math.Sign(px);
            while (Math.Abs(px) > 0) {
                // partHeight is the part of the current item still left in the scroll direction.
                // Upward example: offset 2.25, item 2 is 40 px and px is -30. partHeight 10 adds
                // 0.25 and leaves -20. Item 1 is 20 px, so it adds 1 and the result is -1.25.
                double partHeight = px > 0 ? (1 - (itemsCount - firstVisibleIndex)) * childSize : (itemsCount - firstVisibleIndex) * childSize;
                if (Math.Abs(px) <= partHeight) {
                    result += Math.Abs(px) / childSize;
                    px = 0;
                } else {
                    result += partHeight / childSize;
                    px -= partHeight * dir;
                }
                itemsCount = firstVisibleIndex;
                firstVisibleIndex += dir;
                TChild visibleChild = GetChildAt(firstVisibleIndex);
                if (visibleChild == null) {
                    if (firstVisibleIndex < 0 || firstVisibleIndex >= ItemsSource.Count || !heightsCache.TryGetValue(ItemsSource[firstVisibleIndex], out childSize))
                        childSize = avgItemHeight;
                } else {
                    childSize = GetDesiredItemMinSize(visibleChild);
                }
            }
            return result * dir;
        }
        #endregion

        #region Measure and Arrange

        /// <summary>
        /// Fills avSize.Height with measured children, starting at the integer part of the vertical
        /// offset. It always reports the whole available size as its desired size.
        /// </summary>
        protected override Size MeasureOverrideCore(Size avSize) {
            // Children get the full width and at most ItemMaxSize of height.
            childMeasureSize = new Size(avSize.Width, ItemMaxSize);
            if (ItemsSource != null && ItemsSource.Count > 0) {
                if(double.IsNaN(VScrollInfo.Offset) || double.IsInfinity(VScrollInfo.Offset)) {
                    VScrollInfo.Offset = 0;
                }
                int i = (int)Math.Floor(VScrollInfo.Offset);
                // The visible fraction of item i: offset 2.25 leaves 0.75 of item 2. The height
                // loops count only this part for that item, because Offset > i holds only for a
                // partly scrolled item.
                double firstItemVisiblePart = 1 - (VScrollInfo.Offset - i);
                totalVisibleItemsHeight = 0;
                double childHeight = 0;
                if (ItemsOffset == -1 && ItemsViewport == -1) {    // Before first measure
                    while (totalVisibleItemsHeight < avSize.Height && i < ItemsSource.Count) {
                        TChild child = InitNewChildAtIndex(i);
                        MeasureChild(child, childMeasureSize);
                        childHeight = GetDesiredItemMinSize(child);
                        totalVisibleItemsHeight += VScrollInfo.Offset > i ? childHeight * firstItemVisiblePart : childHeight;
                        i++;
                    }
                } else {
                    // Scrolled down since the last measure. Containers above the new first index
                    // are released, and old ones are reused up to the old last index. New
                    // containers are then added below until the height is filled.
                    if (i > FirstVisibleIndex) {
                        for (int n = FirstVisibleIndex; n <= Math.Min(LastVisibleIndex, i - 1); n++) {
                            ReleaseChildFromIndex(n);
                        }
                        int indexOffset = i;
                        while (i <= LastVisibleIndex && totalVisibleItemsHeight < avSize.Height) {
                            TChild child = GetChildAt(i) ?? InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            childHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight += VScrollInfo.Offset > i ? childHeight * firstItemVisiblePart : childHeight;
                            i++;
                        }
                        while (totalVisibleItemsHeight < avSize.Height && i < ItemsSource.Count) {
                            TChild child = InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            childHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight += VScrollInfo.Offset > i ? childHeight * firstItemVisiblePart : childHeight;
                            i++;
                        }
                        // The end of the source was reached with space left, so the offset is
                        // pulled back. Item indexOffset is counted at full height, and earlier
                        // items are added until the height is exceeded. Example: 120 px collected
                        // for 100 px, with a 40 px topmost item 3, gives offset 3 + 20/40 = 3.5.
                        if (totalVisibleItemsHeight < avSize.Height) {
                            TChild child = GetChildAt(indexOffset);
                            MeasureChild(child, childMeasureSize);
                            var indexOffsetItemHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight -= indexOffsetItemHeight * firstItemVisiblePart;
                            totalVisibleItemsHeight += indexOffsetItemHeight;
                            while (totalVisibleItemsHeight < avSize.Height && indexOffset > 0) {
                                indexOffset--;
                                child = InitNewChildAtIndex(indexOffset);
                                MeasureChild(child, childMeasureSize);
                                indexOffsetItemHeight = GetDesiredItemMinSize(child);
                                totalVisibleItemsHeight += indexOffsetItemHeight;
                            }
                            double extraVisibleItemsCount = (totalVisibleItemsHeight - avSize.Height) / indexOffsetItemHeight;
                            VScrollInfo.Offset = indexOffset + extraVisibleItemsCount;
                            totalVisibleItemsHeight = avSize.Height;
                        }
                    } else if (i < FirstVisibleIndex) {
                        while (totalVisibleItemsHeight < avSize.Height && i < ItemsSource.Count) {
                            TChild child = GetChildAt(i) ?? InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            childHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight += VScrollInfo.Offset > i ? childHeight * firstItemVisiblePart : childHeight;
                            i++;
                        }
                        int n = Math.Max(FirstVisibleIndex, i);
                        while (n <= LastVisibleIndex) {
                            ReleaseChildFromIndex(n);
                            n++;
                        }
                    } else {
                        // Same first item as before. The old range is reused, extended downward
                        // while space is left, and old containers past the last needed index are
                        // released.
                        while (totalVisibleItemsHeight < avSize.Height && i <= LastVisibleIndex) {
                            if (i >= ItemsSource.Count)
                                break;
                            TChild child = GetChildAt(i) ?? InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            childHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight += VScrollInfo.Offset > i ? childHeight * firstItemVisiblePart : childHeight;
                            i++;
                        }
                        while (totalVisibleItemsHeight < avSize.Height && i < ItemsSource.Count) {
                            TChild child = InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            childHeight = GetDesiredItemMinSize(child);
                            totalVisibleItemsHeight += childHeight;
                            i++;
                        }
                        int n = i;
                        while (n <= LastVisibleIndex && n < ItemsSource.Count) {
                            ReleaseChildFromIndex(n);
                            n++;
                        }
                        n = FirstVisibleIndex;
                        // extraHeight is the gap left below the last item. If the previous layout
                        // ended exactly at the end of the source, the offset moves up to fill the
                        // gap rather than leaving it empty.
                        double extraHeight = avSize.Height - totalVisibleItemsHeight;
                        if (extraHeight > 0 && ItemsOffset > 0 && ItemsOffset + ItemsViewport == ItemsSource.Count) { // Scrolled to end
                            // Add more items at the beginning
                            TChild child = GetChildAt(n) ?? InitNewChildAtIndex(i);
                            MeasureChild(child, childMeasureSize);
                            double firstItemHeight = GetDesiredItemMinSize(child);
                            double scrollUpValue = (ItemsOffset - n) * firstItemHeight;
                            // The hidden part of the first item is used first. Otherwise earlier
                            // items are realized until the gap is overfilled, and the overshoot,
                            // now zero or negative, becomes a fraction of the topmost item: n = 4,
                            // height 40 and extraHeight -10 give offset 4.25.
                            if (extraHeight <= scrollUpValue) {
                                VScrollInfo.Offset -= extraHeight / firstItemHeight;
                            } else {
                                extraHeight -= scrollUpValue;
                                VScrollInfo.Offset -= scrollUpValue / firstItemHeight;
                                while (extraHeight > 0 && n > 0) {
                                    n--;
                                    child = InitNewChildAtIndex(n);
                                    MeasureChild(child, childMeasureSize);
                                    firstItemHeight = GetDesiredItemMinSize(child);
                                    extraHeight -= firstItemHeight;
                                }
                                VScrollInfo.Offset = Math.Max(0, n - extraHeight / firstItemHeight);
                            }
                        }
                    }
                }
                // childHeight is reused here as the fraction of the last measured item that sticks
                // out below the viewport. Example: offset 2.5, i = 6, 130 px for 100 px and a 60
                // px last item give 0.5, so ItemsViewport = 5.5 - 2.5 = 3.
                childHeight = Math.Max(0, (totalVisibleItemsHeight - avSize.Height) / childHeight);
                ItemsViewport = Math.Min(ItemsSource.Count, i - childHeight) - VScrollInfo.Offset;
                ItemsOffset = VScrollInfo.Offset;
                lastMeasureSize = avSize;
                // The extent is the item count, so every vertical scroll value is in items, not
                // pixels.
                VScrollInfo.Extent = ItemsSource.Count;
                VScrollInfo.Viewport = ItemsViewport;
                VScrollInfo.Update();

                itemsStretchedHeights.Clear();
                // With AutoSize and spare height, the realized containers are stretched to share
                // avSize.Height. They are taken tallest first, so an item above the current equal
                // share keeps its own height and the rest is split among the others. Heights are
                // floored and the dropped fractions summed, adding a pixel whenever the sum passes
                // 1: 100 px over three 20 px items gives 33, 33 and 34.
                if (totalVisibleItemsHeight < avSize.Height && AutoSize) {
                    var sortedByHeightIndexes = indexToChild.Keys.OrderByDescending(x => GetDesiredItemMinSize(indexToChild[x])).ToList();
                    int itemsCountLeft = sortedByHeightIndexes.Count;
                    var restHeight = avSize.Height;
                    double floatPartsSum = 0;
                    foreach (var index in sortedByHeightIndexes) {
                        var item = indexToChild[index];
                        var itemHeight = GetDesiredItemMinSize(item);
                        if(itemHeight <= restHeight / itemsCountLeft) {
                            itemHeight = restHeight / itemsCountLeft;
                        }
                        double floorHeight = Math.Floor(itemHeight);
                        floatPartsSum += itemHeight - floorHeight;
                        if(floatPartsSum > 1) {
                            floorHeight += 1;
                            floatPartsSum -= 1;
                        }
                        itemsStretchedHeights[item] = floorHeight;
                        MeasureChild(item, new Size(avSize.Width, floorHeight));
                        restHeight -= floorHeight;
                        itemsCountLeft--;
                    }
                }
            } else {
                ResetPanel();
            }
            return avSize;
        }
        /// <summary>
        /// Stacks the visible containers from a top that is negative by the hidden part of the
        /// first item: offset 2.5 with a 40 px first item starts at -20. Each arranged height is
        /// saved in heightsCache for later pixel conversions.
        /// </summary>
        protected override Rect ArrangeOverrideCore(Rect avRect) {
            if (ItemsSource != null && ItemsSource.Count > 0) {
                if (avRect.Height > 0) {
                    double top = (FirstVisibleIndex - ItemsOffset) * GetDesiredItemMinSize(GetChildAt(FirstVisibleIndex));
                    for (int i = FirstVisibleIndex; i <= LastVisibleIndex; i++) {
                        TChild child = GetChildAt(i);
                        if (child != null) {
                            double childHeight = GetDesiredItemMinSize(child);
                            // Uses the stretched height from the last measure when it differs from
                            // the floored desired height.
                            if (AutoSize && itemsStretchedHeights.Count > 0 && Math.Floor(childHeight) != itemsStretchedHeights[child]) {
                                childHeight = itemsStretchedHeights[child];
                            }
                            Rect r = new Rect(0, top, avRect.Width, childHeight);
                            top += r.Height;
                            heightsCache[ItemData.GetItemData(child).Data] = r.Height;
                            ArrangeChild(child, r);
                        }
                    }
                }
            }
            return avRect;
        }
        #endregion

        #region ItemsSource Changed
        protected override void OnItemsSourceChanged(System.Collections.IList oldValue, System.Collections.IList newValue) {
            base.OnItemsSourceChanged(oldValue, newValue);
            // A new source makes every index mapping invalid, so all containers are recycled and
            // the next measure starts from scratch.
            ResetPanel();
        }
        /// <summary>
        /// The mappings are adjusted at once so realized containers follow the indexes of their
        /// items. The measure that follows then realizes or releases the rest.
        /// </summary>
        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    OnItemsAddedToSource(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnItemsRemovedFromSource(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    OnReplaceItems(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    OnItemsMovedInSource(e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetPanel();
                    break;
            }
            InvalidateMeasureInternal();
        }

        protected override void InvalidateMeasureInternal() {
            InvalidateMeasure();
            InvalidateArrange();
        }
        protected override void OnVOffsetChanged(double oldValue, double newValue) {
            InvalidateMeasureInternal();
        }
        /// <summary>
        /// Recycled containers are collapsed rather than removed, and InitNewChildAtIndex reuses
        /// them.
        /// </summary>
        protected override void ClearChild(TChild child) {
            base.ClearChild(child);
            childrenCache.Add(child);
            child.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Replaced indexes lose their containers, and the next measure realizes new ones for the
        /// new items.
        /// </summary>
        void OnReplaceItems(int newStartingIndex, int count) {
            for (int i = 0; i < count; i++)
                if (indexToChild.ContainsKey(newStartingIndex + i))
                    ReleaseChildFromIndex(newStartingIndex + i);
        }
        /// <summary>
        /// Updates the mappings for one item moved from oldIndex to newIndex. Its container is
        /// detached if it was in the visible range, and the visible indexes between the two
        /// positions shift by one toward the old position. ItemsOffset or ItemsViewport change when
        /// the move crosses the range. The detached container is then mapped at newIndex or
        /// recycled.
        /// </summary>
        void MoveItemInIndexes(int oldIndex, int newIndex) {
            if (oldIndex == newIndex)
                return;
            TChild child = null;
            if (oldIndex >= FirstVisibleIndex && oldIndex <= LastVisibleIndex) {
                child = indexToChild[oldIndex];
                indexToChild.Remove(oldIndex);
                childToIndex.Remove(child);
            }

            if (oldIndex < newIndex) {
                if (oldIndex < LastVisibleIndex) {
                    // Moving down: each visible item after the old position moves up one index.
                    for (var i = Math.Max(FirstVisibleIndex, oldIndex + 1); i <= LastVisibleIndex && i <= newIndex; i++)
                        SafelyShiftItemIndexMapping(i, i - 1);
                }
                if (oldIndex < FirstVisibleIndex) ItemsOffset -= 1;
                if (child != null) {
                    if (newIndex <= LastVisibleIndex) {
                        if (indexToChild.ContainsKey(newIndex))
                            throw new InvalidOperationException("Index " + newIndex + " already in use.");
                        indexToChild[newIndex] = child;
                        childToIndex[child] = newIndex;
                    } else {
                        ClearChild(child);
                    }
                }
            } else {
                // Moving up: the loop walks from the high end, so each target index is already
                // free when it is checked.
                for (var i = Math.Min(LastVisibleIndex, oldIndex - 1); i >= FirstVisibleIndex && i >= newIndex; i--)
                    SafelyShiftItemIndexMapping(i, i + 1);
                if (newIndex < FirstVisibleIndex) ItemsOffset += 1;
                else if (newIndex <= LastVisibleIndex && oldIndex > LastVisibleIndex) ItemsViewport += 1;
                if (child != null) {
                    if (newIndex >= LastVisibleIndex) {
                        if (indexToChild.ContainsKey(newIndex))
                            throw new InvalidOperationException("Index " + newIndex + "already in use.");
                        indexToChild[newIndex] = child;
                        childToIndex[child] = newIndex;
                    } else {
                        ClearChild(child);
                    }
                }
            }
        }
        /// <summary>
        /// Repeats the same single-index move count times with the same start indexes.
        /// </summary>
        void OnItemsMovedInSource(int oldStartingIndex, int newStartingIndex, int count) {
            for (var i = 0; i < count; i++)
                MoveItemInIndexes(oldStartingIndex, newStartingIndex);
        }
        /// <summary>
        /// Example: visible 5 to 9 and two items removed at index 1. No container is released, 5 to
        /// 9 become 3 to 7, and ItemsOffset drops by 2. Removals that lie entirely below the
        /// visible range only shrink the extent.
        /// </summary>
        void OnItemsRemovedFromSource(int oldStatringIndex, int count) {
            int lastRemovedIndex = oldStatringIndex + count - 1;
            if (oldStatringIndex <= LastVisibleIndex) {
                for (var i = Math.Max(oldStatringIndex, FirstVisibleIndex); i <= Math.Min(lastRemovedIndex, LastVisibleIndex); i++) {
                    ReleaseChildFromIndex(i);
                }
                for (var i = Math.Max(lastRemovedIndex + 1, FirstVisibleIndex); i <= LastVisibleIndex; i++)
                    SafelyShiftItemIndexMapping(i, i - count);
                if (oldStatringIndex < FirstVisibleIndex) ItemsOffset -= count;
                if (oldStatringIndex >= FirstVisibleIndex && lastRemovedIndex <= LastVisibleIndex) {
                    ItemsViewport -= count;
                }
            } else {
                VScrollInfo.Extent -= count;
                VScrollInfo.Update();
            }
        }
        /// <summary>
        /// Visible containers at or after the insertion point move down by count, highest index
        /// first so each target is free: visible 5 to 9 with two items inserted at 7 maps 9, 8, 7
        /// to 11, 10, 9. The viewport grows by count until measure recomputes it.
        /// </summary>
        void OnItemsAddedToSource(int newStartingIndex, int count) {
            if (newStartingIndex <= LastVisibleIndex) {
                for (var i = LastVisibleIndex; i >= Math.Max(newStartingIndex, FirstVisibleIndex); i--)
                    SafelyShiftItemIndexMapping(i, i + count);
                ItemsViewport += count;
            }
            InvalidateMeasure();
        }
        /// <summary>
        /// Throws if newIndex already holds a container and does nothing if oldIndex holds none.
        /// Callers must therefore order their shifts so each target is freed first.
        /// </summary>
        void SafelyShiftItemIndexMapping(int oldIndex, int newIndex) {
            if (indexToChild.ContainsKey(newIndex))
                throw new InvalidOperationException("Can't shift index, because new index " + newIndex + " already in use");
            if (!indexToChild.ContainsKey(oldIndex))
                return;
            TChild child = indexToChild[oldIndex];
            indexToChild.Remove(oldIndex);
            childToIndex.Remove(child);
            indexToChild[newIndex] = child;
            childToIndex[child] = newIndex;
        }
        #endregion

        #region Child Items Mapping
        /// <summary>
        /// Recycles every container and sets both markers back to -1, so the next measure realizes
        /// from scratch.
        /// </summary>
        void ResetPanel() {
            ResetVisualChildren();
            ItemsOffset = -1;
            ItemsViewport = -1;
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Reuses the most recently cached container when there is one, making it visible and
        /// restoring and rebinding its item data. Otherwise it creates a new container and adds it
        /// to ChildrenCore. In both cases the container is pointed at source index i and registered
        /// in both maps.
        /// </summary>
        TChild InitNewChildAtIndex(int i) {
            TChild child;
            IItemData itemData = null;
            if (childrenCache.Count > 0) {
                child = childrenCache[childrenCache.Count - 1];
                childrenCache.RemoveAt(childrenCache.Count - 1);
                child.Visibility = Visibility.Visible;
                itemData = ItemData.GetItemData(child);
                if (itemData == null) {
                    itemData = CreateItemData();
                }
                ItemData.SetItemData(child, itemData);

                CreateItemDataBinder(child, itemData);
            } else {
                itemData = CreateItemData();
                child = CreateChild(itemData);
                ChildrenCore.Add(child);
            }
            itemData.SourceIndex = i;
            itemData.Invalidate(ItemsSource);
            indexToChild[i] = child;
            childToIndex[child] = i;
            return child;
        }
        void ReleaseChildFromIndex(int i) {
            TChild child = GetChildAt(i);
            if (child != null) {
                indexToChild.Remove(i);
                childToIndex.Remove(child);
                ClearChild(child);
            }
        }
        /// <summary>
        /// Clears the maps and the height cache first. childrenCache is then refilled through
        /// ClearChild from every child in ChildrenCore, so all containers end up collapsed and
        /// ready for reuse.
        /// </summary>
        void ResetVisualChildren() {
            heightsCache.Clear();
            indexToChild.Clear();
            childToIndex.Clear();
            if (ChildrenCore == null)
                return;
            childrenCache.Clear();
            foreach (TChild child in ChildrenCore)
                ClearChild(child);
        }
        /// <summary>
        /// Returns null when no container is realized for the index.
        /// </summary>
        TChild GetChildAt(int index) {
            TChild result = null;
            indexToChild.TryGetValue(index, out result);
            return result;
        }
        #endregion

    }
}
