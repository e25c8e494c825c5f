/*
 * Keeps two flat bound collections, Items and Groups, in step with a hierarchical Tree of nodes,
 * in both directions. Each item hangs under the group whose Id equals its GroupId, each group
 * under the group whose Id equals its ParentId, and a node whose id matches no group sits at the
 * root. Changes to the flat collections or to an item's GroupId or a group's Id rebuild the
 * affected part of Tree, while changes made directly to Tree or to a group's Nodes are written
 * back into Items and Groups. Several bool lock fields stop each direction from echoing back into
 * the other. BindCore must run first, because it fills the collections, builds the tree and
 * attaches every handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
    /// <summary>
    /// Within every node list, groups are kept ahead of items. The insertion helpers rely on this
    /// when they look for the group/item boundary.
    /// </summary>
    public abstract class TreeManagerBase {
        /// <summary>
        /// Called by ItemsBoundCollection for each source object it generates.
        /// </summary>
        public abstract ITreeItem CreateTreeItem(object item);
        /// <summary>
        /// The group is built either from a GroupsSource object, with a null id, or, when there is
        /// no GroupsSource, from a null object with an id taken from the items.
        /// </summary>
        public abstract ITreeGroup CreateTreeGroup(object group, object id);
        public object ItemsSource { get; private set; }
        public object GroupsSource { get; private set; }
        public ItemsBoundCollection Items { get; private set; }
        public GroupsBoundCollection Groups { get; private set; }
        public ObservableCollection<ITreeNode> Tree { get; private set; }
        /// <summary>
        /// A group id equal to this value means "no parent". Groups are never made for it.
        /// </summary>
        public object RootValue { get; private set; }

        protected TreeManagerBase() {
            Items = new ItemsBoundCollection(this);
            Groups = new GroupsBoundCollection(this);
            Tree = new ObservableCollection<ITreeNode>();
        }

        /// <summary>
        /// Detaches from the old data before rebinding. It is also rerun on any Reset of Items or
        /// Groups, with the stored sources.
        /// </summary>
        protected void BindCore(object itemsSource, object groupsSource, object rootValue) {
            Clear();
            RootValue = rootValue;
            ItemsSource = itemsSource;
            GroupsSource = groupsSource;
            if(ItemsSource != null) Items.Source = ItemsSource;
            // Without a GroupsSource, one group is made per distinct item GroupId other than
            // RootValue, in order of first appearance. For example, GroupIds [A, R, B, A] with
            // RootValue R yield groups A, B.
            if(GroupsSource != null) Groups.Source = GroupsSource; else {
                List<ITreeGroup> groups = Items.Select(x => x.GroupId).Distinct().Where(x => !object.Equals(x, RootValue)).Select(x => CreateTreeGroup(null, x)).ToList();
                this.Groups.AddRange(groups);
            }
            // The tree is built before handlers are attached, so building it does not fire any of
            // this manager's handlers.
            BuildTree();
            Subscribe();
        }
        public object CreateTreeGroupSourceObject() {
            return Groups.CreateSourceObject();
        }
        /// <summary>
        /// Collection-level handlers are attached first, then per-node handlers on the nodes
        /// already present. Later arrivals are subscribed from the collection-changed handlers.
        /// </summary>
        void Subscribe() {
            Items.BeforeClear += OnItemsBeforeClear;
            Items.CollectionChanged += OnItemsCollectionChanged;
            Groups.BeforeClear += OnGroupsBeforeClear;
            Groups.CollectionChanged += OnGroupsCollectionChanged;
            Tree.CollectionChanged += OnTreeItemsCollectionChanged;
            Items.ForEach(x => SubscribeItem(x), false);
            Groups.ForEach(x => SubscribeGroup(x), false);
        }
        void Unsubscribe() {
            Items.ForEach(x => UnsubscribeItem(x), false);
            Groups.ForEach(x => UnsubscribeGroup(x), false);
            Items.CollectionChanged -= OnItemsCollectionChanged;
            Items.BeforeClear -= OnItemsBeforeClear;
            Groups.CollectionChanged -= OnGroupsCollectionChanged;
            Groups.BeforeClear -= OnGroupsBeforeClear;
            Tree.CollectionChanged -= OnTreeItemsCollectionChanged;
        }
        void SubscribeItem(ITreeItem item) {
            item.GroupIdChanged += OnItemGroupIdChanged;
        }
        void SubscribeGroup(ITreeGroup group) {
            group.IdChanged += OnGroupIdChanged;
            // Direct edits to a group's child list go through the same tree-to-source path as
            // edits to the root Tree.
            group.NodesCollectionChanged += OnTreeItemsCollectionChanged;
        }
        void UnsubscribeItem(ITreeItem item) {
            item.GroupIdChanged -= OnItemGroupIdChanged;
        }
        void UnsubscribeGroup(ITreeGroup group) {
            group.IdChanged -= OnGroupIdChanged;
            group.NodesCollectionChanged -= OnTreeItemsCollectionChanged;
        }

        /// <summary>
        /// Unsubscribing first keeps the source resets and tree clearing below from being handled
        /// as user changes.
        /// </summary>
        void Clear() {
            Unsubscribe();
            Items.Source = null;
            Groups.Source = null;
            ClearTree();
        }
        void ClearTree() {
            // The root list is copied before clearing so that each former root can still be walked
            // recursively afterwards.
            List<ITreeNode> items = Tree.ToList();
            lockTreeCollectionChanged = true;
            Tree.Clear();
            lockTreeCollectionChanged = false;
            items.ForEach(x => ClearTree(x));
        }
        /// <summary>
        /// Empties a group's Nodes, then recurses into the removed children, so every group below
        /// is left with no Nodes. Plain items are a no-op.
        /// </summary>
        void ClearTree(ITreeNode item) {
            lockTreeCollectionChanged = true;
            try {
                ITreeGroup group = item as ITreeGroup;
                if(group == null) return;
                List<ITreeNode> items = group.Nodes.ToList();
                group.Nodes.Clear();
                items.ForEach(x => ClearTree(x));
            }
            finally { lockTreeCollectionChanged = false; }
        }
        /// <summary>
        /// Groups are placed before items, so each node list starts with its groups. Parents are
        /// found through the Groups id lookup, so a child group attaches even if its parent comes
        /// later in Groups. Roots are collected first and then added to Tree.
        /// </summary>
        void BuildTree() {
            lockTreeCollectionChanged = true;
            try {
                ObservableCollection<ITreeNode> result = new ObservableCollection<ITreeNode>();
                foreach(ITreeGroup group in Groups) {
                    ITreeGroup parent = GetParent(group);
                    if(parent != null)
                        parent.Nodes.Add(group);
                    else result.Add(group);
                }
                foreach(ITreeItem item in Items) {
                    ITreeGroup parent = GetParent(item);
                    if(parent != null)
                        parent.Nodes.Add(item);
                    else result.Add(item);
                }
                foreach(ITreeNode item in result) Tree.Add(item);
            }
            finally { lockTreeCollectionChanged = false; }
        }
        /// <summary>
        /// Groups are placed by ParentId and items by GroupId. Any node that is not a group is
        /// treated as an item. A null result means the node belongs at the root.
        /// </summary>
        ITreeGroup GetParent(ITreeNode item) {
            var groupId = item is ITreeGroup ? ((ITreeGroup)item).ParentId : ((ITreeItem)item).GroupId;
            return Groups.GetById(groupId);
        }
        void GenerateNewGroupOnNewItem(ITreeItem item, int index) {
            // A null group id, or one equal to RootValue, means the item sits at the root, so no group is made for it.
            if(item.GroupId == null || object.Equals(item.GroupId, RootValue)) return;
            if(Groups.GetById(item.GroupId) == null) {
                // A new group goes right after the group of the last distinct non-root id seen
                // before this item. For example, item GroupIds [A, A, B] and a new item at index 3
                // with id C place C after B in Groups, or at 0 if no earlier id has a group.
                object prevGroupId = Items.Take(index).Select(x => x.GroupId).Distinct().Where(x => !object.Equals(x, RootValue)).LastOrDefault();
                ITreeGroup prevGroup = Groups.GetById(prevGroupId);
                int newGroupIndex = prevGroup != null ? Groups.IndexOf(prevGroup) + 1 : 0;
                Groups.Insert(newGroupIndex, CreateTreeGroup(null, item.GroupId));
            } else {
                // The target position is the rank of this id among distinct non-root ids in Items.
                // For example, Items ids [B, A] give A rank 1, so a group A at index 0 is moved to
                // 1.
                List<object> groupIds = Items.Select(x => x.GroupId).Distinct().Where(x => !object.Equals(x, RootValue)).ToList();
                object newGroupId = groupIds.First(x => object.Equals(item.GroupId, x));
                int tagtetGroupIndex = groupIds.IndexOf(newGroupId);
                ITreeGroup oldGroup = Groups.GetById(item.GroupId);
                int oldGroupIndex = Groups.IndexOf(oldGroup);
                if(oldGroupIndex != tagtetGroupIndex) Groups.Move(oldGroupIndex, tagtetGroupIndex);
            }
        }

        /// <summary>
        /// Detaches node handlers before a clear, which may not list the removed nodes in its event
        /// args.
        /// </summary>
        void OnItemsBeforeClear(object sender, EventArgs e) {
            foreach(ITreeItem item in Items) UnsubscribeItem(item);
        }
        void OnGroupsBeforeClear(object sender, EventArgs e) {
            foreach(ITreeGroup group in Groups) UnsubscribeGroup(group);
        }
        /// <summary>
        /// Runs from flat-collection changes. The needed groups are generated first, so the tree
        /// update finds the new item's parent. Subscriptions are updated even when the change came
        /// from the tree; only the tree update is skipped then.
        /// </summary>
        void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(GroupsSource == null && e.NewItems != null) {
                int index = e.NewStartingIndex;
                foreach(ITreeItem item in e.NewItems) GenerateNewGroupOnNewItem(item, index++);
            }
            if(e.OldItems != null) foreach(ITreeItem item in e.OldItems) UnsubscribeItem(item);
            if(e.NewItems != null) foreach(ITreeItem item in e.NewItems) SubscribeItem(item);
            if(lockSourceCollectionChanged) return;
            UpdateTreeOnItemsCollectionChanged(e);
        }
        void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(e.OldItems != null) foreach(ITreeGroup subGroup in e.OldItems) UnsubscribeGroup(subGroup);
            if(e.NewItems != null) foreach(ITreeGroup group in e.NewItems) SubscribeGroup(group);
            if(lockSourceCollectionChanged) return;
            UpdateTreeOnGroupsCollectionChanged(e);
        }
        /// <summary>
        /// Move and Replace handle only the first element of the event args. The tree lock stops
        /// the node list edits below from being written back into Items.
        /// </summary>
        void UpdateTreeOnItemsCollectionChanged(NotifyCollectionChangedEventArgs e) {
            lockTreeCollectionChanged = true;
            try {
                if(e.Action == NotifyCollectionChangedAction.Remove) {
                    foreach(ITreeItem item in e.OldItems) RemoveItem(item);
                }
                else if(e.Action == NotifyCollectionChangedAction.Add) {
                    int index = e.NewStartingIndex;
                    foreach(ITreeItem item in e.NewItems) InsertItem(item, index++);
                }
                else if(e.Action == NotifyCollectionChangedAction.Move) {
                    // A moved item keeps its GroupId, so it is removed from its current parent's
                    // list and reinserted at the position matching its new index in Items.
                    ITreeItem item = (ITreeItem)e.NewItems[0];
                    RemoveItem(item);
                    InsertItem(item, e.NewStartingIndex);
                }
                else if(e.Action == NotifyCollectionChangedAction.Replace) {
                    RemoveItem((ITreeItem)e.OldItems[0]);
                    InsertItem((ITreeItem)e.NewItems[0], e.NewStartingIndex);
                }
                else if(e.Action == NotifyCollectionChangedAction.Reset) BindCore(ItemsSource, GroupsSource, RootValue);
            }
            finally { lockTreeCollectionChanged = false; }
        }
        /// <summary>
        /// Remove and Replace pass updateItems true, so the group's children are re-parented. Move
        /// passes false, so the group keeps its Nodes and is only repositioned.
        /// </summary>
        void UpdateTreeOnGroupsCollectionChanged(NotifyCollectionChangedEventArgs e) {
            lockTreeCollectionChanged = true;
            try {
                if(e.Action == NotifyCollectionChangedAction.Remove) {
                    foreach(ITreeGroup group in e.OldItems) RemoveGroup(group, true);
                }
                else if(e.Action == NotifyCollectionChangedAction.Add) {
                    int index = e.NewStartingIndex;
                    foreach(ITreeGroup group in e.NewItems) InsertGroup(group, index++, true);
                }
                else if(e.Action == NotifyCollectionChangedAction.Move) {
                    ITreeGroup group = (ITreeGroup)e.NewItems[0];
                    RemoveGroup(group, false);
                    InsertGroup(group, e.NewStartingIndex, false);
                }
                else if(e.Action == NotifyCollectionChangedAction.Replace) {
                    RemoveGroup((ITreeGroup)e.OldItems[0], true);
                    InsertGroup((ITreeGroup)e.NewItems[0], e.NewStartingIndex, true);
                }
                else if(e.Action == NotifyCollectionChangedAction.Reset) BindCore(ItemsSource, GroupsSource, RootValue);
            }
            finally { lockTreeCollectionChanged = false; }
        }
        /// <summary>
        /// Places the item directly after the nearest earlier item in Items with the same GroupId.
        /// If there is none, it goes right after the last group in its parent's list, which keeps
        /// groups ahead of items.
        /// </summary>
        void InsertItem(ITreeItem item, int index) {
            ITreeItem prevItem = null;
            for(int i = index - 1; i >= 0; i--) {
                ITreeItem prevItemCurrenr = Items[i];
                if(!object.Equals(item.GroupId, prevItemCurrenr.GroupId)) continue;
                prevItem = prevItemCurrenr;
                break;
            }
            InsertItemCore(item, prevItem, true);
        }
        /// <summary>
        /// Positions the group after the nearest earlier group in Groups with the same ParentId, or
        /// first in its parent's list. With updateItems, root-level items whose GroupId equals this
        /// group's Id are then moved under it.
        /// </summary>
        void InsertGroup(ITreeGroup group, int index, bool updateItems) {
            ITreeGroup prevGroup = null;
            for(int i = index - 1; i >= 0; i--) {
                ITreeGroup prevGroupCurrenr = Groups[i];
                if(!object.Equals(group.ParentId, prevGroupCurrenr.ParentId)) continue;
                prevGroup = prevGroupCurrenr;
                break;
            }
            InsertItemCore(group, prevGroup, false);
            if(!updateItems) return;
            // The scan runs from the end of Tree and stops at the first group, because root items
            // follow root groups. Removing at i leaves lower indexes valid, since InsertItem
            // places the item in the group's Nodes.
            for(int i = Tree.Count - 1; i >= 0; i--) {
                ITreeItem item = Tree[i] as ITreeItem;
                if(item == null) break;
                if(!object.Equals(group.Id, item.GroupId)) continue;
                Tree.Remove(item);
                InsertItem(item, Items.IndexOf(item));
            }
        }
        /// <summary>
        /// Finds the index after prevItem in the parent's list. If prevItem is null and
        /// insertAfterGroups is set, it uses the index after the last group. Otherwise it uses 0.
        /// For example, with nodes [G1, G2, I1], a null prevItem gives 2 and prevItem I1 gives 3. A
        /// prevItem not in the list also gives 0.
        /// </summary>
        void InsertItemCore(ITreeNode item, ITreeNode prevItem, bool insertAfterGroups) {
            ITreeGroup parent = GetParent(item);
            IList<ITreeNode> items = parent == null ? Tree : parent.Nodes;
            int newItemIndex = 0;
            if(insertAfterGroups || prevItem != null) {
                for(int i = items.Count - 1; i >= 0; i--) {
                    if(prevItem != null) {
                        if(items[i] != prevItem) continue;
                        newItemIndex = i + 1;
                        break;
                    }
                    else {
                        if(!(items[i] is ITreeGroup)) continue;
                        newItemIndex = i + 1;
                        break;
                    }
                }
            }
            items.Insert(newItemIndex, item);
        }
        void RemoveItem(ITreeItem item) {
            RemoveItemCore(item, item.GroupId);
        }
        /// <summary>
        /// Takes an explicit parent id for callers whose item GroupId has already changed, so the
        /// old parent can be found.
        /// </summary>
        void RemoveItem(ITreeItem item, object groupId) {
            RemoveItemCore(item, groupId);
        }
        /// <summary>
        /// Detaches the group from its parent list. With updateItems, each child is reinserted
        /// wherever GetParent now resolves it, or at the root when no group has that id, and then
        /// the group's Nodes are cleared.
        /// </summary>
        void RemoveGroup(ITreeGroup group, bool updateItems) {
            RemoveItemCore(group, group.ParentId);
            if(!updateItems) return;
            foreach(ITreeNode node in group.Nodes) {
                if(node is ITreeGroup) {
                    ITreeGroup childGroup = (ITreeGroup)node;
                    InsertGroup(childGroup, Groups.IndexOf(childGroup), false);
                }
                else if(node is ITreeItem) {
                    ITreeItem childItem = (ITreeItem)node;
                    InsertItem(childItem, Items.IndexOf(childItem));
                }
            }
            group.Nodes.Clear();
        }
        /// <summary>
        /// A parent id that matches no group means the node is looked for in the root Tree.
        /// </summary>
        void RemoveItemCore(ITreeNode item, object parentId) {
            ITreeGroup group = Groups.GetById(parentId);
            if(group != null) {
                group.Nodes.Remove(item);
            }
            else Tree.Remove(item);
        }
        /// <summary>
        /// Set while this manager assigns GroupId itself, so that OnItemGroupIdChanged does not
        /// move the item a second time.
        /// </summary>
        bool lockItemPropertyChanged;
        /// <summary>
        /// Runs when an item's GroupId is changed from outside. The group is generated first if
        /// needed, then the item is removed from the list under its old id and inserted under the
        /// new one.
        /// </summary>
        void OnItemGroupIdChanged(object sender, ValueChangedEventArgs<object> e) {
            if(lockItemPropertyChanged) return;
            ITreeItem item = (ITreeItem)sender;
            if(GroupsSource == null) GenerateNewGroupOnNewItem(item, Items.IndexOf(item));
            RemoveItem(item, e.OldValue);
            InsertItem(item, Items.IndexOf(item));
        }
        /// <summary>
        /// Set while tree edits are written back into the sources, so Id changes caused by that
        /// write-back are ignored.
        /// </summary>
        bool lockGroupPropertyChanged;
        /// <summary>
        /// Keeps the children of a renamed group attached by giving them its new id. Item updates
        /// are locked so they do not reparent. Groups do not subscribe to ParentId changes, so
        /// child group updates need no lock. The id lookup of Groups is then rekeyed from the old
        /// id.
        /// </summary>
        void OnGroupIdChanged(object sender, ValueChangedEventArgs<object> e) {
            if(lockGroupPropertyChanged) return;
            ITreeGroup group = (ITreeGroup)sender;
            foreach(ITreeNode node in group.Nodes) {
                if(node is ITreeItem) {
                    lockItemPropertyChanged = true;
                    ((ITreeItem)node).GroupId = e.NewValue;
                    lockItemPropertyChanged = false;
                }
                else if(node is ITreeGroup)
                    ((ITreeGroup)node).ParentId = e.NewValue;
            }
            Groups.UpdateItemId(group, e.OldValue);
        }
        /// <summary>
        /// Set while the manager edits Tree or Nodes itself, so those edits are not treated as user
        /// changes.
        /// </summary>
        bool lockTreeCollectionChanged;
        /// <summary>
        /// Set while tree changes are copied into Items and Groups, so the flat-collection handlers
        /// do not rebuild the tree.
        /// </summary>
        bool lockSourceCollectionChanged;
        /// <summary>
        /// Copies direct edits of Tree or a group's Nodes into Items and Groups. All three locks
        /// are set so the resulting source and property changes do not feed back into the tree.
        /// Only Add, Remove and Move are supported; Replace and Reset throw.
        /// </summary>
        void OnTreeItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(lockTreeCollectionChanged) return;
            lockSourceCollectionChanged = true;
            lockItemPropertyChanged = true;
            lockGroupPropertyChanged = true;
            try {
                if(e.Action == NotifyCollectionChangedAction.Remove) {
                    foreach(ITreeNode item in e.OldItems) RemoveTreeItem(item);
                }
                else if(e.Action == NotifyCollectionChangedAction.Add) {
                    IList<ITreeNode> treeItems = sender == Tree ? Tree : ((ITreeGroup)sender).Nodes;
                    // A null id marks the root container. InsertTreeItem and InsertTreeGroup
                    // resolve it to RootValue or to an unmatched id.
                    object treeId = sender == Tree ? null : ((ITreeGroup)sender).Id;
                    InsertTreeItems(treeItems, treeId, e.NewItems.OfType<ITreeNode>());
                }
                else if(e.Action == NotifyCollectionChangedAction.Move) {
                    foreach(ITreeNode item in e.OldItems) RemoveTreeItem(item);
                    IList<ITreeNode> treeItems = sender == Tree ? Tree : ((ITreeGroup)sender).Nodes;
                    object treeId = sender == Tree ? null : ((ITreeGroup)sender).Id;
                    InsertTreeItems(treeItems, treeId, e.NewItems.OfType<ITreeNode>());
                }
                else throw new NotSupportedException();
            }
            finally { lockSourceCollectionChanged = false; lockItemPropertyChanged = false; lockGroupPropertyChanged = false; }
        }
        /// <summary>
        /// Removes a group's descendants depth-first before the group. Its Nodes list is left
        /// intact, so a moved group can be rebuilt from it later.
        /// </summary>
        void RemoveTreeItem(ITreeNode item) {
            ITreeItem removedItem = item as ITreeItem;
            if(removedItem != null) {
                Items.Remove(removedItem);
            }
            else {
                ITreeGroup removedGroup = (ITreeGroup)item;
                foreach(ITreeNode containItem in removedGroup.Nodes) {
                    RemoveTreeItem(containItem);
                }
                Groups.Remove(removedGroup);
            }
        }
        /// <summary>
        /// Each new node's index is computed among nodes of its own kind in the container: the
        /// leading groups, or the items after them. For example, in [G1, I1, I2] a new I2 has item
        /// index 1.
        /// </summary>
        void InsertTreeItems(IList<ITreeNode> tree, object treeId, IEnumerable<ITreeNode> newItems) {
            List<ITreeGroup> groups = tree.TakeWhile(x => x is ITreeGroup).OfType<ITreeGroup>().ToList();
            List<ITreeItem> items = tree.SkipWhile(x => x is ITreeGroup).OfType<ITreeItem>().ToList();
            foreach(ITreeNode node in newItems) {
                if(node is ITreeItem)
                    InsertTreeItem((ITreeItem)node, treeId, items.IndexOf((ITreeItem)node));
                else if(node is ITreeGroup)
                    InsertTreeGroup((ITreeGroup)node, treeId, groups.IndexOf((ITreeGroup)node));
            }
        }
        /// <summary>
        /// Assigns the item its parent id, then places it in Items. It goes before the sibling at
        /// relativeIndex, or after the last sibling. With no siblings it goes after the last item
        /// of the nearest earlier group that has items, or it is appended when it is at the root.
        /// </summary>
        void InsertTreeItem(ITreeItem item, object parentId, int relativeIndex) {
            bool isRoot = false;
            if(parentId == null) {
                // At the root, an item whose GroupId names no existing group keeps that id. It
                // still sits at the root, because no parent resolves from it.
                if(item.GroupId != null && Groups.GetById(item.GroupId) == null)
                    parentId = item.GroupId;
                else parentId = RootValue;
                isRoot = true;
            }
            item.GroupId = parentId;
            // This query is lazy and is evaluated against Items each time it is used. The item
            // itself is not in Items here.
            var items = Items.Where(x => object.Equals(parentId, x.GroupId));
            if(!items.Any()) {
                if(isRoot)
                    Items.Add(item);
                else {
                    ITreeGroup group = Groups.GetById(parentId);
                    int groupIndex = Groups.IndexOf(group);
                    if(groupIndex == 0) Items.Insert(0, item);
                    else {
                        ITreeItem prevItem = null;
                        for(int i = groupIndex - 1; i >= 0; i--) {
                            ITreeGroup prevGroup = Groups[i];
                            prevItem = Items.Where(x => object.Equals(prevGroup.Id, x.GroupId)).LastOrDefault();
                            if(prevItem != null) break;
                        }
                        if(prevItem == null) Items.Insert(0, item);
                        else Items.Insert(Items.IndexOf(prevItem) + 1, item);
                    }
                }
            }
            else {
                // For siblings [a, b], relativeIndex 1 inserts before b, and relativeIndex 2 finds
                // no sibling and inserts after b.
                var newItem = items.Skip(relativeIndex).FirstOrDefault();
                if(newItem != null) Items.Insert(Items.IndexOf(newItem), item);
                else {
                    newItem = items.Last();
                    Items.Insert(Items.IndexOf(newItem) + 1, item);
                }
            }
        }
        /// <summary>
        /// Mirrors InsertTreeItem for groups, then re-adds the group's children, groups first,
        /// because a moved or added group keeps its Nodes while its descendants are absent from
        /// Items and Groups.
        /// </summary>
        void InsertTreeGroup(ITreeGroup group, object parentId, int relativeIndex) {
            bool isRoot = false;
            if(parentId == null) {
                if(group.ParentId != null && Groups.GetById(group.ParentId) == null)
                    parentId = group.ParentId;
                else parentId = RootValue;
                isRoot = true;
            }
            group.ParentId = parentId;
            if(!Groups.Any())
                Groups.Add(group);
            else {
                var groups = Groups.Where(x => object.Equals(parentId, x.ParentId));
                // With no sibling groups, the group goes right after its parent group. Otherwise a
                // root group goes at relativeIndex, and any other group goes at the start.
                if(!groups.Any()) {
                    var rootGroup = Groups.FirstOrDefault(x => object.Equals(parentId, x.Id));
                    if(rootGroup != null)
                        Groups.Insert(Groups.IndexOf(rootGroup) + 1, group);
                    else if(isRoot)
                        Groups.Insert(relativeIndex, group);
                    else Groups.Insert(0, group);
                }
                else {
                    // A relativeIndex of 0 inserts at the very start of Groups, not just before
                    // the first sibling.
                    if(relativeIndex == 0)
                        Groups.Insert(0, group);
                    else {
                        var newGroup = groups.Skip(relativeIndex).FirstOrDefault();
                        if(newGroup != null)
                            Groups.Insert(Groups.IndexOf(newGroup), group);
                        else {
                            newGroup = groups.Last();
                            Groups.Insert(Groups.IndexOf(newGroup) + 1, group);
                        }
                    }
                }
            }
            var childGroups = group.Nodes.TakeWhile(x => x is ITreeGroup).OfType<ITreeGroup>().ToList();
            var childItems = group.Nodes.SkipWhile(x => x is ITreeGroup).OfType<ITreeItem>().ToList();
            for(int i = 0; i < childGroups.Count; i++)
                InsertTreeGroup(childGroups[i], group.Id, i);
            for(int i = 0; i < childItems.Count; i++)
                InsertTreeItem(childItems[i], group.Id, i);
        }

        /// <summary>
        /// Builds one tree item per ItemsSource element through the owner. Items are tracked by
        /// index only: the id cache is off and asking for an item id throws.
        /// </summary>
        public class ItemsBoundCollection : BoundCollectionBase<ITreeItem> {
            TreeManagerBase owner;
            public ItemsBoundCollection(TreeManagerBase owner) {
                this.owner = owner;
            }
            internal object Source { get { return SourceCore; } set { SourceCore = value; } }
            protected override bool UseParallelGeneration { get { return true; } }
            protected override bool UseIndexCache { get { return true; } }
            protected override bool UseIdCache { get { return false; } }
            protected override bool UseSourceObjectCache { get { return false; } }
            protected override ITreeItem CreateItemCore(object sourceObject) {
                return owner.CreateTreeItem(sourceObject);
            }
            protected override object GetSourceObjectCore(ITreeItem item) {
                return item.SourceObject;
            }
            protected override object GetIdCore(ITreeItem item) {
                throw new NotSupportedException();
            }
            protected override int GetIndexCore(ITreeItem item) {
                return item.Index;
            }
            protected override void SetIndexCore(ITreeItem item, int value) {
                item.Index = value;
            }
        }
        /// <summary>
        /// Builds one tree group per GroupsSource element. The id cache is on, which backs the
        /// GetById lookups used throughout the manager to resolve parents.
        /// </summary>
        public class GroupsBoundCollection : BoundCollectionBase<ITreeGroup> {
            TreeManagerBase owner;
            public GroupsBoundCollection(TreeManagerBase owner) {
                this.owner = owner;
            }
            internal object Source { get { return SourceCore; } set { SourceCore = value; } }
            public ITreeGroup GetById(object id) {
                return GetByIdCore(id);
            }
            /// <summary>
            /// Must be called after a group's Id changes so lookups by the new id find it. The old
            /// id identifies the stale entry.
            /// </summary>
            public void UpdateItemId(ITreeGroup item, object oldId) {
                UpdateItemIdCore(item, oldId);
            }
            protected override bool UseParallelGeneration { get { return true; } }
            protected override bool UseIndexCache { get { return true; } }
            protected override bool UseIdCache { get { return true; } }
            protected override bool UseSourceObjectCache { get { return false; } }
            protected override ITreeGroup CreateItemCore(object sourceObject) {
                return owner.CreateTreeGroup(sourceObject, null);
            }
            protected override object GetSourceObjectCore(ITreeGroup item) {
                return item.SourceObject;
            }
            protected override object GetIdCore(ITreeGroup item) {
                return item.Id;
            }
            protected override int GetIndexCore(ITreeGroup item) {
                return item.Index;
            }
            protected override void SetIndexCore(ITreeGroup item, int value) {
                item.Index = value;
            }

            /// <summary>
            /// Exposes the base collection's source-object factory through
            /// CreateTreeGroupSourceObject.
            /// </summary>
            internal object CreateSourceObject() {
                return CreateSourceObjectCore();
            }
        }
    }
}
