/*
 * Lets the user choose whether updates go into a software update group, using three radio buttons
 * in one radio group (do not add, add all, add new), a group combo box and a read-only description
 * box. Checking either add option enables the group boxes and, when they were newly enabled, loads
 * the groups through the connection given to PassRequiredParameters. Combo index 0 is a "New"
 * placeholder: picking it runs a dialog, creates the group, reloads the list and selects the new
 * group. SelectedGroup exposes the choice only when an add option is checked and a real group is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using STControls = SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed class SoftwareUpdateGroupSelector : STControls.STUserControl
    {
        private ISccmConnection _sccmConnection;
        /// <summary>
        /// Null until the first load; afterwards holds the placeholder at index 0 followed by the
        /// loaded groups, in the same order as the combo items, so a list index is also a combo
        /// index.
        /// </summary>
        private IList<SoftwareUpdateGroup> _softwareUpdateGroups;
        private STControls.STLayoutControl mainLayoutControl;
        private STControls.STLayoutControlGroup mainLayoutControlGroup;
        private STControls.STComboBox cboGroupName;
        private STControls.STTextBox txtDescription;
        private LayoutControlItem layoutGroupName;
        private LayoutControlItem layoutDescription;
        private STControls.STRadioButton rbAddNewUpdatesToGroup;
        private STControls.STRadioButton rbAddAllUpdatesToGroup;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem2;
        private STControls.STRadioButton rbDoNotAddToGroup;
        private LayoutControlItem layoutControlItem4;

        /// <summary>Initializes a new instance of the <see cref="SoftwareUpdateGroupSelector" /> class.</summary>
        public SoftwareUpdateGroupSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the add all updates to selected software
        ///     update group radio button is checked.
        /// </summary>
        public bool IsAllChecked
        {
            get => rbAddAllUpdatesToGroup.Checked;
            set => rbAddAllUpdatesToGroup.Checked = value;
        }

        /// <summary>Gets or sets a value indicating whether the do not radio button is checked.</summary>
        public bool IsDoNotChecked
        {
            get => rbDoNotAddToGroup.Checked;
            set => rbDoNotAddToGroup.Checked = value;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the add new updates to selected software
        ///     update group radio button is checked.
        /// </summary>
        public bool IsNewChecked
        {
            get => rbAddNewUpdatesToGroup.Checked;
            set => rbAddNewUpdatesToGroup.Checked = value;
        }

        /// <summary>Gets the selected software update group.</summary>
        public SoftwareUpdateGroup SelectedGroup
        {
            get
            {
                // Index -1 means nothing is selected and index 0 is the placeholder, so both give
                // null, as does the do-not option; for example, index 2 with add all checked
                // returns the second loaded group.
                if (!(rbAddAllUpdatesToGroup.Checked || rbAddNewUpdatesToGroup.Checked) ||
                    cboGroupName.SelectedIndex < 1) return null;

                return cboGroupName.SelectedItem as SoftwareUpdateGroup;
            }
        }

        /// <summary>
        ///     Disabled the add new updates to selected software update group radio button.
        /// </summary>
        public void DisableAddNewUpdatesRadioButton()
        {
            rbAddNewUpdatesToGroup.Enabled = false;
        }

        /// <summary>
        ///     Disabled the software update group name combo box and description text box.
        /// </summary>
        public void DisableSoftwareUpdateGroupBoxes()
        {
            // Checking an add option later re-enables both boxes through
            // EnableSoftwareUpdateGroupControls, so this lasts only while neither add option is
            // checked.
            cboGroupName.Enabled = false;
            txtDescription.Enabled = false;
        }

        /// <summary>Passes the required parameters.</summary>
        /// <param name="sccmConnection">The SCCM connection.</param>
        public void PassRequiredParameters(ISccmConnection sccmConnection)
        {
            // Only stored; every load and group creation opens commands on this connection, so it
            // is set before an add option can be checked.
            _sccmConnection = sccmConnection;
        }

        /// <summary>Sets the selected group.</summary>
        /// <param name="groupName">Name of the group.</param>
        public void SetSelectedGroup(string groupName)
        {
            // Case-insensitive match by name; with no match, or before the list is loaded, the
            // selection stays as it was. A name equal to the placeholder's text selects index 0
            // and so opens the new-group dialog.
            var item = cboGroupName.Items
                .Cast<SoftwareUpdateGroup>()
                .FirstOrDefault(candidate => string.Equals(candidate.Name, groupName, StringComparison.OrdinalIgnoreCase));

            if (item != null)
            {
                cboGroupName.SelectedItem = item;
            }
        }

        /// <summary>Creates the software update group.</summary>
        private SoftwareUpdateGroup CreateSoftwareUpdateGroup()
        {
            //
            // Show the new software update group workflow.
            //
            string groupName;
            string groupDescription;
            using (var dialog = new NewSoftwareUpdateGroup(_softwareUpdateGroups))
            {
                // Cancel returns null, which makes the caller clear the selection; any other
                // result goes on to create the group.
                if (dialog.ShowDialog(this) == DialogResult.Cancel) return null;

                groupName = dialog.GroupName;
                groupDescription = dialog.GroupDescription;
            }

            //
            // Create the software update group.
            //
            using (new WaitCursor(Parent))
            using (var commands = new SccmCommands(_sccmConnection))
            {
                // The returned group is not one of the loaded objects, so the caller matches it by
                // GroupId after reloading.
                return commands.CreateSoftwareUpdateGroup(groupName, groupDescription, null);
            }
        }

        /// <summary>Enables the software update group controls.</summary>
        /// <param name="enable">true to enable the control, false to disable it</param>
        /// <returns>true if the control is enabled, otherwise false</returns>
        private bool EnableSoftwareUpdateGroupControls(bool enable)
        {
            // When enabling is asked for but neither add option is checked, nothing changes and
            // false is returned.
            if (enable && !rbAddAllUpdatesToGroup.Checked && !rbAddNewUpdatesToGroup.Checked) return false;

            // True only if at least one box changed state, so switching between add all and add
            // new (boxes already enabled) returns false and keeps the loaded list and selection.
            var enabled = false;
            if (cboGroupName.Enabled != enable)
            {
                cboGroupName.Enabled = enable;
                enabled = true;
            }

            if (txtDescription.Enabled != enable)
            {
                txtDescription.Enabled = enable;
                enabled = true;
            }

            return enabled;
        }

        /// <summary>Called when the add updates to group checked change.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event information.</param>
        private void OnAddUpdatesToGroupCheckedChanged(object sender, EventArgs e)
        {
            // Wired to all three radio buttons; the groups are reloaded only on a change from
            // disabled to enabled, so a server round trip is avoided when the boxes are already
            // on.
            var enabled = EnableSoftwareUpdateGroupControls(rbAddAllUpdatesToGroup.Checked || rbAddNewUpdatesToGroup.Checked);
            if (rbAddAllUpdatesToGroup.Checked || rbAddNewUpdatesToGroup.Checked)
            {
                if (enabled) PopulateSoftwareUpdateGroups();
            }
            else
            {
                // Setting -1 also raises the selection handler, which clears the description and
                // stops there.
                cboGroupName.SelectedIndex = -1;
                txtDescription.Text = string.Empty;
            }
        }

        /// <summary>Called when the group name selected index change.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event information.</param>
        private void OnGroupNameSelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboGroupName.SelectedIndex == -1)
            {
                txtDescription.Text = string.Empty;
                return;
            }

            // Any real group shows its description; index 0 is the placeholder and starts group
            // creation instead.
            if (cboGroupName.SelectedIndex != 0)
            {
                txtDescription.Text = ((SoftwareUpdateGroup)cboGroupName.SelectedItem).Description;
                return;
            }

            OnNewSoftwareUpdateGroupSelected();
        }

        /// <summary>Called when the new software update group is selected.</summary>
        private void OnNewSoftwareUpdateGroupSelected()
        {
            var newGroup = CreateSoftwareUpdateGroup();
            if (newGroup == null)
            {
                // Re-enters the selection handler with -1, which clears the text and returns, so
                // the dialog does not reopen.
                cboGroupName.SelectedIndex = -1;
                txtDescription.Text = string.Empty;
                return;
            }

            //
            // Find and select the new software update group.
            //
            PopulateSoftwareUpdateGroups();
            // The reload gives new objects, so the created group is found by GroupId; if it is
            // missing, IndexOf returns -1 and the selection is cleared.
            var group = _softwareUpdateGroups.FirstOrDefault(candidate => candidate.GroupId == newGroup.GroupId);
            var index = _softwareUpdateGroups.IndexOf(group);
            
            // The selection handler is attached again here, so this also raises it, and an index
            // of 1 or more shows that group's description.
            cboGroupName.SelectedIndex = index;
            txtDescription.Text = group?.Description ?? string.Empty;
        }

        /// <summary>Populates the software update groups.</summary>
        private void PopulateSoftwareUpdateGroups()
        {
            using (var commands = new SccmCommands(_sccmConnection))
            {
                _softwareUpdateGroups = commands.FindSoftwareUpdateGroups().ToList();
                // Id 0 and the placeholder text put "New" at combo index 0 and the real groups
                // from index 1, which SelectedGroup and the selection handler rely on.
                _softwareUpdateGroups.Insert(0, new SoftwareUpdateGroup(0, Resources.New, string.Empty));
            }

            // Detached while refilling and resetting so that these changes neither open the
            // new-group dialog nor read a description; each reload therefore ends with no
            // selection and empty text.
            cboGroupName.SelectedIndexChanged -= OnGroupNameSelectedIndexChanged;
            cboGroupName.Fill(_softwareUpdateGroups.ToArray());
            cboGroupName.SelectedIndex = -1;
            txtDescription.Text = string.Empty;
            cboGroupName.SelectedIndexChanged += OnGroupNameSelectedIndexChanged;
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            SetCanceled();
            base.Dispose(disposing);
        }

        /// <summary>Builds the controls and the layout of the selector.</summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SoftwareUpdateGroupSelector));
            mainLayoutControl = new STControls.STLayoutControl();
            rbDoNotAddToGroup = new STControls.STRadioButton();
            rbAddNewUpdatesToGroup = new STControls.STRadioButton();
            rbAddAllUpdatesToGroup = new STControls.STRadioButton();
            cboGroupName = new STControls.STComboBox();
            txtDescription = new STControls.STTextBox();
            mainLayoutControlGroup = new STControls.STLayoutControlGroup();
            layoutGroupName = new LayoutControlItem();
            layoutDescription = new LayoutControlItem();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem4 = new LayoutControlItem();
            layoutControlItem2 = new LayoutControlItem();
            ((ISupportInitialize)mainLayoutControl).BeginInit();
            mainLayoutControl.SuspendLayout();
            ((ISupportInitialize)rbDoNotAddToGroup.Properties).BeginInit();
            ((ISupportInitialize)rbAddNewUpdatesToGroup.Properties).BeginInit();
            ((ISupportInitialize)rbAddAllUpdatesToGroup.Properties).BeginInit();
            ((ISupportInitialize)cboGroupName.Properties).BeginInit();
            ((ISupportInitialize)txtDescription.Properties).BeginInit();
            ((ISupportInitialize)mainLayoutControlGroup).BeginInit();
            ((ISupportInitialize)layoutGroupName).BeginInit();
            ((ISupportInitialize)layoutDescription).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            ((ISupportInitialize)layoutControlItem4).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            SuspendLayout();
            //
            // mainLayoutControl
            //
            mainLayoutControl.AllowCustomization = false;
            mainLayoutControl.Controls.Add(rbDoNotAddToGroup);
            mainLayoutControl.Controls.Add(rbAddNewUpdatesToGroup);
            mainLayoutControl.Controls.Add(rbAddAllUpdatesToGroup);
            mainLayoutControl.Controls.Add(cboGroupName);
            mainLayoutControl.Controls.Add(txtDescription);
            resources.ApplyResources(mainLayoutControl, "mainLayoutControl");
            mainLayoutControl.Name = "mainLayoutControl";
            mainLayoutControl.OptionsView.UseDefaultDragAndDropRendering = false;
            mainLayoutControl.Root = mainLayoutControlGroup;
            //
            // rbDoNotAddToGroup
            //
            rbDoNotAddToGroup.CausesValidation = false;
            resources.ApplyResources(rbDoNotAddToGroup, "rbDoNotAddToGroup");
            rbDoNotAddToGroup.Name = "rbDoNotAddToGroup";
            rbDoNotAddToGroup.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbDoNotAddToGroup.Properties.Appearance.BackColor = Color.Transparent;
            rbDoNotAddToGroup.Properties.Appearance.Options.UseBackColor = true;
            rbDoNotAddToGroup.Properties.AutoWidth = true;
            rbDoNotAddToGroup.Properties.Caption = resources.GetString("rbDoNotAddToGroup.Properties.Caption");
            rbDoNotAddToGroup.Properties.CheckStyle = CheckStyles.Radio;
            rbDoNotAddToGroup.Properties.RadioGroupIndex = 1;
            rbDoNotAddToGroup.StyleController = mainLayoutControl;
            rbDoNotAddToGroup.CheckedChanged += OnAddUpdatesToGroupCheckedChanged;
            //
            // rbAddNewUpdatesToGroup
            //
            rbAddNewUpdatesToGroup.CausesValidation = false;
            resources.ApplyResources(rbAddNewUpdatesToGroup, "rbAddNewUpdatesToGroup");
            rbAddNewUpdatesToGroup.Name = "rbAddNewUpdatesToGroup";
            rbAddNewUpdatesToGroup.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAddNewUpdatesToGroup.Properties.Appearance.BackColor = Color.Transparent;
            rbAddNewUpdatesToGroup.Properties.Appearance.Options.UseBackColor = true;
            rbAddNewUpdatesToGroup.Properties.AutoWidth = true;
            rbAddNewUpdatesToGroup.Properties.Caption = resources.GetString("rbAddNewUpdatesToGroup.Properties.Caption");
            rbAddNewUpdatesToGroup.Properties.CheckStyle = CheckStyles.Radio;
            rbAddNewUpdatesToGroup.Properties.RadioGroupIndex = 1;
            rbAddNewUpdatesToGroup.StyleController = mainLayoutControl;
            rbAddNewUpdatesToGroup.TabStop = false;
            rbAddNewUpdatesToGroup.CheckedChanged += OnAddUpdatesToGroupCheckedChanged;
            //
            // rbAddAllUpdatesToGroup
            //
            rbAddAllUpdatesToGroup.CausesValidation = false;
            resources.ApplyResources(rbAddAllUpdatesToGroup, "rbAddAllUpdatesToGroup");
            rbAddAllUpdatesToGroup.Name = "rbAddAllUpdatesToGroup";
            rbAddAllUpdatesToGroup.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbAddAllUpdatesToGroup.Properties.Appearance.BackColor = Color.Transparent;
            rbAddAllUpdatesToGroup.Properties.Appearance.Options.UseBackColor = true;
            rbAddAllUpdatesToGroup.Properties.AutoWidth = true;
            rbAddAllUpdatesToGroup.Properties.Caption = resources.GetString("rbAddAllUpdatesToGroup.Properties.Caption");
            rbAddAllUpdatesToGroup.Properties.CheckStyle = CheckStyles.Radio;
            rbAddAllUpdatesToGroup.Properties.RadioGroupIndex = 1;
            rbAddAllUpdatesToGroup.StyleController = mainLayoutControl;
            rbAddAllUpdatesToGroup.TabStop = false;
            rbAddAllUpdatesToGroup.CheckedChanged += OnAddUpdatesToGroupCheckedChanged;
            //
            // cboGroupName
            //
            resources.ApplyResources(cboGroupName, "cboGroupName");
            cboGroupName.EnterMoveNextControl = true;
            cboGroupName.Name = "cboGroupName";
            cboGroupName.Properties.AllowNullInput = DefaultBoolean.False;
            cboGroupName.Properties.Buttons.AddRange(new[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("cboGroupName.Properties.Buttons"))
            });
            cboGroupName.Properties.PopupSizeable = true;
            cboGroupName.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cboGroupName.StyleController = mainLayoutControl;
            cboGroupName.SelectedIndexChanged += OnGroupNameSelectedIndexChanged;
            //
            // txtDescription
            //
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.MaxLength = 200;
            txtDescription.Name = "txtDescription";
            txtDescription.Properties.MaxLength = 200;
            txtDescription.Properties.ReadOnly = true;
            txtDescription.StyleController = mainLayoutControl;
            txtDescription.UseSystemPasswordChar = false;
            //
            // mainLayoutControlGroup
            //
            resources.ApplyResources(mainLayoutControlGroup, "mainLayoutControlGroup");
            mainLayoutControlGroup.EnableIndentsWithoutBorders = DefaultBoolean.False;
            mainLayoutControlGroup.GroupBordersVisible = false;
            mainLayoutControlGroup.Items.AddRange(new BaseLayoutItem[]
            {
                layoutGroupName,
                layoutDescription,
                layoutControlItem1,
                layoutControlItem3,
                layoutControlItem4
            });
            mainLayoutControlGroup.Name = "mainLayoutControlGroup";
            mainLayoutControlGroup.Size = new Size(394, 141);
            //
            // layoutGroupName
            //
            layoutGroupName.Control = cboGroupName;
            layoutGroupName.Location = new Point(0, 72);
            layoutGroupName.Name = "layoutGroupName";
            layoutGroupName.Padding = new DevExpress.XtraLayout.Utils.Padding(20, 2, 2, 2);
            layoutGroupName.Size = new Size(394, 24);
            resources.ApplyResources(layoutGroupName, "layoutGroupName");
            layoutGroupName.TextSize = new Size(57, 13);
            //
            // layoutDescription
            //
            layoutDescription.Control = txtDescription;
            layoutDescription.Location = new Point(0, 96);
            layoutDescription.Name = "layoutDescription";
            layoutDescription.Padding = new DevExpress.XtraLayout.Utils.Padding(20, 2, 2, 2);
            layoutDescription.Size = new Size(394, 45);
            resources.ApplyResources(layoutDescription, "layoutDescription");
            layoutDescription.TextSize = new Size(57, 13);
            //
            // layoutControlItem1
            //
            layoutControlItem1.Control = rbAddAllUpdatesToGroup;
            layoutControlItem1.Location = new Point(0, 24);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(394, 24);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            //
            // layoutControlItem3
            //
            layoutControlItem3.Control = rbAddNewUpdatesToGroup;
            layoutControlItem3.Location = new Point(0, 48);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new Size(394, 24);
            layoutControlItem3.TextSize = new Size(0, 0);
            layoutControlItem3.TextVisible = false;
            //
            // layoutControlItem4
            //
            layoutControlItem4.Control = rbDoNotAddToGroup;
            layoutControlItem4.Location = new Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new Size(394, 24);
            layoutControlItem4.TextSize = new Size(0, 0);
            layoutControlItem4.TextVisible = false;
            //
            // layoutControlItem2
            //
            layoutControlItem2.Control = rbAddNewUpdatesToGroup;
            layoutControlItem2.Location = new Point(0, 46);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(355, 23);
            layoutControlItem2.TextSize = new Size(0, 0);
            layoutControlItem2.TextVisible = false;
            //
            // SoftwareUpdateGroupSelector
            //
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(mainLayoutControl);
            resources.ApplyResources(this, "$this");
            Name = "SoftwareUpdateGroupSelector";
            ((ISupportInitialize)mainLayoutControl).EndInit();
            mainLayoutControl.ResumeLayout(false);
            ((ISupportInitialize)rbDoNotAddToGroup.Properties).EndInit();
            ((ISupportInitialize)rbAddNewUpdatesToGroup.Properties).EndInit();
            ((ISupportInitialize)rbAddAllUpdatesToGroup.Properties).EndInit();
            ((ISupportInitialize)cboGroupName.Properties).EndInit();
            ((ISupportInitialize)txtDescription.Properties).EndInit();
            ((ISupportInitialize)mainLayoutControlGroup).EndInit();
            ((ISupportInitialize)layoutGroupName).EndInit();
            ((ISupportInitialize)layoutDescription).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ((ISupportInitialize)layoutControlItem4).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ResumeLayout(false);
        }
    }
}
