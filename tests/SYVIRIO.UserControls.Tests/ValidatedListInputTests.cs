/*
 * Checks that after three items are added to a ValidatedListInput on a shown form and all are
 * selected, clicking the control named btnRemove leaves it empty.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class ValidatedListInputTests
    {
        [Fact]
        public void SelectAllSelectsEveryItemOfAListInput()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var input = new ValidatedListInput();
                    form.Controls.Add(input);
                    form.Show();
                    input.AddItems(new[] { "A", "B", "C" });
                    input.SelectAll();
                    ((Button)Ui.Descendants(input).First(control => control.Name == "btnRemove")).PerformClick();
                    // A count of zero shows all three items were selected; missing even one would
                    // leave it behind.
                    Assert.Equal(0, input.ItemCount);
                }
            });
        }
    }
}
