/*
 * Builds one filter row with a field combo showing column captions, an operator combo showing
 * localized SearchOperator texts, a text box and a delete button. The column list supplies
 * captions for display and field names for the Field property, which translates between the two.
 * The operator list and the operator combo are filled in the same order, so a selected index in
 * one picks the matching entry in the other. The delete button asks the hosting FilterPickerGroup
 * to drop this row.
 */
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Core = MELRERO.Core;

namespace SYVIRIO.Forms.SmartFilter
{
    internal sealed partial class FilterPicker : STUserControl
    {
        private readonly IReadOnlyList<ColumnDescriptor> _columnChoices;
        private readonly List<SearchOperator> _searchOperators;

        public FilterPicker()
        {
            InitializeComponent();
        }

        public FilterPicker(IReadOnlyList<ColumnDescriptor> columnChoices)
            : this()
        {
            // Enum.GetValues lists operators in order of their underlying values; FillOperators
            // adds their texts in this same order, which SearchOperator depends on.
            _searchOperators = Enum.GetValues(typeof(SearchOperator)).
                Cast<SearchOperator>().
                ToList();
            _columnChoices = columnChoices;
            SetFields(columnChoices);
            FillOperators();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal String Field
        {
            get
            {
                if (fields.SelectedItem == null)
                {
                    return String.Empty;
                }

                // Captions are sorted for display, so the column is found by caption, not by
                // index; a selected "Order Date" yields that column's FieldName. First throws if
                // no caption matches.
                var displayValue = Convert.ToString(fields.SelectedItem, CultureInfo.CurrentCulture);
                return _columnChoices.
                    First(cd => String.Equals(cd.Caption, displayValue, StringComparison.OrdinalIgnoreCase)).
                    FieldName;
            }

            set
            {
                // Spaces are dropped before matching on FieldName, ignoring case, so "Order Date"
                // becomes "OrderDate". Null, blank or unknown names clear the selection.
                var normalizedValue = (value ?? String.Empty).Replace(" ", String.Empty);
                if (String.IsNullOrWhiteSpace(normalizedValue))
                {
                    fields.SelectedIndex = -1;
                    return;
                }

                var match = _columnChoices.
                    FirstOrDefault(cd => String.Equals(cd.FieldName, normalizedValue, StringComparison.OrdinalIgnoreCase));
                if (match == null)
                {
                    fields.SelectedIndex = -1;
                    return;
                }

                fields.SelectedIndex = fields.Items.IndexOf(match.Caption);
            }
        }

        public SearchOperator SearchOperator
        {
            get { return _searchOperators[expressions.SelectedIndex]; }
        }

        internal String SearchText
        {
            get { return filter.Text; }
        }


        protected override void SetResources()
        {
            delete.SetImage(SvgImages.Delete);
        }

        internal void SetFilter(String searchText)
        {
            filter.Text = searchText;
        }

        internal void SetSearchOperator(SearchOperator expression)
        {
            expressions.SelectedIndex = expressions.Items.IndexOf(expression.ToLocalizedString());
        }

        private void DeleteClick(Object sender, EventArgs e)
        {
            // The picker sits in the group's flow panel, so the group is two parents up; the group
            // may keep the row if it is the last one.
            var filterGroup = Parent?.Parent as FilterPickerGroup;
            if (filterGroup == null)
            {
                throw new InvalidOperationException(Resources.FilterPickerParentType);
            }

            filterGroup.RemoveFilterPicker(this);
        }

        private void FillOperators()
        {
            foreach (var o in _searchOperators)
            {
                expressions.Items.Add(o.ToLocalizedString());
            }

            var width = 0;
            using (var graphics = CreateGraphics())
            {
                foreach (var iString in expressions.Items.Cast<String>())
                {
                    var size = graphics.MeasureString(iString, expressions.Font);
                    width = (Int32)Math.Max(width, size.Width);
                }
            }

            // Widest measured text, truncated to whole pixels, plus 30: a widest width of 87.6
            // gives 117.
            expressions.Width = width + 30;
            expressions.SelectedIndex = 0;
        }

        private void SetFields(IReadOnlyList<ColumnDescriptor> columns)
        {
            MELRERO.Core.Argument.NotNull(columns, nameof(columns));

            // Sorted by caption; the first sorted column starts selected.
            var sortedColumns = columns.OrderBy(i => i.Caption);
            foreach (var c in sortedColumns)
            {
                fields.Items.Add(c.Caption);
            }

            fields.SelectedIndex = 0;
        }
    }
}
