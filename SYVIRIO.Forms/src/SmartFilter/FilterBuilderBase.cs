/*
 * Checks the name typed for a smart filter group and decides how the group should be saved, asking
 * the user through message boxes and a rename/copy dialog. The protected constructor captures the
 * group, its original name, the scheduled filter's name, the earlier filters and the mode.
 * EvaluateSaveOption then reads the text control and checks that the name is valid, whether it
 * collides with an existing filter and whether it breaks the scheduled-filter rule, and returns a
 * SaveOption. Along the way it may replace Group with an existing filter being overwritten or with
 * a new copy, so callers should read Group after the call. Comparisons against other filters'
 * names ignore case under the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Forms.SmartFilter
{
    public class FilterBuilderBase : SmsCustomDialog
    {
        /// <summary>
        /// Set only by EvaluateSaveOption; the prompt helpers read this field and _textControl, so
        /// those helpers are usable only during or after that call.
        /// </summary>
        private string _newFilterName;
        private Control _textControl;
        /// <summary>
        /// The name the group had at construction; it is compared with the typed name to detect a
        /// rename and is not updated when _group is replaced.
        /// </summary>
        private readonly string _originalName;
        private readonly FilterBuilderMode _mode;
        private readonly string _scheduledFilterName;
        /// <summary>
        /// May be null or empty, in which case no name ever counts as a duplicate.
        /// </summary>
        private readonly IList<SmartFilterGroup> _previousFilters;
        private SmartFilterGroup _group;

        public FilterBuilderBase()
        {
        }

        protected internal FilterBuilderBase(SmartFilterGroup group, string scheduledFilterName, IList<SmartFilterGroup> previousFilters, FilterBuilderMode mode)
        {
            Argument.NotNull(group, nameof(group));
            _group = group;

            _originalName = _group.Name;
            _scheduledFilterName = scheduledFilterName;
            _previousFilters = previousFilters;
            _mode = mode;
        }

        public SmartFilterGroup Group
        {
            get
            {
                return _group;
            }
        }

        /// <summary>
        /// Returns Cancel after any error or declined prompt; otherwise it returns Save, Rename,
        /// SaveCopy or whatever option the rename dialog reports.
        /// </summary>
        internal SaveOption EvaluateSaveOption(Control textControl)
        {
            if (InvalidFilterName(textControl))
            {
                return SaveOption.Cancel;
            }
            // Stored only after validation passes; the Prompt helpers below focus this stored
            // control, while InvalidFilterName uses its parameter directly.
            _textControl = textControl;

            _newFilterName = textControl.Text;
            // Any ordinal difference counts as a new name; the next flag narrows that to a change
            // of case only, e.g. "Errors" to "errors" sets both flags, while "Errors" to
            // "Warnings" sets only this one.
            var saveAsFilterName = !String.Equals(_originalName, _newFilterName, StringComparison.Ordinal);
            var ignoreCaseDiffCase = saveAsFilterName && string.Equals(_originalName, _newFilterName, StringComparison.CurrentCultureIgnoreCase);

            // The lookup ignores case, so a case-only rename can match a filter that carries the
            // original name; the ignoreCaseDiffCase checks below keep that match from being
            // treated as a collision.
            var existingDuplicateName = GetDuplicateFilterByName(_newFilterName);
            var hasExistingDuplicateName = existingDuplicateName != null;
            // A read-only match blocks saving in every mode, even for a case-only change.
            if (hasExistingDuplicateName && existingDuplicateName.IsReadOnly)
            {
                PromptCannotReplaceSystemFilter();
                return SaveOption.Cancel;
            }

            // The following 2 cases don't apply when only the cases are different
            if (!ignoreCaseDiffCase && hasExistingDuplicateName)
            {
                // Overwriting applies to new filters and to edits that change the name; an edit
                // that keeps its exact name skips this branch.
                if (_mode == FilterBuilderMode.New || (_mode == FilterBuilderMode.Edit && saveAsFilterName))
                {
                    // HasFlag on the combined mask is true when a group's types hold no flag
                    // besides SortKeyIncluded and SortKeyRemoved, including no flags at all; a
                    // conflict is reported when exactly one of the two groups passes that test.
                    if (((GroupTypes.SortKeyIncluded | GroupTypes.SortKeyRemoved).HasFlag(_group.FilterGroupTypes) &&
                         !(GroupTypes.SortKeyIncluded | GroupTypes.SortKeyRemoved).HasFlag(existingDuplicateName.FilterGroupTypes)) ||
                        (!(GroupTypes.SortKeyIncluded | GroupTypes.SortKeyRemoved).HasFlag(_group.FilterGroupTypes) &&
                         (GroupTypes.SortKeyIncluded | GroupTypes.SortKeyRemoved).HasFlag(existingDuplicateName.FilterGroupTypes)))
                    {
                        ShowErrorDialog(String.Format(CultureInfo.CurrentCulture, SmartFilterResources.FilterNameSaveNameConflict, _newFilterName), SmartFilterResources.SmartFilter);
                        textControl.Focus();
                        return SaveOption.Cancel;
                    }
                    if (!PromptOverwriteFilter())
                    {
                        return SaveOption.Cancel;
                    }
                    // Once the user agrees, the existing filter becomes the group to save, and
                    // result stays Save.
                    _group = existingDuplicateName;
                }
            }

            var result = SaveOption.Save;
            // Only an edit whose new name collides with nothing, or whose name changes only in
            // case, reaches the rename choice.
            if (saveAsFilterName && (!hasExistingDuplicateName || ignoreCaseDiffCase) && _mode == FilterBuilderMode.Edit)
            {
                var originalDuplicateName = GetDuplicateFilterByName(_originalName);
                var originalNameIsDisallowed = originalDuplicateName != null && originalDuplicateName.IsReadOnly;
                // A case-only change renames without asking; otherwise the dialog receives
                // disallowRename, which is true when the original name belongs to a read-only
                // filter.
                result = ignoreCaseDiffCase
                    ? SaveOption.Rename
                    : PromptRenameCopyCancel(originalNameIsDisallowed);
                if (result == SaveOption.Cancel)
                {
                    return SaveOption.Cancel;
                }

                if (result == SaveOption.SaveCopy)
                {
                    // The copy takes the new name, and _group now refers to the copy rather than
                    // to the edited group.
                    _group = _group.Copy(_newFilterName);
                }
            }

            // Now detect if we are trying to rename the scheduled filter.
            // Saving a copy or changing only the case is allowed.
            if (saveAsFilterName && !ignoreCaseDiffCase && result != SaveOption.SaveCopy && IsFilterScheduled(_originalName))
            {
                // Save and Rename under a new name are both blocked here, even after an overwrite
                // was confirmed; e.g. a scheduled "Daily" edited to "Weekly" and chosen as Rename
                // returns Cancel.
                PromptCannotRenameScheduledFilter();
                return SaveOption.Cancel;
            }

            return result;
        }

        internal bool IsFilterScheduled(string filterName)
        {
            // A null or empty name on either side means nothing is scheduled, so the method
            // returns false.
            if (string.IsNullOrEmpty(filterName) || string.IsNullOrEmpty(_scheduledFilterName))
            {
                return false;
            }

            return string.Equals(filterName, _scheduledFilterName, StringComparison.CurrentCultureIgnoreCase);
        }

        internal void ShowErrorDialog(string text, string caption)
        {
            MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Only new, editable filters without rules get an empty rule by default.
        /// </summary>
        internal bool ShouldAddEmptyFilterByDefault(IEnumerable<SmartFilterRule> filters)
        {
            return filters.IsEmpty() && _mode == FilterBuilderMode.New && !_group.IsReadOnly;
        }

        private bool InvalidFilterName(Control textControl)
        {
            // A blank name, a whitespace-only name or any name containing a double quote is
            // rejected, and focus goes back to the field.
            if (String.IsNullOrWhiteSpace(textControl.Text) ||
                textControl.Text.Contains("\""))
            {
                ShowErrorDialog(SmartFilterResources.FilterNameSavePromptMessage, SmartFilterResources.SmartFilter);
                textControl.Focus();
                return true;
            }
            return false;
        }

        private SmartFilterGroup GetDuplicateFilterByName(string filterName)
        {
            if (_previousFilters == null || _previousFilters.Count == 0)
            {
                return null;
            }

            // When several names differ only by case, the first match in list order is returned.
            return _previousFilters
                .FirstOrDefault(sf => string.Equals(sf.Name, filterName, StringComparison.CurrentCultureIgnoreCase));
        }

        private void PromptCannotRenameScheduledFilter()
        {
            ShowErrorDialog(SmartFilterResources.CannotRenameScheduledFilter, SmartFilterResources.SmartFilter);
            _textControl.Focus();
        }

        private void PromptCannotReplaceSystemFilter()
        {
            ShowErrorDialog(SmartFilterResources.CannotReplaceStandardFilter, SmartFilterResources.SmartFilter);
            _textControl.Focus();
        }

        private bool PromptOverwriteFilter()
        {
            // Focus moves back to the name box before the Yes/No prompt, and only Yes allows the
            // overwrite.
            _textControl.Focus();
            var text = String.Format(CultureInfo.CurrentCulture, SmartFilterResources.OverwritePrompt_1, _newFilterName);
            var result = MessageBox.Show(this, text, SmartFilterResources.SmartFilter, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result == DialogResult.Yes;
        }

        private SaveOption PromptRenameCopyCancel(bool disallowRename)
        {
            // The dialog is disposed on both paths; Cancel maps straight to SaveOption.Cancel, and
            // any other close returns the option the dialog recorded.
            using (var dialog = new RenameCopyCancel(_originalName, _newFilterName, disallowRename))
            {
                var result = dialog.ShowDialog(this);
                if (result == DialogResult.Cancel)
                {
                    _textControl.Focus();
                    return SaveOption.Cancel;
                }
                _textControl.Focus();
                return dialog.SaveOption;
            }
        }
    }

    public enum FilterBuilderMode
    {
        New, // Either adding a new filter or copying one
        Edit // Edits an existing filter
    }
    enum SaveOption
    {
        None,
        Cancel,
        Rename,
        Save,
        SaveCopy
    }
}
