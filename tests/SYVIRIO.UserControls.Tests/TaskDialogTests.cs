/*
 * Shows task dialogs on the shared UI thread and lets Ui.ClickInNextDialog press a button by its
 * text. It checks that the Show methods return the ButtonId of the pressed button.
 */
using SYVIRIO.UserControls.Dialogs;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class TaskDialogTests
    {
        [Fact]
        public void DeleteCancelQuestionReturnsTheClickedButton()
        {
            // Starts as Cancel, so only the click can make the assertion pass.
            ButtonId result = ButtonId.Cancel;
            Ui.Run(() =>
            {
                // Armed before the Show call: its timer polls every 100 ms and presses the Delete
                // button once the dialog shows it.
                Ui.ClickInNextDialog("Delete");
                result = TaskDialog.ShowDeleteCancelQuestion(null, "Catalogs", "Delete the catalog?", "Its updates stay.");
            });
            Assert.Equal(ButtonId.Delete, result);
        }

        [Fact]
        public void CommandButtonsReturnTheIdOfTheClickedLink()
        {
            ButtonId result = ButtonId.Cancel;
            Ui.Run(() =>
            {
                Ui.ClickInNextDialog("Publish");
                result = TaskDialog.ShowCommandButtons(null, "Publish", "Publish the update?", string.Empty,
                    new[] { new TaskDialogButton(ButtonId.Publish, "Publish"), TaskDialogButtons.Cancel }, TaskDialogIcon.Question);
            });
            Assert.Equal(ButtonId.Publish, result);
        }

        [Fact]
        public void OkCancelCommandButtonsReturnOkWhenOkIsClicked()
        {
            ButtonId result = ButtonId.Cancel;
            Ui.Run(() =>
            {
                // The Ok button is matched by its displayed text, OK.
                Ui.ClickInNextDialog("OK");
                result = TaskDialog.ShowCommandButtons(null, "Publish", "Publish the update?", string.Empty,
                    new[] { TaskDialogButtons.Ok, TaskDialogButtons.Cancel }, TaskDialogIcon.Question);
            });
            Assert.Equal(ButtonId.Ok, result);
        }
    }
}
