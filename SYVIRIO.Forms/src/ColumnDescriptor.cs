using System.Diagnostics;

namespace SYVIRIO.Forms {
    using System.ComponentModel;

    using MELRERO.Core;

    /// <summary>
    /// Creating an instance of this class describes a grid column.
    /// </summary>
    [DebuggerDisplay("Caption = {" + nameof(_caption) + "}, " + nameof(FieldName) + " = {" + nameof(_fieldName) + "}, " + nameof(SortIndex) + " = {" + nameof(_sortIndex) + "}")]
    public sealed class ColumnDescriptor {
        /// <summary>
        /// All three values are fixed at construction, so a descriptor can be shared between grids
        /// without being altered.
        /// </summary>
        private readonly string _caption;
        private readonly string _fieldName;
        private readonly int _sortIndex;

        /// <summary>
        /// Creates an instance of <c>ColumnDescriptor</c>.
        /// </summary>
        /// <param name="caption">Optional. Caption of the column.</param>
        /// <param name="fieldName">The field name that this column will be bound to.</param>
        /// <param name="sortIndex">Sort order in description pages column configuration list.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="fieldName" /> is <see langword="null" />.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="fieldName" /> is <see cref="string.Empty" />.</exception>
        public ColumnDescriptor([Localizable(true)] string caption, string fieldName, int sortIndex) {
            // Caption is stored as given, so it may be null or empty; only the field name is
            // required for binding.
            Argument.NotNullOrEmpty(fieldName, nameof(fieldName));
            _caption = caption;
            _fieldName = fieldName;
            _sortIndex = sortIndex;
        }

        /// <summary>
        /// Caption of the column.
        /// </summary>
        public string Caption {
            get { return _caption; }
        }

        /// <summary>
        /// The Data binding name. For example: <c>Caption</c>.
        /// </summary>
        public string FieldName {
            get { return _fieldName; }
        }

        /// <summary>
        /// Sort index used ordering columns in description pages column configuration list.
        /// </summary>
        public int SortIndex {
            // No range is enforced; negative and duplicate sort indexes are accepted as passed in.
            get { return _sortIndex; }
        }
    }
}
