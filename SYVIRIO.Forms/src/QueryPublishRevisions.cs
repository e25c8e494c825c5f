/*
 * Shows a fixed-size prompt with the revision count formatted into its text; Yes and No buttons
 * close it with matching DialogResult values, and callers read RetainChoice afterwards.
 */
using SYVIRIO.Controllers;
using SYVIRIO.UserControls.STControls;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    public sealed partial class QueryPublishRevisions : STForm
    {
        public QueryPublishRevisions(int revisionCount)
        {
            InitializeComponent();

            // The resource text acts as a format string, so {0} receives the count, and any stray
            // brace throws FormatException.
            txtQuery.Text = string.Format(CultureInfo.CurrentCulture, txtQuery.Text, revisionCount);
        }

        public bool RetainChoice => chkRetainChoice.Checked;

        protected override Task OnShownAsync()
        {
            // Replaces the resource button captions each time the form is shown.
            btnYes.Text = true.ToYesNo();
            btnNo.Text = false.ToYesNo();

            btnYes.Focus();

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
