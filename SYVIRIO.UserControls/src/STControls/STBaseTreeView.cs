/*
 * A WinForms tree view that copies its text and background colors and its font from the active
 * DevExpress skin, and applies them again whenever that skin's style changes, except in design
 * mode. Outside design mode each instance also registers itself as an application message filter.
 * The filter resends message 522 to the window under the pointer. Dispose removes both the style
 * subscription and the filter registration. Mouse-down handling records whether the last click
 * used the right button and selects the node under a right click. Helper methods collapse nodes by
 * full path and collect checked or unchecked nodes recursively.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using MELRERO.Core;

namespace SYVIRIO.UserControls.STControls {
    /// <summary>
    /// Implementing IMessageFilter lets the instance see messages pumped by Application before they
    /// are dispatched, not only messages sent to its own handle.
    /// </summary>
    public sealed class STBaseTreeView : TreeView, IMessageFilter {
        /// <summary>
        /// A right-button mouse-down sets this to true and a left-button one sets it to false;
        /// other buttons leave it as it was.
        /// </summary>
        private bool _didRightClick;
        private bool _disableDoubleClick;

        public STBaseTreeView() {
            InitializeComponent();
            // This subscription is made even in design mode, but TryToMatchDevExpressStyle returns
            // early there, so the handler does nothing.
            UserLookAndFeel.Default.ActiveLookAndFeel.StyleChanged += ActiveLookAndFeelStyleChanged;
            if (!ControlExtensions.IsActuallyDesignMode()) {
                TryToMatchDevExpressStyle();
                // Application keeps a reference to each registered filter, so Dispose must run to
                // remove it again.
                Application.AddMessageFilter(this);
            }
        }

        public bool DidRightClick {
            get {
                return _didRightClick;
            }
            set {
                _didRightClick = value;
            }
        }

        /// <summary>
        /// WndProc reads the field on every message, so a change takes effect at once.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool DisableDoubleClick {
            get {
                return _disableDoubleClick;
            }
            set {
                _disableDoubleClick = value;
            }
        }

        /// <summary>
        /// The whole subtree is expanded first, then each descendant whose FullPath is in collapsed
        /// is collapsed, and finally treeNode itself. The result therefore depends only on the set.
        /// Example: with the set {"A\B"} and root A holding B and C, every node expands, then B
        /// collapses and C stays open. The strings must use the tree's PathSeparator. A null node,
        /// or one with no TreeView, is ignored before FullPath is read.
        /// </summary>
        public void CollapseNodes(TreeNode treeNode, ISet<string> collapsed) {
            Argument.NotNull(collapsed, "collapsed");
            if (treeNode == null || treeNode.TreeView == null) {
                return;
            }
            treeNode.ExpandAll();
            foreach (TreeNode child in treeNode.Nodes) {
                if (collapsed.Contains(child.FullPath)) {
                    child.Collapse();
                }
                if (child.Nodes.Count > 0) {
                    CollapseNodes(child, collapsed);
                }
            }
            if (collapsed.Contains(treeNode.FullPath)) {
                treeNode.Collapse();
            }
        }

        /// <summary>
        /// The walk is depth-first and pre-order, so each node comes before its checked
        /// descendants. The children of unchecked nodes are still searched. An empty collection
        /// gives an empty list.
        /// </summary>
        public IReadOnlyList<TreeNode> SelectCheckedNodes(TreeNodeCollection nodes) {
            Argument.NotNull(nodes, "nodes");
            List<TreeNode> checkedNodes = new List<TreeNode>();
            foreach (TreeNode node in nodes) {
                if (node.Checked) {
                    checkedNodes.Add(node);
                }
                checkedNodes.AddRange(SelectCheckedNodes(node.Nodes));
            }
            return checkedNodes;
        }

        /// <summary>
        /// This is the same walk as SelectCheckedNodes with the test inverted, so between them the
        /// two results hold every node under nodes exactly once.
        /// </summary>
        public IReadOnlyList<TreeNode> SelectUncheckedNodes(TreeNodeCollection nodes) {
            Argument.NotNull(nodes, "nodes");
            List<TreeNode> uncheckedNodes = new List<TreeNode>();
            foreach (TreeNode node in nodes) {
                if (!node.Checked) {
                    uncheckedNodes.Add(node);
                }
                uncheckedNodes.AddRange(SelectUncheckedNodes(node.Nodes));
            }
            return uncheckedNodes;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                UserLookAndFeel.Default.ActiveLookAndFeel.StyleChanged -= ActiveLookAndFeelStyleChanged;
                Application.RemoveMessageFilter(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Outside design mode, message 20 is rewritten to 0 and still passed on, so the base sees
        /// message 0 instead. When DisableDoubleClick is set, message 515 gets a zero result and
        /// never reaches the base.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (!ControlExtensions.IsActuallyDesignMode() && m.Msg == 20) {
                m.Msg = 0;
            }
            if (_disableDoubleClick && m.Msg == 515) {
                m.Result = IntPtr.Zero;
            } else {
                base.WndProc(ref m);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            Argument.NotNull(e, "e");
            // The base runs first, so MouseDown subscribers still see the previous SelectedNode.
            base.OnMouseDown(e);
            switch (e.Button) {
            case MouseButtons.Left:
                _didRightClick = false;
                // The tree view raises no AfterSelect when the selected node is clicked again, so
                // it is raised here by hand. A click on a different node is left to the base
                // selection logic.
                if (SelectedNode != null && SelectedNode == GetNodeAt(new Point(e.X, e.Y))) {
                    OnAfterSelect(new TreeViewEventArgs(SelectedNode));
                }
                break;
            case MouseButtons.Right:
                _didRightClick = true;
                // This is null when the click lands on empty space, so code that reacts to the
                // right click must check SelectedNode together with DidRightClick.
                SelectedNode = GetNodeAt(e.X, e.Y);
                break;
            }
        }

        /// <summary>
        /// Returning true consumes the message, so it is not dispatched to its original target.
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            return PreFilterMouseWheelMessage(ref m);
        }

        private void ActiveLookAndFeelStyleChanged(object sender, EventArgs e) {
            TryToMatchDevExpressStyle();
        }

        private void InitializeComponent() {
            SuspendLayout();
            FullRowSelect = true;
            HideSelection = false;
            Indent = 16;
            ShowLines = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// LParam packs the screen point as two signed 16-bit halves: the low word is X and the
        /// high word is Y. Example: 0x00C80064 gives X 100 and Y 200. The short casts keep negative
        /// coordinates negative. The message is resent only to a different window that belongs to a
        /// Control of this process. In that case true is returned and the original message is
        /// dropped; otherwise dispatch continues normally.
        /// </summary>
        private static bool PreFilterMouseWheelMessage(ref Message message) {
            if (message.Msg == 522) {
                IntPtr window = NativeMethods.WindowFromPoint(
                    new NativeMethods.POINT((short)(message.LParam.ToInt64() & 0xFFFF),
                    (short)((message.LParam.ToInt64() >> 16) & 0xFFFF)));
                if (window != IntPtr.Zero && window != message.HWnd && Control.FromHandle(window) != null) {
                    NativeMethods.SendMessage(window, message.Msg, message.WParam, message.LParam);
                    return true;
                }
            }
            return false;
        }

        private void TryToMatchDevExpressStyle() {
            // The check repeats the constructor's guard because this method also runs from the
            // StyleChanged handler, which is subscribed in design mode too.
            if (ControlExtensions.IsActuallyDesignMode()) {
                return;
            }
            SkinColors colors = CommonSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel).Colors;
            ForeColor = colors.GetColor(CommonColors.WindowText);
            BackColor = colors.GetColor(CommonColors.Window);
            Font = WindowsFormsSettings.DefaultFont;
        }
    }
}
