// Stand-in for DevExpress.XtraEditors' checked list items: each item of a CheckedListBoxControl holds its Value and
// shows it as text; the collection adds to the Windows Forms list underneath.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBox.ObjectCollection _items;

        internal CheckedListBoxItemCollection(CheckedListBox.ObjectCollection items)
        {
            _items = items;
        }

        public int Count => _items.Count;

        public CheckedListBoxItem this[int index] => (CheckedListBoxItem)_items[index];

        public int Add(object value, bool isChecked) => _items.Add(new CheckedListBoxItem(value), isChecked);

        public void Clear() => _items.Clear();
    }
}
