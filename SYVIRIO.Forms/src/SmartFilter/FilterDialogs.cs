/*
 * Handles the dialog side of saving, renaming, overwriting and deleting smart filters from a
 * filter builder. AskForSaveOptionAsync makes the save decision. It looks for a name conflict and
 * may pass control to the overwrite check or the rename/copy prompt. It then records the chosen
 * target on the controller's FilterToReplace and uses IsFilterScheduled to block replacing a
 * scheduled filter. The Try methods run controller save, overwrite, delete and schedule calls
 * through SaveFilterInteractionAsync and return its bool. Awaits use ConfigureAwait(true) so code
 * that shows dialogs after them resumes on the captured context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms.SmartFilter
{
    internal static class FilterDialogs
    {
        /// <summary>
        /// Returns Replace, SaveAsNew or Canceled. The starting choice is Replace when another
        /// filter already holds newFilterName and SaveAsNew otherwise; the branches below may
        /// change it after asking the user.
        /// </summary>
        internal static async Task<SaveOption> AskForSaveOptionAsync(IWin32Window owner, FilterBuilderBaseController filterBuilderController, string newFilterName, CancellationToken cancellationToken)
        {
            FilterNameChangeOption filterNameChangeOption = filterBuilderController.EvaluateFilterNameChange(filterBuilderController.OriginalName, newFilterName);
            SmartFilterGroup filterToReplace = filterBuilderController.FindFilterWithNameConflicts(newFilterName, filterBuilderController.SmartFiltersController);
            SaveOption saveOption = (filterToReplace != null) ? SaveOption.Replace : SaveOption.SaveAsNew;

            // The overwrite check applies only when the editor overwrites a conflicting filter,
            // and it can return only Replace or Canceled.
            if (saveOption == SaveOption.Replace && filterNameChangeOption == FilterNameChangeOption.EditorOverwritesFilter)
            {
                saveOption = OverwriteExistingFilterCheck(owner, newFilterName, filterBuilderController.CurrentFilter, filterToReplace);
            }
            else if (filterBuilderController.OriginalFilter != null && filterBuilderController.OriginalFilter.FilterCategory != FilterCategory.BRLocal && filterNameChangeOption != FilterNameChangeOption.NoChange)
            {
                // Reached when a non-BRLocal original filter's name changed. A Rename option sets
                // disallowCopy, so only Rename and Cancel are offered. Choosing Rename gives
                // Replace, and the original filter then replaces any conflict found above as the
                // filter to replace.
                saveOption = PromptRenameCopyCancel(owner, filterNameChangeOption == FilterNameChangeOption.Rename, filterBuilderController.OriginalName, newFilterName);
                if (saveOption == SaveOption.Replace)
                {
                    filterToReplace = filterBuilderController.OriginalFilter;
                }
            }

            // Stored before the schedule check, and even when the result is Canceled. Whenever
            // saveOption is Replace this is non-null, because it came from the conflict lookup or
            // from OriginalFilter.
            filterBuilderController.FilterToReplace = filterToReplace;
            // A true result lets the choice stand. Canceled and SaveAsNew always pass, so only
            // replacing a scheduled filter reaches the error below.
            if (await IsFilterScheduled(filterToReplace, filterNameChangeOption, saveOption, cancellationToken).ConfigureAwait(true))
            {
                return saveOption;
            }

            // Any earlier choice, Replace included, becomes Canceled here.
            TaskDialog.ShowOkError(SmartFilterResources.CannotRenameScheduledFilter, SmartFilterResources.SmartFilter);
            saveOption = SaveOption.Canceled;
            return saveOption;
        }

        /// <summary>
        /// Returns false without showing anything when the static name check fails; only a clash
        /// with a default filter shows an error.
        /// </summary>
        internal static bool IsFilterNameValid(string newFilterName, FilterBuilderBaseController filterBuilderController)
        {
            if (!FilterBuilderBaseController.IsFilterNameValid(newFilterName))
            {
                return false;
            }

            if (filterBuilderController.NameConflictWithDefaultFilter(newFilterName))
            {
                TaskDialog.ShowOkError(SmartFilterResources.CannotReplaceDefaultFilter, SmartFilterResources.SmartFilter);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the call is not a Rename or EditorOverwritesFilter paired with
        /// Replace, or when the filter is not scheduled. The filter is queried only in that replace
        /// case, so it must be non-null there.
        /// </summary>
        internal static async Task<bool> IsFilterScheduled(SmartFilterGroup filter, FilterNameChangeOption filterNameChangeOption, SaveOption saveOption, CancellationToken cancellationToken)
        {
            bool isFilterScheduled = !((filterNameChangeOption == FilterNameChangeOption.EditorOverwritesFilter || filterNameChangeOption == FilterNameChangeOption.Rename) && saveOption == SaveOption.Replace);
            if (!isFilterScheduled)
            {
                // Example: a Rename with Replace on a scheduled filter makes
                // FilterIsScheduledAsync return true, so the method returns false.
                isFilterScheduled = !await filter.FilterIsScheduledAsync(cancellationToken).ConfigureAwait(true);
            }

            return isFilterScheduled;
        }

        /// <summary>
        /// Cancels with an error when exactly one of the two filters has its group types contained
        /// in GroupTypes.Multiple; the two lines below form an exclusive or. Otherwise it asks the
        /// user and returns Replace only when Overwrite is chosen.
        /// </summary>
        internal static SaveOption OverwriteExistingFilterCheck(IWin32Window owner, string newFilterName, SmartFilterGroup currentFilter, SmartFilterGroup existingFilter)
        {
            // Enum.HasFlag on Multiple is true when every bit of the argument is also set in
            // Multiple, and also when the argument has no bits set.
            bool overwriteConflict = GroupTypes.Multiple.HasFlag(currentFilter.FilterGroupTypes) && !GroupTypes.Multiple.HasFlag(existingFilter.FilterGroupTypes);
            overwriteConflict |= !GroupTypes.Multiple.HasFlag(currentFilter.FilterGroupTypes) && GroupTypes.Multiple.HasFlag(existingFilter.FilterGroupTypes);
            if (overwriteConflict)
            {
                string message = string.Format(CultureInfo.CurrentCulture, SmartFilterResources.FilterNameSaveNameConflict, newFilterName);
                TaskDialog.ShowOkError(message, SmartFilterResources.SmartFilter);
                return SaveOption.Canceled;
            }

            if (PromptOverwriteFilter(owner, existingFilter.Name))
            {
                return SaveOption.Replace;
            }

            return SaveOption.Canceled;
        }

        /// <summary>
        /// Returns true only for the Overwrite button; Cancel or closing the dialog gives false.
        /// </summary>
        internal static bool PromptOverwriteFilter(IWin32Window owner, string filterFullName)
        {
            string summary = string.Format(CultureInfo.CurrentCulture, SmartFilterResources.OverwritePrompt_1, filterFullName);
            ButtonId result = TaskDialog.ShowStandardButtons(owner, SmartFilterResources.SmartFilter, summary, string.Empty, new TaskDialogButton[] { TaskDialogButtons.Overwrite, TaskDialogButtons.Cancel }, TaskDialogIcon.Information);
            return result == TaskDialogButtons.Overwrite.Id;
        }

        /// <summary>
        /// Maps the pressed button to a save option: Rename to Replace, Copy to SaveAsNew, and
        /// Cancel or any other result to Canceled.
        /// </summary>
        internal static SaveOption PromptRenameCopyCancel(IWin32Window owner, bool disallowCopy, string originalFilterName, string newFilterName)
        {
            TaskDialogButton[] buttons = disallowCopy ? new TaskDialogButton[] { TaskDialogButtons.Rename, TaskDialogButtons.Cancel } : new TaskDialogButton[] { TaskDialogButtons.Rename, TaskDialogButtons.Copy, TaskDialogButtons.Cancel };
            string oldFilterName = string.Format(CultureInfo.CurrentCulture, Resources.OldFilterName_1, originalFilterName);
            string updatedFilterName = string.Format(CultureInfo.CurrentCulture, Resources.NewFilterName_1, newFilterName);
            // Puts the old and new names on separate lines of the dialog's detail text.
            string content = string.Format(CultureInfo.CurrentCulture, "{0}\n{1}", oldFilterName, updatedFilterName);

            ButtonId result = TaskDialog.ShowStandardButtons(owner, Resources.SaveFilterTitle, Resources.FilterNameChangedPrompt, content, buttons, TaskDialogIcon.Warning);
            switch (result)
            {
                case ButtonId.Rename:
                    return SaveOption.Replace;
                case ButtonId.Copy:
                    return SaveOption.SaveAsNew;
                default:
                    return SaveOption.Canceled;
            }
        }

        /// <summary>
        /// Each Try method passes its controller call as a delegate to SaveFilterInteractionAsync,
        /// together with the owner window, and returns that method's bool unchanged.
        /// </summary>
        internal static async Task<bool> TryDeleteFilterAsync(IWin32Window owner, FilterBuilderBaseController filterBuilderBaseController, SmartFilterGroup filterToRemove, CancellationToken cancellationToken)
        {
            return await filterBuilderBaseController.SaveFilterInteractionAsync(owner, () => filterBuilderBaseController.DeleteFilterAsync(filterToRemove, cancellationToken), cancellationToken).ConfigureAwait(true);
        }

        internal static async Task<bool> TryGetIsFilterScheduledAsync(IWin32Window owner, FilterBuilderBaseController filterBuilderController, Action<bool> result, CancellationToken cancellationToken)
        {
            // The bool return reports the interaction, so the schedule answer comes out through
            // the result callback. The callback is called only if the delegate runs, after the
            // schedule is fetched and judged by IsCurrentFilterScheduled.
            return await filterBuilderController.SaveFilterInteractionAsync(owner, async () => result(filterBuilderController.IsCurrentFilterScheduled(await filterBuilderController.GetCurrentFilterScheduleAsync(cancellationToken).ConfigureAwait(true))), cancellationToken).ConfigureAwait(true);
        }

        internal static async Task<bool> TryOverwriteFilterAsync(IWin32Window owner, FilterBuilderBaseController filterBuilderBaseController, SmartFilterGroup filterToSave, SmartFilterGroup filterToRemove, IReadOnlyList<SmartFilterGroup> referencingCompositesToUpdate, CancellationToken cancellationToken)
        {
            // The filter to save, the filter to remove and the composites that reference it are
            // passed to OverwriteFilterAsync in a single call.
            return await filterBuilderBaseController.SaveFilterInteractionAsync(owner, () => filterBuilderBaseController.OverwriteFilterAsync(filterToSave, filterToRemove, referencingCompositesToUpdate, cancellationToken), cancellationToken).ConfigureAwait(true);
        }

        internal static async Task<bool> TrySaveFilterAsync(IWin32Window owner, FilterBuilderBaseController filterBuilderBaseController, SmartFilterGroup filterToSave, CancellationToken cancellationToken)
        {
            return await filterBuilderBaseController.SaveFilterInteractionAsync(owner, () => filterBuilderBaseController.SaveFilterAsync(filterToSave, cancellationToken), cancellationToken).ConfigureAwait(true);
        }
    }
}
