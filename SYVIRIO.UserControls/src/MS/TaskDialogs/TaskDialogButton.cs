using System.Globalization;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// A push button of a task dialog. Built from a facade button it takes that button's id and
    /// caption.
    /// </summary>
    public class TaskDialogButton : TaskDialogButtonBase
    {
        public TaskDialogButton()
        {
        }

        public TaskDialogButton(string name, string text) : base(name, text)
        {
        }

        public TaskDialogButton(Dialogs.TaskDialogButton button)
            : base(((int)button.Id).ToString(NumberFormatInfo.InvariantInfo), button.PrimaryText)
        {
            Id = (int)button.Id;
        }
    }
}
