using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Asks for the name and description of a new software update group. OK is enabled only for a
    /// name that no existing group has (compared case-insensitively).
    /// </summary>
    internal sealed class NewSoftwareUpdateGroup : STForm
    {
        private readonly HashSet<string> _existingNames;
        private readonly TextBox _txtName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox _txtDescription = new TextBox { Dock = DockStyle.Top };
        private readonly Button _btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Dock = DockStyle.Bottom };
        private readonly Button _btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };

        public NewSoftwareUpdateGroup(IEnumerable<SoftwareUpdateGroup> existingGroups)
        {
            // Null groups and null names are skipped. OrdinalIgnoreCase makes "Patch" and "patch"
            // count as the same name.
            _existingNames = new HashSet<string>(existingGroups.Where(group => group?.Name != null).Select(group => group.Name), StringComparer.OrdinalIgnoreCase);
            Text = "New software update group";
            // Docked controls are laid out from the last added to the first. Listing them in
            // reverse therefore stacks the Name label, name box, Description label and description
            // box from the top, with OK docked at the very bottom.
            Controls.AddRange(new Control[] { _txtDescription, new Label { Text = "Description", Dock = DockStyle.Top }, _txtName, new Label { Text = "Name", Dock = DockStyle.Top }, _btnCancel, _btnOk });
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
            // Only name edits re-evaluate OK, and the check uses the trimmed name. A name of
            // spaces alone, or " patch " when "Patch" exists, keeps OK disabled.
            _txtName.TextChanged += (sender, e) => _btnOk.Enabled = GroupName.Length > 0 && !_existingNames.Contains(GroupName);
        }

        public string GroupName => _txtName.Text.Trim();

        public string GroupDescription => _txtDescription.Text.Trim();
    }
}
