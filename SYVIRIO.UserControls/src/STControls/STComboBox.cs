/*
 * A DevExpress combo box limited to choosing from its list: the text editor is disabled and null
 * input is refused. It exposes its item collection directly and keeps a selection whenever items
 * exist. Fill, FindBestSelectedItem and EndUpdate each fall back to index 0 when nothing is
 * selected and the list is not empty. The SelectItem and SelectIndexWithValue helpers change the
 * selection only when they find a match. Outside design mode, each resize sets the popup's minimum
 * size to the control's width and twice its height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using MELRERO.Core;

namespace SYVIRIO.UserControls.STControls {
    [ToolboxItem(true)]
    public sealed class STComboBox : ComboBoxEdit {
        /// <summary>
        /// The design-mode check is made once in the constructor and then read by the SizeChanged
        /// handler.
        /// </summary>
        private readonly bool _designMode;

        public STComboBox() {
            _designMode = ControlExtensions.IsActuallyDesignMode();
            base.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            base.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            base.Properties.PopupSizeable = true;
            SizeChanged += STComboBox2SizeChanged;
        }

        public int ItemCount {
            get {
                return base.Properties.Items.Count;
            }
        }

        public ComboBoxItemCollection Items {
            get {
                return base.Properties.Items;
            }
        }

        public new int Add(object item) {
            return Items.Add(item);
        }

        public void AddRange(object[] items) {
            Items.AddRange(items);
        }

        public new void BeginUpdate() {
            base.BeginUpdate();
        }

        public void ClearItems() {
            Items.Clear();
        }

        public void DisposeItems() {
            foreach (IDisposable item in Items.OfType<IDisposable>()) {
                item.Dispose();
            }
        }

        /// <summary>
        /// Index 0 is chosen before the base EndUpdate runs, so a batch of additions never leaves
        /// the non-editable box blank. An empty list stays at -1.
        /// </summary>
        public void EndUpdate() {
            if (base.Properties.TextEditStyle == TextEditStyles.DisableTextEditor && SelectedIndex == -1 && ItemCount > 0) {
                SelectedIndex = 0;
            }
            base.EndUpdate();
        }

        /// <summary>
        /// The selection is reset to -1 before refilling, so FindBestSelectedItem always lands on
        /// the first item when items is not empty, instead of keeping an old index. Duplicates are
        /// added as they are. The whole refill runs inside one Properties update batch.
        /// </summary>
        public void Fill<TItem>(IReadOnlyCollection<TItem> items) {
            Argument.NotNull(items, "items");
            base.Properties.BeginUpdate();
            base.Properties.Items.Clear();
            SelectedItem = null;
            SelectedIndex = -1;
            foreach (TItem item in items) {
                base.Properties.Items.Add(item);
            }
            FindBestSelectedItem();
            base.Properties.EndUpdate();
        }

        public void FindBestSelectedItem() {
            // An existing selection is kept; only -1 with at least one item becomes 0.
            SelectedIndex = (SelectedIndex == -1 && base.Properties.Items.Count > 0) ? 0 : SelectedIndex;
        }

        /// <summary>
        /// Only items of type ComboBoxItem&lt;T&gt; are compared, by Value.Equals. The first match
        /// wins. With no match the selection is left unchanged.
        /// </summary>
        public void SelectIndexWithValue<T>(T value)
            where T : struct {
            ComboBoxItem<T> item = base.Properties.Items.OfType<ComboBoxItem<T>>().FirstOrDefault(i => i.Value.Equals(value));
            if (item != null) {
                SelectedIndex = base.Properties.Items.IndexOf(item);
            }
        }

        public void SelectItem<T>(T value)
            where T : class {
            // Equals is called on each item, and IndexOf then returns the first item equal to the
            // match, so with duplicates the earliest one is selected.
            T item = base.Properties.Items.OfType<T>().FirstOrDefault(i => i.Equals(value));
            if (item != null) {
                SelectedIndex = base.Properties.Items.IndexOf(item);
            }
        }

        private void STComboBox2SizeChanged(object sender, EventArgs e) {
            if (!_designMode) {
                Size size = base.Size;
                // Example: a control 200 wide and 20 high gets a popup minimum of 200 by 40.
                base.Properties.PopupFormMinSize = new Size(size.Width, size.Height * 2);
            }
        }
    }
}
