/*
 * Lets the user pick a set of files from one shared folder for an update template, and tracks
 * whether that choice differs from what was loaded. EditTemplate puts the template's folder and
 * names into both a working copy and an original copy. The Browse handler replaces the working
 * folder and names, and the Remove handler deletes names. IsDirty compares the working copy with
 * the original. The list box is redrawn from _files between BeginUpdate and EndUpdate after each
 * change, so it always mirrors the working list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using MELRERO.Core;
using SYVIRIO.Controllers.UpdateTemplate;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms {

    /// <summary>
    ///     Control for selecting a set of files to be associated with an update template
    /// </summary>
    public sealed class UpdateTemplateFiles : STUserControl {

        /// <summary>
        /// _files is the working selection that Files exposes. _originalFiles and _originalPath are
        /// the snapshots taken in EditTemplate and used only by IsDirty.
        /// </summary>
        private readonly List<string> _files = new List<string>();
        private readonly List<string> _originalFiles = new List<string>();
        private string _originalPath;
        private string _pathToFiles;

        /// <summary>
        ///     Constructor
        /// </summary>
        public UpdateTemplateFiles() {
            InitializeComponent();
        }

        /// <summary>
        ///     Returns a collection of files selected for the update template
        /// </summary>
        public IList<string> Files {
            get { return _files; }
        }

        /// <summary>
        ///     Indicates if any files are currently associated with the template
        /// </summary>
        public bool HasFiles {
            get {
                // Needs both a folder and at least one name, so removing every file makes this
                // false even though the folder stays set.
                return !string.IsNullOrEmpty(_pathToFiles) && _files.Count > 0;
            }
        }

        /// <summary>
        ///     Returns the path to the files associated with the custom template
        /// </summary>
        public string PathToFiles {
            get { return _pathToFiles; }
        }

        /// <summary>
        /// Fills the working and original copies with the same values, so IsDirty is false until
        /// the user changes something.
        /// </summary>
        public void EditTemplate(UpdateTemplate template) {
            Argument.NotNull(template, "template");
            _originalPath = template.PathToFiles;
            _pathToFiles = template.PathToFiles;

            listFiles.BeginUpdate();

            foreach (var file in template.FileNames) {
                _originalFiles.Add(file);
                _files.Add(file);
                listFiles.Items.Add(file);
            }

            listFiles.EndUpdate();
        }

        /// <summary>
        ///     Indicates if the state of the control is dirty
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the control is dirty; otherwise <c>false</c>
        /// </returns>
        public bool IsDirty() {
            // Ordinal comparison means a path that differs only in letter case counts as a change.
            // The count check catches additions and removals, for example original {a, b} against
            // working {a}.
            if (!string.Equals(_originalPath, _pathToFiles, StringComparison.Ordinal) || _originalFiles.Count != _files.Count) {
                return true;
            }

            // Catches a swap with equal counts, for example {a, b} against {a, c}, where c is not
            // in the original. A pure reordering returns false.
            return _files.Any(file => !_originalFiles.Contains(file));
        }

        #region STUserControl Overrides

        protected override void SetResources() {
            lblInstructions.Text = Resources.CustomTemplateFileInstructions;
        }

        #endregion

        #region Event Handlers

        private void btnBrowseClick(object sender, EventArgs e) {
            string[] files;

            using (var dlg = new XtraOpenFileDialog()) {
                dlg.Multiselect = true;
                dlg.InitialDirectory = _pathToFiles;

                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    // Takes the folder as the text before the last separator in the first selected
                    // path. All selected files share this folder, so only their bare names are
                    // kept in SafeFileNames.
                    string root = dlg.FileName.Substring(0, dlg.FileName.LastIndexOf(Path.DirectorySeparatorChar));

                    // A folder that is not a UNC path shows a warning and returns before any state
                    // changes, so the previous selection stays.
                    if (!FileAndFolderUtilities.IsValidUncPath(root)) {
                        TaskDialog.ShowOkWarning(this, Resources.Error, Resources.SharedFolderMustBeUncFormat, string.Empty);
                        return;
                    }

                    _pathToFiles = root;
                    files = dlg.SafeFileNames;
                }
                else {
                    // Cancelling the dialog also leaves the folder and names untouched.
                    return;
                }
            }

            // A new browse replaces the whole selection rather than adding to it.
            _files.Clear();
            listFiles.BeginUpdate();
            listFiles.Items.Clear();

            foreach (var file in files) {
                _files.Add(file);
                listFiles.Items.Add(file);
            }

            listFiles.EndUpdate();
        }

        private void btnRemoveClick(object sender, EventArgs e) {
            // Removes the first matching name for each selected item, then rebuilds the list box
            // from _files instead of deleting items while SelectedItems is being iterated.
            foreach (var item in listFiles.SelectedItems) {
                _files.Remove(item.ToString());
            }

            listFiles.BeginUpdate();
            listFiles.Items.Clear();

            foreach (var file in _files) {
                listFiles.Items.Add(file);
            }

            listFiles.EndUpdate();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the list across the top, Browse and Remove right-aligned below it after a
        /// spacer, and the instructions label at the bottom, then wires both button click handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateTemplateFiles));
            this.lcCustomTemplateFiles = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnRemove = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.listFiles = new SYVIRIO.UserControls.STControls.STListBox();
            this.btnBrowse = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.lblInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.Root = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lciListFiles = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnBrowse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBtnRemove = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciLblInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcCustomTemplateFiles)).BeginInit();
            this.lcCustomTemplateFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciListFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblInstructions)).BeginInit();
            this.SuspendLayout();
            // 
            // lcCustomTemplateFiles
            // 
            this.lcCustomTemplateFiles.AllowCustomization = false;
            this.lcCustomTemplateFiles.Controls.Add(this.btnRemove);
            this.lcCustomTemplateFiles.Controls.Add(this.listFiles);
            this.lcCustomTemplateFiles.Controls.Add(this.btnBrowse);
            this.lcCustomTemplateFiles.Controls.Add(this.lblInstructions);
            resources.ApplyResources(this.lcCustomTemplateFiles, "lcCustomTemplateFiles");
            this.lcCustomTemplateFiles.Name = "lcCustomTemplateFiles";
            this.lcCustomTemplateFiles.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(641, 0, 650, 400);
            this.lcCustomTemplateFiles.Root = this.Root;
            // 
            // btnRemove
            // 
            this.btnRemove.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.StyleController = this.lcCustomTemplateFiles;
            this.btnRemove.Click += new System.EventHandler(this.btnRemoveClick);
            // 
            // listFiles
            // 
            this.listFiles.IncrementalSearch = true;
            resources.ApplyResources(this.listFiles, "listFiles");
            this.listFiles.Name = "listFiles";
            this.listFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listFiles.StyleController = this.lcCustomTemplateFiles;
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StyleController = this.lcCustomTemplateFiles;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowseClick);
            // 
            // lblInstructions
            // 
            resources.ApplyResources(this.lblInstructions, "lblInstructions");
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.StyleController = this.lcCustomTemplateFiles;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciListFiles,
            this.lciBtnBrowse,
            this.lciBtnRemove,
            this.emptySpaceItem2,
            this.lciLblInstructions});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(350, 200);
            this.Root.TextVisible = false;
            // 
            // lciListFiles
            // 
            this.lciListFiles.Control = this.listFiles;
            this.lciListFiles.Location = new System.Drawing.Point(0, 0);
            this.lciListFiles.Name = "lciListFiles";
            this.lciListFiles.Size = new System.Drawing.Size(330, 126);
            this.lciListFiles.TextSize = new System.Drawing.Size(0, 0);
            this.lciListFiles.TextVisible = false;
            // 
            // lciBtnBrowse
            // 
            this.lciBtnBrowse.Control = this.btnBrowse;
            this.lciBtnBrowse.Location = new System.Drawing.Point(172, 126);
            this.lciBtnBrowse.Name = "lciBtnBrowse";
            this.lciBtnBrowse.Size = new System.Drawing.Size(79, 27);
            this.lciBtnBrowse.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnBrowse.TextVisible = false;
            // 
            // lciBtnRemove
            // 
            this.lciBtnRemove.Control = this.btnRemove;
            this.lciBtnRemove.Location = new System.Drawing.Point(251, 126);
            this.lciBtnRemove.Name = "lciBtnRemove";
            this.lciBtnRemove.Size = new System.Drawing.Size(79, 27);
            this.lciBtnRemove.TextSize = new System.Drawing.Size(0, 0);
            this.lciBtnRemove.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 126);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(172, 27);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciLblInstructions
            // 
            this.lciLblInstructions.Control = this.lblInstructions;
            this.lciLblInstructions.Location = new System.Drawing.Point(0, 153);
            this.lciLblInstructions.MinSize = new System.Drawing.Size(14, 17);
            this.lciLblInstructions.Name = "lciLblInstructions";
            this.lciLblInstructions.Size = new System.Drawing.Size(330, 27);
            this.lciLblInstructions.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciLblInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lciLblInstructions.TextVisible = false;
            // 
            // UpdateTemplateFiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcCustomTemplateFiles);
            this.Name = "UpdateTemplateFiles";
            ((System.ComponentModel.ISupportInitialize)(this.lcCustomTemplateFiles)).EndInit();
            this.lcCustomTemplateFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciListFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBtnRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLblInstructions)).EndInit();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private STLayoutControl lcCustomTemplateFiles;
        private STLayoutControlGroup Root;
        private STSimpleButton btnRemove;
        private STSimpleButton btnBrowse;
        private STListBox listFiles;
        private LayoutControlItem lciListFiles;
        private LayoutControlItem lciBtnBrowse;
        private LayoutControlItem lciBtnRemove;
        private STLabel lblInstructions;
        private LayoutControlItem lciLblInstructions;
        private EmptySpaceItem emptySpaceItem2;

        #endregion

    }

}
