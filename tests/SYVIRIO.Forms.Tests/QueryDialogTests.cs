/*
 * Shows the publish-revisions query for a count of 3 and checks that the count leads its text. It
 * then answers Yes and checks that Yes is returned and RetainChoice stays false.
 */
using System.Linq;
using System.Windows.Forms;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class QueryDialogTests
    {
        [Fact]
        public void PublishRevisionsQueryShowsTheCountAndAnswersYes()
        {
            Ui.Run(() =>
            {
                using (var query = new QueryPublishRevisions(3))
                {
                    // The text is found one level below the form's own controls, as the first text
                    // that mentions revisions.
                    string text = query.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Select(c => c.Text).First(t => t.Contains("revisions"));
                    Assert.StartsWith("3 ", text);
                    // Set up before ShowDialog, because the modal call does not return until the
                    // dialog is answered.
                    Ui.ClickInNextDialog("Yes");
                    Assert.Equal(DialogResult.Yes, query.ShowDialog());
                    Assert.False(query.RetainChoice);
                }
            });
        }
    }
}
