// Stand-in for DevExpress.XtraEditors (DevExpress WinForms): the editors this project's lines use.
// An editor is a container holding the nearest Windows Forms control (a TextBox for TextEdit, a
// ComboBox for ComboBoxEdit, a CheckBox for CheckEdit...), so forms built of them open and work.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
    public enum FormatCondition { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum FormBorderEffect { Default, None, Shadow, Glow }
    public enum FormShowMode { Default, AfterInitialization }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>A control whose appearance may come from a layout control.</summary>
    public interface IStyleController
    {
        AppearanceObject Appearance { get; }
        UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>What the styled (non-editor) controls share.</summary>
    public interface BaseStyleControl
    {
        AppearanceObject Appearance { get; }
        IStyleController StyleController { get; set; }
    }

    /// <summary>Image settings of a label, button or form.</summary>
    public class ImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
        public Image Image { get; set; }
        public ImageLocation Location { get; set; }
        public ContentAlignment Alignment { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public bool IsDisposing { get; private set; }
        public bool ShowIcon { get; set; } = true;
        public Icon Icon { get; set; }
    }

    /// <summary>
    /// The base of the editors: a container of one Windows Forms control, with the settings object
    /// (Properties) and the value (EditValue) that the editors share.
    /// </summary>
    public abstract class BaseEdit : Control, ISupportInitialize
    {
        protected RepositoryItem fProperties;
        private int _initCount;

        protected BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            CreateRepositoryItem();
            EditorControl = CreateEditorControl();
            EditorControl.Dock = DockStyle.Fill;
            EditorControl.TextChanged += (s, e) => OnTextChanged(e);
            EditorControl.KeyDown += (s, e) => OnKeyDown(e);
            EditorControl.KeyUp += (s, e) => OnKeyUp(e);
            EditorControl.KeyPress += (s, e) => OnKeyPress(e);
            EditorControl.Click += (s, e) => OnClick(e);
            EditorControl.DoubleClick += (s, e) => OnDoubleClick(e);
            EditorControl.MouseUp += (s, e) => OnMouseUp(e);
            EditorControl.GotFocus += (s, e) => OnGotFocus(e);
            EditorControl.Validating += (s, e) => OnValidating(e);
            Controls.Add(EditorControl);
            Size = new Size(100, 20);
            fProperties.SetOwnerEdit(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => fProperties;
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public IStyleController StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public new BorderStyles BorderStyle { get; set; }
        public bool IsLoading => _initCount > 0 || fProperties.IsLoading;
        public string ToolTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public string ErrorText { get; set; }
        public bool IsEditorActive => ContainsFocus;
        public bool ReadOnly { get => fProperties.ReadOnly; set => fProperties.ReadOnly = value; }
        public abstract object EditValue { get; set; }
        public event EventHandler EditValueChanged;

        /// <summary>The Windows Forms control the editor stands on.</summary>
        protected Control EditorControl { get; }

        public override string Text { get => EditorControl.Text; set => EditorControl.Text = value; }
        public override Color BackColor { get => base.BackColor; set { base.BackColor = value; if (value != Color.Transparent) EditorControl.BackColor = value; } }

        public void BeginInit() => _initCount++;
        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0) ApplyProperties();
        }

        /// <summary>Hands the values of Properties to the inner control.</summary>
        protected internal virtual void ApplyProperties()
        {
            fProperties.Appearance.ApplyTo(this);
            fProperties.Appearance.ApplyTo(EditorControl);
        }

        protected abstract void CreateRepositoryItem();
        protected abstract Control CreateEditorControl();

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            fProperties.RaiseEditValueChanged(EventArgs.Empty);
        }

        /// <summary>Called once, when the editor's window is first created.</summary>
        protected virtual void OnLoaded() { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!_loaded)
            {
                _loaded = true;
                OnLoaded();
            }
        }

        private bool _loaded;

        protected override void OnGotFocus(EventArgs e)
        {
            if (!EditorControl.Focused) EditorControl.Focus();
            base.OnGotFocus(e);
        }
    }

    /// <summary>The TextBox inside a text editor.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public TextBoxMaskBox(TextEdit ownerEdit) { OwnerEdit = ownerEdit; BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        public TextEdit OwnerEdit { get; }
        public int MaskBoxSelectionStart { get => SelectionStart; set => SelectionStart = value; }
        public int MaskBoxSelectionLength { get => SelectionLength; set => SelectionLength = value; }
        public string MaskBoxText { get => Text; set => Text = value; }
    }

    public class TextEdit : BaseEdit
    {
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)fProperties;
        public TextBoxMaskBox MaskBox => EditorControl as TextBoxMaskBox;
        /// <summary>
        /// EditValue is kept only as the box's text. An int 5 set here reads back as the string
        /// "5", and null reads back as an empty string. A DevExpress TextEdit keeps the object it
        /// was given as EditValue.
        /// </summary>
        public override object EditValue { get => Text; set => Text = value?.ToString() ?? string.Empty; }
        public int SelectionStart { get => MaskBox?.SelectionStart ?? 0; set { if (MaskBox != null) MaskBox.SelectionStart = value; } }
        public int SelectionLength { get => MaskBox?.SelectionLength ?? 0; set { if (MaskBox != null) MaskBox.SelectionLength = value; } }
        public int TextLength => Text.Length;
        public string SelectedText { get => MaskBox?.SelectedText ?? string.Empty; set { if (MaskBox != null) MaskBox.SelectedText = value; } }

        public void SelectAll() => MaskBox?.SelectAll();
        public void DeselectAll() => MaskBox?.DeselectAll();

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemTextEdit();
        protected override Control CreateEditorControl() => CreateMaskBoxInstance();
        protected virtual TextBoxMaskBox CreateMaskBoxInstance() => new TextBoxMaskBox(this);

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnEditValueChanged();
        }

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (MaskBox != null)
            {
                RepositoryItemTextEdit p = Properties;
                // DisableTextEditor and HideTextEditor both just make the box read-only, so with
                // HideTextEditor the text still shows. DevExpress hides the text box in that
                // style.
                MaskBox.ReadOnly = p.ReadOnly || (p is RepositoryItemButtonEdit b && b.TextEditStyle != TextEditStyles.Standard);
                // A MaxLength of 0 or less falls back to the TextBox limit of 32767 characters. In
                // DevExpress, 0 means no limit.
                MaskBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
                MaskBox.PasswordChar = p.PasswordChar;
                MaskBox.UseSystemPasswordChar = p.UseSystemPasswordChar;
                MaskBox.CharacterCasing = p.CharacterCasing;
                bool noBorder = BorderStyle == BorderStyles.NoBorder || p.BorderStyle == BorderStyles.NoBorder;
                MaskBox.BorderStyle = noBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
                // Mono sizes a one-line borderless box to the font's height, which cuts off the descenders: a read-only
                // one (a link or a text shown as a label) takes the editor's height.
                if (noBorder && MaskBox.ReadOnly && !MaskBox.Multiline)
                {
                    MaskBox.WordWrap = false;
                    MaskBox.Multiline = true;
                }
            }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Size = new Size(100, 96); }
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)fProperties;
        public string[] Lines { get => MaskBox.Lines; set => MaskBox.Lines = value; }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemMemoEdit();

        protected override TextBoxMaskBox CreateMaskBoxInstance()
        {
            TextBoxMaskBox box = base.CreateMaskBoxInstance();
            box.Multiline = true;
            box.AcceptsReturn = true;
            return box;
        }

        public ViewInfo.MemoEditViewInfo GetViewInfo() => new ViewInfo.MemoEditViewInfo(this);

        // Mono's dock layout leaves a multiline box inside a plain Control at one line's height: the box takes the editor's area.
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            MaskBox.Bounds = ClientRectangle;
        }

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            MaskBox.ScrollBars = Properties.ScrollBars;
            MaskBox.WordWrap = Properties.WordWrap;
        }
    }

    /// <summary>A text editor with buttons (each a small Button docked at its right).</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly Panel _buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };

        public ButtonEdit()
        {
            Controls.Add(_buttonPanel);
            _buttonPanel.SendToBack();
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)fProperties;
        public event ButtonPressedEventHandler ButtonClick;

        public void PerformClick(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(e);
            OnButtonClick(e);
        }

        protected virtual void OnButtonClick(ButtonPressedEventArgs e) { }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemButtonEdit();

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (_buttonPanel == null) return;
            _buttonPanel.Controls.Clear();
            int width = 0;
            foreach (EditorButton editorButton in Properties.Buttons)
            {
                // Combo and DropDown buttons get no button at all. A DevExpress ButtonEdit draws
                // them as dropdown-arrow buttons.
                if (!editorButton.Visible || editorButton.Kind == ButtonPredefines.Combo || editorButton.Kind == ButtonPredefines.DropDown) continue;
                // A button without a caption shows "..." for Ellipsis and otherwise the first
                // letter of its kind's name, so Close shows "C" and Plus shows "P". Buttons
                // without their own width are 22 pixels wide. DevExpress draws a glyph for each
                // predefined kind instead.
                var button = new Button { Dock = DockStyle.Right, Width = editorButton.Width > 0 ? editorButton.Width : 22, Enabled = editorButton.Enabled, Tag = editorButton,
                    Text = string.IsNullOrEmpty(editorButton.Caption) ? (editorButton.Kind == ButtonPredefines.Ellipsis ? "..." : editorButton.Kind.ToString().Substring(0, 1)) : editorButton.Caption };
                button.Click += (s, e) => PerformClick(editorButton);
                _buttonPanel.Controls.Add(button);
                width += button.Width;
            }
            _buttonPanel.Width = width;
        }
    }

    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            EditorControl.ForeColor = Color.Blue;
            EditorControl.Cursor = Cursors.Hand;
        }

        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)fProperties;
        public event OpenLinkEventHandler OpenLink
        {
            add => Properties.OpenLink += value;
            remove => Properties.OpenLink -= value;
        }

        public void ShowBrowser() => Properties.RaiseOpenLink(new OpenLinkEventArgs(EditValue));

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemHyperLinkEdit();

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowBrowser();
        }
    }

    public class PopupBaseEdit : ButtonEdit
    {
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)fProperties;
        /// <summary>
        /// Both methods do nothing unless overridden. Of the editors in this file only ComboBoxEdit
        /// overrides them, so DateEdit.ShowPopup opens no calendar, unlike DevExpress, where it
        /// opens the editor's dropdown.
        /// </summary>
        public virtual void ShowPopup() { }
        public virtual void ClosePopup() { }
    }

    public class PopupBaseAutoSearchEdit : PopupBaseEdit { }

    /// <summary>A combo box editor standing on a ComboBox; Properties.Items are its items.</summary>
    public class ComboBoxEdit : PopupBaseAutoSearchEdit
    {
        public ComboBoxEdit()
        {
            Properties.Items.Bind(Combo.Items);
            Combo.SelectedIndexChanged += (s, e) => OnSelectedIndexChanged(e);
            Size = new Size(100, 21);
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)fProperties;
        protected ComboBox Combo => (ComboBox)EditorControl;

        public int SelectedIndex { get => Combo.SelectedIndex; set => Combo.SelectedIndex = value; }
        public object SelectedItem { get => Combo.SelectedItem; set => Combo.SelectedItem = value; }
        public override object EditValue
        {
            get => Combo.DropDownStyle == ComboBoxStyle.DropDownList ? Combo.SelectedItem : (Combo.SelectedItem ?? Combo.Text);
            set
            {
                // A value that is not among the items, or null, gives index -1. In DropDownList
                // style (the default, and whenever the text editor is disabled or the editor is
                // read-only) that clears the selection, and EditValue then reads back null. Only
                // the DropDown style keeps such a value, as text. A DevExpress ComboBoxEdit keeps
                // and shows a value that is not in its Items.
                int index = value == null ? -1 : Combo.Items.IndexOf(value);
                if (index >= 0 || Combo.DropDownStyle == ComboBoxStyle.DropDownList) Combo.SelectedIndex = index;
                else Combo.Text = value?.ToString() ?? string.Empty;
            }
        }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public void BeginUpdate() => Combo.BeginUpdate();
        public void EndUpdate() => Combo.EndUpdate();
        public override void ShowPopup() => Combo.DroppedDown = true;
        public override void ClosePopup() => Combo.DroppedDown = false;

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemComboBox();
        protected override Control CreateEditorControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
            SelectedValueChanged?.Invoke(this, e);
            OnEditValueChanged();
        }

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard && !Properties.ReadOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Combo.Enabled = !Properties.ReadOnly || Properties.AllowDropDownWhenReadOnly == DefaultBoolean.True;
            Combo.MaxDropDownItems = Math.Max(1, Properties.DropDownRows);
        }
    }

    /// <summary>A spin editor standing on a NumericUpDown.</summary>
    public class SpinEdit : ButtonEdit
    {
        public SpinEdit()
        {
            Spin.ValueChanged += (s, e) => OnEditValueChanged();
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)fProperties;
        protected NumericUpDown Spin => (NumericUpDown)EditorControl;
        public decimal Value { get => Spin.Value; set => Spin.Value = Math.Min(Spin.Maximum, Math.Max(Spin.Minimum, value)); }
        public override object EditValue { get => Value; set => Value = Convert.ToDecimal(value ?? 0m); }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemSpinEdit();
        protected override Control CreateEditorControl() => new NumericUpDown { Maximum = decimal.MaxValue, Minimum = decimal.MinValue };

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RepositoryItemSpinEdit p = Properties;
            if (p.MinValue != 0 || p.MaxValue != 0)
            {
                Spin.Minimum = Math.Min(p.MinValue, p.MaxValue);
                Spin.Maximum = p.MaxValue;
            }
            Spin.DecimalPlaces = p.IsFloatValue ? 2 : 0;
            Spin.Increment = p.Increment;
            Spin.ReadOnly = p.ReadOnly;
        }
    }

    /// <summary>A date editor standing on a DateTimePicker.</summary>
    public class DateEdit : PopupBaseEdit
    {
        public DateEdit()
        {
            Picker.ValueChanged += (s, e) => OnEditValueChanged();
        }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)fProperties;
        protected DateTimePicker Picker => (DateTimePicker)EditorControl;
        public DateTime DateTime { get => Picker.Value; set => Picker.Value = value; }
        /// <summary>
        /// Null or any value that is not a DateTime sets the picker to the current date and time,
        /// so the getter never gives null. A DevExpress DateEdit accepts null and shows an empty
        /// editor.
        /// </summary>
        public override object EditValue { get => Picker.Value; set => Picker.Value = value is DateTime d ? d : DateTime.Now; }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemDateEdit();
        protected override Control CreateEditorControl() => new DateTimePicker { Format = DateTimePickerFormat.Short };

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            // With time editing the date and its time show, and both can be changed.
            if (Properties.CalendarTimeEditing == DefaultBoolean.True)
            {
                System.Globalization.DateTimeFormatInfo format = System.Globalization.DateTimeFormatInfo.CurrentInfo;
                Picker.Format = DateTimePickerFormat.Custom;
                Picker.CustomFormat = format.ShortDatePattern + " " + format.LongTimePattern;
            }
        }
    }

    /// <summary>A time editor standing on a DateTimePicker that shows the time.</summary>
    public class TimeEdit : ButtonEdit
    {
        public TimeEdit()
        {
            Picker.ValueChanged += (s, e) => OnEditValueChanged();
        }

        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)fProperties;
        protected DateTimePicker Picker => (DateTimePicker)EditorControl;
        public DateTime Time { get => Picker.Value; set => Picker.Value = value; }
        /// <summary>
        /// As in DateEdit, null or a value that is not a DateTime becomes the current time rather
        /// than an empty editor, as DevExpress would show.
        /// </summary>
        public override object EditValue { get => Picker.Value; set => Picker.Value = value is DateTime d ? d : DateTime.Now; }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemTimeEdit();
        protected override Control CreateEditorControl() => new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
    }

    /// <summary>A search box: a text editor whose text filters the client it is given.</summary>
    public class SearchControl : ButtonEdit
    {
        public Control Client { get; set; }
    }

    /// <summary>A check editor standing on a CheckBox; with a radio group index it acts as a radio button.</summary>
    public class CheckEdit : BaseEdit
    {
        public CheckEdit()
        {
            Box.CheckedChanged += (s, e) => OnCheckedChanged(e);
            Box.CheckStateChanged += (s, e) => CheckStateChanged?.Invoke(this, e);
        }

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)fProperties;
        protected CheckBox Box => (CheckBox)EditorControl;
        public bool Checked { get => Box.Checked; set => Box.Checked = value; }
        public CheckState CheckState { get => Box.CheckState; set => Box.CheckState = value; }
        /// <summary>
        /// WinForms counts an indeterminate CheckBox as checked, so a grayed box reads back
        /// ValueChecked here, where DevExpress gives ValueGrayed. Setting EditValue only checks or
        /// unchecks: any value other than ValueChecked or true unchecks the box.
        /// </summary>
        public override object EditValue { get => Checked ? Properties.ValueChecked : Properties.ValueUnchecked; set => Checked = Equals(value, Properties.ValueChecked) || (value is bool b && b); }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemCheckEdit();
        protected override Control CreateEditorControl() => new RadioStyleBox { AutoCheck = true };

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex != -1 && Parent != null)
            {
                foreach (Control sibling in Parent.Controls)
                {
                    if (sibling != this && sibling is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                    {
                        other.Checked = false;
                    }
                }
            }
            if (Properties.RadioGroupIndex != -1) Box.AutoCheck = !Checked && !Properties.ReadOnly;
            CheckedChanged?.Invoke(this, e);
            OnEditValueChanged();
        }

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.Text = Properties.Caption;
            Box.AutoCheck = !Properties.ReadOnly && !(Properties.RadioGroupIndex != -1 && Checked);
            Box.ThreeState = Properties.AllowGrayed;
            if (Properties.RadioGroupIndex != -1 || Properties.CheckStyle == CheckStyles.Radio) Box.Appearance = System.Windows.Forms.Appearance.Normal;
            ((RadioStyleBox)Box).Round = Properties.CheckStyle == CheckStyles.Radio || Properties.RadioGroupIndex != -1;
        }

        /// <summary>The check box, drawn as a radio button for the radio check style.</summary>
        private sealed class RadioStyleBox : CheckBox
        {
            internal bool Round;

            protected override void OnPaint(PaintEventArgs e)
            {
                if (!Round)
                {
                    base.OnPaint(e);
                    return;
                }
                Control back = this;
                while (back.BackColor.A < 255 && back.Parent != null) back = back.Parent;
                e.Graphics.Clear(back.BackColor.A < 255 ? SystemColors.Control : back.BackColor);
                ControlPaint.DrawRadioButton(e.Graphics, new Rectangle(0, (Height - 13) / 2, 13, 13), (Checked ? ButtonState.Checked : ButtonState.Normal) | (Enabled ? 0 : ButtonState.Inactive));
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(17, 0, Width - 17, Height), Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }
    }

    /// <summary>A picture editor standing on a PictureBox; EditValue is the image.</summary>
    public class PictureEdit : BaseEdit
    {
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)fProperties;
        protected PictureBox Picture => (PictureBox)EditorControl;
        public Image Image { get => Picture.Image; set { Picture.Image = value; OnEditValueChanged(); } }
        public override object EditValue { get => Image; set => Image = value as Image; }
        public SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }

        protected override void CreateRepositoryItem() => fProperties = new RepositoryItemPictureEdit();
        protected override Control CreateEditorControl() => new PictureBox();

        protected internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Picture.SizeMode = Properties.SizeMode;
        }
    }
}
