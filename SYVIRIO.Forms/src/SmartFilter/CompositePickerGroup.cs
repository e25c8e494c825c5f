/*
 * Keeps a vertical stack of composite pickers in the bg panel, all built from the filter groups
 * given to SetComboFilters, and turns them back into nested-filter rules.
 */
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.UserControls.STControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Core = MELRERO.Core;

namespace SYVIRIO.Forms.SmartFilter
{
    public sealed partial class CompositePickerGroup : STUserControl
    {
        /// <summary>
        /// Handed to every picker created afterwards; it stays null until SetComboFilters runs, so
        /// call that first.
        /// </summary>
        private IList<SmartFilterGroup> _smartFilters;
        
        public CompositePickerGroup()
        {
            InitializeComponent();
        }

        internal void AddCompositePicker()
        {
            var picker = new CompositePicker(_smartFilters);
            bg.Controls.Add(picker);
            bg.Invalidate();
        }

        internal void AddCompositePicker(SmartFilterRule rule)
        {
            MELRERO.Core.Argument.NotNull(rule, nameof(rule));
            CompositePicker picker = null;
            try
            {
                picker = new CompositePicker(_smartFilters);
                picker.SelectFilterByName(rule.NestedFilterName);
                picker.CompositeType = rule.CompositeType;
                bg.Controls.Add(picker);
            }
            catch (Exception)
            {
                // On failure the half-set picker is disposed rather than left unowned, and the
                // exception is rethrown unchanged.
                picker?.Dispose();
                throw;
            }
            bg.Invalidate();
        }

        internal void Clear()
        {
            bg.Controls.Clear();
            bg.Invalidate();
        }

        internal void RemoveCompositePicker(CompositePicker picker)
        {
            // Refuses to take away the last picker, so the panel never empties this way; a picker
            // not in the panel is ignored.
            if (bg.Controls.Count > 1 && bg.Controls.Contains(picker))
            {
                bg.Controls.Remove(picker);
                bg.Invalidate();
            }
        }

        internal IList<SmartFilterRule> SelectFilters()
        {
            // One rule per picker in panel order, each using the NestedFilter operator and
            // carrying the composite type as its enum text.
            return bg.Controls.OfType<CompositePicker>().
                Select(p => new SmartFilterRule(p.FilterName, SearchOperator.NestedFilter, p.CompositeType.ToString())).
                ToList();
        }

        internal void SetComboFilters(IList<SmartFilterGroup> smartFilters)
        {
            _smartFilters = smartFilters;
        }
    }
}
