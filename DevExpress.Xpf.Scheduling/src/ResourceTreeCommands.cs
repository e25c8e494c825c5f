/*
 * Offers five commands that a resource tree control can bind to: create a resource, create a
 * group, delete, rename and show the search panel. The constructor fills each command property
 * with a DelegateCommand that pairs a public action with its can-execute check. Each check first
 * requires a scheduler and a tree view, then the owner's Allow flags or the tree view's own
 * settings. The actions read the tree view's focused node to choose a target or parent. They build
 * resource items through the scheduler's ResourceItems collection or group nodes through the tree
 * manager, raise owner events that can supply source objects or adjust defaults, and then add the
 * node through the grouped tree behavior. Opening the editor and focusing the search panel are
 * queued on the dispatcher at Background priority.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DevExpress.Xpf.Scheduling {
	public class ResourceTreeCommands : SchedulerFreezableComponent {
		public static readonly DependencyProperty CreateResourceCommandProperty;
		public static readonly DependencyProperty CreateGroupCommandProperty;
		public static readonly DependencyProperty DeleteCommandProperty;
		public static readonly DependencyProperty RenameCommandProperty;
		public static readonly DependencyProperty ShowSearchPanelCommandProperty;

		[Description("Gets or sets a command used to create a new resource item in the Resource Tree.")]
		public ICommand CreateResourceCommand {
			get { return (ICommand)GetValue(CreateResourceCommandProperty); }
			set { SetValue(CreateResourceCommandProperty, value); }
		}
		[Description("Gets or sets a command used to create a new resource group in the Resource Tree.")]
		public ICommand CreateGroupCommand {
			get { return (ICommand)GetValue(CreateGroupCommandProperty); }
			set { SetValue(CreateGroupCommandProperty, value); }
		}
		[Description("Gets or sets a command used to delete a group or resource in the Resource Tree.")]
		public ICommand DeleteCommand {
			get { return (ICommand)GetValue(DeleteCommandProperty); }
			set { SetValue(DeleteCommandProperty, value); }
		}
		[Description("Gets or sets a command used to rename a group or resource in the Resource Tree.")]
		public ICommand RenameCommand {
			get { return (ICommand)GetValue(RenameCommandProperty); }
			set { SetValue(RenameCommandProperty, value); }
		}
		[Description("Gets or sets a command used to show the search panel in the Resource Tree.")]
		public ICommand ShowSearchPanelCommand {
			get { return (ICommand)GetValue(ShowSearchPanelCommandProperty); }
			set { SetValue(ShowSearchPanelCommandProperty, value); }
		}

		static ResourceTreeCommands() {
			DependencyPropertyRegistrator<ResourceTreeCommands>.New()
				.Register(x => x.CreateResourceCommand, out CreateResourceCommandProperty, (ICommand)null)
				.Register(x => x.CreateGroupCommand, out CreateGroupCommandProperty, (ICommand)null)
				.Register(x => x.DeleteCommand, out DeleteCommandProperty, (ICommand)null)
				.Register(x => x.RenameCommand, out RenameCommandProperty, (ICommand)null)
				.Register(x => x.ShowSearchPanelCommand, out ShowSearchPanelCommandProperty, (ICommand)null);
		}

		public ResourceTreeCommands() {
			// SetCurrentValue leaves each property's value source unchanged, so a local value,
			// style or binding applied later replaces these default commands.
			SetCurrentValue(CreateResourceCommandProperty, new DelegateCommand(CreateResource, CanCreateResource));
			SetCurrentValue(CreateGroupCommandProperty, new DelegateCommand(CreateGroup, CanCreateGroup));
			SetCurrentValue(DeleteCommandProperty, new DelegateCommand(Delete, CanDelete));
			SetCurrentValue(RenameCommandProperty, new DelegateCommand(Rename, CanRename));
			SetCurrentValue(ShowSearchPanelCommandProperty, new DelegateCommand(ShowSearchPanel, CanShowSearchPanel));
		}

		protected ResourceTreeControl Owner { get { return (ResourceTreeControl)base.Owner; } }
		SchedulerControl Scheduler { get { return Owner == null ? null : Owner.Scheduler; } }
		TreeListView TreeView { get { return Owner == null ? null : Owner.TreeView; } }
		/// <summary>
		/// Unlike Scheduler and TreeView, these two read Owner without a null check, so they are
		/// used only from actions whose can-execute check has passed IsInitialized.
		/// </summary>
		GroupedTreeBehavior TreeBehavior { get { return Owner.GroupedTreeBehavior; } }
		TreeManager TreeManager { get { return TreeBehavior.Manager; } }
		bool IsInitialized { get { return Scheduler != null && TreeView != null; } }

		public void CreateResource() {
			TreeGroup parentGroup = null;
			// If a group is focused, the resource goes into it. If an item is focused, it goes
			// into that item's parent group. With nothing focused or a top-level item focused,
			// parentGroup stays null and the item's Group becomes Owner.RootValue.
			if (TreeView.FocusedNode != null)
				parentGroup = (TreeView.FocusedNode as TreeGroup) ?? TreeView.FocusedNode.ParentNode as TreeGroup;
			ResourceItem resourceItem = CreateResourceItem(parentGroup != null ? parentGroup.Id : Owner.RootValue);
			TreeItem treeItem = (TreeItem)TreeManager.CreateTreeItem(resourceItem);
			TreeBehavior.AddTreeItem(parentGroup, treeItem);
			ShowEditor(treeItem);
		}
		public bool CanCreateResource() {
			return IsInitialized && Owner.AllowResourceCreate;
		}

		public void CreateGroup() {
			// The new group is placed beside the focused node, under that node's parent, and not
			// inside it.
			TreeGroup parentGroup = TreeView.FocusedNode == null ? null : (TreeGroup)TreeView.FocusedNode.ParentNode;
			// Without a groups source or a parent field name, groups cannot nest, so the new group
			// always goes to the top level.
			if (Owner.GroupsSource == null || string.IsNullOrEmpty(Owner.GroupParentFieldName))
				parentGroup = null;
			TreeGroup newGroup = CreateGroupNode();
			TreeBehavior.AddTreeGroup(parentGroup, newGroup);
			ShowEditor(newGroup);
		}
		public bool CanCreateGroup() {
			return IsInitialized && Owner.AllowGroupCreate;
		}

		public void Rename() {
			ShowEditor(TreeView.FocusedNode);
		}
		public bool CanRename() {
			return IsInitialized && TreeView.AllowEditing && TreeView.FocusedNode != null;
		}

		public void Delete() {
			// Only items and groups are handled, which matches CanDelete returning false for any
			// other node.
			if (TreeView.FocusedNode is TreeItem)
				TreeBehavior.RemoveTreeItem((TreeItem)TreeView.FocusedNode);
			else if (TreeView.FocusedNode is TreeGroup)
				TreeBehavior.RemoveTreeGroup((TreeGroup)TreeView.FocusedNode);
		}
		public bool CanDelete() {
			if (!IsInitialized)
				return false;
			if (TreeView.FocusedNode is TreeItem)
				return Owner.AllowResourceDelete;
			if (TreeView.FocusedNode is TreeGroup)
				return Owner.AllowGroupDelete;
			return false;
		}

		public void ShowSearchPanel() {
			// When the panel is already visible, it is only focused. Otherwise the grid's own
			// ShowSearchPanel command runs first.
			if (TreeView.ActualShowSearchPanel) {
				FocusSearchPanel();
				return;
			}
			TreeView.Commands.ShowSearchPanel.Execute(null);
			FocusSearchPanel();
		}
		public bool CanShowSearchPanel() {
			return IsInitialized && TreeView.ShowSearchPanelMode != ShowSearchPanelMode.Never && TreeView.Commands.ShowSearchPanel.CanExecute(null);
		}

		ResourceItem CreateResourceItem(object groupId) {
			ResourceItemCollection collection = Owner.Scheduler.ResourceItems;
			ResourceItem item;
			// An unbound collection creates an item with no source object. A bound one first lets
			// CreateResourceSourceObject handlers supply it and falls back to the collection's own
			// CreateSourceObject.
			if (!collection.IsBound)
				item = collection.CreateItem(null);
			else {
				var args = new CreateResourceSourceObjectEventArgs();
				Owner.RaiseCreateResourceSourceObject(args);
				object obj = args.SourceObject;
				if (obj == null)
					obj = collection.CreateSourceObject();
				item = collection.CreateItem(obj);
			}
			item.Caption = Owner.NewResourceText;
			item.Visible = true;
			item.Group = groupId;
			// Handlers of InitNewResource see the default caption, visibility and group, and may
			// change them.
			Owner.RaiseInitNewResource(new ResourceItemEventArgs(item));
			return item;
		}
		TreeGroup CreateGroupNode() {
			TreeGroup treeGroup;
			// Without a GroupsSource, the group has no source object and takes NewGroupText
			// directly as its caption.
			if (Owner.GroupsSource == null)
				treeGroup = (TreeGroup)TreeManager.CreateTreeGroup(null, Owner.NewGroupText);
			else {
				var args = new CreateGroupSourceObjectEventArgs();
				Owner.RaiseCreateGroupSourceObject(args);
				// The source object may already supply a caption, so NewGroupText is applied only
				// when the created group's Caption is null.
				object obj = args.SourceObject ?? TreeManager.CreateTreeGroupSourceObject();
				treeGroup = (TreeGroup)TreeManager.CreateTreeGroup(obj, null);
				if (treeGroup.Caption == null)
					treeGroup.Caption = Owner.NewGroupText;
			}
			return treeGroup;
		}
		void ShowEditor(TreeListNode node) {
			// Focus is moved at once so the editor opens on this node. ShowEditor(true) runs
			// later, after any pending dispatcher work of higher priority such as layout and
			// rendering.
			TreeView.FocusedNode = node;
			Dispatcher.BeginInvoke(new Action(() => {
				TreeView.ShowEditor(true);
			}), DispatcherPriority.Background);
		}
		void FocusSearchPanel() {
			Dispatcher.BeginInvoke(new Action(() => {
				// SearchControl can still be null when this runs, and in that case nothing is
				// focused.
				if(TreeView.SearchControl != null) {
					TreeView.SearchControl.Focus();
				}
			}), DispatcherPriority.Background);
		}
	}
}
