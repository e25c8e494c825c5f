/*
 * Holds a column of FilterPicker rows in componentGroup, all sharing the column list set by
 * SetColumnChoices. Rows are added blank or from a saved rule, removed one at a time while at
 * least one remains, and turned back into rules by SelectFilters.
 */
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Core = MELRERO.Core;

namespace SYVIRIO.Forms.SmartFilter
{
    internal sealed partial class FilterPickerGroup : STUserControl
    {
        /// <summary>
        /// Passed to each new picker; set it with SetColumnChoices before adding rows.
        /// </summary>
        private IReadOnlyList<ColumnDescriptor> _columnChoices;

        public FilterPickerGroup()
        {
            InitializeComponent();
        }

        internal Boolean HasChoices
        {
            // False when no list was set or the list is empty.
            get { return _columnChoices != null && _columnChoices.Count > 0; }
        }

        internal void AddFilterPicker()
        {
            var picker = new FilterPicker(_columnChoices);
            componentGroup.Controls.Add(picker);
            componentGroup.Invalidate();
        }

        internal void AddFilterPicker(SmartFilterRule rule)
        {
            MELRERO.Core.Argument.NotNull(rule, nameof(rule));
            FilterPicker picker = null;
            try
            {
                picker = new FilterPicker(_columnChoices);
                // If any step throws, the unattached picker is disposed and the exception
                // rethrown; the panel is repainted only on success.
                picker.Field = rule.Field;
                picker.SetSearchOperator(rule.SearchOperator);
                picker.SetFilter(rule.SearchText);
                componentGroup.Controls.Add(picker);
            }
            catch (Exception)
            {
                picker?.Dispose();
                throw;
            }

            componentGroup.Invalidate();
        }

        internal void Clear()
        {
            componentGroup.Controls.Clear();
            componentGroup.Invalidate();
        }

        internal void RemoveFilterPicker(FilterPicker picker)
        {
            // The last remaining row is never removed, and a picker from elsewhere is ignored.
            if (componentGroup.Controls.Count > 1 && componentGroup.Controls.Contains(picker))
            {
                componentGroup.Controls.Remove(picker);
                componentGroup.Invalidate();
            }
        }

        internal IList<SmartFilterRule> SelectFilters()
        {
            // Rules follow panel order; a row with no field selected gives an empty field name.
            return componentGroup.Controls.OfType<FilterPicker>().
                Select(p => new SmartFilterRule(p.Field, p.SearchOperator, p.SearchText)).
                ToList();
        }

        internal void SetColumnChoices(IReadOnlyList<ColumnDescriptor> choices)
        {
            _columnChoices = choices;
        }
    }
}
