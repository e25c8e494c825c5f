/*
 * Builds the catalog dialog in code at fixed positions. On OK it checks the name, then the
 * address, before writing name, address and description into the given catalog and closing. A
 * failed check shows an error, focuses the box at fault, and leaves the dialog open with the
 * catalog untouched. Cancel closes without touching it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Adds or edits a catalog that the user supplies: its name, the address it is downloaded from,
    /// and a description. OK writes them into the catalog; the name must be one that no other
    /// catalog has, and the address a full http, https or file address.
    /// </summary>
    internal sealed class UserCatalog : Form
    {
        private readonly UpdatesCatalog _catalog;
        private readonly UpdatesCatalogCollection _catalogs;
        private readonly TextBox _name;
        private readonly TextBox _url;
        private readonly TextBox _description;

        public UserCatalog(UpdatesCatalog catalog, UpdatesCatalogCollection catalogs)
        {
            Argument.NotNull(catalog, nameof(catalog));
            Argument.NotNull(catalogs, nameof(catalogs));

            _catalog = catalog;
            _catalogs = catalogs;

            Text = Resources.UserCatalogTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(440, 200);

            // Fields sit 30 pixels apart. A null value shows as an empty box.
            _name = AddField(Resources.Name, 12, catalog.Name);
            _url = AddField(Resources.CatalogUrl, 42, catalog.OriginUri?.OriginalString);
            _description = AddField(Resources.CatalogDescription, 72, catalog.Description);
            _description.Multiline = true;
            _description.Height = 76;

            // OK has no DialogResult of its own, so clicking it doesn't close the dialog.
            // OnOkClick sets DialogResult only after both checks pass.
            var ok = new Button { Name = "btnOK", Text = Resources.OK, Location = new Point(272, 164) };
            var cancel = new Button { Name = "btnCancel", Text = Resources.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(353, 164) };
            ok.Click += OnOkClick;
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private TextBox AddField(string label, int top, string value)
        {
            var box = new TextBox { Location = new Point(110, top), Width = 318, Text = value ?? string.Empty };
            Controls.Add(new Label { Text = label, Location = new Point(12, top + 3), AutoSize = true });
            Controls.Add(box);
            return box;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            string name = _name.Text.Trim();
            // The trimmed name is compared, ignoring case, with every other catalog; the edited
            // one is excluded by reference. So renaming a catalog to its own name in different
            // case is allowed. An empty name shows the same in-use message.
            if (string.IsNullOrEmpty(name) ||
                _catalogs.Any(other => other != _catalog && string.Equals(other.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                TaskDialog.ShowOkError(this, Resources.UserCatalogNameInUse);
                _name.Focus();
                return;
            }

            // The address must parse as absolute with an http, https or file scheme. A relative
            // address or any other scheme fails.
            if (!Uri.TryCreate(_url.Text.Trim(), UriKind.Absolute, out Uri origin) ||
                !(origin.Scheme == Uri.UriSchemeHttp || origin.Scheme == Uri.UriSchemeHttps || origin.Scheme == Uri.UriSchemeFile))
            {
                TaskDialog.ShowOkError(this, Resources.UserCatalogUrlInvalid);
                _url.Focus();
                return;
            }

            // A catalog with no id gets a new one only here, after both checks pass, so cancelling
            // a new catalog leaves its id empty.
            if (_catalog.Id == Guid.Empty)
            {
                _catalog.Id = Guid.NewGuid();
            }

            _catalog.Name = name;
            _catalog.OriginUri = origin;
            // Unlike the name and address, the description is stored untrimmed.
            _catalog.Description = _description.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
