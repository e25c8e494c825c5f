/*
 * Defines the two node kinds of a scheduler's resource tree: group nodes that carry an Id and
 * ParentId, and item nodes that carry a GroupId. A node can be created bound to a source object,
 * where a data binder links its properties two-way to member paths on that object; a group can
 * also be created standalone from a bare id. Each setter ignores equal values, then raises
 * property-changed and a typed old/new value event. A group's child list is replaced with a
 * collection that reports every insert, remove, replace and clear through the owning group's
 * NodesCollectionChanged event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Scheduling.Internal
{
    public class TreeGroup : TreeListNode, ITreeGroup
    {
        /// <summary>
        /// Names are taken from expression trees once per type, so the binder registrations and
        /// change notifications always use the same strings as the real property names.
        /// </summary>
        static string idName = ExpressionHelper.GetPropertyName(() => default(TreeGroup).Id);
        static string parentIdName = ExpressionHelper.GetPropertyName(() => default(TreeGroup).ParentId);
        static string isCheckedName = ExpressionHelper.GetPropertyName(() => default(TreeGroup).IsChecked);
        static string captionName = ExpressionHelper.GetPropertyName(() => default(TreeGroup).Caption);

        /// <summary>
        /// Child-node list that forwards each structural change to its owning group and also serves
        /// as IList&lt;ITreeNode&gt; by casting in both directions.
        /// </summary>
        class TreeNodeCollection : TreeListNodeCollection, IList<ITreeNode>
        {
            public TreeNodeCollection(TreeListNode owner): base(owner)
            {
            }

            protected override void InsertItem(int index, TreeListNode item)
            {
                base.InsertItem(index, item);
                // Raised after the base insert, so handlers already find the node in the list at
                // index.
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
            protected override void RemoveItem(int index)
            {
                // The old node must be read before removal, because afterwards index points at the
                // next node or past the end.
                var tmp = this[index];
                base.RemoveItem(index);
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, tmp, index));
            }
            protected override void SetItem(int index, TreeListNode item)
            {
                var tmp = this[index];
                base.SetItem(index, item);
                // Replace arguments carry the new node first, then the old node, both at the same
                // index.
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, tmp, index));
            }


            protected override void ClearItems()
            {
                base.ClearItems();
                // Reset carries no items, so listeners cannot tell which nodes left and must
                // reread the whole list.
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            /// <summary>
            /// Owner is a TreeGroup here, because this collection is only created by
            /// TreeGroup.CreateNodeCollection.
            /// </summary>
            void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                ((TreeGroup)Owner).RaiseItemsCollectionChanged(e);
            }

            #region IList<ITreeNode>
            bool ICollection<ITreeNode>.IsReadOnly { get { return ((IList<TreeListNode>)this).IsReadOnly; } }
            /// <summary>
            /// Setting a value that is not a TreeListNode fails at the cast with
            /// InvalidCastException; Insert and Add below behave the same way.
            /// </summary>
            ITreeNode IList<ITreeNode>.this[int index] { get { return (ITreeNode)this[index]; } set { this[index] = (TreeListNode)value; } }
            int IList<ITreeNode>.IndexOf(ITreeNode item) { return this.IndexOf((TreeListNode)item); }
            void IList<ITreeNode>.Insert(int index, ITreeNode item) { this.Insert(index, (TreeListNode)item); }
            void ICollection<ITreeNode>.Add(ITreeNode item) { this.Add((TreeListNode)item); }
            bool ICollection<ITreeNode>.Remove(ITreeNode item) { return this.Remove((TreeListNode)item); }
            bool ICollection<ITreeNode>.Contains(ITreeNode item) { return this.Contains((TreeListNode)item); }
            /// <summary>
            /// Builds an array of the nodes and copies Count of them into array starting at
            /// arrayIndex; Array.Copy throws if the destination lacks room.
            /// </summary>
            void ICollection<ITreeNode>.CopyTo(ITreeNode[] array, int arrayIndex) { Array.Copy(DevExpress.Data.TreeList.NodeHelpers.ToList(this).ToArray(), 0, array, arrayIndex, this.Count); }
            IEnumerator<ITreeNode> IEnumerable<ITreeNode>.GetEnumerator() { return new EnumeratorWrapper(GetEnumerator()); }

            /// <summary>
            /// Wraps the node enumerator and casts each node to ITreeNode only when Current is
            /// read.
            /// </summary>
            class EnumeratorWrapper : IEnumerator<ITreeNode>
            {
                readonly IEnumerator<TreeListNode> owner;
                public EnumeratorWrapper(IEnumerator<TreeListNode> owner)
                {
                    this.owner = owner;
                }
                public ITreeNode Current { get { return (ITreeNode)owner.Current; } }
                object System.Collections.IEnumerator.Current { get { return Current; } }
                public void Dispose() { owner.Dispose(); }
                public bool MoveNext() { return owner.MoveNext(); }
                public void Reset() { owner.Reset(); }
            }

            #endregion
        }

        object id;
        object parentId;
        string caption;

        /// <summary>
        /// The node shows the source object itself as its content. The Id binding is always made,
        /// while the parent, check and caption bindings are made only when their paths are
        /// non-null. The write-back lambdas cast to bool and string, so a check source that yields
        /// null or a non-bool, or a caption that is not a string, throws.
        /// </summary>
        public static TreeGroup CreateBound(object sourceObject, string[] idFieldPath, string[] parentIdPath, string[] checkBoxPath, string[] captionPath)
        {
            TreeGroup treeGroup = new TreeGroup();
            treeGroup.SourceObject = sourceObject;
            treeGroup.Content = sourceObject;

            var binder = DataBinder.New(treeGroup, sourceObject);
            binder.BindTwoWay(idName, idFieldPath, (x, t) => x.Id, (x, v) => x.Id = v, bindFirst: true);
            if (parentIdPath != null)
                binder.BindTwoWay(parentIdName, parentIdPath, (x, t) => x.ParentId, (x, v) => x.ParentId = v, bindFirst: true);
            if (checkBoxPath != null)
                binder.BindTwoWay(isCheckedName, checkBoxPath, (x, t) => x.IsChecked, (x, v) => x.IsChecked = (bool)v, bindFirst: true);
            if (captionPath != null)
                binder.BindTwoWay(captionName, captionPath, (x, t) => x.Caption, (x, v) => x.Caption = (string)v, bindFirst: true);
            return treeGroup;
        }
        /// <summary>
        /// With no source object, the Id setter keeps Content equal to the id. Passing null leaves
        /// Id unchanged and raises no events.
        /// </summary>
        public static TreeGroup CreateStandalone(object id)
        {
            TreeGroup treeGroup = new TreeGroup();
            treeGroup.Content = id;
            treeGroup.Id = id;
            return treeGroup;
        }

        /// <summary>
        /// Protected, so groups are created only through the two factories or by derived types.
        /// </summary>
        protected TreeGroup() { }
        /// <summary>
        /// Swaps in TreeNodeCollection so that child changes reach NodesCollectionChanged.
        /// </summary>
        protected override DevExpress.Data.TreeList.ITreeListNodeCollection CreateNodeCollection()
        {
            return new TreeNodeCollection(this);
        }

        public event ValueChangedEventHandler<object> IdChanged;
        public event ValueChangedEventHandler<object> ParentIdChanged;
        public object Id
        {
            get { return id; }
            set
            {
                // Static Equals handles nulls and compares boxed values by value. For example,
                // setting boxed 5 over boxed 5 raises nothing.
                if (Equals(id, value)) return;
                var oldId = id;
                id = value;
                RaisePropertyChanged(idName);
                RaiseIdChanged(new ValueChangedEventArgs<object>(oldId, value));
                // Only standalone groups mirror Id into Content; bound groups keep the source
                // object as their content.
                if (SourceObject == null)
                    Content = value;
            }
        }
        public object ParentId
        {
            get { return parentId; }
            set
            {
                if (Equals(parentId, value)) return;
                var oldId = parentId;
                parentId = value;
                RaisePropertyChanged(parentIdName);
                RaiseParentIdChanged(new ValueChangedEventArgs<object>(oldId, value));
            }
        }
        public string Caption
        {
            get { return caption; }
            set
            {
                // String == compares text, so assigning an equal caption raises no notification.
                if (caption == value) return;
                caption = value;
                RaisePropertyChanged(captionName);
            }
        }
        /// <summary>
        /// Set only by CreateBound; null means the group was made standalone.
        /// </summary>
        public object SourceObject { get; private set; }

        void RaiseIdChanged(ValueChangedEventArgs<object> e)
        {
            if (IdChanged != null)
                IdChanged(this, e);
        }
        void RaiseParentIdChanged(ValueChangedEventArgs<object> e)
        {
            if (ParentIdChanged != null)
                ParentIdChanged(this, e);
        }
        #region ITreeGroup
        public event NotifyCollectionChangedEventHandler NodesCollectionChanged;
        void RaiseItemsCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (NodesCollectionChanged != null)
                NodesCollectionChanged(this, e);
        }
        /// <summary>
        /// The cast depends on Nodes returning the collection built by CreateNodeCollection.
        /// </summary>
        IList<ITreeNode> ITreeGroup.Nodes { get { return (TreeNodeCollection)Nodes; } }
        #endregion

        #region ITreeNode
        /// <summary>
        /// A plain stored value, not derived from the node's position; whatever arranges the nodes
        /// has to assign it.
        /// </summary>
        int ITreeNode.Index { get; set; }
        #endregion
    }

    /// <summary>
    /// Leaf node tied to a group through GroupId; it has no Id of its own, and unlike TreeGroup its
    /// constructor is public.
    /// </summary>
    public class TreeItem : TreeListNode, ITreeItem
    {
        static string groupIdName = ExpressionHelper.GetPropertyName(() => default(TreeItem).GroupId);
        static string isCheckedName = ExpressionHelper.GetPropertyName(() => default(TreeItem).IsChecked);
        static string captionName = ExpressionHelper.GetPropertyName(() => default(TreeItem).Caption);

        object groupId;
        string caption;

        /// <summary>
        /// Every path is optional, and a null path skips that binding. As with groups, the check
        /// and caption write-backs cast to bool and string.
        /// </summary>
        public static TreeItem CreateBound(object sourceObject, string[] groupIdPath, string[] checkBoxPath, string[] captionPath)
        {
            TreeItem treeitem = new TreeItem();
            treeitem.SourceObject = sourceObject;
            treeitem.Content = sourceObject;

            var binder = DataBinder.New(treeitem, sourceObject);
            if (groupIdPath != null)
                binder.BindTwoWay(groupIdName, groupIdPath, (x, t) => x.GroupId, (x, v) => x.GroupId = v, bindFirst: true);
            if (checkBoxPath != null)
                binder.BindTwoWay(isCheckedName, checkBoxPath, (x, t) => x.IsChecked, (x, v) => x.IsChecked = (bool)v, bindFirst: true);
            if (captionPath != null)
                binder.BindTwoWay(captionName, captionPath, (x, t) => x.Caption, (x, v) => x.Caption = (string)v, bindFirst: true);
            return treeitem;
        }

        public TreeItem() { }

        public event ValueChangedEventHandler<object> GroupIdChanged;

        public object GroupId
        {
            get { return groupId; }
            set
            {
                // Uses the same null-safe equality as TreeGroup.Id, so only real changes raise
                // PropertyChanged and GroupIdChanged.
                if (Equals(groupId, value)) return;
                var oldGroupId = groupId;
                groupId = value;
                RaisePropertyChanged(groupIdName);
                RaiseGroupIdChanged(new ValueChangedEventArgs<object>(oldGroupId, value));
            }
        }
        public string Caption
        {
            get { return caption; }
            set
            {
                if (caption == value) return;
                caption = value;
                RaisePropertyChanged(captionName);
            }
        }
        /// <summary>
        /// Non-null only for items made by CreateBound; items made with the public constructor keep
        /// null.
        /// </summary>
        public object SourceObject { get; private set; }

        void RaiseGroupIdChanged(ValueChangedEventArgs<object> e)
        {
            if (GroupIdChanged != null)
                GroupIdChanged(this, e);
        }

        #region ITreeNode
        /// <summary>
        /// Stored per item like the group's Index and not computed from its place in the tree.
        /// </summary>
        int ITreeNode.Index { get; set; }
        #endregion
    }
}
