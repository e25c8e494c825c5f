/*
 * Lays out a vertical, virtualized list of item containers bound to ItemsSource. Only enough
 * containers are realized to fill the viewport, and they are recycled by rewriting the SourceIndex
 * on their ItemData as the scroll position moves. VScrollInfo holds scroll state in item units:
 * Extent is the item count, Viewport is how many items are visible, and Offset is the fractional
 * index of the first visible item. With fixed item sizes, BeforeMeasureOverride sizes the
 * container pool, OnVOffsetChanged renumbers containers, and arrange stacks them in groups of
 * ItemsCountInGroup with optional separator elements between groups. With AllowDifferentItemSize,
 * measure instead walks the source from the offset, measuring each container until the height is
 * filled, and derives offset and viewport from the real heights.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections;
    using System.Collections.Generic;
    using DevExpress.Xpf.Core.Native;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.Scheduling.Themes;

    /// <summary>
    /// Subclasses supply container creation through CreateChild and CreateItemData from the base
    /// panel, and can change the minimum item height, the separator element and the separator rule
    /// through the virtual members below.
    /// </summary>
    public abstract class ItemsContainerPanel<TChild> : ItemsScrollPanel<TChild>, IItemsContainerPanel where TChild : FrameworkElement {
        public static readonly DependencyProperty ItemMinSizeProperty;
        public static readonly DependencyProperty AutoSizeProperty;
        public static readonly DependencyProperty AllowDifferentItemSizeProperty;
        public static readonly DependencyProperty AutoSizeMaxViewportProperty;
        public static readonly DependencyProperty ScrollOffsetProperty;
        public static readonly DependencyProperty ItemActualSizeProperty;
        static readonly DependencyPropertyKey ItemActualSizePropertyKey;
        public static readonly DependencyProperty ItemsCountInGroupProperty;
        public static readonly DependencyProperty ShowGroupSeparatorsProperty;
        public static readonly DependencyProperty GroupSeparatorSizeProperty;
        public static readonly DependencyProperty GroupSeparatorTemplateProperty;
        /// <summary>
        /// Nearly every property is registered with AffectsMeasure, so changing it triggers a new
        /// layout pass. ScrollOffset instead forwards its value to VScrollInfo.Offset through a
        /// change callback. ItemActualSize is read-only and stays NaN until the first fixed-size
        /// arrange sets it.
        /// </summary>
        static ItemsContainerPanel() {
            DependencyPropertyRegistrator<ItemsContainerPanel<TChild>>.New()
                .OverrideMetadata(RotatablePanelBase.OrientationProperty, DefaultValues.ItemsContainerPanel.Orientation)
                .Register(x => x.ItemMinSize, out ItemMinSizeProperty, DefaultValues.ItemsContainerPanel.ItemMinSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.AllowDifferentItemSize, out AllowDifferentItemSizeProperty, false, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.AutoSize, out AutoSizeProperty, DefaultValues.ItemsContainerPanel.AutoSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.AutoSizeMaxViewport, out AutoSizeMaxViewportProperty, DefaultValues.ItemsContainerPanel.AutoSizeMaxViewport, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.ScrollOffset, out ScrollOffsetProperty, DefaultValues.ItemsContainerPanel.ScrollOffset, (x, oldValue, newValue) => x.OnScrollOffsetChanged(oldValue, newValue))
                .RegisterReadOnly(x => x.ItemActualSize, out ItemActualSizePropertyKey, out ItemActualSizeProperty, double.NaN)
                .Register(x => x.ItemsCountInGroup, out ItemsCountInGroupProperty, DefaultValues.ItemsContainerPanel.ItemsCountInGroup, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.ShowGroupSeparators, out ShowGroupSeparatorsProperty, DefaultValues.ItemsContainerPanel.ShowGroupSeparators, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.GroupSeparatorSize, out GroupSeparatorSizeProperty, DefaultValues.ItemsContainerPanel.GroupSeparatorSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .Register(x => x.GroupSeparatorTemplate, out GroupSeparatorTemplateProperty, null, (x, oldValue, newValue) => x.OnGroupSeparatorTemplateChanged(oldValue, newValue));
        }

        /// <summary>
        /// Whole-number index of the first item the container pool was last positioned at. It is
        /// compared with the new VScrollInfo.Offset to decide how many containers to renumber.
        /// </summary>
        int offset;
        /// <summary>
        /// Number of containers the pool is sized for in fixed-size mode, or the count of realized
        /// children after a variable-size measure; zero means the pool must be built from scratch.
        /// </summary>
        int viewport;
        /// <summary>
        /// Containers that are realized but lie outside the visible range in the current pass. The
        /// list is rebuilt every measure, and its members are arranged below the panel or
        /// collapsed.
        /// </summary>
        List<TChild> invisibleChildren;

        /// <summary>
        /// Separators wraps the panel's own Children collection, so separator elements live among
        /// the item containers as visual children of this panel.
        /// </summary>
        protected ItemsContainerPanel() {
            invisibleChildren = new List<TChild>();
            isFirstLayoutCycle = true;
            // The separator wrapper is created here so that later code can add, remove or clear
            // separators without a null check.
            Separators = new UIElementCollectionWrapper<FrameworkElement>(Children, null);
        }
        public double ItemMinSize {
            get { return (double)GetValue(ItemMinSizeProperty); }
            set { SetValue(ItemMinSizeProperty, value); }
        }
        public bool AllowDifferentItemSize {
            get { return (bool)GetValue(AllowDifferentItemSizeProperty); }
            set { SetValue(AllowDifferentItemSizeProperty, value); }
        }
        public bool AutoSize {
            get { return (bool)GetValue(AutoSizeProperty); }
            set { SetValue(AutoSizeProperty, value); }
        }
        public double AutoSizeMaxViewport {
            get { return (double)GetValue(AutoSizeMaxViewportProperty); }
            set { SetValue(AutoSizeMaxViewportProperty, value); }
        }
        public double ScrollOffset {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }
        public double ItemActualSize {
            get { return (double)GetValue(ItemActualSizeProperty); }
            private set { SetValue(ItemActualSizePropertyKey, value); }
        }
        public int ItemsCountInGroup {
            get { return (int)GetValue(ItemsCountInGroupProperty); }
            set { SetValue(ItemsCountInGroupProperty, value); }
        }
        public bool ShowGroupSeparators {
            get { return (bool)GetValue(ShowGroupSeparatorsProperty); }
            set { SetValue(ShowGroupSeparatorsProperty, value); }
        }
        public double GroupSeparatorSize {
            get { return (double)GetValue(GroupSeparatorSizeProperty); }
            set { SetValue(GroupSeparatorSizeProperty, value); }
        }
        public DataTemplate GroupSeparatorTemplate {
            get { return (DataTemplate)GetValue(GroupSeparatorTemplateProperty); }
            set { SetValue(GroupSeparatorTemplateProperty, value); }
        }
        /// <summary>
        /// A separator appears only when the flag is on, a template exists and the size is
        /// positive, so setting ShowGroupSeparators alone is not enough.
        /// </summary>
        protected bool ActualShowGroupSeparators {
            get { return ShowGroupSeparators && GroupSeparatorTemplate != null && GroupSeparatorSize > 0; }
        }
        /// <summary>
        /// All layout math in this class works on heights and VScrollInfo, so the logical
        /// orientation is fixed to vertical whatever Orientation is set to.
        /// </summary>
        protected override Orientation LogicalOrientation { get { return Orientation.Vertical; } }
        protected UIElementCollectionWrapper<FrameworkElement> Separators { get; private set; }
        /// <summary>
        /// Drops every container and resets the pool size to zero, so the next measure rebuilds the
        /// containers from scratch through OnViewportChanged.
        /// </summary>
        protected void RecreateChildren() {
            Clear();
            InvalidateMeasure();
        }
        /// <summary>
        /// Keeps the existing containers when both sources are present and the new one has at least
        /// as many items as there are containers; otherwise all containers are released. Kept
        /// containers are re-pointed at the new list and their content is refreshed.
        /// </summary>
        protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
            isFirstLayoutCycle = true;
            base.OnItemsSourceChanged(oldValue, newValue);
            // The current integer scroll position is captured before the containers are
            // re-pointed, so later pool arithmetic starts from where the view is.
            offset = (int)VScrollInfo.Offset;
            if (oldValue != null && newValue != null && ChildrenCore.Count > 0 && ChildrenCore.Count() <= newValue.Count) {
                int oldCount = oldValue.Count;
                int newCount = newValue.Count;
                // ChildrenCore is kept sorted by SourceIndex, so the last container holds the
                // highest index.
                int lastSourceIndex = ItemData.GetItemData(ChildrenCore.Last()).SourceIndex;
                // If the highest index no longer exists, the containers are renumbered down from
                // the end of the new list. With 4 containers and a new count of 10, walking the
                // reversed list assigns 9, 8, 7 and 6, so the ascending order is kept.
                if (lastSourceIndex >= newCount) {
                    int index = newCount - 1;
                    foreach(TChild child in ChildrenCore.Reverse().ToList()) {
                        IItemData itemData = ItemData.GetItemData(child);
                        itemData.SourceIndex = index--;
                        itemData.SourceChanged();
                        itemData.Invalidate(newValue);
                    }
                } else {
                    // All indices are still valid, so the containers keep their slots and only
                    // refresh their content.
                    foreach(TChild child in ChildrenCore) {
                        IItemData itemData = ItemData.GetItemData(child);
                        itemData.SourceChanged();
                        itemData.Invalidate(newValue);
                    }
                }
                CalculateExtent();
            } else
                Clear();
            InvalidateScrollViewer();
            InvalidateScrollInfo();
        }
        /// <summary>
        /// Handles single-item changes only; a change that carries more than one new or old item
        /// throws NotSupportedException. The extent is updated first, and with no containers yet a
        /// remeasure is all that is needed.
        /// </summary>
        protected override void OnItemsSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            // Marks the next layout as a first cycle, so all containers are made visible again and
            // CorrectChildrenWhenSourceChanged runs in BeforeMeasureOverride.
            isFirstLayoutCycle = true;
            double prevExtent = VScrollInfo.Extent;
            CalculateExtent();
            if(ChildrenCore.Count == 0) {
                InvalidateMeasure();
                return;
            }
            if(e.NewItems != null && e.NewItems.Count > 1)
                throw new NotSupportedException();
            if(e.OldItems != null && e.OldItems.Count > 1)
                throw new NotSupportedException();
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add) {
                // An insert before the end of the realized window shifts every later item down by
                // one. Containers at or after the insert point keep their indices but are told
                // their source item changed, so they pick up the shifted item.
                if(e.NewStartingIndex < viewport + offset) {
                    ChildrenCore
                        .Select(x => ItemData.GetItemData(x))
                        .Where(x => x.SourceIndex >= e.NewStartingIndex)
                        .ToList()
                        .ForEach(x => x.SourceChanged());
                }
            }
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove) {
                // A removal before the end of the window likewise shifts items up, so containers
                // at or after the removed index refresh their content.
                if(e.OldStartingIndex < viewport + offset) {
                    ChildrenCore
                        .Select(x => ItemData.GetItemData(x))
                        .Where(x => x.SourceIndex >= e.OldStartingIndex)
                        .ToList()
                        .ForEach(x => x.SourceChanged());
                }
                // When the last container now points past the shortened list, it is moved to the
                // slot just before the first container, sliding the window up. For example, with 5
                // items left, containers 3, 4 and 5 become 3, 4 and 2 and are then sorted to 2, 3,
                // 4.
                if(ChildrenCore.Count <= ItemsSource.Count) {
                    IItemData firstItemData = ItemData.GetItemData(ChildrenCore.First());
                    IItemData lastItemData = ItemData.GetItemData(ChildrenCore.Last());
                    if(lastItemData.SourceIndex >= ItemsSource.Count) {
                        lastItemData.SourceIndex = firstItemData.SourceIndex - 1;
                    }
                    // If the first container was already at index 0 there is no earlier slot: the
                    // moved container ends at -1 and is dropped from the pool.
                    if(lastItemData.SourceIndex == -1) {
                        ChildrenCore.Remove(ChildrenCore.Last());
                    } else {
                        SortChildren();
                    }
                }
            }
            // A Reset releases the containers only when the source is now empty; otherwise they
            // are kept and the next measure re-fits them to the new extent.
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset
                && ItemsSource.Count == 0) {
                Clear();
            }
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move) {
                // A move may reorder any item inside the window, so every container refreshes its
                // content when the old position lies before the window end.
                if(e.OldStartingIndex < viewport + offset) {
                    ChildrenCore
                        .Select(x => ItemData.GetItemData(x))
                        .ToList()
                        .ForEach(x => x.SourceChanged());
                }
            }
            InvalidateScrollViewer();
            InvalidateScrollInfo();
        }
        /// <summary>
        /// The current scroll position is captured first, then the containers are released so the
        /// next measure rebuilds them.
        /// </summary>
        protected override void OnOrientationChanged(Orientation oldValue, Orientation newValue) {
            base.OnOrientationChanged(oldValue, newValue);
            offset = (int)VScrollInfo.Offset;
            if(ItemsSource != null)
                Clear();
        }
        /// <summary>
        /// In fixed-size mode containers are renumbered immediately using the whole-number part of
        /// the new offset. In variable-size mode the following measure reassigns them, so only
        /// invalidation is needed.
        /// </summary>
        protected override void OnVOffsetChanged(double oldValue, double newValue) {
            base.OnVOffsetChanged(oldValue, newValue);
            if(!AllowDifferentItemSize)
                OnOffsetChanged((int)newValue, (int)VScrollInfo.Extent);
            InvalidateMeasure();
            InvalidateArrange();
        }
        /// <summary>
        /// Viewport is the available height divided by the scaled minimum item height. For example,
        /// 300 / 30 gives 10 items. A NaN result becomes 0. The viewport is then capped at the
        /// extent, and at AutoSizeMaxViewport when AutoSize is on and that limit is positive.
        /// </summary>
        protected virtual void CalculateViewport(Size size) {
            // In variable-size mode the viewport comes from measured heights inside
            // MeasureOverride_DifferentItemSize instead.
            if(AllowDifferentItemSize)
                return;
            double viewport = size.Height / StretchHelper.GetScaledSize(ItemMinSize);
            VScrollInfo.Viewport = double.IsNaN(viewport) ? 0 : viewport;
            VScrollInfo.Viewport = Math.Min(VScrollInfo.Viewport, VScrollInfo.Extent);
            if(AutoSize && AutoSizeMaxViewport > 0)
                VScrollInfo.Viewport = Math.Min(VScrollInfo.Viewport, AutoSizeMaxViewport);
        }
        /// <summary>
        /// Extent is measured in items, not pixels, so all offsets and viewports in this class are
        /// item counts.
        /// </summary>
        protected virtual void CalculateExtent() {
            VScrollInfo.Extent = ItemsSource != null ? ItemsSource.Count : 0;
        }
        /// <summary>
        /// One-way hand-off from the dependency property to the scroll state; the next layout pass
        /// reconciles containers with the new offset.
        /// </summary>
        void OnScrollOffsetChanged(double oldValue, double newValue) {
            VScrollInfo.Offset = newValue;
        }
        /// <summary>
        /// Called by an enclosing panel of this kind during its own measure. This panel only
        /// invalidates itself when a container it had parked as invisible has since become visible.
        /// </summary>
        protected override void InvalidateMeasureInternal() {
            if (invisibleChildren.Any(x => x.Visibility == Visibility.Visible))
                InvalidateMeasure();
        }
        /// <summary>
        /// True after construction, a source change, a collection change or Clear, and reset once
        /// arrange completes. While it is true, MeasureOverrideCore makes every container visible
        /// and BeforeMeasureOverride repairs the pool ordering.
        /// </summary>
        bool isFirstLayoutCycle;
        /// <summary>
        /// Clamps the offset into the scrollable range, runs the height-walking measure, then
        /// writes the resulting offset and viewport back. It records the realized child count as
        /// the pool size and caps the desired height at the available height.
        /// </summary>
        Size MeasureOverride_DifferentItemSize(Size avSize) {
            // Separators are rebuilt during this measure, one per group boundary actually reached,
            // so the old set is discarded first.
            Separators.Clear();
            VScrollInfo.Offset = Math.Min(VScrollInfo.MaxOffset, VScrollInfo.Offset);
            VScrollInfo.Offset = Math.Max(VScrollInfo.MinOffset, VScrollInfo.Offset);
            Size res = MeasureOverrideCore_DifferentItemSize(avSize, out double scrollOffset, out double scrollViewport);
            VScrollInfo.Viewport = scrollViewport;
            VScrollInfo.Offset = scrollOffset;
            viewport = ChildrenCore.Count;
            offset = (int)VScrollInfo.Offset;
            InvalidateScrollInfo();
            InvalidateScrollViewer();
            if (res.Height > avSize.Height)
                res.Height = avSize.Height;
            return res;
        }
        /// <summary>
        /// Fills the available height with real item heights starting at the scroll position.
        /// Containers before floor(Offset) go into toRemove and the rest into rest. Both lists are
        /// mined for reuse, and any container still left in them at the end is released.
        /// </summary>
        Size MeasureOverrideCore_DifferentItemSize(Size avSize, out double resOffset, out double resViewport) {
            List<TChild> toRemove = ChildrenCore.TakeWhile(x => ItemData.GetItemData(x).SourceIndex < (int)VScrollInfo.Offset).ToList();
            List<TChild> rest = ChildrenCore.Skip(toRemove.Count).ToList();
            List<TChild> newChilds = new List<TChild>();
            double fullHeight = 0;
            // Reuse order: a container in rest already showing index i, then one in toRemove
            // showing i, then any toRemove container renumbered to i, and only then a newly
            // created one. Containers in rest are never renumbered.
            Func<int, TChild> getChildBySourceIndex = i => {
                TChild child = rest.FirstOrDefault(x => ItemData.GetItemData(x).SourceIndex == i);
                if(child != null) {
                    rest.Remove(child);
                    return child;
                }
                child = toRemove.FirstOrDefault(x => ItemData.GetItemData(x).SourceIndex == i);
                if(child != null) {
                    toRemove.Remove(child);
                    return child;
                }
                child = toRemove.FirstOrDefault();
                if(child != null) {
                    toRemove.Remove(child);
                    ItemData.GetItemData(child).SourceIndex = i;
                    return child;
                }
                IItemData newItemData = CreateItemData();
                newItemData.SourceIndex = i;
                child = CreateChild(newItemData);
                ChildrenCore.Add(child);
                return child;
            };
            // Refreshes the container's content and measures it with unlimited height, so its
            // desired height is its natural height.
            Action<TChild> updateChild = (x => {
                ItemData.GetItemData(x).Invalidate(ItemsSource);
                MeasureChild(x, new Size(avSize.Width, double.PositiveInfinity));
            });
            List<int> separators = new List<int>();
            // Returns a child's height plus GroupSeparatorSize when a separator follows its item.
            // The separators list makes sure each boundary creates and measures only one separator
            // element, even though the first and last children are measured again later.
            Func<TChild, double> getDesiredHeightInternal = (x => {
                int sourceIndex = ItemData.GetItemData(x).SourceIndex;
                double desiredHeight = GetDesiredItemMinSize(x);
                if(!NeedSeparatorAfterChild(sourceIndex))
                    return desiredHeight;
                if(!separators.Contains(sourceIndex)) {
                    FrameworkElement separator = CreateSeparator();
                    separators.Add(sourceIndex);
                    Separators.Add(separator);
                    MeasureSeparator(separator, avSize.Width);
                }
                return desiredHeight + GroupSeparatorSize;
            });
            // Walks forward from floor(Offset) until the height is filled or every item is taken.
            // On reaching the end it turns back and walks upward from Offset - 1. For example,
            // with extent 10 and offset 8 in a tall panel, it takes 8, 9, then 7, 6 and so on.
            int index = (int)VScrollInfo.Offset;
            bool reverseDirection = false;
            while(fullHeight < avSize.Height && newChilds.Count < VScrollInfo.Extent) {
                TChild child = getChildBySourceIndex(index);
                newChilds.Add(child);
                updateChild(child);
                fullHeight += getDesiredHeightInternal(child);
                if(reverseDirection)
                    index--;
                else
                    index++;
                if(index == VScrollInfo.Extent) {
                    index = (int)VScrollInfo.Offset;
                    index--;
                    reverseDirection = true;
                }
            }
            // The backward walk appends lower indices at the end, so the list is re-sorted to
            // visual order.
            newChilds = newChilds.OrderBy(x => ItemData.GetItemData(x).SourceIndex).ToList();
            if(newChilds.Count == 0) {
                resOffset = 0.0;
                resViewport = 0.0;
                return new Size();
            }
            TChild firstChild = newChilds.First();
            int firstChildIndex = ItemData.GetItemData(firstChild).SourceIndex;
            double firstChildDeiredSize = getDesiredHeightInternal(firstChild);
            TChild lastChild = newChilds.Last();
            int lastChildIndex = ItemData.GetItemData(lastChild).SourceIndex;
            double lastChildDeiredSize = getDesiredHeightInternal(lastChild);
            // The fraction of the first child scrolled above the top edge. For offset 4.25 with
            // item 4 first, that is 0.25; with a 40 px item this hides 10 px. If the first child
            // is not the item at floor(Offset), it is treated as fully hidden (1) and corrected
            // below.
            double normalizedScrollOffset = (int)VScrollInfo.Offset == firstChildIndex ? VScrollInfo.Offset % 1 : 1;
            double normalizedFullHeight = -normalizedScrollOffset * firstChildDeiredSize;
            // The visible height is still short of the panel, so following items are appended
            // until the gap is filled or the last source item is reached.
            if(fullHeight + normalizedFullHeight < avSize.Height) {
                while(fullHeight + normalizedFullHeight < avSize.Height) {
                    if(lastChildIndex >= VScrollInfo.Extent - 1)
                        break;
                    TChild newLastChild = getChildBySourceIndex(++lastChildIndex);
                    lastChild = newLastChild;
                    newChilds.Add(newLastChild);
                    updateChild(newLastChild);
                    lastChildDeiredSize = getDesiredHeightInternal(newLastChild);
                    fullHeight += lastChildDeiredSize;
                }
            }
            // Still short after hitting the end, so the view scrolls back. offsetDelta is the
            // share of the first child that can stay hidden: with 320 px of content, 300 px
            // available and a 50 px first child it is 0.4, so the last item ends exactly at the
            // bottom.
            while(fullHeight + normalizedFullHeight < avSize.Height) {
                double offsetDelta = (fullHeight - avSize.Height) / firstChildDeiredSize;
                if(double.IsInfinity(offsetDelta))
                    break;
                // Hiding more than a whole first child means earlier items fit too, so one is
                // prepended and the fraction is recomputed against it.
                if(offsetDelta > 1 && firstChildIndex > 0) {
                    TChild newFirstChild = getChildBySourceIndex(--firstChildIndex);
                    newChilds.Insert(0, newFirstChild);
                    updateChild(newFirstChild);
                    firstChild = newFirstChild;
                    firstChildDeiredSize = getDesiredHeightInternal(firstChild);
                    fullHeight += firstChildDeiredSize;
                    offsetDelta = (fullHeight - avSize.Height) / firstChildDeiredSize;
                }
                // The loop ends when the fraction stops changing, when the first child has zero
                // height (infinite delta), or when item 0 is reached.
                if(normalizedScrollOffset == offsetDelta)
                    break;
                normalizedScrollOffset = offsetDelta;
                normalizedFullHeight = -normalizedScrollOffset * firstChildDeiredSize;
                if(firstChildIndex == 0)
                    break;
            };
            // Containers still in toRemove or rest were not claimed by any visible index, so they
            // are removed from the pool and released.
            Action<TChild> removeChild = x => {
                ChildrenCore.Remove(x);
                ClearChild(x);
            };
            toRemove.ForEach(removeChild);
            rest.ForEach(removeChild);
            SortChildren();
            // The new offset is the first child's index plus the fraction of it hidden above the
            // top.
            resOffset = ItemData.GetItemData(firstChild).SourceIndex + normalizedScrollOffset;
            double resViewportLocal = 0;
            // Viewport in items: a lone child counts 1, or its visible share if taller than the
            // panel, and when every item fits it equals Extent. Otherwise it sums the visible
            // share of the first child, 1 for each middle child and the visible share of the last.
            // For example, 0.6 + 3 + 0.75 = 4.35.
            if(ChildrenCore.Count == 1) {
                if(firstChildDeiredSize <= avSize.Height)
                    resViewportLocal += 1;
                else
                    resViewportLocal += avSize.Height / firstChildDeiredSize;
            } else if(newChilds.Count == VScrollInfo.Extent && fullHeight <= avSize.Height) {
                resViewportLocal = VScrollInfo.Extent;
            } else {
                if(normalizedFullHeight < 0) {
                    resViewportLocal += (firstChildDeiredSize + normalizedFullHeight) / firstChildDeiredSize;
                } else {
                    resViewportLocal += 1;
                }
                resViewportLocal += Math.Max(0, ChildrenCore.Count - 2);
                if(fullHeight + normalizedFullHeight > avSize.Height) {
                    resViewportLocal += (lastChildDeiredSize - (fullHeight + normalizedFullHeight - avSize.Height)) / lastChildDeiredSize;
                } else {
                    resViewportLocal += 1;
                }
            }
            resViewport = resViewportLocal;
            // When the viewport covers all items there is nothing to scroll, so the offset resets
            // to 0.
            if(resViewport >= VScrollInfo.Extent)
                resOffset = 0;
            // Desired width is the widest realized container.
            double maxWidth = ChildrenCore.Max(x => GetDesiredSize(x, false).Width);
            return new Size(maxWidth, fullHeight + normalizedFullHeight);
        }
        /// <summary>
        /// Invisible containers are parked first. Visible ones are grouped and stacked from a start
        /// point shifted up by the fractional offset times the first child's height, including its
        /// separator, so partial scrolling shows a partly hidden first item.
        /// </summary>
        Rect ArrangeOverrideCore_DifferentItemSize(Rect avRect) {
            ArrangeInvisibleChildren(avRect);
            List<TChild> visibleChildren = ChildrenCore.Except(invisibleChildren).ToList();
            List<List<TChild>> groups = SplitByGroups(visibleChildren);
            if(groups.Count == 0)
                return avRect;
            int index = 0;
            double offset = avRect.Top;
            TChild firstChild = ChildrenCore.First(x => x.Visibility == Visibility.Visible);
            int sourceIndex = ItemData.GetItemData(firstChild).SourceIndex;
            double firstChildHeight = GetDesiredItemMinSize(firstChild);
            if(NeedSeparatorAfterChild(sourceIndex))
                firstChildHeight += GroupSeparatorSize;
            offset = -(VScrollInfo.Offset % 1) * firstChildHeight;
            // Separators are handed out in order, one per group boundary reached; any not consumed
            // are parked out of view afterwards.
            List<FrameworkElement> separators = new List<FrameworkElement>(Separators);
            Func<FrameworkElement> getSeparator = () => {
                FrameworkElement separator = separators.FirstOrDefault();
                separators = separators.Skip(1).ToList();
                return separator;
            };
            bool stretch = AutoSize && VScrollInfo.Offset == 0 && VScrollInfo.Viewport == VScrollInfo.Extent;
            ArrangeGroups_DifferentItemSize(groups, new Rect(new Point(avRect.Left, offset), avRect.Size), ref index, getSeparator, stretch);
            separators.ForEach(x => ArrangeInvisibleSeparator(x, avRect.Width));
            return avRect;
        }
        /// <summary>
        /// Stacks each child at its own desired height, one after another. After a group whose last
        /// item needs a separator, the next separator from getSeparator is placed and the stack
        /// advances by GroupSeparatorSize.
        /// </summary>
        void ArrangeGroups_DifferentItemSize(List<List<TChild>> groups, Rect avRect, ref int zIndex, Func<FrameworkElement> getSeparator, bool stretch) {
            double resHeight = avRect.Height - Separators.Count * GroupSeparatorSize;
            double offset = avRect.Top;
            for(int i = 0; i < groups.Count; i++) {
                List<TChild> group = groups[i];
                foreach(TChild child in group) {
                    double itemMinSize = GetDesiredItemMinSize(child);
                    itemMinSize = StretchHelper.GetScaledSize(itemMinSize);
                    Size res = new Size(avRect.Width, itemMinSize);
                    Point childPos = new Point(avRect.Left, offset);
                    offset += res.Height;
                    if(child != null) {
                        ArrangeChild(child, childPos, res, ref zIndex);
                    }
                }
                if(ActualShowGroupSeparators) {
                    TChild last = group.Last();
                    int lastIndex = last != null ? ItemData.GetItemData(last).SourceIndex : -1;
                    if(NeedSeparatorAfterChild(lastIndex)) {
                        FrameworkElement separator = getSeparator();
                        if(separator != null) {
                            ArrangeSeparator(separator, new Point(avRect.Left, offset), avRect.Width);
                            offset += GroupSeparatorSize;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs before measure. A NaN offset is reset to 0 and the invisible list is cleared for
        /// this pass. Variable-size mode stops after the base call; fixed-size mode computes the
        /// viewport, sizes the separators and the container pool, and, on a first cycle, repairs
        /// the pool ordering.
        /// </summary>
        protected override Size BeforeMeasureOverride(Size avSize) {
            if(double.IsNaN(VScrollInfo.Offset))
                VScrollInfo.Offset = 0;
            invisibleChildren.Clear();
            Size res = base.BeforeMeasureOverride(avSize);
            if(AllowDifferentItemSize)
                return res;
            CalculateViewport(res);

            // When a nonzero viewport covers the whole extent there is nothing to scroll, so a
            // leftover offset is reset to 0. Otherwise, for example, a shrunk list could keep
            // showing a tail.
            if(!VScrollInfo.Viewport.AreClose(0) && offset < (int)VScrollInfo.Extent && VScrollInfo.Viewport == VScrollInfo.Extent) {
                VScrollInfo.Offset = 0;
                offset = (int)VScrollInfo.Offset;
            }
            CreateSeparators();
            // Must run after CalculateViewport, because the pool size is derived from the viewport
            // just computed.
            OnViewportChanged(VScrollInfo.Viewport, (int)VScrollInfo.Extent, offset);
            if(isFirstLayoutCycle)
                CorrectChildrenWhenSourceChanged();
            InvalidateScrollInfo();
            return res;
        }
        /// <summary>
        /// Fixed-size measure. Separator space is subtracted from the height and a common per-item
        /// height is computed. Off-screen containers are marked and the rest are measured. The
        /// desired height is the item height times the viewport plus the separator space, for
        /// example 30 × 10 + 8 = 308, capped at the available height.
        /// </summary>
        protected override Size MeasureOverrideCore(Size avSize) {
            if(AllowDifferentItemSize) {
                return MeasureOverride_DifferentItemSize(avSize);
            }
            MeasureSeparators(avSize);
            double separatorsSizeInViewport = GetSeparatorsSizeInViewport();
            // If the separators alone exceed the height, their space is ignored rather than
            // leaving a negative height for the items.
            if(avSize.Height - separatorsSizeInViewport < 0)
                separatorsSizeInViewport = 0;
            avSize.Height -= separatorsSizeInViewport;
            // The cast to int truncates the common item height to whole pixels.
            double normalizedCommonSize = (int)GetNormalizedCommonSize(avSize.Height, VScrollInfo.Viewport);
            double maxWidth = 0;
            double maxHeight = 0;
            // On a first cycle, off-screen containers are recorded but not collapsed, and every
            // container is made visible so all of them get measured once.
            CollapseInvisibleChildren(!isFirstLayoutCycle);
            IEnumerable<TChild> children = isFirstLayoutCycle ? ChildrenCore : ChildrenCore.Except(invisibleChildren);
            foreach(TChild child in children)
                child.Visibility = Visibility.Visible;
            foreach(TChild child in ChildrenCore) {
                if(child.Visibility != Visibility.Collapsed) {
                    // Nested panels of this kind are asked to remeasure only if they themselves
                    // need to, before their content is refreshed and they are measured.
                    IItemsScrollPanel scrollPanel = child as IItemsScrollPanel;
                    if(scrollPanel != null)
                        scrollPanel.InvalidateMeasureInternal();
                    ItemData.GetItemData(child).Invalidate(ItemsSource);
                    MeasureChild(child, new Size(avSize.Width, normalizedCommonSize));
                    Size desiredChildSize = GetDesiredSize(child, false);
                    maxWidth = Math.Max(maxWidth, desiredChildSize.Width);
                    if(double.IsPositiveInfinity(normalizedCommonSize))
                        maxHeight = Math.Max(maxHeight, GetDesiredItemMinSize(child));
                    else
                        maxHeight = normalizedCommonSize;
                }
            }
            maxHeight *= VScrollInfo.Viewport;
            maxHeight += separatorsSizeInViewport;
            Size res = new Size(maxWidth, maxHeight);
            if(res.Height > avSize.Height)
                res.Height = avSize.Height;
            return res;
        }
        protected override Rect ArrangeOverrideCore(Rect avRect) {
            if(AllowDifferentItemSize)
                return ArrangeOverrideCore_DifferentItemSize(avRect);

            // Off-screen containers are parked first. A group size of 1 takes the simpler path,
            // where every item can carry its own separator.
            ArrangeInvisibleChildren(avRect);
            if(ItemsCountInGroup == 1)
                return ArrangeOverrideCore_Simple(avRect);
            return ArrangeOverrideCore_ItemsCountInGroup(avRect);
        }
        /// <summary>
        /// Arrange finishing marks the end of the first layout cycle after a source or pool reset.
        /// </summary>
        protected override Rect AfterArrangeOverride(Rect avRect) {
            isFirstLayoutCycle = false;
            return base.AfterArrangeOverride(avRect);
        }
        /// <summary>
        /// Separator space is taken out of the height, ItemActualSize is set to the common item
        /// height, and the start is shifted up by the fractional offset. When scrolling is
        /// possible, each item step also includes a separator. For example, offset 3.5 with a 30 px
        /// item and a 4 px separator starts at -17.
        /// </summary>
        private Rect ArrangeOverrideCore_Simple(Rect avRect) {
            List<TChild> visibleChildren = ChildrenCore.Except(invisibleChildren).ToList();
            List<List<TChild>> groups = SplitByGroups(visibleChildren);
            if(groups.Count == 0)
                return avRect;
            double separatorsSizeInViewport = GetSeparatorsSizeInViewport();
            if(avRect.Height - separatorsSizeInViewport < 0)
                separatorsSizeInViewport = 0;
            avRect.Height -= separatorsSizeInViewport;

            int index = 0;
            double offset = avRect.Top;
            ItemActualSize = GetNormalizedCommonSize(avRect.Height, VScrollInfo.Viewport);
            double itemSize = ItemActualSize;
            if(ActualShowGroupSeparators && VScrollInfo.MaxOffset > 0) {
                itemSize += GetActualSeparatorSize();
            }
            offset = -(VScrollInfo.Offset % 1) * itemSize;

            List<FrameworkElement> separators = new List<FrameworkElement>(Separators);
            Func<FrameworkElement> getSeparator = () => {
                FrameworkElement separator = separators.FirstOrDefault();
                separators = separators.Skip(1).ToList();
                return separator;
            };
            ArrangeGroups(groups, new Rect(new Point(avRect.Left, offset), avRect.Size), ref index, getSeparator);
            separators.ForEach(x => ArrangeInvisibleSeparator(x, avRect.Width));
            // The separator space is added back so the returned rect matches the one received.
            avRect.Height += separatorsSizeInViewport;
            return avRect;
        }
        /// <summary>
        /// For groups larger than one item, the start is shifted up by the fractional offset and by
        /// one item per null slot at the front of the first group. This keeps the first real item
        /// at the scrolled position. When separators show and scrolling is possible, it shifts
        /// further by the fraction of the way through the current group times half of the separator
        /// space.
        /// </summary>
        private Rect ArrangeOverrideCore_ItemsCountInGroup(Rect avRect) {
            List<TChild> visibleChildren = ChildrenCore.Except(invisibleChildren).ToList();
            List<List<TChild>> groups = SplitByGroups(visibleChildren);
            if(groups.Count == 0)
                return avRect;

            int index = 0;
            double offset = avRect.Top;
            ItemActualSize = GetNormalizedCommonSize(avRect.Height, VScrollInfo.Viewport);
            offset = -(VScrollInfo.Offset % 1) * ItemActualSize;
            // For example, with groups of 3 and item 4 first, the first group is [null, 4, 5], so
            // the start moves up one extra item height.
            offset -= groups.First().Count(x => x == null) * ItemActualSize;
            if(ActualShowGroupSeparators && VScrollInfo.MaxOffset > 0) {
                double separatorStep = (VScrollInfo.Offset / ItemsCountInGroup) - (int)((VScrollInfo.Offset / ItemsCountInGroup));
                offset -= separatorStep * GetSeparatorsSizeInViewport() / 2;
            }
            double separatorsSizeInViewport = GetSeparatorsSizeInViewport();
            if(avRect.Height - separatorsSizeInViewport < 0)
                separatorsSizeInViewport = 0;
            avRect.Height -= separatorsSizeInViewport;

            List<FrameworkElement> separators = new List<FrameworkElement>(Separators);
            Func<FrameworkElement> getSeparator = () => {
                FrameworkElement separator = separators.FirstOrDefault();
                separators = separators.Skip(1).ToList();
                return separator;
            };
            ArrangeGroups(groups, new Rect(new Point(avRect.Left, offset), avRect.Size), ref index, getSeparator);
            separators.ForEach(x => ArrangeInvisibleSeparator(x, avRect.Width));
            avRect.Height += separatorsSizeInViewport;
            return avRect;
        }
        /// <summary>
        /// Marks containers outside the visible range. Leading ones before floor(Offset) are
        /// marked: offset 5.0 with the first container at 3 marks two. A negative offset marks
        /// trailing ones. Each is given the top z-index, has its content refreshed and, when
        /// requested, is collapsed.
        /// </summary>
        void CollapseInvisibleChildren(bool collapseChildren) {
            if (ChildrenCore.Count == 0) return;
            Action<TChild> collapse = (x) => {
                invisibleChildren.Add(x);
                Panel.SetZIndex(x, int.MaxValue);
                if (collapseChildren)
                    x.Visibility = Visibility.Collapsed;
                ItemData.GetItemData(x).Invalidate(ItemsSource);
            };
            int firstChildSourceIndex = ItemData.GetItemData(ChildrenCore.First()).SourceIndex;
            int first = (int)VScrollInfo.Offset;
            int index = first - firstChildSourceIndex;
            if (index > 0)
                ChildrenCore.Take(index).ToList().ForEach(collapse);
            if (first < 0)
                ChildrenCore.Reverse().Take(-first).ToList().ForEach(collapse);
            // With a whole-number offset and at least one more item below, the extra trailing
            // container kept for partial scrolling is not visible. For example, viewport 10 at
            // offset 5.0 realizes 11 containers, and the 11th is marked.
            bool isSlideChild = index == 0 &&
                VScrollInfo.Extent > VScrollInfo.Viewport && 
                (VScrollInfo.Extent - (VScrollInfo.Offset + VScrollInfo.Viewport)) >= 1d && 
                DoubleExtensions.IsZero(VScrollInfo.Offset % 1);
            if(isSlideChild)
                collapse(ChildrenCore.Last());
        }
        /// <summary>
        /// Non-collapsed invisible containers are arranged just below the bottom edge, so they keep
        /// a valid layout without showing.
        /// </summary>
        void ArrangeInvisibleChildren(Rect avRect) {
            foreach(TChild child in invisibleChildren) {
                if(child.Visibility != Visibility.Collapsed) {
                    ArrangeChild(child, new Rect(0, avRect.Bottom, avRect.Width, GetDesiredItemMinSize(child)));
                }
            }
        }
        /// <summary>
        /// Each group gets a height from GetNormalizedSize, with a minimum of ItemMinSize times the
        /// group size. Its slots are then laid out by ArrangeGroup. A separator follows a group
        /// only when its last slot is a real item that is not the last source item and
        /// NeedSeparatorAfterChild agrees.
        /// </summary>
        void ArrangeGroups(List<List<TChild>> groups, Rect avRect, ref int zIndex, Func<FrameworkElement> getSeparator) {
            double offset = avRect.Top;
            for (int i = 0; i < groups.Count; i++) {
                List<TChild> group = groups[i];
                double itemMinSize = StretchHelper.GetScaledSize(ItemMinSize) * ItemsCountInGroup;
                double resHeight = GetNormalizedSize(itemMinSize, avRect.Height, VScrollInfo.Viewport / ItemsCountInGroup, i, AutoSize);
                Size res = new Size(avRect.Width, resHeight);
                Point childPos = new Point(avRect.Left, offset);
                ArrangeGroup(group, new Rect(childPos, res), StretchHelper.GetScaledSize(ItemMinSize), ref zIndex);
                offset += resHeight;
                if (ActualShowGroupSeparators) {
                    TChild last = group.Last();
                    int lastIndex = last != null ? ItemData.GetItemData(last).SourceIndex : -1;
                    if (lastIndex >= 0 && lastIndex < ItemsSource.Count - 1 && NeedSeparatorAfterChild(lastIndex)) {
                        FrameworkElement separator = getSeparator();
                        if (separator != null)
                            offset += ArrangeSeparator(separator, new Point(avRect.Left, offset), avRect.Width);
                    }
                }
            }
        }
        /// <summary>
        /// Divides the group's height among its slots. Null padding slots still take up space, so
        /// real items keep their positions inside partial groups.
        /// </summary>
        void ArrangeGroup(IList<TChild> children, Rect avRect, double itemMinSize, ref int zIndex) {
            double offset = avRect.Top;
            for (int i = 0; i < children.Count; i++) {
                TChild child = children[i];
                double resHeight = GetNormalizedSize(itemMinSize, avRect.Height, children.Count, i, AutoSize);
                Size res = new Size(avRect.Width, resHeight);
                Point childPos = new Point(avRect.Left, offset);
                offset += resHeight;
                if (child != null) {
                    ArrangeChild(child, childPos, res, ref zIndex);
                }
            }
        }
        /// <summary>
        /// Z-index rises with each arranged child, so later items stack above earlier ones, and
        /// content is refreshed before arranging.
        /// </summary>
        void ArrangeChild(TChild child, Point pos, Size sz, ref int zIndex) {
            Panel.SetZIndex(child, zIndex++);
            ItemData.GetItemData(child).Invalidate(ItemsSource);
            ArrangeChild(child, new Rect(pos, sz));
        }
        /// <summary>
        /// Separators sit just below the z-index reserved for invisible containers. The returned
        /// height lets the caller advance its running offset.
        /// </summary>
        double ArrangeSeparator(FrameworkElement separator, Point pos, double avWidth) {
            Size res = new Size(avWidth, GetActualSeparatorSize());
            Panel.SetZIndex(separator, int.MaxValue - 1);
            ArrangeChild(separator, new Rect(pos, res));
            return res.Height;
        }
        /// <summary>
        /// Unused separators are placed above the top edge, at minus twice their height minus 10,
        /// so they stay arranged but out of view.
        /// </summary>
        double ArrangeInvisibleSeparator(FrameworkElement separator, double avWidth) {
            double actualSize = GetActualSeparatorSize();
            Size res = new Size(avWidth, actualSize);
            Panel.SetZIndex(separator, int.MaxValue - 1);
            ArrangeChild(separator, new Rect(new Point(0, -actualSize * 2 - 10), res));
            return res.Height;
        }
        /// <summary>
        /// A new group starts whenever a SourceIndex is a multiple of ItemsCountInGroup. The first
        /// group is padded with nulls at the front and the last at the end, so every group has
        /// exactly that many slots. For example, group size 3 with indices 4 to 8 gives [null, 4,
        /// 5] and [6, 7, 8].
        /// </summary>
        List<List<TChild>> SplitByGroups(IEnumerable<TChild> children) {
            int groupSize = ItemsCountInGroup;
            List<List<TChild>> res = new List<List<TChild>>();
            if(children.Count() == 0)
                return res;
            foreach(TChild child in children) {
                IItemData itemData = ItemData.GetItemData(child);
                int index = itemData.SourceIndex;
                if(index % groupSize == 0 || res.Count == 0)
                    res.Add(new List<TChild>());
                res.Last().Add(child);
            }
            while(res.First().Count < groupSize)
                res.First().Insert(0, null);
            while(res.Last().Count < groupSize)
                res.Last().Add(null);
            return res;
        }
        /// <summary>
        /// Passes the scaled ItemMinSize and AutoSize to the base calculation; callers pass the
        /// available height and the viewport as an item count.
        /// </summary>
        double GetNormalizedCommonSize(double avWidth, double childsCount) {
            return GetNormalizedCommonSize(avWidth, childsCount, StretchHelper.GetScaledSize(ItemMinSize), AutoSize);
        }
        double GetActualSeparatorSize() {
            return StretchHelper.GetScaledSize(GroupSeparatorSize);
        }
        /// <summary>
        /// After a source change the pool can stop short of the expected window end. In that case
        /// the first container moves to the slot after the last. For example, viewport 5, offset 0
        /// and containers 0 to 3 with extent 10 move container 0 to index 4, giving 1 to 4.
        /// </summary>
        void CorrectChildrenWhenSourceChanged() {
            // Nothing is corrected at or past the maximum offset, or with one container or none.
            if(VScrollInfo.Offset >= VScrollInfo.MaxOffset || ChildrenCore.Count <= 1)
                return;
            IItemData firstItemData = ItemData.GetItemData(ChildrenCore.First());
            IItemData lastItemData = ItemData.GetItemData(ChildrenCore.Last());
            int lastIndex = viewport + offset - 1;
            if(firstItemData.SourceIndex < viewport && lastItemData.SourceIndex < lastIndex && lastItemData.SourceIndex + 1 < VScrollInfo.Extent) {
                firstItemData.SourceIndex = lastItemData.SourceIndex + 1;
                SortChildren();
            }
        }
        /// <summary>
        /// Target pool size is the whole viewport plus 1 (10.0 gives 11) or plus 2 when fractional
        /// (10.4 gives 12), capped at the extent, and 0 when the offset is beyond the extent.
        /// Growing appends containers after the last index, or prepends before the first once the
        /// end of the source is reached. Shrinking removes containers from the end.
        /// </summary>
        void OnViewportChanged(double scrollViewport, int extent, int offset) {
            int newViewport = (scrollViewport % 1).IsZero() ? (int)scrollViewport + 1 : (int)scrollViewport + 2;
            newViewport = Math.Min(extent, newViewport);
            if(offset > extent)
                newViewport = 0;
            if(newViewport == 0 && Children.Count == 0)
                return;
            if(newViewport > viewport) {
                // With an empty pool, numbering starts at the current offset, so the first new
                // container gets index offset.
                int firstIndex = viewport == 0 ? offset : ItemData.GetItemData(ChildrenCore.First()).SourceIndex;
                int lastIndex = viewport == 0 ? offset - 1 : ItemData.GetItemData(ChildrenCore.Last()).SourceIndex;
                for(int i = 0; i < newViewport - viewport; i++) {
                    bool addLast = true;
                    IItemData newItemData = CreateItemData();
                    if(++lastIndex >= ItemsSource.Count) {
                        lastIndex = --firstIndex;
                        addLast = false;
                    }
                    if(lastIndex < 0 || lastIndex >= ItemsSource.Count)
                        break;
                    newItemData.SourceIndex = lastIndex;
                    newItemData.Invalidate(ItemsSource);
                    TChild child = CreateChild(newItemData);
                    if(addLast)
                        ChildrenCore.Add(child);
                    else
                        ChildrenCore.Insert(0, child);
                }
            } else if(newViewport < viewport) {
                int firstIndex = (viewport == 0) ? 0 : ItemData.GetItemData(ChildrenCore.First()).SourceIndex;
                for(int i = 0; i < (viewport - newViewport); i++) {
                    TChild lastChild = ChildrenCore.Last();
                    ChildrenCore.Remove(lastChild);
                    ClearChild(lastChild);
                }
            }
            viewport = newViewport;
        }
        /// <summary>
        /// Renumbers containers for a whole-item scroll. When the pool size no longer matches, the
        /// pool is resized instead. A jump of at least the pool size renumbers every container from
        /// newOffset. Smaller moves recycle only the containers that left the view. The children
        /// are sorted afterwards.
        /// </summary>
        void OnOffsetChanged(int newOffset, int extent) {
            if(extent == 0) {
                offset = 0;
                return;
            }
            if(newOffset > extent) {
                offset = newOffset;
                return;
            }
            if(ChildrenCore.Count != viewport) {
                offset = newOffset;
                OnViewportChanged(VScrollInfo.Viewport, (int)VScrollInfo.Extent, offset);
                return;
            }
            int delta = newOffset - offset;
            // Past the end, newOffset is pulled down one step per overflow. With extent 10, pool 4
            // and offset 8, the containers get 8, 9, 7 and 6, and the offset becomes 6.
            if(Math.Abs(delta) >= viewport) {
                int index = newOffset;
                for(int i = 0; i < viewport; i++) {
                    TChild child = ChildrenCore[i];
                    int childIndex = index + i;
                    if(childIndex >= extent) {
                        childIndex = newOffset = newOffset - 1;
                    }
                    ItemData.GetItemData(child).SourceIndex = childIndex;
                }
            } else if(delta > 0) {
                int index = viewport == 0 ? -1 : ItemData.GetItemData(ChildrenCore.Last()).SourceIndex;
                for(int i = 0; i < delta; i++) {
                    TChild child = ChildrenCore[i];
                    int childIndex = ++index;
                    if(childIndex >= extent)
                        break;
                    ItemData.GetItemData(child).SourceIndex = childIndex;
                }
            } else if(delta < 0) {
                delta = Math.Abs(delta);
                int index = viewport == 0 ? 0 : ItemData.GetItemData(ChildrenCore.First()).SourceIndex;
                for(int i = 0; i < delta; i++) {
                    if(index <= newOffset)
                        break;
                    int childIndex = --index;
                    if(childIndex < 0)
                        break;
                    TChild child = ChildrenCore[ChildrenCore.Count - 1 - i];
                    ItemData.GetItemData(child).SourceIndex = childIndex;
                }
            } else
                return;
            offset = newOffset;
            SortChildren();
        }
        /// <summary>
        /// Releases every container, recomputes the extent and resets the pool size to 0. The next
        /// OnViewportChanged then rebuilds the pool starting at the current offset.
        /// </summary>
        void Clear() {
            isFirstLayoutCycle = true;
            invisibleChildren.Clear();
            if(ChildrenCore == null) return;
            foreach(TChild child in ChildrenCore) {
                ClearChild(child);
            }
            ChildrenCore.Clear();
            CalculateExtent();
            viewport = 0;
        }
        /// <summary>
        /// Most code relies on ChildrenCore being in ascending SourceIndex order, with First and
        /// Last holding the lowest and highest indices, so it is re-sorted after every renumbering.
        /// </summary>
        void SortChildren() {
            SortChildrenCoreCollection(ChildrenCore.OrderBy(x => ItemData.GetItemData(x).SourceIndex).ToList());
        }
        /// <summary>
        /// A container's height is never less than the scaled ItemMinSize, even if its content
        /// wants less.
        /// </summary>
        protected internal virtual double GetDesiredItemMinSize(TChild child) {
            return Math.Max(StretchHelper.GetScaledSize(ItemMinSize), GetDesiredSize(child, false).Height);
        }
        /// <summary>
        /// The default separator is a ContentPresenter showing GroupSeparatorTemplate; subclasses
        /// can return another element.
        /// </summary>
        protected virtual FrameworkElement CreateSeparator() {
            return new ContentPresenter() { ContentTemplate = GroupSeparatorTemplate };
        }
        /// <summary>
        /// A DataTemplate must be sealed before it is applied, and existing separators are rebuilt
        /// so they use the new template.
        /// </summary>
        void OnGroupSeparatorTemplateChanged(DataTemplate oldValue, DataTemplate newValue) {
            if(newValue != null)
                newValue.Seal();
            Separators.Clear();
            CreateSeparators();
        }
        /// <summary>
        /// Separator count is the pool size divided by the group size in variable-size mode, or the
        /// visible item count divided by the group size otherwise. For example, viewport 10.5 with
        /// groups of 3 gives 3. Separators are added or removed at the end to match.
        /// </summary>
        void CreateSeparators() {
            if (!ActualShowGroupSeparators) {
                Separators.Clear();
                return;
            }
            int count;
            if(AllowDifferentItemSize)
                count = viewport / ItemsCountInGroup;
            else {
                double viewportHeight = Math.Min(VScrollInfo.Extent, VScrollInfo.Viewport);
                count = (int)(viewportHeight / ItemsCountInGroup);
            }
            int currentCount = Separators.Count;
            if (count > currentCount) {
                for (int i = 0; i < count - currentCount; i++) {
                    Separators.Add(CreateSeparator());
                }
            }
            if (count < currentCount) {
                for (int i = 0; i < currentCount - count; i++) {
                    Separators.RemoveAt(Separators.Count - 1);
                }
            }
        }
        /// <summary>
        /// A separator follows an item that closes a group. With groups of 3, separators come after
        /// indices 2, 5 and 8, but never after the last item in the extent.
        /// </summary>
        protected virtual bool NeedSeparatorAfterChild(int sourceIndex) {           
            if(!ActualShowGroupSeparators)
                return false;
            if(sourceIndex >= VScrollInfo.Extent - 1)
                return false;            
            return (sourceIndex +1) % ItemsCountInGroup == 0;
        }
        /// <summary>
        /// Each separator is measured at the full width and the scaled separator height.
        /// </summary>
        void MeasureSeparator(FrameworkElement separator, double avWidth) {
            Panel.SetZIndex(separator, int.MaxValue);
            MeasureChild(separator, new Size(avWidth, GetActualSeparatorSize()));
        }
        void MeasureSeparators(Size avSize) {
            foreach (FrameworkElement separator in Separators) {
                MeasureSeparator(separator, avSize.Width);
            }
        }
        /// <summary>
        /// Space taken by separators inside the viewport is one less than the separator count times
        /// the scaled size. For example, 3 separators of 4 px give 8 px.
        /// </summary>
        double GetSeparatorsSizeInViewport() {
            if (!ActualShowGroupSeparators || Separators.Count == 0)
                return 0;
            return (Separators.Count - 1) * GetActualSeparatorSize();
        }
    }
}
