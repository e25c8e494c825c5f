/*
 * Loads category subscriptions from the server named in the console connection and shows them in
 * two checkbox trees built from the same list: root, vendors, product families, then products. On
 * one tree the user changes subscriptions; on the other the user picks products for cleanup.
 * RefreshCategories fetches the list, rebuilds both trees and resets the counters; it runs when
 * the form is shown, on refresh, after subscriptions are saved and on sync status 1001. Checking
 * in the sync tree writes IsSubscribed on the Category in the node's Tag, and
 * GetSubcriptionChanges compares that with InitiallySubscribed to find what to save. While a sync
 * runs, _sccmCommands is set and its SyncStatus events drive the status label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Categories {
    public sealed partial class CategoriesDialog : SmsCustomDialog {
        /// <summary>
        /// InitializeForm runs after InitializeComponent so that it sees RightToLeft after the
        /// form's resources are applied.
        /// </summary>
        public CategoriesDialog() {
            InitializeComponent();
            InitializeForm();
        }

        /// <summary>
        /// These colours are shared by tree nodes and the notice labels, so a label's colour
        /// matches the nodes it counts.
        /// </summary>
        private static readonly System.Drawing.Color _newNodeColor = System.Drawing.Color.Red;
        private static readonly System.Drawing.Color _deletedNodeColor = System.Drawing.Color.DarkGray;

        /// <summary>
        /// Holds the list from the last refresh, and every tree node's Tag points into it, so a
        /// check in the sync tree changes these objects. It stays null until the first refresh, and
        /// the count labels read its Count.
        /// </summary>
        private IList<Category> _categories;
        /// <summary>
        /// Set by PopulateTree. While they are null, the delete and change collectors return empty
        /// lists.
        /// </summary>
        private TreeNode _deleteRootNode, _syncRootNode;
        /// <summary>
        /// Non-null only while StartSyncAndWaitAsync runs. OnFormClosing reads it to tell whether a
        /// sync is in progress.
        /// </summary>
        private SccmCommands _sccmCommands;
        private string _sccmServerName;
        /// <summary>
        /// Stays empty unless the form is right to left. It is passed to most message boxes here.
        /// </summary>
        private MessageBoxOptions _messageBoxOptions;

        /// <summary>
        /// Walks depth first and collects checked nodes whose Category is a Product. Checked vendor
        /// and family nodes add nothing. Recursion also enters unchecked nodes, so a checked
        /// product under an unchecked family is still collected.
        /// </summary>
        private static void AddChildProducts(TreeNode node, ICollection<Category> selectedProducts) {
            foreach (var child in node.Nodes.Cast<TreeNode>()) {
                if (child.Checked) {
                    var category = (Category)child.Tag;
                    if (category != null && category.CategoryType == CategoryType.Product) {
                        selectedProducts.Add(category);
                    }
                }
                AddChildProducts(child, selectedProducts);
            }
        }

        /// <summary>
        /// A node starts checked only when checkSynchronized is true and the category is subscribed
        /// and not deleted, so delete-tree nodes start unchecked. A deleted category turns gray
        /// even if it is also new. Its IsSubscribed is forced false on the shared object, and
        /// GetChangedChildren then reports it as a change when InitiallySubscribed was true.
        /// </summary>
        private static TreeNode CreateTreeNode(Category category, bool checkSynchronized) {
            var treeNode = new TreeNode(category.Name) {
                Tag = category,
                Checked = checkSynchronized && category.IsSubscribed && !category.IsDeleted
            };
            if (category.IsNew) {
                treeNode.ForeColor = _newNodeColor;
            }
            if (category.IsDeleted) {
                treeNode.ForeColor = _deletedNodeColor;
                category.IsSubscribed = false;
            }
            return treeNode;
        }

        /// <summary>
        /// Adds every node whose IsSubscribed differs from InitiallySubscribed. Recursion stops at
        /// any node without a Category in its Tag.
        /// </summary>
        private static void GetChangedChildren(TreeNode node, ICollection<Category> alteredCategories) {
            foreach (var child in node.Nodes.Cast<TreeNode>()) {
                var category = (Category)child.Tag;
                if (category != null) {
                    if (category.IsSubscribed != category.InitiallySubscribed) {
                        alteredCategories.Add(category);
                    }
                    GetChangedChildren(child, alteredCategories);
                }
            }
        }

        private IReadOnlyList<Category> GetProductsToDelete() {
            var list = new List<Category>();
            if (_deleteRootNode != null) {
                AddChildProducts(_deleteRootNode, list);
            }
            return list;
        }

        private IList<Category> GetSubcriptionChanges() {
            IList<Category> list = new List<Category>();
            if (_syncRootNode != null) {
                GetChangedChildren(_syncRootNode, list);
            }
            return list;
        }

        /// <summary>
        /// Counts below the root only, so the root's own check never counts. It needs a populated
        /// tree, because Nodes[0] must exist.
        /// </summary>
        private int GetSelectedNodeCount(TreeView treeView) => GetSelectedNodeCount(treeView.Nodes[0].Nodes);

        /// <summary>
        /// Example: a checked vendor with one checked family holding two checked products gives 1 +
        /// 1 + 2 = 4.
        /// </summary>
        private int GetSelectedNodeCount(IEnumerable nodes) {
            var count = 0;
            foreach (TreeNode child in nodes) {
                if (child.Checked) {
                    ++count;
                }
                count += GetSelectedNodeCount(child.Nodes);
            }
            return count;
        }

        private void InitializeForm() {
            if (this.RightToLeft == RightToLeft.Yes) {
                _messageBoxOptions |= MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
        }

        /// <summary>
        /// Saves pending subscription changes, then asks whether to start a sync.
        /// </summary>
        private async void OnBtnApplyChangesClick(object sender, EventArgs e) =>
            await SetCategoriesToSynchronizeAsync(true);

        /// <summary>
        /// The equality tests need exactly one modifier. Control alone runs a full sync after the
        /// prompt, and Shift alone stops a sync without any prompt. Any other combination, such as
        /// Control+Shift, takes the normal path.
        /// </summary>
        private async void OnBtnStartSyncClick(object sender, EventArgs e) {
            if (ModifierKeys == Keys.Control) {
                if (!SynchronizeVerificationPrompt()) {
                    return;
                }
                await SaveChangesAndSynchronizeAsync(true);
            } else if (ModifierKeys == Keys.Shift) {
                await WsusManager.StopSynchronization();
            } else {
                if (!SynchronizeVerificationPrompt()) {
                    return;
                }
                await SaveChangesAndSynchronizeAsync(false);
            }
        }

        /// <summary>
        /// When changes are pending, Yes saves them without the start-sync question, No syncs
        /// without saving, and Cancel aborts. No is the default button.
        /// </summary>
        private async Task SaveChangesAndSynchronizeAsync(bool fullSync) {
            if (GetSubcriptionChanges().Count > 0) {
                var result = MessageBox.Show(Properties.Resources.CategorySelectionChanged, Properties.Resources.Confirmation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Cancel) {
                    return;
                }
                if (result == DialogResult.Yes) {
                    await SetCategoriesToSynchronizeAsync(false);
                }
            }
            await StartSyncAndWaitAsync(fullSync);
        }

        private void OnCancelClick(object sender, EventArgs e) => Close();

        /// <summary>
        /// Only checked Product nodes are sent for cleanup. Vendor and family checks only spread to
        /// their children.
        /// </summary>
        private void OnDeleteCategoriesClick(object sender, EventArgs e) {
            var selectedProducts = GetProductsToDelete();

            if (selectedProducts.Count == 0) {
                ShowMessageDialog(Properties.Resources.NoCategoriesSelected, Properties.Resources.Error);
                return;
            }

            var result = MessageBox.Show(this, Properties.Resources.DeleteCategoriesWarning, Properties.Resources.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, _messageBoxOptions);
            if (result != DialogResult.Yes) {
                return;
            }
            CategoryCleaner.StartAutoPublishProcess(_sccmServerName, "cleanupCategories", selectedProducts);
            ShowMessageDialog(Properties.Resources.CategoryCleanupStarted, Properties.Resources.Confirmation);
        }

        /// <summary>
        /// Around programmatic parent changes the handler is detached, so unchecking or checking a
        /// parent does not cascade back down onto its other children. The changes to children in
        /// the loop below keep it attached, so each child passes the change on to its own children.
        /// </summary>
        private void OnDeleteTreeNodeAfterCheck(object sender, TreeViewEventArgs e) {
            var selected = e.Node.Checked;
            var parent = e.Node.Parent;
            var root = deleteTree.Nodes[0];

            // Any uncheck below the root clears the root, since not everything is selected
            // anymore.
            if (!selected && e.Node != root) {
                deleteTree.AfterCheck -= OnDeleteTreeNodeAfterCheck;
                deleteTree.Nodes[0].Checked = false;
                deleteTree.AfterCheck += OnDeleteTreeNodeAfterCheck;
            }
            // Example: unchecking one product under a checked family clears the root and the
            // family, while the sibling products stay checked. The rule reaches one level up only,
            // because the handler is detached.
            if (!selected && parent != null && parent.Checked && parent != root) {
                deleteTree.AfterCheck -= OnDeleteTreeNodeAfterCheck;
                parent.Checked = false;
                UpdateDeleteCategoriesSelectedCount(GetSelectedNodeCount(deleteTree));
                deleteTree.AfterCheck += OnDeleteTreeNodeAfterCheck;
            }
            // Checking the last unchecked child of a node checks that node, again one level up
            // only.
            if (selected && parent != null && !parent.Checked) {
                if (parent.Nodes.Cast<TreeNode>().All(node => node.Checked)) {
                    deleteTree.AfterCheck -= OnDeleteTreeNodeAfterCheck;
                    parent.Checked = true;
                    UpdateDeleteCategoriesSelectedCount(GetSelectedNodeCount(deleteTree));
                    deleteTree.AfterCheck += OnDeleteTreeNodeAfterCheck;
                }
            }
            foreach (var child in e.Node.Nodes.Cast<TreeNode>()) {
                // The test is true when the child's state differs from selected. Setting it raises
                // AfterCheck for that child.
                if (!child.Checked == selected) {
                    child.Checked = selected;
                }
            }
            // A change to the root is not counted here, since each child it changed has already
            // updated the count through its own event.
            if (e.Node != root) {
                UpdateDeleteCategoriesSelectedCount(GetSelectedNodeCount(deleteTree));
            }
        }

        /// <summary>
        /// An async void handler, so e.Cancel must be set before the await to keep the form open.
        /// If a sync is running, closing only detaches the status handler. Otherwise, when changes
        /// are pending, Yes keeps the dialog open and saves them, and No closes without saving.
        /// </summary>
        private async void OnFormClosing(object sender, FormClosingEventArgs e) {
            if (_sccmCommands != null) {
                _sccmCommands.SyncStatus -= SyncStatusHandler;
                _sccmCommands = null;
            }
            else {
                if (GetSubcriptionChanges().Count > 0) {
                    var result = MessageBox.Show(Properties.Resources.CategorySelectionChanged, Properties.Resources.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes) {
                        e.Cancel = true;
                        await SetCategoriesToSynchronizeAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after OnLoad, which sets the server name that RefreshCategories connects to.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e) => RefreshCategories();

        private void OnLoad(object sender, EventArgs e) {
            lblDeleteInfo.Text = lblSyncInfo.Text = lblSyncStatus.Text = lblSyncSelected.Text = string.Empty;
            // The value is null when the key holds something other than a string.
            _sccmServerName = ConnectionManager.NamedValueDictionary["ServerName"] as string;
            Icon = Branding.Icons.Product;
        }

        private void OnRefreshClick(object sender, EventArgs e) => RefreshCategories();

        /// <summary>
        /// Unchecking a node also unchecks its checked parent. For the root as parent, the handler
        /// is detached so the root does not clear all its other children. For any other parent it
        /// stays attached, so that parent's category is unsubscribed too, while its other children
        /// keep their state. Checking a node checks all its children through nested events.
        /// </summary>
        private void OnSyncTreeNodeAfterCheck(object sender, TreeViewEventArgs e) {
            var category = (Category)e.Node.Tag;
            if (!e.Node.Checked) {
                if (e.Node.Parent != null && e.Node.Parent.Checked) {
                    if (e.Node.Parent == _syncRootNode) {
                        syncTree.AfterCheck -= OnSyncTreeNodeAfterCheck;
                        e.Node.Parent.Checked = false;
                        syncTree.AfterCheck += OnSyncTreeNodeAfterCheck;
                    }
                    else {
                        e.Node.Parent.Checked = false;
                    }
                }
                // Unchecking the root clears its checked children and their checked children. The
                // root's Tag is null, so the root itself changes no subscription.
                if (e.Node == _syncRootNode) {
                    foreach (var child in e.Node.Nodes.Cast<TreeNode>().Where(child => child.Checked)) {
                        child.Checked = false;
                        foreach (var grandChild in child.Nodes.Cast<TreeNode>().Where(grandChild => grandChild.Checked)) {
                            grandChild.Checked = false;
                        }
                    }
                }
            }
            else {
                foreach (var child in e.Node.Nodes.Cast<TreeNode>()) {
                    if (!child.Checked) {
                        child.Checked = true;
                    }
                }
            }

            // Nested events each recompute these values, and this outermost call finishes last, so
            // its totals stand.
            UpdateSyncCategoriesSelectedCount(GetSelectedNodeCount(syncTree));

            if (category != null) {
                category.IsSubscribed = e.Node.Checked;
            }

            btnApplyChanges.Enabled = GetSubcriptionChanges().Count > 0;
        }

        /// <summary>
        /// Shared by both trees. It blocks toggling new or deleted categories, including changes
        /// that cascade from a parent. The root has no Category, so it always passes.
        /// </summary>
        private void OnTreeNodeBeforeCheck(object sender, TreeViewCancelEventArgs e) {
            var category = (Category)e.Node.Tag;
            if (category != null) {
                if (category.IsDeleted || category.IsNew) {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// A family belongs to a vendor when its Company equals the vendor node's text, which is
        /// the vendor Category's Name.
        /// </summary>
        private void PopulateProductFamilies(TreeNode vendorNode, bool checkSynchronized) {
            var productFamilies = _categories.Where(item => item.CategoryType == CategoryType.ProductFamily && item.Company == vendorNode.Text);

            foreach (var productFamily in productFamilies) {
                var productFamilyNode = CreateTreeNode(productFamily, checkSynchronized);
                vendorNode.Nodes.Add(productFamilyNode);

                PopulateProducts(productFamilyNode, checkSynchronized);
            }
        }

        /// <summary>
        /// Under a family node it adds products with the same ProductFamily. Under a vendor node it
        /// adds the vendor's products that no family node below it already holds.
        /// </summary>
        private void PopulateProducts(TreeNode parentNode, bool checkSynchronized) {
            var parentCategory = (Category)parentNode.Tag;
            if (parentCategory.CategoryType == CategoryType.ProductFamily) {
                var products = _categories.Where(item => item.CategoryType == CategoryType.Product && item.ProductFamily == parentCategory.ProductFamily);

                foreach (var product in products) {
                    var productNode = CreateTreeNode(product, checkSynchronized);
                    parentNode.Nodes.Add(productNode);
                }
            }
            else {
                // The already-placed check compares Tag references, so it relies on the family
                // pass having run first for this vendor.
                var products = _categories.Where(item => item.CategoryType == CategoryType.Product && item.Company == parentCategory.Company
                    && !parentNode.Nodes.Cast<TreeNode>().Any(familyNode => familyNode.Nodes.Cast<TreeNode>().Any(productNode => productNode.Tag == item)));

                foreach (var product in products) {
                    var productNode = CreateTreeNode(product, checkSynchronized);
                    parentNode.Nodes.Add(productNode);
                }
            }
        }

        /// <summary>
        /// Clearing and refreshing first empties the view before the wait cursor appears. The new
        /// root is stored in the field matching the tree, and the collectors and handlers read that
        /// field.
        /// </summary>
        private void PopulateTree(TreeView treeView, bool checkSynchronized) {
            treeView.Nodes.Clear();
            treeView.Refresh();
            using (var busyIndicator = new WaitCursor()) {
                treeView.SuspendLayout();
                try {
                    var rootNode = new TreeNode(Properties.Resources.AllCategories);
                    if (treeView == syncTree) {
                        _syncRootNode = rootNode;
                    }
                    else {
                        _deleteRootNode = rootNode;
                    }
                    treeView.Nodes.Add(rootNode);

                    // get vendor nodes
                    var vendors = _categories.Where(item => item.CategoryType == CategoryType.Company);
                    foreach (var vendor in vendors) {
                        var vendorNode = CreateTreeNode(vendor, checkSynchronized);
                        rootNode.Nodes.Add(vendorNode);
                        // Products are added under each family, and products of the vendor's Company
                        // that are not already under a family are added directly under the vendor.
                        PopulateProductFamilies(vendorNode, checkSynchronized);

                        // This runs after PopulateProductFamilies because it skips products that
                        // pass already placed.
                        PopulateProducts(vendorNode, checkSynchronized);
                    }
                    rootNode.ExpandAll();
                }
                finally {
                    treeView.ResumeLayout();
                    treeView.Refresh();
                }
            }
        }

        /// <summary>
        /// Returns false only on ConnectionException; other exceptions pass to the caller. Both
        /// trees are rebuilt from the fetched list, so checks that were not saved are lost.
        /// </summary>
        private bool RefreshCategories() {
            try {
                using (var commands = new SccmCommands(_sccmServerName)) {
                    _categories = commands.FindCategorySubscriptions().ToList();
                }
                WsusManager.AdjustForNewAndDeletedCategories(_categories);
                UpdateCategoryNotices();
                PopulateTree(syncTree, true);
                PopulateTree(deleteTree, false);
                // The delete tree is rebuilt with nothing checked, so its count starts at 0, and
                // Apply is disabled until a check changes.
                UpdateDeleteCategoriesSelectedCount(0);
                UpdateSyncCategoriesSelectedCount(GetSelectedNodeCount(syncTree));
                btnApplyChanges.Enabled = false;
            }
            catch (ConnectionException) {
                ShowMessageDialog(Properties.Resources.NoWsusConnection, Properties.Resources.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends only the changed categories, runs a categories-only sync, then refreshes. On any
        /// failure it restores Start Sync to its earlier state. It asks about a full sync only when
        /// queryStartSync is true and Start Sync was enabled beforehand.
        /// </summary>
        private async Task SetCategoriesToSynchronizeAsync(bool queryStartSync) {
            var alteredCategories = GetSubcriptionChanges();
            if (alteredCategories.Count > 0) {
                var originalStateEnabled = btnStartSync.Enabled;
                btnStartSync.Enabled = false;
                using (new WaitCursor()) {
                    using (var commands = new SccmCommands(_sccmServerName)) {
                        try {
                            commands.SetSubscription(alteredCategories.ToList());
                            await WsusManager.SynchronizeCategoriesOnlyAsync();
                        }
                        catch (System.Net.WebException ex) {
                            Logging.WriteLog(Properties.Resources.SynchronizeFailed, ex.GetType(), ex.Message);
                            ShowMessageDialog(ex.Message, Properties.Resources.Error);
                            btnStartSync.Enabled = originalStateEnabled;
                            return;
                        }
                        if (!RefreshCategories()) {
                            btnStartSync.Enabled = originalStateEnabled;
                            return;
                        }
                        if (queryStartSync & originalStateEnabled) {
                            var text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SubscriptionsAltered, alteredCategories.Count);
                            Logging.WriteLog(text);
                            var result = MessageBox.Show(this, text + Properties.Resources.SynchronizeNowQuestion, Properties.Resources.Confirmation, MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (result == DialogResult.Yes) {
                                // StartSyncAndWaitAsync enables the buttons again when it ends, so
                                // nothing is restored here.
                                await StartSyncAndWaitAsync(false);
                                return;
                            }
                            btnStartSync.Enabled = true;
                        }
                        else {
                            btnStartSync.Enabled = originalStateEnabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The icon is Error only when the caption equals the Error resource string; any other
        /// caption gets Information.
        /// </summary>
        private void ShowMessageDialog(string text, string caption) =>
            MessageBox.Show(this, text, caption, MessageBoxButtons.OK,
                caption.Equals(Properties.Resources.Error) ? MessageBoxIcon.Error : MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1,
                _messageBoxOptions);

        /// <summary>
        /// The field is assigned inside the using statement, so the commands object is disposed at
        /// the end. The status handler stays attached for the whole run.
        /// </summary>
        private async Task StartSyncAndWaitAsync(bool fullSync) {
            using (new WaitCursor()) {
                using (_sccmCommands = new SccmCommands(_sccmServerName)) {
                    btnStartSync.Enabled = btnApplyChanges.Enabled = false;
                    _sccmCommands.SyncStatus += SyncStatusHandler;
                    try {
                        var success = await _sccmCommands.StartSynchronizationAsync(fullSync, true, 0);
                        if (!success) {
                            ShowMessageDialog(Properties.Resources.ErrorStartingSync, Properties.Resources.Error);
                            lblSyncStatus.Text = Properties.Resources.ErrorStartingSync;
                            lblSyncStatus.Refresh();
                        }
                    }
                    catch (System.Net.WebException ex) {
                        Logging.WriteLog(Properties.Resources.SynchronizeFailed, ex.GetType(), ex.Message);
                        ShowMessageDialog(ex.Message, Properties.Resources.Error);
                        lblSyncStatus.Text = Properties.Resources.ErrorStartingSync;
                        lblSyncStatus.Refresh();
                    }
                    // OnFormClosing may already have detached and cleared the field during the
                    // await, hence the null check.
                    if (_sccmCommands != null) {
                        _sccmCommands.SyncStatus -= SyncStatusHandler;
                        _sccmCommands = null;
                    }
                    // Both buttons are enabled again even when there are no pending changes to
                    // apply.
                    btnStartSync.Enabled = btnApplyChanges.Enabled = true;
                }
            }
        }

        private bool SynchronizeVerificationPrompt() => 
            MessageBox.Show(this, Properties.Resources.SyncWarning, Properties.Resources.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, _messageBoxOptions) == DialogResult.Yes;

        /// <summary>
        /// Status 1001 triggers a full refresh of both trees and of the counters.
        /// </summary>
        private void SyncStatusHandler(object sender, SyncStatusEventArgs e) {
            lblSyncStatus.Text = e.Message;
            lblSyncStatus.Refresh();
            if (e.Status == 1001) {
                RefreshCategories();
            }
        }

        /// <summary>
        /// Each label update goes through InvokeIfRequired, and each notice is hidden when its
        /// count is zero.
        /// </summary>
        private void UpdateCategoryNotices() {
            var newCategoryCount = _categories.Count(category => category.IsNew);
            lblSyncInfo.InvokeIfRequired(c => {
                c.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.NewWsusCategories, newCategoryCount);
                c.ForeColor = _newNodeColor;
                c.Visible = newCategoryCount > 0;
            });

            var deletedCategoryCount = _categories.Count(category => category.IsDeleted);
            lblDeleteInfo.InvokeIfRequired(c => {
                c.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.DeletedWsusCategories, deletedCategoryCount);
                c.ForeColor = _deletedNodeColor;
                c.Visible = deletedCategoryCount > 0;
            });
        }

        /// <summary>
        /// The total is the size of the whole list, so vendors and families count toward it. Delete
        /// is enabled only while at least one node is checked.
        /// </summary>
        private void UpdateDeleteCategoriesSelectedCount(int selectedCount) {
            lblSelected.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CategoriesSelected, selectedCount, _categories.Count);
            btnDeleteCategories.Enabled = selectedCount > 0;
        }

        /// <summary>
        /// Uses the same resource format as the delete counter, against the same total.
        /// </summary>
        private void UpdateSyncCategoriesSelectedCount(int selectedCount) {
            lblSyncSelected.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CategoriesSelected, selectedCount, _categories.Count);
        }
    }
}
