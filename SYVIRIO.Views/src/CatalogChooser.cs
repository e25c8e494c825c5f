/*
 * Shows a small dialog near the mouse cursor that lists update catalogs as checkboxes so the user
 * can turn each one on or off. Load reads the catalog collection from the index file and, without
 * the optional-catalog license, forces only main catalogs active. Shown then fills the list and
 * records each catalog's starting state. OK compares every check against that state, writes only
 * the flags that differ, and saves and broadcasts a settings change when at least one differed.
 * Manage closes the dialog unsaved and opens the settings dialog instead.
 */
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Views.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Application = System.Windows.Application;

namespace SYVIRIO.Views
{
    public class CatalogChooser : SmsCustomDialog
    {
        /// <summary>
        /// Filled in OnFormLoad, which runs before OnShown reads it; the list items are these same
        /// catalog objects, so OK edits them in place before Save.
        /// </summary>
        UpdatesCatalogCollection _catalogs;
        private bool _changesMade;
        /// <summary>
        /// Starts with no flags; OnShown adds the right-to-left options so the warning box matches
        /// the form's layout.
        /// </summary>
        MessageBoxOptions _messageBoxOptions;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnCancel;
        private Button btnOk;
        private Button btnManageCatalogs;
        private CheckedListBox listCatalogs;
        private Label lblMessage;
        private Panel panel1;

        public CatalogChooser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True only after an OK click in which at least one checkbox differed from the state
        /// recorded when the list was filled.
        /// </summary>
        public bool ChangesMade
        {
            get { return _changesMade; }
        }

        void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        void OnOkClick(object sender, EventArgs e)
        {
            // btnOk carries DialogResult.OK, so resetting it to None here is what keeps the modal
            // dialog open after the warning; at least one catalog must stay checked.
            if (listCatalogs.CheckedItems.Count == 0)
            {
                MessageBox.Show(this, Resources.MustChooseAtLeastOneCatalog,
                    Resources.ErrorTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, _messageBoxOptions);
                DialogResult = DialogResult.None;
                return;
            }
            _changesMade = false;
            for (int i = 0; i < listCatalogs.Items.Count; i++)
            {
                bool active = listCatalogs.GetItemChecked(i);
                UpdatesCatalog cat = (UpdatesCatalog)listCatalogs.Items[i];
                // Comparing with ActiveWhenLoaded means untouched catalogs are not rewritten: a
                // catalog loaded active and left checked is skipped, while one that is unchecked
                // gets Active = false and triggers a save.
                if (active != cat.ActiveWhenLoaded)
                {
                    _changesMade = true;
                    cat.Active = active;
                }
            }
            if (_changesMade)
            {
                _catalogs.Save();
                EventRouter.NotifySettingsChanged(this, new SettingsChangedEventArgs(ChangeTypes.CatalogChange));
            }
            Close();
        }

        void OnShown(object sender, EventArgs e)
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                _messageBoxOptions = _messageBoxOptions | MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            listCatalogs.Items.Clear();
            int maxWidth = 0;
            // Only catalogs that are imported or whose status is Never are listed, sorted by name,
            // each checked according to its current Active flag.
            foreach (UpdatesCatalog cat in
                from cat in _catalogs where cat.IsImported || cat.Status == CatalogStatus.Never orderby cat.Name select cat)
            {
                listCatalogs.Items.Add(cat, cat.Active);
                // Recorded after OnFormLoad's license adjustment, so the forced values become the
                // baseline and never cause a save by themselves.
                cat.ActiveWhenLoaded = cat.Active;
                Size size = TextRenderer.MeasureText(cat.Name, listCatalogs.Font);
                maxWidth = Math.Max(maxWidth, size.Width);
            }
            // Width is the longest measured name plus 20 pixels; height is one item height per
            // catalog plus 4.
            listCatalogs.Size = new Size(maxWidth + 20, listCatalogs.GetItemHeight(0) * listCatalogs.Items.Count + 4);

            int xPos = Cursor.Position.X;
            int yPos = Cursor.Position.Y;
            int rightX = xPos + Width;
            int bottomY = yPos + Height;
            Rectangle working = Screen.FromControl(this).WorkingArea;
            // Shifts the form left by however far its right edge would pass the working-area
            // right edge. For example, cursor x 1800 and form width 300 on a 1920 area give 1620.
            int left = working.Right < rightX ? xPos - (rightX - working.Right) : xPos;
            int top = working.Bottom < bottomY ? yPos - (bottomY - working.Bottom) : yPos;
            // The 5-pixel offset puts the cursor just inside the form's top-left corner.
            Location = new Point(left - 5, top - 5);
        }

        void OnManageClick(object sender, EventArgs e)
        {
            // The dialog is closed as Cancel before the settings dialog opens, so unsaved checkbox
            // edits are dropped.
            DialogResult = DialogResult.Cancel;
            Close();
            MainViewController.ShowSettingsDialog("pgCatalogs");
        }

        void OnFormLoad(object sender, EventArgs e)
        {
            _catalogs = new UpdatesCatalogCollection(PropertiesController.CatalogIndexFilePath);
            // Without the license, each main catalog is made active and every other catalog
            // inactive, and non-main catalogs get a fresh CatalogFileInfo; these edits are
            // persisted only if OK later saves.
            if (!Licensing.IsOptionalCatalogsLicensed)
            {
                foreach (UpdatesCatalog cat in _catalogs)
                {
                    cat.Active = cat.CatalogType == CatalogType.Main;
                    if (cat.CatalogType != CatalogType.Main)
                        cat.LastImported = new CatalogFileInfo();
                }
            }
            lblMessage.Visible = !Licensing.IsOptionalCatalogsLicensed;
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogChooser));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listCatalogs = new System.Windows.Forms.CheckedListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnManageCatalogs = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.listCatalogs, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnManageCatalogs, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblMessage, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // listCatalogs
            // 
            this.listCatalogs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listCatalogs.CheckOnClick = true;
            this.tableLayoutPanel1.SetColumnSpan(this.listCatalogs, 3);
            resources.ApplyResources(this.listCatalogs, "listCatalogs");
            this.listCatalogs.FormattingEnabled = true;
            this.listCatalogs.Name = "listCatalogs";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // btnManageCatalogs
            // 
            resources.ApplyResources(this.btnManageCatalogs, "btnManageCatalogs");
            this.btnManageCatalogs.Name = "btnManageCatalogs";
            this.btnManageCatalogs.UseVisualStyleBackColor = true;
            this.btnManageCatalogs.Click += new System.EventHandler(this.OnManageClick);
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.tableLayoutPanel1.SetColumnSpan(this.lblMessage, 3);
            this.lblMessage.Name = "lblMessage";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // CatalogChooser
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Name = "CatalogChooser";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnShown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
