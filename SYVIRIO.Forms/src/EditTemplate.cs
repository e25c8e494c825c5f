/*
 * A DevExpress form that edits one update template in place: its name and description on the
 * details tab, its pre- and post-install scripts as multi-line text boxes, and its custom file
 * list. The edit constructor loads the template into the child controls and the script boxes, and
 * the script text is later split back into per-line lists. Save validates the name, writes
 * scripts, files, name and description into the held template, then awaits the lookup's
 * add-or-update call. Closing the form cancels a shared token so a pending save can stop, and
 * Cancel asks for confirmation first if any tab reports unsaved changes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using SYVIRIO.Controllers.UpdateTemplate;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Holds one template object and writes edits straight into it, so the caller's instance
    /// carries the changes once Save has run, even if the save call is later canceled.
    /// </summary>
    public sealed class EditTemplate : UserControls.STControls.STForm
    {
        /// <summary>
        /// Store that receives the finished template through AddOrUpdateTemplateAsync on Save.
        /// </summary>
        private readonly TemplateLookup _lookup;
        /// <summary>
        /// Template being edited; script, file, name and description changes are written into this
        /// object before the save call.
        /// </summary>
        private readonly Controllers.UpdateTemplate.UpdateTemplate _template;
        /// <summary>
        /// Canceled in OnFormClosing and passed to the save call, so closing the form during an
        /// await stops the pending save; disposed in Dispose.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cancellationTokenSource = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// Only builds the controls; neither the lookup nor the template is assigned.
        /// </summary>
        public EditTemplate ()
        {
            this.InitializeComponent ();
        }

        /// <summary>
        /// Creates an empty template for a new entry; the script boxes keep their designer text
        /// because InitializeInstallScripts is not called here.
        /// </summary>
        public EditTemplate (TemplateLookup lookup)
        {
            this.InitializeComponent ();

            this._lookup = lookup;
            this._template = new Controllers.UpdateTemplate.UpdateTemplate ();
        }

        /// <summary>
        /// InitializeComponent must run first, because the child controls that receive the template
        /// are created there and would still be null otherwise.
        /// </summary>
        public EditTemplate (Controllers.UpdateTemplate.UpdateTemplate template, TemplateLookup lookup)
        {
            this.InitializeComponent ();

            this._template = template;
            this._lookup = lookup;

            // The details and files tabs each load their own part of the template and track their
            // own dirty state against it.
            this.templateDetails.EditTemplate (template);
            this._updateTemplateFiles.EditTemplate (template);

            // Fills the script boxes last, after both fields are set, since it reads from
            // _template.
            this.InitializeInstallScripts ();
        }

        /// <summary>
        /// Whitespace-only text counts as no script.
        /// </summary>
        public bool HasPostInstallScript ()
        {
            return !string.IsNullOrWhiteSpace (this.txtPostInstallScript.Text);
        }

        public bool HasPreInstallScript ()
        {
            return !string.IsNullOrWhiteSpace (this.txtPreInstallScript.Text);
        }

        /// <summary>
        /// Compares the box text line by line with the stored list; the first difference in count
        /// or content makes it dirty.
        /// </summary>
        public bool IsPostInstallScriptDirty ()
        {
            // Splitting on '\n' alone leaves a trailing '\r' on each line of "\r\n" text, which
            // the Trim in the comparison removes; for example, stored ["a","b"] and text "a\r\nb"
            // give ["a\r","b"], which trims to a match.
            var scriptLines = this.txtPostInstallScript.Text.Split ('\n');

            // An empty text box matches an empty stored list.
            if (this.txtPostInstallScript.Text.Length == 0 && this._template.PostInstallScript.Count == 0)
                return false;

            // Split always yields at least one element, so without the empty-text check above, an
            // empty box against an empty list would compare 1 with 0 and report dirty.
            if (scriptLines.Length != this._template.PostInstallScript.Count)
                return true;

            for (var i = 0; i < scriptLines.Length; i++)
            {
                // Ordinal, case-sensitive comparison against the trimmed line, the same form
                // UpdatePostInstallScriptLines stores, so a saved script reads back as clean.
                if (!string.Equals (this._template.PostInstallScript [i], scriptLines [i].Trim (), StringComparison.Ordinal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same rules as IsPostInstallScriptDirty, applied to the pre-install box and list.
        /// </summary>
        public bool IsPreInstallScriptDirty ()
        {
            var scriptLines = this.txtPreInstallScript.Text.Split ('\n');

            // Needed because splitting empty text gives one empty element, which would not match
            // an empty stored list.
            if (this.txtPreInstallScript.Text.Length == 0 && this._template.PreInstallScript.Count == 0)
                return false;

            if (scriptLines.Length != this._template.PreInstallScript.Count)
                return true;

            // Stops at the first line that differs after trimming.
            for (var i = 0; i < scriptLines.Length; i++)
            {
                if (!string.Equals (this._template.PreInstallScript [i], scriptLines [i].Trim (), StringComparison.Ordinal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Overrides the base form's resource hook to fill the two instruction labels from
        /// localized strings.
        /// </summary>
        protected override void SetResources ()
        {
            this.lblPreInstructions.Text = Resources.PreInstallScriptInstructions;
            this.lblPostInstructions.Text = Resources.PostInstallScriptInstructions;
        }

        /// <summary>
        /// Closes at once when nothing changed; otherwise the user must confirm discarding edits.
        /// </summary>
        private void btnCancelClick (object sender, EventArgs e)
        {
            // Checks details, pre-install script, post-install script, then files, stopping at the
            // first dirty one.
            if (this.templateDetails.IsDirty || this.IsPreInstallScriptDirty () || this.IsPostInstallScriptDirty () || this._updateTemplateFiles.IsDirty ())
            {
                // Offers Close and Continue Editing with a warning icon and an empty footer text.
                var choice = TaskDialog.ShowStandardButtons (this, Resources.Confirm, Resources.ConfirmClose, string.Empty, new[] { TaskDialogButtons.Close, TaskDialogButtons.ContinueEditing }, TaskDialogIcon.Warning);

                // A Cancel result keeps the form open; any other choice falls through to Close.
                if (choice == ButtonId.Cancel)
                    return;
            }

            // Closing raises FormClosing, which cancels the shared token.
            this.Close ();
        }

        /// <summary>
        /// Async void because it is a Click handler; an invalid name only shows a warning and
        /// leaves the template untouched.
        /// </summary>
        private async void btnSaveClickAsync (object sender, EventArgs e)
        {
            if (this.templateDetails.IsNameValid ())
            {
                // Scripts are rewritten only when they differ, so an unchanged template keeps its
                // stored lists as they are.
                if (this.IsPreInstallScriptDirty ())
                    this.UpdatePreInstallScriptLines ();

                if (this.IsPostInstallScriptDirty ())
                    this.UpdatePostInstallScriptLines ();

                // Unlike the scripts, the file list is replaced on every save, whatever the files
                // tab's dirty state.
                this.UpdateCustomFiles ();

                // Copied after the lists so that the full template is in place before the single
                // save call below.
                this._template.TemplateDescription = this.templateDetails.TemplateDescription;
                this._template.TemplateName = this.templateDetails.TemplateName;

                try
                {
                    // The token is canceled if the form closes while this await is pending; only
                    // OperationCanceledException is caught here, so any other exception from the
                    // lookup leaves this handler.
                    await this._lookup.AddOrUpdateTemplateAsync (this._template.TemplateId, this._template, this._cancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    // The form is already closing, so there is nothing left to do.
                    return;
                }

                // Reached only after the lookup call completes without cancellation.
                this.Close ();
            }
            else
            {
                // Shown when the details tab reports the name as invalid; nothing is written or
                // saved.
                TaskDialog.ShowOkButton (this, Resources.Warning, Resources.EnterTemplateName, string.Empty, TaskDialogIcon.Warning);
            }
        }

        /// <summary>
        /// Joins each stored list into its box with a line break between items and none after the
        /// last, so splitting the text back gives the same line count; an empty list leaves the box
        /// as the designer set it.
        /// </summary>
        private void InitializeInstallScripts ()
        {
            var preInstallCount = this._template.PreInstallScript.Count;

            if (preInstallCount != 0)
            {
                var builder = new StringBuilder ();

                // For ["x","y","z"] the text is "x", break, "y", break, "z": three lines and two
                // breaks.
                for (var i = 0; i < preInstallCount; i++)
                {
                    builder.Append (this._template.PreInstallScript [i]);

                    // AppendLine adds Environment.NewLine; on Windows that is "\r\n", whose '\r'
                    // the dirty checks and the update methods trim off.
                    if (i < preInstallCount - 1)
                        builder.AppendLine ();
                }

                this.txtPreInstallScript.Text = builder.ToString ();
            }

            // Same joining as above, for the post-install list and box.
            var postInstallCount = this._template.PostInstallScript.Count;

            if (postInstallCount != 0)
            {
                var builder = new StringBuilder ();

                for (var i = 0; i < postInstallCount; i++)
                {
                    builder.Append (this._template.PostInstallScript [i]);

                    if (i < postInstallCount - 1)
                        builder.AppendLine ();
                }

                this.txtPostInstallScript.Text = builder.ToString ();
            }
        }

        /// <summary>
        /// Wired to FormClosing in InitializeComponent; this runs whether the form closes from
        /// Save, Cancel or the window frame.
        /// </summary>
        private void OnFormClosing (object sender, FormClosingEventArgs e)
        {
            // Cancels any pending AddOrUpdateTemplateAsync so the save handler catches the
            // cancellation and returns.
            this._cancellationTokenSource?.Cancel ();
        }

        /// <summary>
        /// Rebuilds the template's file list from the files tab, keeping that control's order.
        /// </summary>
        private void UpdateCustomFiles ()
        {
            // Clearing first means files removed on the tab disappear from the template as well.
            this._template.FileNames.Clear ();

            foreach (var file in this._updateTemplateFiles.Files)
                this._template.FileNames.Add (file);
        }

        /// <summary>
        /// Replaces the stored post-install list with the box text, one trimmed entry per
        /// '\n'-separated line.
        /// </summary>
        private void UpdatePostInstallScriptLines ()
        {
            this._template.PostInstallScript.Clear ();

            // An empty box still adds one empty entry, since splitting empty text gives a single
            // empty string.
            foreach (var line in this.txtPostInstallScript.Text.Split ('\n'))
                this._template.PostInstallScript.Add (line.Trim ());
        }

        /// <summary>
        /// Same rebuild for the pre-install list from its box.
        /// </summary>
        private void UpdatePreInstallScriptLines ()
        {
            this._template.PreInstallScript.Clear ();

            foreach (var line in this.txtPreInstallScript.Text.Split ('\n'))
                this._template.PreInstallScript.Add (line.Trim ());
        }

        /// <summary>
        /// Frees the designer container and the token source only on explicit disposal, then lets
        /// the base form release its own resources.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose ();
                // The token source is released after the form stops, so a late save cancel from
                // FormClosing has already run.
                this._cancellationTokenSource?.Dispose ();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Designer container disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private STSimpleButton btnSave;
        private STSimpleButton btnCancel;
        private STTabControl tabControl;
        private XtraTabPage templateDetailsTab;
        private XtraTabPage preInstallTab;
        private XtraTabPage postInstallTab;
        private XtraTabPage customFilesTab;
        /// <summary>
        /// Details tab control; it supplies the name, description, name validation and its own
        /// dirty flag.
        /// </summary>
        private TemplateDetails templateDetails;
        private STMemoEdit txtPreInstallScript;
        private STLabel lblPreInstructions;
        private STLabel lblPostInstructions;
        private STMemoEdit txtPostInstallScript;
        /// <summary>
        /// Files tab control; its Files list is copied into the template on every save.
        /// </summary>
        private UpdateTemplateFiles _updateTemplateFiles;
        private STLayoutControl lcPreInstallTab;
        private STLayoutControlGroup Root;
        private LayoutControlItem lciLblPreInstructions;
        private LayoutControlItem lciTxtPreInstallScript;
        private STLayoutControl lcPostInstallTab;
        private STLayoutControlGroup stLayoutControlGroup1;
        private LayoutControlItem lciLblPostInstructions;
        private LayoutControlItem lciTxtPostInstallScript;
        private STLayoutControl lcEditTemplate;
        private STLayoutControlGroup stLayoutControlGroup2;
        private LayoutControlItem lcTabControl;
        private LayoutControlItem lcBtnSave;
        private LayoutControlItem lcBtnCancel;
        private EmptySpaceItem emptySpaceItem3;

        /// <summary>
        /// Builds the tabs, script editors, buttons and DevExpress layout, and wires the three
        /// event handlers; fields are null until this runs.
        /// </summary>
        private void InitializeComponent ()
        {
            // Resource manager keyed to this form type; ApplyResources below pulls per-control
            // text and layout values from it.
            var resources = new System.ComponentModel.ComponentResourceManager (typeof (EditTemplate));
            this.tabControl = new STTabControl ();
            this.templateDetailsTab = new XtraTabPage ();
            this.templateDetails = new TemplateDetails ();
            this.preInstallTab = new XtraTabPage ();
            this.lcPreInstallTab = new STLayoutControl ();
            this.txtPreInstallScript = new STMemoEdit ();
            this.lblPreInstructions = new STLabel ();
            this.Root = new STLayoutControlGroup ();
            this.lciLblPreInstructions = new LayoutControlItem ();
            this.lciTxtPreInstallScript = new LayoutControlItem ();
            this.postInstallTab = new XtraTabPage ();
            this.lcPostInstallTab = new STLayoutControl ();
            this.txtPostInstallScript = new STMemoEdit ();
            this.lblPostInstructions = new STLabel ();
            this.stLayoutControlGroup1 = new STLayoutControlGroup ();
            this.lciLblPostInstructions = new LayoutControlItem ();
            this.lciTxtPostInstallScript = new LayoutControlItem ();
            this.customFilesTab = new XtraTabPage ();
            this._updateTemplateFiles = new UpdateTemplateFiles ();
            this.btnSave = new STSimpleButton ();
            this.lcEditTemplate = new STLayoutControl ();
            this.btnCancel = new STSimpleButton ();
            this.stLayoutControlGroup2 = new STLayoutControlGroup ();
            this.lcTabControl = new LayoutControlItem ();
            this.lcBtnSave = new LayoutControlItem ();
            this.lcBtnCancel = new LayoutControlItem ();
            this.emptySpaceItem3 = new EmptySpaceItem ();
            ((System.ComponentModel.ISupportInitialize) this.tabControl).BeginInit ();
            // Every BeginInit and SuspendLayout here is paired with an EndInit or ResumeLayout at
            // the end, so settings are applied as one batch.
            this.tabControl.SuspendLayout ();
            this.templateDetailsTab.SuspendLayout ();
            this.preInstallTab.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.lcPreInstallTab).BeginInit ();
            this.lcPreInstallTab.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.txtPreInstallScript.Properties).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.Root).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciLblPreInstructions).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciTxtPreInstallScript).BeginInit ();
            this.postInstallTab.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.lcPostInstallTab).BeginInit ();
            this.lcPostInstallTab.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.txtPostInstallScript.Properties).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.stLayoutControlGroup1).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciLblPostInstructions).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciTxtPostInstallScript).BeginInit ();
            this.customFilesTab.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.lcEditTemplate).BeginInit ();
            this.lcEditTemplate.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) this.stLayoutControlGroup2).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcTabControl).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcBtnSave).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcBtnCancel).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) this.emptySpaceItem3).BeginInit ();
            this.SuspendLayout ();
            // 
            // tabControl
            // 
            resources.ApplyResources (this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            // Opens on the details tab; the four pages are added in the order details,
            // pre-install, post-install, files.
            this.tabControl.SelectedTabPage = this.templateDetailsTab;
            this.tabControl.TabPages.AddRange (new XtraTabPage[] { this.templateDetailsTab, this.preInstallTab, this.postInstallTab, this.customFilesTab });
            // 
            // templateDetailsTab
            // 
            this.templateDetailsTab.Controls.Add (this.templateDetails);
            this.templateDetailsTab.Name = "templateDetailsTab";
            resources.ApplyResources (this.templateDetailsTab, "templateDetailsTab");
            // 
            // templateDetails
            // 
            resources.ApplyResources (this.templateDetails, "templateDetails");
            this.templateDetails.Name = "templateDetails";
            // Cleared here; the edit constructor fills them afterwards through
            // templateDetails.EditTemplate.
            this.templateDetails.TemplateDescription = "";
            this.templateDetails.TemplateName = "";
            // 
            // preInstallTab
            // 
            this.preInstallTab.Controls.Add (this.lcPreInstallTab);
            this.preInstallTab.Name = "preInstallTab";
            resources.ApplyResources (this.preInstallTab, "preInstallTab");
            // 
            // lcPreInstallTab
            // 
            this.lcPreInstallTab.AllowCustomization = false;
            this.lcPreInstallTab.Controls.Add (this.txtPreInstallScript);
            this.lcPreInstallTab.Controls.Add (this.lblPreInstructions);
            resources.ApplyResources (this.lcPreInstallTab, "lcPreInstallTab");
            this.lcPreInstallTab.Name = "lcPreInstallTab";
            // Each script tab has its own layout control and root group holding the instruction
            // label above the editor.
            this.lcPreInstallTab.Root = this.Root;
            // 
            // txtPreInstallScript
            // 
            resources.ApplyResources (this.txtPreInstallScript, "txtPreInstallScript");
            this.txtPreInstallScript.Name = "txtPreInstallScript";
            // Takes its appearance from the pre-install layout control.
            this.txtPreInstallScript.StyleController = this.lcPreInstallTab;
            // 
            // lblPreInstructions
            // 
            resources.ApplyResources (this.lblPreInstructions, "lblPreInstructions");
            this.lblPreInstructions.Name = "lblPreInstructions";
            this.lblPreInstructions.StyleController = this.lcPreInstallTab;
            // 
            // Root
            // 
            resources.ApplyResources (this.Root, "Root");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange (new BaseLayoutItem[] { this.lciLblPreInstructions, this.lciTxtPreInstallScript });
            this.Root.Name = "Root";
            // The label and editor items fill 222 of this group's 242 pixels of height: the label
            // is 17 tall and the editor 205.
            this.Root.Size = new System.Drawing.Size (522, 242);
            this.Root.TextVisible = false;
            // 
            // lciLblPreInstructions
            // 
            this.lciLblPreInstructions.Control = this.lblPreInstructions;
            // Label row at the top; the editor item starts right below it at y 17.
            this.lciLblPreInstructions.Location = new System.Drawing.Point (0, 0);
            this.lciLblPreInstructions.Name = "lciLblPreInstructions";
            this.lciLblPreInstructions.Size = new System.Drawing.Size (502, 17);
            this.lciLblPreInstructions.TextSize = new System.Drawing.Size (0, 0);
            this.lciLblPreInstructions.TextVisible = false;
            // 
            // lciTxtPreInstallScript
            // 
            this.lciTxtPreInstallScript.Control = this.txtPreInstallScript;
            this.lciTxtPreInstallScript.Location = new System.Drawing.Point (0, 17);
            this.lciTxtPreInstallScript.Name = "lciTxtPreInstallScript";
            // Editor takes the rest of the tab's item area below the 17-pixel label row.
            this.lciTxtPreInstallScript.Size = new System.Drawing.Size (502, 205);
            this.lciTxtPreInstallScript.TextSize = new System.Drawing.Size (0, 0);
            this.lciTxtPreInstallScript.TextVisible = false;
            // 
            // postInstallTab
            // 
            this.postInstallTab.Controls.Add (this.lcPostInstallTab);
            this.postInstallTab.Name = "postInstallTab";
            resources.ApplyResources (this.postInstallTab, "postInstallTab");
            // 
            // lcPostInstallTab
            // 
            this.lcPostInstallTab.AllowCustomization = false;
            this.lcPostInstallTab.Controls.Add (this.txtPostInstallScript);
            this.lcPostInstallTab.Controls.Add (this.lblPostInstructions);
            resources.ApplyResources (this.lcPostInstallTab, "lcPostInstallTab");
            this.lcPostInstallTab.Name = "lcPostInstallTab";
            this.lcPostInstallTab.Root = this.stLayoutControlGroup1;
            // 
            // txtPostInstallScript
            // 
            resources.ApplyResources (this.txtPostInstallScript, "txtPostInstallScript");
            this.txtPostInstallScript.Name = "txtPostInstallScript";
            this.txtPostInstallScript.StyleController = this.lcPostInstallTab;
            // 
            // lblPostInstructions
            // 
            resources.ApplyResources (this.lblPostInstructions, "lblPostInstructions");
            this.lblPostInstructions.Name = "lblPostInstructions";
            this.lblPostInstructions.StyleController = this.lcPostInstallTab;
            // 
            // stLayoutControlGroup1
            // 
            resources.ApplyResources (this.stLayoutControlGroup1, "stLayoutControlGroup1");
            this.stLayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.stLayoutControlGroup1.GroupBordersVisible = false;
            this.stLayoutControlGroup1.Items.AddRange (new BaseLayoutItem[] { this.lciLblPostInstructions, this.lciTxtPostInstallScript });
            this.stLayoutControlGroup1.Name = "stLayoutControlGroup1";
            this.stLayoutControlGroup1.Size = new System.Drawing.Size (522, 242);
            this.stLayoutControlGroup1.TextVisible = false;
            // 
            // lciLblPostInstructions
            // 
            this.lciLblPostInstructions.Control = this.lblPostInstructions;
            this.lciLblPostInstructions.Location = new System.Drawing.Point (0, 0);
            this.lciLblPostInstructions.Name = "lciLblPostInstructions";
            this.lciLblPostInstructions.Size = new System.Drawing.Size (502, 17);
            this.lciLblPostInstructions.TextSize = new System.Drawing.Size (0, 0);
            this.lciLblPostInstructions.TextVisible = false;
            // 
            // lciTxtPostInstallScript
            // 
            this.lciTxtPostInstallScript.Control = this.txtPostInstallScript;
            this.lciTxtPostInstallScript.Location = new System.Drawing.Point (0, 17);
            this.lciTxtPostInstallScript.Name = "lciTxtPostInstallScript";
            this.lciTxtPostInstallScript.Size = new System.Drawing.Size (502, 205);
            this.lciTxtPostInstallScript.TextSize = new System.Drawing.Size (0, 0);
            this.lciTxtPostInstallScript.TextVisible = false;
            // 
            // customFilesTab
            // 
            this.customFilesTab.Controls.Add (this._updateTemplateFiles);
            this.customFilesTab.Name = "customFilesTab";
            resources.ApplyResources (this.customFilesTab, "customFilesTab");
            // 
            // _updateTemplateFiles
            // 
            resources.ApplyResources (this._updateTemplateFiles, "_updateTemplateFiles");
            this._updateTemplateFiles.Name = "_updateTemplateFiles";
            // 
            // btnSave
            // 
            this.btnSave.AutoWidthInLayoutControl = true;
            resources.ApplyResources (this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.StyleController = this.lcEditTemplate;
            // The only route into the save logic.
            this.btnSave.Click += new EventHandler (this.btnSaveClickAsync);
            // 
            // lcEditTemplate
            // 
            this.lcEditTemplate.AllowCustomization = false;
            this.lcEditTemplate.Controls.Add (this.btnCancel);
            this.lcEditTemplate.Controls.Add (this.btnSave);
            this.lcEditTemplate.Controls.Add (this.tabControl);
            resources.ApplyResources (this.lcEditTemplate, "lcEditTemplate");
            this.lcEditTemplate.Name = "lcEditTemplate";
            this.lcEditTemplate.Root = this.stLayoutControlGroup2;
            // 
            // btnCancel
            // 
            resources.ApplyResources (this.btnCancel, "btnCancel");
            this.btnCancel.AutoWidthInLayoutControl = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcEditTemplate;
            // Cancel goes through the dirty check before closing.
            this.btnCancel.Click += new EventHandler (this.btnCancelClick);
            // 
            // stLayoutControlGroup2
            // 
            resources.ApplyResources (this.stLayoutControlGroup2, "stLayoutControlGroup2");
            this.stLayoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.stLayoutControlGroup2.GroupBordersVisible = false;
            // Main layout: tab control on top, then an empty spacer, Save and Cancel on one
            // 27-pixel row below it.
            this.stLayoutControlGroup2.Items.AddRange (new BaseLayoutItem[] { this.lcTabControl, this.lcBtnSave, this.lcBtnCancel, this.emptySpaceItem3 });
            this.stLayoutControlGroup2.Name = "stLayoutControlGroup2";
            this.stLayoutControlGroup2.Size = new System.Drawing.Size (548, 318);
            this.stLayoutControlGroup2.TextVisible = false;
            // 
            // lcTabControl
            // 
            this.lcTabControl.Control = this.tabControl;
            this.lcTabControl.Location = new System.Drawing.Point (0, 0);
            this.lcTabControl.Name = "lcTabControl";
            this.lcTabControl.Size = new System.Drawing.Size (528, 271);
            this.lcTabControl.TextSize = new System.Drawing.Size (0, 0);
            this.lcTabControl.TextVisible = false;
            // 
            // lcBtnSave
            // 
            this.lcBtnSave.Control = this.btnSave;
            // Row at y 271, right under the 271-pixel tab control; the spacer spans 0 to 369, Save
            // 369 to 449 and Cancel 449 to 528, matching the tab control's width of 528.
            this.lcBtnSave.Location = new System.Drawing.Point (369, 271);
            this.lcBtnSave.Name = "lcBtnSave";
            this.lcBtnSave.Size = new System.Drawing.Size (80, 27);
            this.lcBtnSave.TextSize = new System.Drawing.Size (0, 0);
            this.lcBtnSave.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnCancel;
            this.lcBtnCancel.Location = new System.Drawing.Point (449, 271);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new System.Drawing.Size (79, 27);
            this.lcBtnCancel.TextSize = new System.Drawing.Size (0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            // Spacer that pushes both buttons to the right edge of the row.
            this.emptySpaceItem3.Location = new System.Drawing.Point (0, 271);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size (369, 27);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size (0, 0);
            // 
            // EditTemplate
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add (this.lcEditTemplate);
            this.IconOptions.ShowIcon = false;
            this.Name = "EditTemplate";
            // Hooks the token cancel into every close path.
            this.FormClosing += new FormClosingEventHandler (this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize) this.tabControl).EndInit ();
            // Layouts resume without an immediate relayout; the final ResumeLayout on the form
            // closes the batch.
            this.tabControl.ResumeLayout (false);
            this.templateDetailsTab.ResumeLayout (false);
            this.preInstallTab.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.lcPreInstallTab).EndInit ();
            this.lcPreInstallTab.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.txtPreInstallScript.Properties).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.Root).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciLblPreInstructions).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciTxtPreInstallScript).EndInit ();
            this.postInstallTab.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.lcPostInstallTab).EndInit ();
            this.lcPostInstallTab.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.txtPostInstallScript.Properties).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.stLayoutControlGroup1).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciLblPostInstructions).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lciTxtPostInstallScript).EndInit ();
            this.customFilesTab.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.lcEditTemplate).EndInit ();
            this.lcEditTemplate.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) this.stLayoutControlGroup2).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcTabControl).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcBtnSave).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.lcBtnCancel).EndInit ();
            ((System.ComponentModel.ISupportInitialize) this.emptySpaceItem3).EndInit ();
            // Last call, so the whole form lays out once with every child already configured.
            this.ResumeLayout (false);
        }
    }
}
