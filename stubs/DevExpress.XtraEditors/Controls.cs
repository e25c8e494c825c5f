// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms): enums, editor buttons, combo items
// and link event arguments that this project's lines use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, OK, Delete, Undo, Redo, Plus, Minus, Search, Clear, DropDown }
    public enum CheckStyles { Standard, Radio, Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, UserDefined, Default = Standard }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum StyleIndeterminate { Unchecked, Checked, Grayed, Inactive, InactiveChecked }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum PaintStyles { Default, Light }
    public enum CameraMenuItemVisibility { Auto, Always, Never }

    /// <summary>A button inside a button editor.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = string.Empty;
        public string ToolTip { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public bool IsLeft { get; set; }
        public int Width { get; set; } = -1;
    }

    public class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons) Add(button);
        }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>
    /// The items of a combo box. Bound to a WinForms list (the owning ComboBox's items), it keeps them
    /// there; unbound it keeps its own list.
    /// </summary>
    public class ComboBoxItemCollection : IList
    {
        private IList _items = new ArrayList();

        public int Count => _items.Count;
        public object this[int index] { get => _items[index]; set => _items[index] = value; }
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        public object SyncRoot => this;
        public bool IsSynchronized => false;

        /// <summary>Moves the items into the given list and keeps them there.</summary>
        public void Bind(IList target)
        {
            foreach (object item in _items) target.Add(item);
            _items = target;
        }

        public int Add(object item) => _items.Add(item);
        public void AddRange(object[] items)
        {
            foreach (object item in items) _items.Add(item);
        }
        public void AddRange(ICollection items)
        {
            foreach (object item in items) _items.Add(item);
        }
        public void Clear() => _items.Clear();
        public bool Contains(object item) => _items.Contains(item);
        public int IndexOf(object item) => _items.IndexOf(item);
        public void Insert(int index, object item) => _items.Insert(index, item);
        public void Remove(object item) => _items.Remove(item);
        public void RemoveAt(int index) => _items.RemoveAt(index);
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub. In DevExpress they batch changes, so
        /// the owning editor is told of them once, at EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void CopyTo(Array array, int index) => _items.CopyTo(array, index);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
}
