/*
 * A WinForms control that builds a list of unique text entries from a text box, an Add, a Remove
 * and a Paste button. Typed text is checked by the validator, upper-cased and passed to AddItem,
 * which applies the cap and the duplicate check. Paste only raises PasteClicked, so the host
 * supplies the entries, typically through AddItems. Every change to the list goes through
 * OnItemsChanged, which refreshes the three buttons from the list count, the selection and the
 * current text before raising ItemsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// Collects unique entries: duplicates are matched ignoring case, and the count is capped at
    /// MaxItems.
    /// </summary>
    public class ValidatedListInput : UserControl
    {
        /// <summary>
        /// The default rejects null, empty and whitespace-only text. When set to null, the Add
        /// button accepts any text.
        /// </summary>
        private Func<string, bool> _inputValidator = s => !string.IsNullOrWhiteSpace(s);
        /// <summary>
        /// With Int32.MaxValue the cap is never reached in practice, so the list is effectively
        /// unbounded until MaxItems is set.
        /// </summary>
        private int _maxItems = Int32.MaxValue;

        public ValidatedListInput()
        {
            InitializeComponent();
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler ItemsChanged;

        public event EventHandler PasteClicked;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<string, bool> InputValidator
        {
            get { return _inputValidator; }
            // Setting the validator does not refresh the Add button; the new rule shows there at
            // the next text change or list change.
            set { _inputValidator = value; }
        }

        public int ItemCount => lbItems.Items.Count;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int MaxItems
        {
            get { return _maxItems; }
            // Lowering the cap removes nothing: with 5 entries and MaxItems set to 3, AddItem
            // rejects every entry, and Add and Paste turn off at the next refresh.
            set { _maxItems = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int MaxLength
        {
            get { return txtInput.MaxLength; }
            // The limit applies to the text box only, so entries passed to AddItems are not
            // shortened.
            set { txtInput.MaxLength = value; }
        }

        public string PendingItemText
        {
            get { return txtInput.Text; }
            // Assigning new text raises TextChanged, which refreshes Add when a validator is set.
            set { txtInput.Text = value; }
        }

        public void AddItems(IEnumerable<string> items)
        {
            Argument.NotNull(items, nameof(items));

            // Entries that fail the validator are skipped silently and are not upper-cased.
            // ItemsChanged fires once after the batch, even if nothing was added.
            foreach ( string item in items.Where(i => _inputValidator == null || _inputValidator(i)) )
            {
                AddItem(item);
            }

            OnItemsChanged(this, EventArgs.Empty);
        }

        public IList<string> FindItems()
        {
            // ToList returns a new list in display order, so changing it leaves the control
            // unchanged.
            return lbItems.Items.Cast<string>().ToList();
        }

        public void SelectAll()
        {
            // The list box uses MultiExtended selection (set in InitializeComponent), which lets
            // every entry be selected together.
            for ( int i = 0; i < lbItems.Items.Count; i++ )
            {
                lbItems.SetSelected(i, true);
            }
        }

        /// <summary>
        /// Neither validates nor raises events; AddItems and AddText do both after calling it.
        /// </summary>
        private void AddItem(string item)
        {
            // Once the cap is reached, further entries are dropped without notice.
            if ( lbItems.Items.Count >= _maxItems )
            {
                return;
            }

            // The match ignores case, so "abc" is not added while "ABC" is already listed.
            if ( string.IsNullOrEmpty(
                     lbItems.Items.OfType<string>().FirstOrDefault(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase)) ) )
            {
                // The entry is added only when FirstOrDefault found no case-insensitive match.
                lbItems.Items.Add(item);
                // Scrolls so the newest entry is visible.
                lbItems.TopIndex = lbItems.Items.Count - 1;
            }
        }

        private void AddText()
        {
            // Typed entries are stored upper-case. The box is cleared even when the entry was
            // dropped as a duplicate or over the cap.
            AddItem(txtInput.Text.ToUpperInvariant());
            // Clearing raises TextChanged, so Add is re-evaluated against the empty text.
            txtInput.Clear();
            // Raised even when AddItem dropped the entry, so listeners may see no change.
            OnItemsChanged(this, EventArgs.Empty);
        }

        private void BtnAddClick(object sender, EventArgs e)
        {
            // Without a validator, every text, including empty text, goes straight to AddText.
            if ( _inputValidator == null )
            {
                AddText();
                return;
            }

            if ( _inputValidator(txtInput.Text) )
            {
                AddText();
                return;
            }

            // Invalid text stays in the box, selected, so it can be corrected in place.
            txtInput.Focus();
            txtInput.SelectAll();
        }

        private void BtnPasteClick(object sender, EventArgs e)
        {
            // Host handlers run before the button is refreshed.
            OnPasteClicked(sender, e);
            // Only the Paste button is refreshed here; the handler is expected to call AddItems,
            // which refreshes the rest.
            TogglePasteButton();
        }

        private void BtnRemoveClick(object sender, EventArgs e)
        {
            // Unhooked so each removal does not re-toggle Remove. OnItemsChanged refreshes all
            // buttons once at the end.
            lbItems.SelectedIndexChanged -= LbItemsSelectedIndexChanged;

            // The array is a snapshot, because SelectedIndices shrinks during removal. Removing
            // from the highest index down keeps lower indices valid.
            foreach ( int index in lbItems.SelectedIndices.Cast<int>().OrderByDescending(i => i).ToArray() )
            {
                // With indices 1 and 3 selected, 3 is removed first, so index 1 still names the
                // same entry.
                lbItems.Items.RemoveAt(index);
            }

            // Re-hooked before the refresh, so later selection changes toggle Remove again.
            lbItems.SelectedIndexChanged += LbItemsSelectedIndexChanged;
            OnItemsChanged(this, EventArgs.Empty);
        }

        private void LbItemsSelectedIndexChanged(object sender, EventArgs e)
        {
            ToggleRemoveButton();
        }

        /// <summary>
        /// Buttons are refreshed before subscribers run, so handlers see the current enabled
        /// states.
        /// </summary>
        private void OnItemsChanged(ValidatedListInput sender, EventArgs e)
        {
            ToggleAddButton();
            ToggleRemoveButton();
            TogglePasteButton();
            ItemsChanged?.Invoke(sender, e);
        }

        private void OnPasteClicked(object sender, EventArgs e)
        {
            PasteClicked?.Invoke(sender, e);
        }

        private void ToggleAddButton()
        {
            // Add is enabled only below the cap and when the current text passes the validator.
            btnAdd.Enabled = lbItems.Items.Count < _maxItems && ( _inputValidator == null || _inputValidator(txtInput.Text) );
        }

        private void TogglePasteButton()
        {
            // Paste depends only on the cap, not on the validator or the text.
            btnPaste.Enabled = lbItems.Items.Count < _maxItems;
        }

        private void ToggleRemoveButton()
        {
            // Remove needs at least one selected entry.
            btnRemove.Enabled = lbItems.Items.Count > 0 && lbItems.SelectedIndices.Count > 0;
        }

        private void TxtInputKeyDown(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Return )
            {
                // Enter goes through the button, so it follows the same validation path as a
                // click.
                btnAdd.PerformClick();
            }
        }

        private void TxtInputTextChanged(object sender, EventArgs e)
        {
            // With no validator, typing leaves the Add button's state unchanged.
            if ( _inputValidator == null )
            {
                return;
            }

            ToggleAddButton();
        }

        #region Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text box at top left, the list spanning the three rows below it, and Add, Remove and
        /// Paste stacked in the narrow right column.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidatedListInput));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lbItems = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel2
            //
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83.96625F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.03375F));
            this.tableLayoutPanel2.Controls.Add(this.btnAdd, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnRemove, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnPaste, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.txtInput, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lbItems, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(237, 206);
            this.tableLayoutPanel2.TabIndex = 3;
            //
            // btnAdd
            //
            this.btnAdd.AutoSize = true;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAdd.Location = new System.Drawing.Point(202, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 32);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
            //
            // btnRemove
            //
            this.btnRemove.AutoSize = true;
            this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove.Image")));
            this.btnRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRemove.Location = new System.Drawing.Point(202, 41);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(32, 32);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.BtnRemoveClick);
            //
            // btnPaste
            //
            this.btnPaste.AutoSize = true;
            this.btnPaste.Image = ((System.Drawing.Image)(resources.GetObject("btnPaste.Image")));
            this.btnPaste.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPaste.Location = new System.Drawing.Point(202, 79);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(32, 32);
            this.btnPaste.TabIndex = 4;
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.BtnPasteClick);
            //
            // txtInput
            //
            this.txtInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInput.Location = new System.Drawing.Point(3, 3);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(193, 20);
            this.txtInput.TabIndex = 0;
            this.txtInput.TextChanged += new System.EventHandler(this.TxtInputTextChanged);
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInputKeyDown);
            //
            // lbItems
            //
            this.lbItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbItems.FormattingEnabled = true;
            this.lbItems.Location = new System.Drawing.Point(3, 41);
            this.lbItems.Name = "lbItems";
            this.tableLayoutPanel2.SetRowSpan(this.lbItems, 3);
            this.lbItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbItems.Size = new System.Drawing.Size(193, 147);
            this.lbItems.TabIndex = 2;
            this.lbItems.SelectedIndexChanged += new System.EventHandler(this.LbItemsSelectedIndexChanged);
            //
            // ValidatedListInput
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "ValidatedListInput";
            this.Size = new System.Drawing.Size(237, 206);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.TextBox txtInput;
        /// <summary>
        /// Holds the entries as strings; FindItems casts every entry to string.
        /// </summary>
        private System.Windows.Forms.ListBox lbItems;

        #endregion
    }
}
