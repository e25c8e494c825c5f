/*
 * Supplies the predefined buttons for the task dialogs, each pairing a ButtonId with a label read
 * from Resources.
 */
using SYVIRIO.UserControls.Properties;

namespace SYVIRIO.UserControls.Dialogs
{
    /// <summary>
    /// Every property builds a new TaskDialogButton on each read. Contains and Remove in TaskDialog
    /// therefore match these buttons only through TaskDialogButton's equality, never by reference.
    /// </summary>
    public static class TaskDialogButtons
    {
        #region Interface

        /// <summary>
        /// Cancel's id is the fallback TaskDialog returns for an unclicked dialog or an unknown id,
        /// and TaskDialog makes the Cancel button the default.
        /// </summary>
        public static TaskDialogButton Cancel { get { return new TaskDialogButton(ButtonId.Cancel, Resources.Cancel); } }

        public static TaskDialogButton Close { get { return new TaskDialogButton(ButtonId.Close, Resources.Close); } }

        public static TaskDialogButton Continue { get { return new TaskDialogButton(ButtonId.Continue, Resources.Continue); } }

        public static TaskDialogButton ContinueEditing { get { return new TaskDialogButton(ButtonId.ContinueEditing, Resources.ContinueEditing); } }

        public static TaskDialogButton ContinueWithoutSaving { get { return new TaskDialogButton(ButtonId.ContinueWithoutSaving, Resources.ContinueWithoutSaving); } }
        
        public static TaskDialogButton ContinueWorking { get { return new TaskDialogButton(ButtonId.ContinueWorking, Resources.ContinueWorking); } }
                
        public static TaskDialogButton Copy { get { return new TaskDialogButton(ButtonId.Copy, Resources.Copy); } }

        public static TaskDialogButton Delete { get { return new TaskDialogButton(ButtonId.Delete, Resources.Delete); } }

        public static TaskDialogButton Exit { get { return new TaskDialogButton(ButtonId.Exit, Resources.Exit); } }

        public static TaskDialogButton Install { get { return new TaskDialogButton(ButtonId.Install, Resources.Install); } }

        public static TaskDialogButton No { get { return new TaskDialogButton(ButtonId.No, Resources.No); } }

        /// <summary>
        /// Ok paired with Cancel, and nothing else, makes ShowCommandLinkCore switch from command
        /// links to the standard OK and Cancel buttons.
        /// </summary>
        public static TaskDialogButton Ok { get { return new TaskDialogButton(ButtonId.Ok, Resources.OK); } }

        public static TaskDialogButton Overwrite { get { return new TaskDialogButton(ButtonId.Overwrite, Resources.Overwrite); } }

        public static TaskDialogButton Rename { get { return new TaskDialogButton(ButtonId.Rename, Resources.Rename); } }
        
        /// <summary>
        /// Retry is used by ShowRetryCancel, which shows it together with Cancel.
        /// </summary>
        public static TaskDialogButton Retry { get { return new TaskDialogButton(ButtonId.Retry, Resources.Retry); } }

        public static TaskDialogButton Save { get { return new TaskDialogButton(ButtonId.Save, Resources.Save); } }
        
        public static TaskDialogButton Update { get { return new TaskDialogButton(ButtonId.Update, Resources.Update); } }

        public static TaskDialogButton Yes { get { return new TaskDialogButton(ButtonId.Yes, Resources.Yes); } }

        #endregion
    }
}
