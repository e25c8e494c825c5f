/*
 * Shows modal task dialogs through the WindowsTaskDialog wrapper and returns the button the user
 * chose as a ButtonId. The public overloads fill in the owner, icon, secondary text or a fixed
 * button set, then pass the request to one of two cores. The array-based ShowStandardButtons shows
 * plain buttons, and ShowCommandLinkCore, reached through ShowCommandButtons, shows command links.
 * Each core gives every button a click handler that stores its id in a captured local and closes
 * the dialog. It then calls Show and returns that local, which starts out as the Cancel id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using MELRERO.Core;
using SYVIRIO.UserControls.MS.TaskDialogs;
using SYVIRIO.UserControls.Properties;
using System.ComponentModel;

namespace SYVIRIO.UserControls.Dialogs
{
    /// <summary>
    /// Holds no state of its own: every call creates and disposes its own dialog, so separate calls
    /// share nothing.
    /// </summary>
    public static class TaskDialog
    {
        #region Interface

        /// <summary>
        /// Of the public methods shown, only this one rejects a null owner. Any outcome other than
        /// the action's own id maps to DialogResult.Cancel, and that includes closing the dialog
        /// with no button click.
        /// </summary>
        public static DialogResult ShowActionCancelQuestion(IWin32Window owner, [Localizable(true)] string text, [Localizable(true)] string caption, TaskDialogButton action)
        {
            Argument.NotNull(owner, "owner");

            var result = ShowStandardButtons(owner,
                    caption,
                    text,
                    string.Empty,
                    new[] { action, TaskDialogButtons.Cancel },
                    TaskDialogIcon.Question);

            // Both sides of the comparison are ButtonId values, so with the Delete button
            // DialogResult.Yes comes back only when the Delete id was stored by its click handler.
            return result != action.Id ? DialogResult.Cancel : DialogResult.Yes;
        }

        public static ButtonId ShowCommandButtons(IWin32Window owner, [Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton[] buttons,
            TaskDialogIcon icon)
        {
            // ShowCommandLinkCore opens no theming scope of its own, so this scope is the only one
            // that covers the command-link dialog while it is shown.
            using (new EnableThemingInScope())
            {
                return ShowCommandLinkCore(owner, title, primaryMessage, secondaryMessage, buttons, icon);
            }
        }

        public static ButtonId ShowDeleteCancelQuestion(IWin32Window owner, [Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage,
                new[] { TaskDialogButtons.Delete, TaskDialogButtons.Cancel }, TaskDialogIcon.Question);
        }

        public static ButtonId ShowDeleteCancelWarning(IWin32Window owner, [Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage,
                new[] { TaskDialogButtons.Delete, TaskDialogButtons.Cancel }, TaskDialogIcon.Warning);
        }

        public static ButtonId ShowOkCancelQuestion([Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            // Overloads without an owner pass null, which SetDefaults turns into a zero window
            // handle, so the dialog has no owner window.
            return ShowOkCancelQuestion(null, title, primaryMessage, secondaryMessage);
        }

        public static ButtonId ShowOkCancelQuestion(IWin32Window owner, [Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage,
                new[] { TaskDialogButtons.Ok, TaskDialogButtons.Cancel }, TaskDialogIcon.Question);
        }

        public static ButtonId ShowOkCancelQuestion(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            return ShowOkCancelQuestion(owner, title, primaryMessage, null);
        }

        public static ButtonId ShowOkCancelWarning(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            return ShowStandardButtons(owner, title, primaryMessage, string.Empty,
                new[] { TaskDialogButtons.Ok, TaskDialogButtons.Cancel }, TaskDialogIcon.Warning);
        }

        public static void ShowOkError([Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            ShowOkError(null, primaryMessage, secondaryMessage);
        }

        public static void ShowOkError(IWin32Window owner, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            // The error overloads ignore any caller title and always use the localized error title
            // from Resources.
            ShowStandardButtons(owner, Resources.ErrorTitle, primaryMessage, secondaryMessage,
                new[] { TaskDialogButtons.Ok }, TaskDialogIcon.Error);
        }

        public static void ShowOkError([Localizable(true)] string primaryMessage)
        {
            ShowOkError(null, primaryMessage, string.Empty);
        }

        public static void ShowOkError(IWin32Window owner, [Localizable(true)] string primaryMessage)
        {
            ShowStandardButtons(owner, Resources.ErrorTitle, primaryMessage, string.Empty, new[] { TaskDialogButtons.Ok },
                TaskDialogIcon.Error);
        }

        public static void ShowOkInformational([Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            ShowOkInformational(null, title, primaryMessage);
        }

        public static void ShowOkInformational(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            ShowStandardButtons(owner, title, primaryMessage, string.Empty, new[] { TaskDialogButtons.Ok },
                TaskDialogIcon.Information);
        }

        public static void ShowOkWarning([Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            ShowOkWarning(null, title, primaryMessage, secondaryMessage);
        }

        public static void ShowOkWarning(IWin32Window owner, [Localizable(true)] string title,
            [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, new[] { TaskDialogButtons.Ok },
                TaskDialogIcon.Warning);
        }

        public static void ShowOkWarning([Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            ShowOkWarning(null, title, primaryMessage, string.Empty);
        }

        public static void ShowOkWarning(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage)
        {
            ShowOkWarning(owner, title, primaryMessage, string.Empty);
        }

        public static ButtonId ShowRetryCancel(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage)
        {
            // Retry is paired with the error icon rather than a question icon, because this prompt
            // follows a failure.
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, new[] { TaskDialogButtons.Retry, TaskDialogButtons.Cancel }, TaskDialogIcon.Error);
        }

        public static ButtonId ShowStandardButtons(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, params TaskDialogButton[] buttons)
        {
            // With no icon argument, this params overload shows the dialog without an icon.
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, buttons, TaskDialogIcon.None);
        }

        public static ButtonId ShowStandardButtons(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton button, TaskDialogIcon icon)
        {
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, new[] { button }, icon);
        }

        public static ButtonId ShowStandardButtons(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton first, TaskDialogButton second, TaskDialogIcon icon)
        {
            return ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, new[] { first, second }, icon);
        }

        public static void ShowOkButton(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogIcon icon)
        {
            ShowStandardButtons(owner, title, primaryMessage, secondaryMessage, new[] { TaskDialogButtons.Ok }, icon);
        }

        public static ButtonId ShowStandardButtons([Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton[] buttons, TaskDialogIcon icon)
        {
            return ShowStandardButtons(null, title, primaryMessage, secondaryMessage, buttons, icon);
        }

        public static ButtonId ShowStandardButtons(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton[] buttons, TaskDialogIcon icon)
        {
            // A null array is rejected before the theming scope is entered or a dialog is created.
            Argument.NotNull(buttons, nameof(buttons));

            using (new EnableThemingInScope())
            {
                ButtonId taskDialogResult;

                using (WindowsTaskDialog dialog = new WindowsTaskDialog())
                {
                    // TaskDialogButtons.Cancel returns a new instance on every read, so this match
                    // depends on how TaskDialogButton defines equality.
                    bool cancelable = buttons.Contains(TaskDialogButtons.Cancel);

                    SetDefaults(owner, title, primaryMessage, secondaryMessage, icon, dialog, cancelable);

                    // The result starts as Cancel, so if the dialog closes without any click
                    // handler running, Cancel is what the caller gets.
                    taskDialogResult = TaskDialogButtons.Cancel.Id;

                    // Each public button is wrapped in the native button type through that type's
                    // constructor before it is added to the dialog.
                    foreach (SYVIRIO.UserControls.MS.TaskDialogs.TaskDialogButton tdb in buttons.Select(tdb => new SYVIRIO.UserControls.MS.TaskDialogs.TaskDialogButton(tdb)))
                    {
                        SYVIRIO.UserControls.MS.TaskDialogs.TaskDialogButton button = tdb;

                        // When Cancel is in the set it becomes the default button, so pressing
                        // Enter right away does not confirm a destructive action such as Delete.
                        button.Default = button.Id == (int)TaskDialogButtons.Cancel.Id;

                        button.Click += (sender, args) =>
                        {
                            // An Id that is not a defined ButtonId value falls back to the Cancel
                            // id instead of being cast to an undefined enum value.
                            taskDialogResult = Enum.IsDefined(typeof(ButtonId), button.Id) ? (ButtonId)button.Id : TaskDialogButtons.Cancel.Id;
                            dialog.Close();
                        };

                        dialog.Controls.Add(button);
                    }

                    dialog.Show();

                    // The value is read after Show returns, so it holds whatever the last click
                    // handler stored while the dialog was open.
                    return taskDialogResult;
                }
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// The native icon set used here has no question icon, so Question is shown with the
        /// Information icon. None and any unlisted value map to no icon.
        /// </summary>
        private static TaskDialogStandardIcon Map(TaskDialogIcon icon)
        {
            switch (icon)
            {
                case TaskDialogIcon.Error:
                    return TaskDialogStandardIcon.Error;

                case TaskDialogIcon.Warning:
                    return TaskDialogStandardIcon.Warning;

                case TaskDialogIcon.Information:
                case TaskDialogIcon.Question:
                    return TaskDialogStandardIcon.Information;

                default:
                    return TaskDialogStandardIcon.None;
            }
        }

        /// <summary>
        /// Sets owner, caption, icon and cancel behaviour, then places the two message texts. A
        /// single message always goes into Text, so it appears as body text rather than as the bold
        /// instruction line.
        /// </summary>
        private static void SetDefaults(IWin32Window owner, string title, string instructionText, string text, TaskDialogIcon icon, WindowsTaskDialog dialog, bool cancelable)
        {
            dialog.OwnerWindowHandle = owner?.Handle ?? IntPtr.Zero;
            dialog.DetailsExpanded = false;
            dialog.Cancelable = cancelable;
            dialog.Icon = Map(icon);
            dialog.Caption = title;

            // Example: primary "Delete file?" with an empty secondary gives Text "Delete file?"
            // and leaves InstructionText unset. Whitespace-only text counts as empty.
            if (string.IsNullOrWhiteSpace(instructionText) && !string.IsNullOrWhiteSpace(text))
            {
                dialog.Text = text;
            }
            else if (string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(instructionText))
            {
                dialog.Text = instructionText;
            }
            else
            {
                // This branch runs when both texts are present or both are blank, and only here is
                // InstructionText assigned.
                dialog.Text = text;
                dialog.InstructionText = instructionText;
            }

            dialog.ExpansionMode = TaskDialogExpandedDetailsLocation.Hide;
        }

        /// <summary>
        /// Shows each button as a command link, except that Cancel becomes the standard Cancel
        /// button and a pure OK plus Cancel pair becomes the standard OK and Cancel buttons.
        /// </summary>
        private static ButtonId ShowCommandLinkCore(IWin32Window owner, [Localizable(true)] string title, [Localizable(true)] string primaryMessage, [Localizable(true)] string secondaryMessage, TaskDialogButton[] buttons, TaskDialogIcon icon)
        {
            // Unlike ShowStandardButtons, this core marks no default button and relies on the
            // theming scope opened by its caller.
            Argument.NotNull(buttons, nameof(buttons));

            ButtonId taskDialogResult;

            using (WindowsTaskDialog dialog = new WindowsTaskDialog())
            {
                // Dialog defaults

                bool cancelable = buttons.Contains(TaskDialogButtons.Cancel);
                // This flag only says OK is present. The standard OK and Cancel layout also needs
                // Cancel and exactly two buttons.
                bool canUseOkCancel = buttons.Contains(TaskDialogButtons.Ok);

                dialog.OwnerWindowHandle = owner?.Handle ?? IntPtr.Zero;
                dialog.DetailsExpanded = false;
                dialog.Cancelable = cancelable;
                dialog.Icon = Map(icon);
                dialog.Caption = title;
                dialog.InstructionText = primaryMessage;
                dialog.Text = secondaryMessage;

                dialog.ExpansionMode = TaskDialogExpandedDetailsLocation.Hide;

                bool useStandardOk = false;

                // This branch is taken only for exactly two buttons, OK and Cancel. All custom
                // buttons are dropped here and the standard OK and Cancel buttons are used.
                if (canUseOkCancel && cancelable && buttons.Length == 2)
                {
                    // If the button list contains only an Ok and a Cancel button, use the
                    // standard Ok button instead of command links.

                    buttons = Array.Empty<TaskDialogButton>();
                    // The standard OK has no click handler, so its result is recovered from the
                    // value that Show returns.
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok | TaskDialogStandardButtons.Cancel;
                    useStandardOk = true;
                }
                else if (cancelable && buttons.Length > 1)
                {
                    // The common "Cancel" button is special. We have to remove it from the collection of command
                    // link buttons and use the common "Cancel" button instead.

                    List<TaskDialogButton> list = buttons.ToList();
                    // List.Remove deletes only the first element equal to a fresh Cancel instance.
                    // A lone Cancel takes neither branch and is shown as a command link.
                    list.Remove(TaskDialogButtons.Cancel);

                    buttons = list.ToArray();
                    dialog.StandardButtons = TaskDialogStandardButtons.Cancel;
                }

                // Pressing the standard Cancel button, or closing the dialog, runs no click
                // handler, so the result stays at this Cancel id.
                taskDialogResult = TaskDialogButtons.Cancel.Id;

                foreach (TaskDialogButton tdb in buttons)
                {
                    // The link's name carries the button id as invariant-culture digits. For
                    // example, an id of 7 becomes the name "7".
                    TaskDialogCommandLink button = new TaskDialogCommandLink(((int)tdb.Id).ToString(NumberFormatInfo.InvariantInfo), tdb.PrimaryText, tdb.SecondaryText);
                    button.Click += (sender, args) =>
                    {
                        // The handler parses the name back with the same invariant culture, so the
                        // round trip does not depend on the current culture.
                        int x = Convert.ToInt32(button.Name, NumberFormatInfo.InvariantInfo);
                        taskDialogResult = Enum.IsDefined(typeof(ButtonId), x)
                            ? (ButtonId)x
                            : TaskDialogButtons.Cancel.Id;
                        dialog.Close();
                    };
                    dialog.Controls.Add(button);
                }

                TaskDialogResult shownResult = dialog.Show();
                // Only in the standard OK and Cancel layout can an OK result come from Show rather
                // than from a click handler.
                if (useStandardOk && shownResult == TaskDialogResult.Ok)
                {
                    taskDialogResult = TaskDialogButtons.Ok.Id;
                }
            }

            return taskDialogResult;
        }

        #endregion
    }
}
