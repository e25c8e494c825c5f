/*
 * Holds a column's display caption and field name, both fixed at construction. Only fieldName goes
 * through Argument.NotNullOrEmpty; the caption is stored unchecked.
 */
using System.ComponentModel;
using System.Diagnostics;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
    [DebuggerDisplay(@"Caption = {_caption}, FieldName = {_fieldName}")]
    public sealed class ColumnDescriptor
    {
        private readonly string _caption;
        private readonly string _fieldName;

        public ColumnDescriptor([Localizable(true)] string caption, string fieldName)
        {
            Argument.NotNullOrEmpty(fieldName, nameof(fieldName));

            _caption = caption;
            _fieldName = fieldName;
        }

        public string Caption => _caption;
        public string FieldName => _fieldName;
    }
}
