/*
 * Keeps a TreeListView's nodes in step with a tree that TreeManager builds from an item source and
 * an optional group source, and maintains three-state check boxes and drag-and-drop rules on it.
 * Changing any source or field-name property unbinds at once and rebinds on a later dispatcher
 * pass. Bind copies the nodes of Manager.Tree into View.Nodes and subscribes to both sides.
 * Root-level adds and removes then flow in both directions, with each handler setting a flag so
 * the other does not echo the change back. Check states are derived bottom-up at bind time, then
 * pushed down to children and up to parents as boxes change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Data.TreeList;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class GroupedTreeBehavior : Behavior<TreeListView> {
		public static readonly DependencyProperty GroupsSourceProperty;
		public static readonly DependencyProperty GroupKeyFieldNameProperty;
		public static readonly DependencyProperty GroupParentFieldNameProperty;
		public static readonly DependencyProperty GroupCheckBoxFieldNameProperty;
		public static readonly DependencyProperty GroupCaptionFieldNameProperty;
		public static readonly DependencyProperty ItemsSourceProperty;
		public static readonly DependencyProperty ItemGroupFieldNameProperty;
		public static readonly DependencyProperty ItemCheckBoxFieldNameProperty;
		public static readonly DependencyProperty ItemCaptionFieldNameProperty;
		public static readonly DependencyProperty AutoExpandAllNodesProperty;
		/// <summary>
		/// Every property except AutoExpandAllNodes triggers Invalidate when it changes;
		/// AutoExpandAllNodes is only read when check and expand states are initialized.
		/// </summary>
		static GroupedTreeBehavior() {
			DependencyPropertyRegistrator<GroupedTreeBehavior>.New()
				.Register(x => x.GroupsSource, out GroupsSourceProperty, null, x => x.Invalidate())
				.Register(x => x.ItemsSource, out ItemsSourceProperty, null, x => x.Invalidate())
				.Register(x => x.GroupKeyFieldName, out GroupKeyFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.GroupParentFieldName, out GroupParentFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.GroupCheckBoxFieldName, out GroupCheckBoxFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.GroupCaptionFieldName, out GroupCaptionFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.ItemGroupFieldName, out ItemGroupFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.ItemCheckBoxFieldName, out ItemCheckBoxFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.ItemCaptionFieldName, out ItemCaptionFieldNameProperty, null, x => x.Invalidate())
				.Register(x => x.AutoExpandAllNodes, out AutoExpandAllNodesProperty, false)
			;
		}
		public IEnumerable GroupsSource { get { return (IEnumerable)GetValue(GroupsSourceProperty); } set { SetValue(GroupsSourceProperty, value); } }
		public string GroupKeyFieldName { get { return (string)GetValue(GroupKeyFieldNameProperty); } set { SetValue(GroupKeyFieldNameProperty, value); } }
		public string GroupParentFieldName { get { return (string)GetValue(GroupParentFieldNameProperty); } set { SetValue(GroupParentFieldNameProperty, value); } }
		public string GroupCheckBoxFieldName { get { return (string)GetValue(GroupCheckBoxFieldNameProperty); } set { SetValue(GroupCheckBoxFieldNameProperty, value); } }
		public string GroupCaptionFieldName { get { return (string)GetValue(GroupCaptionFieldNameProperty); } set { SetValue(GroupCaptionFieldNameProperty, value); } }
		public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
		public string ItemGroupFieldName { get { return (string)GetValue(ItemGroupFieldNameProperty); } set { SetValue(ItemGroupFieldNameProperty, value); } }
		public string ItemCheckBoxFieldName { get { return (string)GetValue(ItemCheckBoxFieldNameProperty); } set { SetValue(ItemCheckBoxFieldNameProperty, value); } }
		public string ItemCaptionFieldName { get { return (string)GetValue(ItemCaptionFieldNameProperty); } set { SetValue(ItemCaptionFieldNameProperty, value); } }
		public bool AutoExpandAllNodes { get { return (bool)GetValue(AutoExpandAllNodesProperty); } set { SetValue(AutoExpandAllNodesProperty, value); } }
		protected TreeListView View { get { return AssociatedObject; } }
		protected internal TreeManager Manager { get; private set; }
		/// <summary>
		/// True from a completed Bind until the next UnBind, so a queued rebind can tell that
		/// binding has already happened.
		/// </summary>
		bool IsBound { get; set; }
		/// <summary>
		/// Set while a rebind is queued, so further property changes in the same pass do not queue
		/// a second one.
		/// </summary>
		bool lockInvalidate;
		public GroupedTreeBehavior() {
			Manager = new TreeManager();
		}
		public void AddTreeItem(TreeGroup target, TreeItem item) {
			// A null target means the node goes to the root level.
			TreeListNodeCollection nodes = target == null ? View.Nodes : target.Nodes;
			nodes.Add(item);
		}
		public void RemoveTreeItem(TreeItem item) {
			TreeListNodeCollection nodes = item.ParentNode == null ? View.Nodes : item.ParentNode.Nodes;
			nodes.Remove(item);
		}
		public void AddTreeGroup(TreeGroup target, TreeGroup group) {
			TreeListNodeCollection nodes = target == null ? View.Nodes : target.Nodes;
			// The Select index counts only group nodes, so the insert position equals the number
			// of groups already present: with two groups, the new group goes in at index 2; with
			// none, at index 0.
			IEnumerable<int> indexes = nodes.Where(x => x is TreeGroup).Select((x, i) => i);
			int index = indexes.Any() ? indexes.LastOrDefault() : -1;
			if(index == -1) {
				nodes.Insert(0, group);
				return;
			}
			nodes.Insert(index + 1, group);
		}
		public void RemoveTreeGroup(TreeGroup group) {
			TreeListNodeCollection nodes = group.ParentNode == null ? View.Nodes : group.ParentNode.Nodes;
			nodes.Remove(group);
		}
		protected override void OnAttached() {
			base.OnAttached();
			Bind();
			// Runs again after queued dispatcher work and only if the behavior is still attached
			// and AutoExpandAllNodes is set.
			Dispatcher.BeginInvoke(new Action(() => {
				if(AutoExpandAllNodes && IsAttached) {
					InitCheckAndExpandStates();
				}
			}));
		}
		protected override void OnDetaching() {
			UnBind();
			base.OnDetaching();
		}
		/// <summary>
		/// The view is emptied immediately, but Bind waits for the dispatcher. Setting three
		/// properties in a row gives three UnBind calls and one Bind.
		/// </summary>
		void Invalidate() {
			if(!IsAttached || lockInvalidate) {
				return;
			}
			UnBind();
			lockInvalidate = true;
			Dispatcher.BeginInvoke(new Action(() => {
				lockInvalidate = false;
				if(IsBound) {
					return;
				}
				Bind();
			}));
		}
		void Bind() {
			// GroupsSource may be null; only ItemsSource is required.
			if(ItemsSource == null || View == null) {
				return;
			}
			Manager.Bind(ItemsSource, GroupsSource,
				View.RootValue,
				ItemGroupFieldName, ItemCheckBoxFieldName, ItemCaptionFieldName,
				GroupKeyFieldName, GroupParentFieldName, GroupCheckBoxFieldName, GroupCaptionFieldName);
			// Subscribing before Populate keeps Manager.Tree changes from this point on mirrored
			// into the view.
			Manager.Tree.CollectionChanged += OnManagerTreeCollectionChanged;
			View.Nodes.Clear();
			Populate();
			// Runs before the view handlers are attached, so states set here are not propagated to
			// children or parents.
			InitCheckAndExpandStates();
			View.NodeChanged += OnViewNodeChanged;
			View.DragRecordOver += OnViewDragRecordOver;
			View.NodeCheckStateChanged += OnViewNodeCheckStateChanged;
			IsBound = true;
		}
		void UnBind() {
			if(View == null) {
				return;
			}
			// Handlers come off before Manager.UnBind and the clear, so those changes are not
			// relayed between the two collections.
			Manager.Tree.CollectionChanged -= OnManagerTreeCollectionChanged;
			View.NodeChanged -= OnViewNodeChanged;
			View.DragRecordOver -= OnViewDragRecordOver;
			View.NodeCheckStateChanged -= OnViewNodeCheckStateChanged;
			Manager.UnBind();
			View.Nodes.Clear();
			IsBound = false;
		}
		void Populate() {
			foreach(ITreeNode item in Manager.Tree) {
				View.Nodes.Add((TreeListNode)item);
			}
		}
		/// <summary>
		/// Each flag marks a change being mirrored in one direction, so the opposite handler does
		/// not copy it back.
		/// </summary>
		bool lockViewNodeChanged, lockManagerTreeCollectionChanged;
		void OnViewNodeChanged(object sender, TreeListNodeChangedEventArgs e) {
			if(!lockViewNodeChanged) {
				// Only root-level nodes are mirrored into Manager.Tree; nested changes just update
				// check states.
				if(e.ChangeType == NodeChangeType.Remove && e.Node.ParentNode == null) {
					lockManagerTreeCollectionChanged = true;
					Manager.Tree.Remove((ITreeNode)e.Node);
					lockManagerTreeCollectionChanged = false;
					return;
				}
				if(e.ChangeType == NodeChangeType.Add && e.Node.ParentNode == null) {
					lockManagerTreeCollectionChanged = true;
					// The index is read from View.Nodes after the add, so Manager.Tree gets the
					// node at the same position.
					Manager.Tree.Insert(View.Nodes.IndexOf(e.Node), (ITreeNode)e.Node);
					lockManagerTreeCollectionChanged = false;
					return;
				}
			}
			UpdateNodeCheckStateOnViewNodeChanged(e);
		}
		void OnManagerTreeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if(lockManagerTreeCollectionChanged) {
				return;
			}
			// The finally block clears the flag even if an insert or remove throws, so later view
			// changes still reach Manager.Tree.
			lockViewNodeChanged = true;
			try {
				if(e.Action == NotifyCollectionChangedAction.Add) {
					int index = e.NewStartingIndex;
					foreach(object item in e.NewItems) {
						View.Nodes.Insert(index, (TreeListNode)item);
						index++;
					}
					return;
				}
				if(e.Action == NotifyCollectionChangedAction.Remove) {
					foreach(object item in e.OldItems) {
						View.Nodes.Remove((TreeListNode)item);
					}
					return;
				}
				if(e.Action == NotifyCollectionChangedAction.Replace) {
					// Only the first new item is applied, at the reported index.
					View.Nodes[e.NewStartingIndex] = (TreeListNode)e.NewItems[0];
					return;
				}
				if(e.Action == NotifyCollectionChangedAction.Move) {
					View.Nodes.Remove((TreeListNode)e.NewItems[0]);
					View.Nodes.Insert(e.NewStartingIndex, (TreeListNode)e.NewItems[0]);
					return;
				}
				if(e.Action == NotifyCollectionChangedAction.Reset) {
					View.Nodes.Clear();
				}
			}
			finally {
				lockViewNodeChanged = false;
			}
		}
		void OnViewDragRecordOver(object sender, DragRecordOverEventArgs e) {
			// Only drags started within this view are checked; leaving Effects untouched keeps the
			// drop allowed.
			if(e.IsFromOutside) {
				return;
			}
			ITreeNode target = View.GetNodeByRowHandle(e.TargetRowHandle) as ITreeNode;
			RecordDragDropData records = (RecordDragDropData)e.Data.GetData(typeof(RecordDragDropData));
			if(target == null || records == null) {
				return;
			}
			ITreeNode source = View.GetNodeByContent(records.Records.First()) as ITreeNode;
			// Nothing may be dropped inside an item node.
			if(target is ITreeItem && e.DropPosition == DropPosition.Inside) {
				e.Effects = DragDropEffects.None;
				return;
			}
			// An item may land beside another item or be appended. Next to a group, it may go only
			// after the last group among its siblings, so items stay below groups.
			if(source is ITreeItem) {
				if(target is ITreeItem || e.DropPosition == DropPosition.Append) {
					return;
				}
				if(e.DropPosition == DropPosition.Before) {
					e.Effects = DragDropEffects.None;
					return;
				}
				if(e.DropPosition == DropPosition.After) {
					TreeListNode parent = ((TreeListNode)target).ParentNode;
					TreeListNodeCollection nodes = parent == null ? View.Nodes : parent.Nodes;
					if(nodes.Last(x => x is ITreeGroup) != target) {
						e.Effects = DragDropEffects.None;
					}
					return;
				}
				return;
			}
			// A group may be appended to another group. Nesting it inside one needs GroupsSource
			// with key and parent field names.
			if(source is ITreeGroup) {
				if(target is ITreeGroup) {
					if(e.DropPosition == DropPosition.Append) {
						return;
					}
					if(e.DropPosition == DropPosition.Inside) {
						if(GroupsSource == null || string.IsNullOrEmpty(GroupKeyFieldName) || string.IsNullOrEmpty(GroupParentFieldName)) {
							e.Effects = DragDropEffects.None;
						}
					}
					return;
				}
				// Next to an item, a group may only go before it.
				if(e.DropPosition != DropPosition.Before) {
					e.Effects = DragDropEffects.None;
					return;
				}
				// Below the root level this also needs the group hierarchy fields.
				if(((TreeListNode)target).ParentNode != null) {
					if(GroupsSource == null || string.IsNullOrEmpty(GroupKeyFieldName) || string.IsNullOrEmpty(GroupParentFieldName)) {
						e.Effects = DragDropEffects.None;
						return;
					}
				}
				TreeListNode parent = ((TreeListNode)target).ParentNode;
				TreeListNodeCollection nodes = parent == null ? View.Nodes : parent.Nodes;
				// Only the first item among the siblings is accepted, so the group stays above
				// every item.
				if(nodes.First(x => x is ITreeItem) != target) {
					e.Effects = DragDropEffects.None;
				}
				return;
			}
		}
		void InitCheckAndExpandStates() {
			// Declared first as null so the lambda can call itself through the variable for nested
			// groups.
			Func<TreeListNode, bool?> getIsChecked = null;
			getIsChecked = (x) => {
				if(x is ITreeItem) {
					return x.IsChecked;
				}
				// An empty group is set to unchecked and is not expanded.
				if(x.Nodes.Count == 0) {
					x.IsChecked = false;
					return false;
				}
				else {
					// traverseAllNodes is true so every child is visited, even when the result is
					// already known, and so every nested group gets its state and expansion.
					x.IsChecked = GetIsChecked(x.Nodes, getIsChecked, true);
				}
				if(AutoExpandAllNodes) {
					x.IsExpanded = true;
				}
				return x.IsChecked;
			};
			// The result for the root level is discarded; only the states set on group nodes
			// matter.
			GetIsChecked(View.Nodes, getIsChecked, true);
		}
		/// <summary>
		/// Counters rather than flags, since these updates nest as they recurse through levels.
		/// </summary>
		int nodeCheckStateParentUpdateLocker, nodeCheckStateChildrenUpdateLocker;
		void OnViewNodeCheckStateChanged(object sender, TreeListNodeEventArgs e) {
			// A definite state is copied to every child unless this change came from recomputing a
			// parent. The parent counter stops each child from recomputing its parent in turn.
			if(e.Node.IsChecked.HasValue) {
				if(nodeCheckStateChildrenUpdateLocker == 0) {
					nodeCheckStateParentUpdateLocker++;
					foreach(TreeListNode item in e.Node.Nodes) {
						item.IsChecked = e.Node.IsChecked;
					}
					nodeCheckStateParentUpdateLocker--;
				}
			}
			// The parent takes the combined state of its children. Its own event then climbs to
			// the next level, while the children counter stops it from overwriting its children.
			if(nodeCheckStateParentUpdateLocker == 0 && e.Node.ParentNode != null) {
				nodeCheckStateChildrenUpdateLocker++;
				e.Node.ParentNode.IsChecked = GetIsChecked(e.Node.ParentNode.Nodes);
				nodeCheckStateChildrenUpdateLocker--;
			}
		}
		void UpdateNodeCheckStateOnViewNodeChanged(TreeListNodeChangedEventArgs e) {
			// Root nodes have no parent state to adjust.
			if(e.Node.ParentNode == null) {
				return;
			}
			// The parent is recomputed from the children that remain; with none left it becomes
			// unchecked.
			if(e.ChangeType == NodeChangeType.Remove) {
				if(e.Node.ParentNode != null) {
					e.Node.ParentNode.IsChecked = GetIsChecked(e.Node.ParentNode.Nodes);
				}
				return;
			}
			// A first child sets the parent's state. Otherwise a parent that is already
			// indeterminate, or matches the new child, stays as it is, and any other parent
			// becomes indeterminate. A checked parent that gains an unchecked child becomes null.
			if(e.ChangeType == NodeChangeType.Add) {
				bool? IsChecked = e.Node.IsChecked;
				if(e.Node.ParentNode.Nodes.Count() == 1) {
					e.Node.ParentNode.IsChecked = IsChecked;
					return;
				}
				if(e.Node.ParentNode.IsChecked == null || e.Node.ParentNode.IsChecked == IsChecked) {
					return;
				}
				e.Node.ParentNode.IsChecked = null;
				return;
			}
		}
		/// <summary>
		/// With no children the state is unchecked rather than indeterminate.
		/// </summary>
		static bool? GetIsChecked(IEnumerable<TreeListNode> nodes) {
			if(nodes.Count() == 0) {
				return false;
			}
			return GetIsChecked(nodes, x => x.IsChecked, false);
		}
		/// <summary>
		/// All true gives true, all false gives false, and any mix or null gives null, as does an
		/// empty sequence. [true, false, true] gives null.
		/// </summary>
		static bool? GetIsChecked(IEnumerable<TreeListNode> nodes, Func<TreeListNode, bool?> getIsChecked, bool traverseAllNodes) {
			bool hasChecked = false;
			bool hasUnchecked = false;
			bool hasIndeterminate = false;
			foreach(TreeListNode item in nodes) {
				// Without full traversal the loop stops once the result must be null, after the
				// second node in the example above.
				if(!traverseAllNodes) {
					if(hasIndeterminate) {
						break;
					}
					if(hasChecked && hasUnchecked) {
						break;
					}
				}
				bool? isChecked = getIsChecked(item);
				if(isChecked == true) hasChecked = true;
				else if(isChecked == false) hasUnchecked = true;
				else hasIndeterminate = true;
			}
			if(hasIndeterminate) return null;
			if(hasChecked && hasUnchecked) return null;
			if(hasChecked) return true;
			if(hasUnchecked) return false;
			return null;
		}
	}
}
