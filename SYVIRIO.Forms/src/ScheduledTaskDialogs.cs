using System.Globalization;
using System.Threading;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;
using Button = SYVIRIO.UserControls.Dialogs.TaskDialogButton;
using WindowOwner = System.Windows.Forms.IWin32Window;

namespace SYVIRIO.Forms
{
	/// <summary>
	/// Short, specific dialogs for showing messages with multiple options
	/// relating to creating, modifying or deleting scheduled tasks.
	/// </summary>
	static class ScheduledTaskDialogs 
	{
		/// <param name="originalOwner">The owner of the task when it was last loaded</param>
		/// <returns>
		/// true if the editor can continue, otherwise false if the task cannot be
		/// successfully saved due to differing ownership and the user does not want to change.
		/// </returns>
		internal static bool AgreeToTakeOwnership(WindowOwner owner, TaskOwner originalOwner)
		{
			// A task already owned by the current user on this machine needs no prompt, so the
			// editor continues silently.
			if (originalOwner.Equals(TaskOwner.FromCurrentUserAndMachine()))
				return true;
			
			const ButtonId
				takeOwnership = ButtonId.Confirm,
				dontTakeOwnership = ButtonId.Discard;

			var takeOwnershipButton = new Button(
				takeOwnership,
				Resources.TakeOwnership);

			var dontTakeOwnershipButton = new Button(
				dontTakeOwnership,
				Resources.DoNotTakeOwnershipPrimary,
				Resources.DoNotTakeOwnershipSecondary);

			// The resource string takes two arguments, user then machine, in that order.
			string message = string.Format(
				CultureInfo.CurrentCulture,
				Resources.QueryChangeOwner_2,
				originalOwner.User, originalOwner.Machine);

			ButtonId pressedButton = TaskDialog.ShowCommandButtons(owner,
				Resources.ScheduleTaskCaption,
				message, string.Empty,
				new[] { takeOwnershipButton, dontTakeOwnershipButton },
				TaskDialogIcon.SecurityWarning);

			// Only an explicit take-ownership choice continues; closing the dialog or pressing the
			// other button returns false.
			return (pressedButton == takeOwnershipButton.Id);
		}

		/// <returns>true if the editing window should be closed</returns>
		internal static bool PromptNoChangeMadeLeaveForm(WindowOwner owner)
		{
			var close = new Button(ButtonId.Confirm, Resources.CloseEditor);

			// The editor closes only when the close button is chosen; any other result keeps it
			// open.
			return (TaskDialog.ShowStandardButtons(owner,
				Resources.ScheduleTaskCaption,
				Resources.NoChangesMade, string.Empty,
				new[] { close, TaskDialogButtons.ContinueEditing },
				TaskDialogIcon.SecurityWarning) == close.Id);
		}

		/// <returns>true if the user wants to save anyway</returns>
		internal static async System.Threading.Tasks.Task<bool> VerifyOverwriteExistingTaskAsync(
			WindowOwner owner, ScheduledTask task, CancellationToken cancellationToken)
		{
			const ButtonId
				saveAnyway = ButtonId.Confirm,
				dontSaveAnyway = ButtonId.Discard;

			// ConfigureAwait(true) resumes on the UI thread, which the dialog shown below
			// requires.
			TaskComparison comparison = await AutomationTaskScheduler.
				TryCompareToLatestAsync(task, cancellationToken).ConfigureAwait(true);
			
			string message;

			// Save the task without asking unless it was altered or its state is unknown
			if (comparison != TaskComparison.Altered
				&& comparison != TaskComparison.Unknown)
			{
				return true;
			}

			// The unknown-state case gets its own message, but both cases share the same secondary
			// text.
			message = (comparison == TaskComparison.Unknown) ? 
				Resources.ContinueSaveUnknownTaskState : Resources.ContinueSaveAlthoughTaskHasBeenAltered;

			var saveAnywayButton = new Button(
				saveAnyway,
				Resources.SavePrimary,
				Resources.SaveSecondary);

			var dontSaveAnywayButton = new Button(
				dontSaveAnyway,
				Resources.DontSavePrimary,
				Resources.DontSaveSecondary);

			ButtonId pressedButton = TaskDialog.ShowCommandButtons(owner,
				Resources.ScheduleTaskCaption,
				message,
				Resources.ContinueSaveAlthoughTaskHasBeenAlteredSecondary,
				new[] { saveAnywayButton, dontSaveAnywayButton },
				TaskDialogIcon.Warning);

			// Only an explicit save choice counts as consent; closing the dialog or pressing the
			// other button returns false, as in the ownership prompt.
			return (pressedButton == saveAnywayButton.Id);
		}
	}
}
