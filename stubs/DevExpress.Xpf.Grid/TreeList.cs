// Stand-in for the DevExpress WPF tree list (DevExpress.Xpf.Grid, outside code that no registry serves), written
// from 014's callers: a tree of nodes (each with its content, check state and child nodes) kept by a view that
// reports node changes and check changes, finds nodes by content or row handle, and lets handlers veto drops.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Data.TreeList;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid {
	public enum NodeChangeType { Add, Remove, Content, CheckBox, Expand }
	public enum DropPosition { Append, Before, After, Inside }
	public enum TreeListViewHitTest { Unknown, Row, RowIndicator, Cell, ColumnHeader }

	public class TreeListNode : INotifyPropertyChanged {
		object content;
		public TreeListNode() { Nodes = (TreeListNodeCollection)CreateNodeCollection(); }
		protected virtual ITreeListNodeCollection CreateNodeCollection() { return new TreeListNodeCollection(this); }
		public object Content {
			get { return content; }
			set {
				if(Equals(content, value)) return;
				content = value;
				RaisePropertyChanged(nameof(Content));
				View?.RaiseNodeChanged(this, NodeChangeType.Content);
			}
		}
		public TreeListNode ParentNode { get; internal set; }
		public TreeListNodeCollection Nodes { get; }
		public bool? IsChecked {
			get { return isChecked; }
			set {
				if(isChecked == value) return;
				isChecked = value;
				RaisePropertyChanged(nameof(IsChecked));
				View?.RaiseNodeCheckStateChanged(this);
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
		bool? isChecked = false;
		/// <summary>
		/// Setting IsExpanded raises no NodeChanged event in this stub, unlike DevExpress, which
		/// reports expanding and collapsing with NodeChangeType.Expand.
		/// </summary>
		public bool IsExpanded { get; set; }
		internal TreeListView View { get { return ParentNode != null ? ParentNode.View : ownerView; } }
		internal TreeListView ownerView;
	}

	/// <summary>Child nodes of a node (or the view's root nodes); adding sets a node's parent and tells the view.</summary>
	public class TreeListNodeCollection : Collection<TreeListNode>, ITreeListNodeCollection {
		readonly TreeListNode owner;
		readonly TreeListView view;
		public TreeListNodeCollection(TreeListNode owner) { this.owner = owner; }
		/// <summary>The node these are the children of; null for the view's root nodes.</summary>
		protected TreeListNode Owner { get { return owner; } }
		internal TreeListNodeCollection(TreeListView view) { this.view = view; }
		TreeListView View { get { return view ?? owner?.View; } }
		protected override void InsertItem(int index, TreeListNode item) {
			base.InsertItem(index, item);
			Attach(item);
			View?.RaiseNodeChanged(item, NodeChangeType.Add);
		}
		protected override void RemoveItem(int index) {
			TreeListNode item = this[index];
			base.RemoveItem(index);
			TreeListView oldView = View;
			Detach(item);
			oldView?.RaiseNodeChanged(item, NodeChangeType.Remove);
		}
		protected override void SetItem(int index, TreeListNode item) {
			RemoveItem(index);
			InsertItem(index, item);
		}
		protected override void ClearItems() {
			while(Count > 0) RemoveItem(Count - 1);
		}
		void Attach(TreeListNode item) {
			item.ParentNode = owner;
			item.ownerView = view;
		}
		static void Detach(TreeListNode item) {
			item.ParentNode = null;
			item.ownerView = null;
		}
	}

	public class TreeListNodeEventArgs : RoutedEventArgs {
		public TreeListNodeEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
	}
	public class TreeListNodeChangedEventArgs : TreeListNodeEventArgs {
		public TreeListNodeChangedEventArgs(TreeListNode node, NodeChangeType changeType) : base(node) { ChangeType = changeType; }
		public NodeChangeType ChangeType { get; }
	}
	public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);
	public delegate void TreeListNodeChangedEventHandler(object sender, TreeListNodeChangedEventArgs e);

	/// <summary>The records a drag carries.</summary>
	public class RecordDragDropData {
		public RecordDragDropData(object[] records) { Records = records; }
		public object[] Records { get; }
	}
	public class DragRecordOverEventArgs : RoutedEventArgs {
		public IDataObject Data { get; set; }
		public int TargetRowHandle { get; set; }
		public DropPosition DropPosition { get; set; }
		public DragDropEffects Effects { get; set; }
		public bool IsFromOutside { get; set; }
	}
	public delegate void DragRecordOverEventHandler(object sender, DragRecordOverEventArgs e);

	public class TreeListColumn { public string FieldName { get; set; } }
	public class TreeListUnboundColumnDataEventArgs : EventArgs {
		public TreeListColumn Column { get; set; }
		public TreeListNode Node { get; set; }
		public bool IsGetData { get { return !IsSetData; } }
		public bool IsSetData { get; set; }
		public object Value { get; set; }
	}
	public delegate void TreeListUnboundColumnDataEventHandler(object sender, TreeListUnboundColumnDataEventArgs e);

	public class TreeListViewHitInfo {
		internal TreeListViewHitInfo(TreeListViewHitTest hitTest) { HitTest = hitTest; }
		public TreeListViewHitTest HitTest { get; }
	}
	public class TreeListViewCommands {
		internal TreeListViewCommands(TreeListView view) {
			// The view argument is ignored and no handler is bound to the command, so executing
			// ShowSearchPanel does nothing here, unlike DevExpress, where it shows the view's
			// search panel.
			ShowSearchPanel = new RoutedCommand("ShowSearchPanel", typeof(TreeListView));
		}
		public ICommand ShowSearchPanel { get; }
	}

	public class TreeListView : DataViewBase {
		public static readonly DependencyProperty ShowSearchPanelModeProperty = DependencyProperty.Register("ShowSearchPanelMode", typeof(ShowSearchPanelMode), typeof(TreeListView), new PropertyMetadata(ShowSearchPanelMode.Default));
		public static readonly DependencyProperty RootValueProperty = DependencyProperty.Register("RootValue", typeof(object), typeof(TreeListView));
		public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register("AllowEditing", typeof(bool), typeof(TreeListView), new PropertyMetadata(true));
		public TreeListView() {
			Nodes = new TreeListNodeCollection(this);
			Commands = new TreeListViewCommands(this);
		}
		public TreeListNodeCollection Nodes { get; }
		public TreeListViewCommands Commands { get; }
		public ShowSearchPanelMode ShowSearchPanelMode { get { return (ShowSearchPanelMode)GetValue(ShowSearchPanelModeProperty); } set { SetValue(ShowSearchPanelModeProperty, value); } }
		public bool ActualShowSearchPanel { get { return ShowSearchPanelMode == ShowSearchPanelMode.Always; } }
		public object RootValue { get { return GetValue(RootValueProperty); } set { SetValue(RootValueProperty, value); } }
		public bool AllowEditing { get { return (bool)GetValue(AllowEditingProperty); } set { SetValue(AllowEditingProperty, value); } }
		public TreeListNode FocusedNode { get; set; }
		/// <summary>The search box (none here: the search panel is not drawn).</summary>
		public UIElement SearchControl { get { return null; } }
		public event TreeListNodeChangedEventHandler NodeChanged;
		public event TreeListNodeEventHandler NodeCheckStateChanged;
		public event DragRecordOverEventHandler DragRecordOver;
		public event TreeListUnboundColumnDataEventHandler CustomUnboundColumnData;

		internal void RaiseNodeChanged(TreeListNode node, NodeChangeType changeType) { NodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, changeType)); }
		internal void RaiseNodeCheckStateChanged(TreeListNode node) { NodeCheckStateChanged?.Invoke(this, new TreeListNodeEventArgs(node)); }
		/// <summary>Opens the focused cell's editor (none here: cells are not edited in place).</summary>
		public void ShowEditor(bool selectAll) { }
		System.Collections.Generic.IEnumerable<TreeListNode> AllNodes(TreeListNodeCollection nodes) {
			foreach(TreeListNode node in nodes) {
				yield return node;
				foreach(TreeListNode child in AllNodes(node.Nodes)) yield return child;
			}
		}
		public TreeListNode GetNodeByContent(object content) { return AllNodes(Nodes).FirstOrDefault(x => Equals(x.Content, content)); }
		/// <summary>Row handles number the nodes in tree order.</summary>
		public TreeListNode GetNodeByRowHandle(int rowHandle) { return rowHandle < 0 ? null : AllNodes(Nodes).Skip(rowHandle).FirstOrDefault(); }
		/// <summary>What lies under an element of the view: a row when it belongs to a row.</summary>
		public TreeListViewHitInfo CalcHitInfo(DependencyObject element) {
			// Only Row or Unknown is reported here, unlike DevExpress, which also tells cells, row
			// indicators and column headers apart.
			return new TreeListViewHitInfo(FindRowData(element) != null ? TreeListViewHitTest.Row : TreeListViewHitTest.Unknown);
		}
	}

	public class TreeListControl : GridControl {
		public new TreeListView View { get { return (TreeListView)base.View; } set { base.View = value; } }
	}
}

namespace DevExpress.Data.TreeList {
	/// <summary>The child nodes of a tree list node.</summary>
	public interface ITreeListNodeCollection : System.Collections.IEnumerable { }
	public static class NodeHelpers {
		public static List<DevExpress.Xpf.Grid.TreeListNode> ToList(ITreeListNodeCollection nodes) {
			return nodes.Cast<DevExpress.Xpf.Grid.TreeListNode>().ToList();
		}
	}
}
