/*
 * Virtualizes a vertical list of variable-height items and keeps two scroll positions in step: a
 * fractional item offset (ScrollOffset, mirrored into VScrollInfo in item units) and a pixel
 * offset (ScrollPxOffset). The heights and offsets lists hold the measured height and top edge for
 * indices 0 to offsets.Count - 1. Items past them are estimated with initialAverageItemHeight,
 * which the pixel/item conversions and GetExtent rely on. Measure picks the visible index range,
 * moves containers between indexToChild and childrenCache, and re-measures kept items. Arrange
 * places each visible child at its cached offset minus ScrollPxOffset, and collection edits patch
 * the caches and force a fresh fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Panels {
    public abstract class ItemsPerPixelScrollPanel<TChild> : ItemsScrollPanel<TChild>, IItemsScrollPanel, IScrollPanel, IItemsPerPixelScrollPanel
        where TChild : FrameworkElement {
        #region  Dependecy properties
        /// <summary>
        /// Lower bound in pixels on each item's height; GetDesiredItemMinSize returns the larger of
        /// this and the child's desired height.
        /// </summary>
        public static readonly DependencyProperty ItemMinSizeProperty;

        public double ItemMinSize { get { return (double)GetValue(ItemMinSizeProperty); } set { SetValue(ItemMinSizeProperty, value); } }

        public static readonly DependencyProperty AutoSizeProperty;
        public bool AutoSize {
            get { return (bool)GetValue(AutoSizeProperty); }
            set { SetValue(AutoSizeProperty, value); }
        }

        public static readonly DependencyProperty AutoSizeMaxViewportProperty;
        public double AutoSizeMaxViewport {
            get { return (double)GetValue(AutoSizeMaxViewportProperty); }
            set { SetValue(AutoSizeMaxViewportProperty, value); }
        }

        /// <summary>
        /// Scroll position in item units: the integer part is an item index and the fraction is how
        /// far into that item; a change runs OnScrollOffsetChanged, which pushes it into
        /// VScrollInfo and ScrollPxOffset.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty;
        public double ScrollOffset {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        /// <summary>
        /// Scroll position in pixels from the top of the first item; a change runs
        /// OnScrollPxOffsetChanged to recompute ScrollOffset, and arrange and the visible-range
        /// lookups read it directly.
        /// </summary>
        public static readonly DependencyProperty ScrollPxOffsetProperty;
        public double ScrollPxOffset {
            get { return (double)GetValue(ScrollPxOffsetProperty); }
            set { SetValue(ScrollPxOffsetProperty, value); }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Only the two offset properties get change callbacks, and each callback recomputes the
        /// other offset.
        /// </summary>
        static ItemsPerPixelScrollPanel() {
            DependencyPropertyRegistrator<ItemsPerPixelScrollPanel<TChild>>.New()
                .Register(x => x.ItemMinSize, out ItemMinSizeProperty, 0.0)
                .Register(x => x.AutoSize, out AutoSizeProperty, false)
                .Register(x => x.AutoSizeMaxViewport, out AutoSizeMaxViewportProperty, 0.0)
                .Register(x => x.ScrollOffset, out ScrollOffsetProperty, 0.0, (e) => e.OnScrollOffsetChanged())
                .Register(x => x.ScrollPxOffset, out ScrollPxOffsetProperty, 0.0, (e) => e.OnScrollPxOffsetChanged())
                .OverrideMetadata(RotatablePanelBase.OrientationProperty, DefaultValues.ItemsContainerPanel.Orientation);
        }
        #endregion

        protected override Orientation LogicalOrientation { get { return Orientation.Vertical; } }

        /// <summary>
        /// Bottom edge of the last cached item, e.g. offsets [0, 20, 45] with heights [20, 25, 30]
        /// gives 45 + 30 = 75; 0 while nothing is cached.
        /// </summary>
        internal double TotalDeterminatedHeight { get { return offsets.Count > 0 && heights.Count > 0 ? offsets[offsets.Count - 1] + heights[heights.Count - 1] : 0; } }
        /// <summary>
        /// Height the panel was last measured with, the viewport in pixel units.
        /// </summary>
        internal double PxViewport { get; private set; }
        internal double PxExtent { get; private set; }
        /// <summary>
        /// -1 marks the visible range as unknown, which makes the next measure run its full fill
        /// pass instead of recycling.
        /// </summary>
        public int FirstVisibleIndex { get; protected set; } = -1;

        public int LastVisibleIndex { get; protected set; } = -1;

        /// <summary>
        /// Converts a pixel distance from the current ScrollPxOffset into an item-unit distance
        /// from the current VScrollInfo.Offset, so uneven item heights map to the right fractional
        /// item delta.
        /// </summary>
        double IItemsPerPixelScrollPanel.GetItemsOffsetFromPxOffset(double px) { return ItemsOffsetFromPxOffset(ScrollPxOffset + px) - VScrollInfo.Offset; }

        // avoid vOffset changes breaking measure/arrange states.
        private Locker vOffsetLocker = new Locker();
        // avoid two-way binding loops
        private Locker offsetUpdateLocker = new Locker();
        // hold onto child UI elements indexed by position
        internal Dictionary<int, TChild> indexToChild = new Dictionary<int, TChild>();
        // holds the calculated height for item at index
        internal List<double> heights = new List<double>();
        // holds the calculated vertical offset for items at index
        internal List<double> offsets = new List<double>();
        // holds onto the dead element UIs
        internal List<TChild> childrenCache = new List<TChild>();

        // post-measure, cache the constraints
        internal Size childMeasureSize = Size.Empty;

        protected ItemsPerPixelScrollPanel() {
        }

        /// <summary>
        /// A new source invalidates every cached height, offset and container binding; with both
        /// caches empty the next measure starts at index 0 and recomputes initialAverageItemHeight.
        /// </summary>
        protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
            base.OnItemsSourceChanged(oldValue, newValue);
            ResetVisualChildren();
            heights.Clear();
            offsets.Clear();
            FirstVisibleIndex = -1;
            LastVisibleIndex = -1;
            InvalidateMeasure();
            InvalidateArrange();
        }

        /// <summary>
        /// Patches the cached heights and offsets only when something is cached, then for every
        /// action drops the visible range and parks all containers so the next measure rebuilds
        /// them at the current scroll position.
        /// </summary>
        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (offsets.Count > 0)
                switch (e.Action) {
                    case NotifyCollectionChangedAction.Add:
                        if (e.NewStartingIndex < offsets.Count) {
                            // New items get the estimated height and stack from the old top of the
                            // insertion point, and later items move down by count × estimate. E.g.
                            // estimate 20, two items inserted at 3 where offsets[3] was 60: the
                            // new items sit at 60 and 80, and the former item 3, now at index 5,
                            // moves from 60 to 100.
                            double offs = offsets[e.NewStartingIndex];
                            for (int i = 0; i < e.NewItems.Count; i++) {
                                heights.Insert(i + e.NewStartingIndex, initialAverageItemHeight);
                                offsets.Insert(i + e.NewStartingIndex, offs);
                                offs += initialAverageItemHeight;
                            }
                            for (int i = e.NewStartingIndex + e.NewItems.Count; i < offsets.Count; i++) {
                                offsets[i] += initialAverageItemHeight * e.NewItems.Count;
                            }
                            // Inserting above the first visible item raises the item offset by the
                            // count so the same items stay in view; the locker keeps
                            // OnVOffsetChanged from invalidating, since this method invalidates
                            // once at its end.
                            if (e.NewStartingIndex < FirstVisibleIndex)
                                vOffsetLocker.DoLockedAction(() => {
                                    VScrollInfo.Offset += e.NewItems.Count;
                                });
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Offsets of the removed items are dropped first, then their heights are
                        // summed before being dropped too, and every later item moves up by that
                        // sum.
                        if (offsets.Count > e.OldStartingIndex) {
                            offsets.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            double p = 0;
                            for (int i = 0; i < e.OldItems.Count; i++) {
                                p += heights[e.OldStartingIndex + i];
                            }
                            heights.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            for (int i = e.OldStartingIndex; i < offsets.Count; i++) {
                                offsets[i] -= p;
                            }
                            // As with Add, removal above the first visible item lowers the item
                            // offset by the removed count.
                            if (e.OldStartingIndex < FirstVisibleIndex)
                                vOffsetLocker.DoLockedAction(() => {
                                    VScrollInfo.Offset -= e.OldItems.Count;
                                });
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Replaced items fall back to the estimated height; q is the net height
                        // change, added to the offsets after the first replaced index. E.g. one 30
                        // px item replaced with estimate 20 gives q = -10, so every later item
                        // moves up 10 px.
                        double q = 0;
                        for (int i = 0; i < e.OldItems.Count && e.OldStartingIndex + i < heights.Count; i++) {
                            q += initialAverageItemHeight - heights[e.OldStartingIndex + i];
                            heights[e.OldStartingIndex + i] = initialAverageItemHeight;
                        }
                        for (int i = e.OldStartingIndex + 1; i < offsets.Count; i++) {
                            offsets[i] += q;
                        }
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // Each moved height is taken out at the old index and reinserted at the
                        // new one; a target past the cached heights is first padded with
                        // estimates.
                        if (e.OldStartingIndex < heights.Count) {
                            int k = e.NewItems.Count;
                            while (k-- > 0) {
                                double h = heights[e.OldStartingIndex];
                                heights.RemoveAt(e.OldStartingIndex);
                                if (e.NewStartingIndex < heights.Count)
                                    heights.Insert(e.NewStartingIndex, h);
                                else {
                                    for (int i = heights.Count; i < e.NewStartingIndex; i++) {
                                        heights.Add(initialAverageItemHeight);
                                    }
                                    heights.Add(h);
                                }
                            }
                            // Offsets are then rebuilt by accumulating heights over the span the
                            // move touched, from the lower index to just past the higher one,
                            // clamped to the last cached offset.
                            int from = Math.Min(offsets.Count - 1, Math.Min(e.NewStartingIndex, e.OldStartingIndex)),
                                to = Math.Min(offsets.Count - 1, Math.Max(e.OldStartingIndex, e.NewStartingIndex) + e.NewItems.Count);
                            double offs = offsets[from];
                            for (int i = from; i <= to; i++) {
                                offsets[i] = offs;
                                if (i < heights.Count)
                                    offs += heights[i];
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Emptied caches send the next measure down the initial path that starts
                        // at index 0.
                        offsets.Clear();
                        heights.Clear();
                        break;
                }
            FirstVisibleIndex = -1;
            LastVisibleIndex = -1;
            ResetVisualChildren();
            InvalidateMeasure();
            InvalidateArrange();
            // Recomputes the pixel offset from the unchanged item offset using the patched caches.
            InvalidatePxOffset();
        }

        protected override Size MeasureOverrideCore(Size avSize) {
            // Children get the panel width but unbounded height so they report their natural
            // height.
            childMeasureSize = new Size(avSize.Width, double.PositiveInfinity);
            // avoid having NaNs everywhere
            if (ItemsSource == null || ItemsSource.Count == 0) {
                return avSize;
            }
            PxViewport = avSize.Height;
            // Vertical scroll info works in item units, so the extent is the item count.
            VScrollInfo.Extent = ItemsSource.Count;
            // have to measure now
            // first pass
            if (FirstVisibleIndex == -1 || LastVisibleIndex == -1) {
                // With nothing cached, fills from index 0 and derives the estimate from what was
                // measured, e.g. 5 items totalling 100 px give 20 per item; otherwise starts at
                // the item under ScrollPxOffset, clamped into range.
                if (offsets.Count == 0 && heights.Count == 0) {
                    MeasureFromIndexToFillViewport(avSize, 0);
                    initialAverageItemHeight = TotalDeterminatedHeight / heights.Count;
                }
                else
                    MeasureFromIndexToFillViewport(avSize, NormalizeIndex(GetItemIndexFromOffset(ScrollPxOffset)));
                VScrollInfo.Viewport = GetItemsViewport();
                PxExtent = GetExtent();
            }
            else {
                // oldRange is the range at the current scroll offset with the heights cached so
                // far; rest is the part of it the previous visible range also covers, i.e.
                // containers that keep their index.
                IndexRange oldRange = GetIndexRangeFromOffset(ScrollPxOffset, avSize);
                IndexRange lastRange = new IndexRange(FirstVisibleIndex, LastVisibleIndex);
                IndexRange rest = lastRange * oldRange;
                // Recycling measures newly bound items and can change cached heights, so the range
                // is looked up again afterwards.
                RecycleChildren(oldRange);
                IndexRange newRange = GetIndexRangeFromOffset(ScrollPxOffset, avSize);
                // Kept items are re-measured, and if any height changed the range computed after
                // the first recycle is applied again.
                bool shouldRecycle = MeasureRestChildren(rest);
                if (shouldRecycle)
                    RecycleChildren(newRange);
                VScrollInfo.Viewport = GetItemsViewport();
                PxExtent = GetExtent();
                // When the offset lies past the last full viewport, earlier items are filled in
                // backwards and the offset is clamped so the content bottom meets the viewport
                // bottom, e.g. 500 px of content, 200 px viewport and offset 350 become offset
                // 300.
                if (PxExtent > PxViewport && PxExtent - PxViewport < ScrollPxOffset) {
                    MeasureFromIndexToFillViewport(avSize, 0, true);
                    ScrollPxOffset = TotalDeterminatedHeight - PxViewport;
                    VScrollInfo.Viewport = GetItemsViewport();
                }
            }
            VScrollInfo.Update();
            return avSize;
        }

        /// <summary>
        /// Viewport in item units: the item offset at the viewport bottom minus the one at its top.
        /// E.g. items 20 px tall, ScrollPxOffset 30 and viewport 100 give 6.5 - 1.5 = 5 items.
        /// </summary>
        private double GetItemsViewport() {
            double offs1 = ItemsOffsetFromPxOffset(ScrollPxOffset), offs2 = ItemsOffsetFromPxOffset(ScrollPxOffset + PxViewport);
            return offs2 - offs1;
        }

        #region Scroll-related members

        /// <summary>
        /// Overridable height of one child: its desired height, never less than ItemMinSize.
        /// </summary>
        public virtual double GetDesiredItemMinSize(FrameworkElement child)
        {
            var desiredSize = GetDesiredSize(child, false).Height;
            return Math.Max(ItemMinSize, desiredSize);
        }

        protected override Rect ArrangeOverrideCore(Rect avRect) {
            // Relies on measure having bound a container in indexToChild for every index of the
            // visible range.
            if (ItemsSource != null && ItemsSource.Count > 0)
                for (int i = FirstVisibleIndex; i <= LastVisibleIndex; i++) {
                    ArrangeChild(indexToChild[i], GetItemArrangeRect(i, avRect));
                }
            return avRect;
        }

        protected override void OnVOffsetChanged(double oldValue, double newValue) {
            base.OnVOffsetChanged(oldValue, newValue);
            // Keeps ScrollOffset in step with the scroll info; a new layout is requested only when
            // the change did not come from an action run under vOffsetLocker.
            ScrollOffset = newValue;
            if (vOffsetLocker.IsLocked == false) {
                InvalidateMeasure();
                InvalidateArrange();
            }
        }

        // Manually trigger measure and arrange for non anim scroll
        protected override void InvalidateMeasureInternal() {
            InvalidateMeasure();
            InvalidateArrange();
        }

        private void OnScrollOffsetChanged() {
            // The lock makes the ScrollPxOffset assignment below skip its own callback, so the two
            // offsets do not keep re-triggering each other.
            offsetUpdateLocker.DoLockedActionIfNotLocked(() => {
                VScrollInfo.Offset = ScrollOffset;
                ScrollPxOffset = PxOffsetFromItemsOffset(ScrollOffset);
            });
        }

        private void InvalidatePxOffset() {
            // Same locking as above; used after collection edits, when the item offset stays but
            // the pixel offsets under it have moved.
            offsetUpdateLocker.DoLockedActionIfNotLocked(() => {
                ScrollPxOffset = PxOffsetFromItemsOffset(ScrollOffset);
            });
        }

        private void OnScrollPxOffsetChanged() {
            offsetUpdateLocker.DoLockedActionIfNotLocked(() => {
                ScrollOffset = ItemsOffsetFromPxOffset(ScrollPxOffset);
                VScrollInfo.Offset = ScrollOffset;
            });
        }

        /// <summary>
        /// Finds the item under the pixel offset and adds the fraction of it already scrolled past.
        /// E.g. offsets [0, 20, 45] and heights [20, 25, 30]: pixel 30 lands in item 1 and gives 1
        /// + (30 - 20) / 25 = 1.4. Past the cache, the item's top and height come from the
        /// estimate.
        /// </summary>
        private double ItemsOffsetFromPxOffset(double pxOffset) {
            if (pxOffset <= 0 || TotalDeterminatedHeight == 0)
                return 0;
            int index = GetItemIndexFromOffset(pxOffset);
            double h = heights.Count > index ? heights[index] : initialAverageItemHeight,
                   o = offsets.Count > index ? offsets[index] : TotalDeterminatedHeight + initialAverageItemHeight * (index - heights.Count);
            return index + (pxOffset - o) / h;
        }

        /// <summary>
        /// Inverse of ItemsOffsetFromPxOffset: item top plus fraction × height, so 1.4 gives 20 +
        /// 0.4 × 25 = 30 with the caches above. An uncached index is extrapolated: 3 cached items
        /// ending at 75 px with estimate 20 put index 5 at 75 + 20 × 2 = 115.
        /// </summary>
        private double PxOffsetFromItemsOffset(double itemsOffset) {
            int index = (int)Math.Floor(itemsOffset);
            double h = (itemsOffset - index) * (heights.Count > index ? heights[index] : initialAverageItemHeight),
                   o = offsets.Count > index ? offsets[index] : TotalDeterminatedHeight + initialAverageItemHeight * (index - heights.Count);
            return o + h;
        }
        #endregion

        #region Lifted from VirtualizingStackPanel with minor adjustments
        /// <summary>
        /// Unbinds every container; visible ones are collapsed and parked in childrenCache, while
        /// already collapsed ones are not added again.
        /// </summary>
        private void ResetVisualChildren() {
            indexToChild.Clear();
            if (ChildrenCore == null)
                return;
            foreach (TChild c in ChildrenCore) {
                ClearChild(c);
                if (c.Visibility == Visibility.Visible) {
                    childrenCache.Add(c);
                    c.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Forward mode binds containers from index onward, summing heights until they exceed the
        /// viewport, and ends the range there or at the last item. Reverse mode ignores index and
        /// keeps LastVisibleIndex, sums the cached heights of the current range and binds earlier
        /// items until the viewport is full or index 0 is reached.
        /// </summary>
        private void MeasureFromIndexToFillViewport(Size avSize, int index, bool reverse = false) {
            if (!reverse) {
                FirstVisibleIndex = index;
                LastVisibleIndex = -1;
                double h = 0;
                for (int i = FirstVisibleIndex; i < ItemsSource.Count; i++) {
                    TChild newChild = InitNewChildAtIndex(i);
                    h += GetDesiredItemMinSize(newChild);
                    // Only the visible part of a partly scrolled-off item counts: an item at 80
                    // px, 30 px tall, with ScrollPxOffset 95 adds 30 then -15. offsets[i] exists
                    // because InitNewChildAtIndex has just cached it.
                    if (offsets[i] - ScrollPxOffset < 0)
                        h += offsets[i] - ScrollPxOffset;
                    if (h > avSize.Height) {
                        LastVisibleIndex = i;
                        break;
                    }
                }
                if (LastVisibleIndex < 0)
                    LastVisibleIndex = ItemsSource.Count - 1;
            }
            else {
                double h = 0;
                int i;
                for (i = FirstVisibleIndex; i <= LastVisibleIndex; i++) {
                    h += heights[i];
                }
                i = FirstVisibleIndex;
                while (h < avSize.Height && i > 0) {
                    i--;
                    TChild prevChild = InitNewChildAtIndex(i);
                    h += GetDesiredItemMinSize(prevChild);
                }
                FirstVisibleIndex = i;
            }
        }

        /// <summary>
        /// Returns true when item size is changed
        /// </summary>
        private bool UpdateItemSizeAndOffset(TChild child, int i) {
            // Records the measured height in one of three ways: append when i is the next uncached
            // index, update in place and shift later offsets when an existing height differs, or
            // pad the gap with estimates when i lies beyond the cache.
            MeasureChild(child, childMeasureSize);
            double h = GetDesiredItemMinSize(child);
            if (offsets.Count == i) { // previous presumably inserted
                offsets.Add(TotalDeterminatedHeight);
                heights.Add(h);
            }
            else if (offsets.Count > i) { // is existing item
                if (heights[i] != h) { // updated
                    // E.g. an item growing from 20 to 35 px gives delta 15 and pushes every later
                    // offset down by 15.
                    double delta = h - heights[i];
                    for (int j = i + 1; j < offsets.Count; j++)
                        offsets[j] += delta;
                    heights[i] = h;
                    if (delta > 0) { // should resize extent
                        // Growth above the first visible item also moves the pixel offset to keep
                        // the visible content in place.
                        if (i < FirstVisibleIndex) {
                            vOffsetLocker.DoLockedActionIfNotLocked(() => {
                                ScrollPxOffset += delta;
                            });
                        }
                        VScrollInfo.Extent = GetExtent();
                    }
                    return true;
                }
            }
            else {
                // Gap items get estimated heights, each stacked on the last: 3 cached items ending
                // at 75 px, estimate 20 and i = 5 give offsets 75, 95, 115 before item 5 gets its
                // measured height.
                for (int j = offsets.Count; j <= i; j++) {
                    offsets.Add(TotalDeterminatedHeight);
                    heights.Add(initialAverageItemHeight);
                }
                heights[i] = h;
            }
            return false;
        }

        private Rect GetItemArrangeRect(int i, Rect avRect) {
            // Top is the cached offset shifted by the pixel scroll, so items above the viewport
            // get a negative top.
            return new Rect(0, offsets[i] - ScrollPxOffset, avRect.Width, heights[i]);
        }

        /// <summary>
        /// Needs at least one cached offset. Returns -1 above the first item, extrapolates with the
        /// estimate past the cache, and otherwise binary-searches for the item whose span from top
        /// to top + height holds the offset; callers clamp the result with NormalizeIndex.
        /// </summary>
        private int GetItemIndexFromOffset(double offset) {
            if (offset < offsets[0])
                return -1;
            if (offset > TotalDeterminatedHeight) {
                // With no estimate, the last cached index stands in for any offset past the cache.
                if (initialAverageItemHeight == 0)
                    return offsets.Count - 1;
                // E.g. cache ending at 75 px with 3 items, estimate 20, offset 120: rest 45 gives
                // count 3 and index 3 + 3 - 1 = 5.
                double rest = offset - TotalDeterminatedHeight;
                int count = (int)(rest / initialAverageItemHeight) + 1;
                return offsets.Count + count - 1;
            }
            int left = 0, right = offsets.Count - 1;
            while (left <= right) {
                int middle = (left + right) / 2;
                if (offset >= offsets[middle] && offset <= offsets[middle] + heights[middle])
                    return middle;
                if (offset < offsets[middle])
                    right = middle - 1;
                else
                    left = middle + 1;
            }
            return -1;
        }

        /// <summary>
        /// Takes the most recently parked container if there is one and rebinds its item data to
        /// index i, otherwise creates one and adds it to the children; either way it is registered
        /// for i and measured, which caches its height and offset.
        /// </summary>
        private TChild InitNewChildAtIndex(int i) {
            TChild result;
            if (childrenCache.Count > 0) {
                result = childrenCache[childrenCache.Count - 1];
                IItemData itemData = ItemData.GetItemData(result) ?? CreateItemData();
                itemData.SourceIndex = i;
                itemData.Invalidate(ItemsSource);
                childrenCache.RemoveAt(childrenCache.Count - 1);
                result.Visibility = Visibility.Visible;
                ItemData.SetItemData(result, itemData);
                CreateItemDataBinder(result, itemData);
            }
            else {
                IItemData itemData = CreateItemData();
                itemData.SourceIndex = i;
                itemData.Invalidate(ItemsSource);
                result = CreateChild(itemData);
                ChildrenCore.Add(result);
            }
            indexToChild[i] = result;
            UpdateItemSizeAndOffset(result, i);
            return result;
        }

        private void ReleaseChildFromIndex(int i) {
            // An index without a container is ignored.
            TChild c = null;
            indexToChild.TryGetValue(i, out c);
            if (c != null) {
                indexToChild.Remove(i);
                ClearChild(c);
                childrenCache.Add(c);
                c.Visibility = Visibility.Collapsed;
            }
        }

        private TChild SwapChildIndex(int oldIndex, int newIndex) {
            // Rebinds a container to another index without parking it, then re-measures it there;
            // the old index must have a container.
            if (!indexToChild.ContainsKey(oldIndex))
                throw new Exception();
            TChild c = indexToChild[oldIndex];
            IItemData itemData = ItemData.GetItemData(c);
            itemData.SourceIndex = newIndex;
            itemData.Invalidate(ItemsSource);
            indexToChild.Remove(oldIndex);
            indexToChild[newIndex] = c;
            UpdateItemSizeAndOffset(c, newIndex);
            return c;
        }

        /// <summary>
        /// Clamps into the source's index range, turning the -1 from GetItemIndexFromOffset into 0.
        /// </summary>
        private int NormalizeIndex(int index) {
            if (index < 0)
                return 0;
            if (index >= ItemsSource.Count)
                return ItemsSource.Count - 1;
            return index;
        }

        /// <summary>
        /// Estimated height for items with no cached measurement; set by the first fill pass after
        /// the caches were emptied.
        /// </summary>
        internal double initialAverageItemHeight;

        // use measured value for items, cached measured height for children measured before, estimated average height for others
        private double GetExtent() {
            if (ItemsSource.Count == 0)
                return 0;
            if (offsets.Count == 0 && initialAverageItemHeight <= 0)
                return 0;
            // E.g. 10 items, 3 cached ending at 75 px, estimate 20: 75 + 7 × 20 = 215.
            return TotalDeterminatedHeight + (ItemsSource.Count - offsets.Count) * initialAverageItemHeight;
        }

        /// <summary>
        /// Returns true when any item size is changed
        /// </summary>
        private bool MeasureRestChildren(IndexRange rest) {
            bool increased = false;
            for (int i = rest.Start; i <= rest.End; i++) {
                // The update call comes first in the || so every item in rest is re-measured, even
                // after one has already changed.
                increased = UpdateItemSizeAndOffset(indexToChild[i], i) || increased;
            }
            return increased;
        }

        /// <summary>
        /// Only stores the range when old and new are equal. If new lies inside old, the one or two
        /// leftover pieces are released; if old lies inside new, the missing pieces are bound.
        /// Otherwise each side has one piece: containers move pairwise from released to new
        /// indices, then leftovers are bound or released. E.g. old [3, 8], new [5, 10]: 3 moves to
        /// 9 and 4 to 10.
        /// </summary>
        private void RecycleChildren(IndexRange newRange) {
            IndexRange oldRange = new IndexRange(FirstVisibleIndex, LastVisibleIndex);
            if (!oldRange.Contains(newRange) || !newRange.Contains(oldRange)) {
                List<IndexRange> toRelease = oldRange - newRange;
                if (toRelease.Count > 1) {
                    foreach (IndexRange r in toRelease) {
                        for (int i = r.Start; i <= r.End; i++)
                            ReleaseChildFromIndex(i);
                    }
                }
                else {
                    List<IndexRange> toCreate = newRange - oldRange;
                    if (toCreate.Count > 1) {
                        foreach (IndexRange r in toCreate) {
                            for (int i = r.Start; i <= r.End; i++)
                                InitNewChildAtIndex(i);
                        }
                    }
                    else if (toRelease.Count == 1 && toCreate.Count == 1) {
                        IndexRange released = toRelease[0];
                        IndexRange created = toCreate[0];
                        while (!created.IsEmpty && !released.IsEmpty) {
                            SwapChildIndex(released.Start, created.Start);
                            released.Start++;
                            created.Start++;
                        }
                        while (!created.IsEmpty) {
                            InitNewChildAtIndex(created.Start);
                            created.Start++;
                        }
                        while (!released.IsEmpty) {
                            ReleaseChildFromIndex(released.Start);
                            released.Start++;
                        }
                    }
                }
            }
            FirstVisibleIndex = newRange.Start;
            LastVisibleIndex = newRange.End;
        }

        /// <summary>
        /// Range from the item at ScrollPxOffset to the item at ScrollPxOffset plus the available
        /// height, both clamped into the source.
        /// </summary>
        private IndexRange GetIndexRangeFromOffset(double offset, Size avSize) {
            int first = NormalizeIndex(GetItemIndexFromOffset(ScrollPxOffset));
            int last = NormalizeIndex(GetItemIndexFromOffset(ScrollPxOffset + avSize.Height));
            return new IndexRange(first, last);
        }

        /// <summary>
        /// Inclusive index span; empty when End is Start - 1, as in the default (0, -1).
        /// </summary>
        private class IndexRange {
            public int Start { get; set; }
            public int End { get; set; }
            public bool IsEmpty { get { return End - Start + 1 == 0; } }

            public override int GetHashCode() { return Start * 0x1F1F1F1F ^ End; }

            public override bool Equals(object obj) {
                if (obj == null || !GetType().Equals(obj.GetType()))
                    return false;
                IndexRange o = (IndexRange)obj;
                return o.Start == Start && o.End == End;
            }

            public IndexRange() : this(0, -1) { }
            public IndexRange(IndexRange src) : this(src.Start, src.End) { }
            public IndexRange(int start, int end) {
                Start = start;
                End = end;
            }

            public bool Contains(int i) {
                return !(i < Start) && !(i > End);
            }

            public bool Contains(IndexRange other) {
                return !(Start > other.Start) && !(End < other.End);
            }

            // set difference
            public static List<IndexRange> operator -(IndexRange source, IndexRange exclude) {
                // Pieces may be empty ranges: one empty range when exclude covers source, two
                // pieces when exclude sits inside source, e.g. [3, 8] - [5, 6] = [3, 4], [7, 8],
                // one piece for a one-sided overlap, and source itself when they are disjoint.
                if (exclude.Contains(source))
                    return new List<IndexRange> { new IndexRange() };
                if (source.Contains(exclude))
                    return new List<IndexRange> { new IndexRange(source.Start, exclude.Start - 1), new IndexRange(exclude.End + 1, source.End) };
                if (source.Contains(exclude.Start))
                    return new List<IndexRange> { new IndexRange(source.Start, exclude.Start - 1) };
                if (source.Contains(exclude.End))
                    return new List<IndexRange> { new IndexRange(exclude.End + 1, source.End) };
                return new List<IndexRange> { new IndexRange(source) };

            }
            // intersection
            public static IndexRange operator *(IndexRange a, IndexRange b) {
                // When one range holds the other, the inner one is returned; for disjoint ranges a
                // - b is a itself, and a - a yields the empty range.
                if (a.Contains(b))
                    return b;
                if (b.Contains(a))
                    return a;
                List<IndexRange> d = a - b;
                if (d.Count == 1)
                    return (a - d[0])[0];
                return new IndexRange();
            }
        }
        #endregion
    }
}
