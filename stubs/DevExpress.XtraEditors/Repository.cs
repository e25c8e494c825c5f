// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms): the settings objects behind the
// editors ("Properties"). Each holds its values and, once it has an owner editor, hands them to it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;
        public FormatType FormatType { get; set; }
    }

    public class MaskProperties
    {
        public string EditMask { get; set; } = string.Empty;
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    /// <summary>
    /// In this class only the ReadOnly setter, Appearance changes, EndUpdate and SetOwnerEdit reach
    /// the owner editor. Setting NullText, BorderStyle, AutoHeight or other plain properties stores
    /// the value but does not refresh an editor already bound, unlike DevExpress, where a property
    /// change updates its editors.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _updateCount;
        private bool _readOnly;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AccessibleRole AccessibleRole { get; set; }
        public string AccessibleName { get; set; }
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public string Name { get; set; }
        public string NullText { get; set; } = string.Empty;
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnPropertiesChanged(); } }
        public bool IsLoading => _updateCount > 0;
        /// <summary>
        /// These two are only stored, and RaiseEditValueChanged fires at once whatever they hold.
        /// In DevExpress, a Buffered firing mode holds the event back for EditValueChangedDelay
        /// milliseconds.
        /// </summary>
        public int EditValueChangedDelay { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>The text shown for a value: formatted with DisplayFormat when it has a format string.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            // In DevExpress, a FormatType of None leaves the value unformatted. This stub never
            // reads FormatType and applies any non-empty FormatString to every IFormattable value.
            if (editValue is IFormattable formattable && !string.IsNullOrEmpty(DisplayFormat.FormatString))
            {
                return formattable.ToString(DisplayFormat.FormatString, System.Globalization.CultureInfo.CurrentCulture);
            }
            return editValue?.ToString() ?? NullText;
        }

        /// <summary>The editor these settings belong to; null for a settings object shared by a grid.</summary>
        public BaseEdit OwnerEdit { get; private set; }

        public event EventHandler EditValueChanged;

        public virtual void BeginUpdate() => _updateCount++;
        public virtual void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0) OnPropertiesChanged();
        }
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();

        protected internal void SetOwnerEdit(BaseEdit edit)
        {
            OwnerEdit = edit;
            OnPropertiesChanged();
        }

        protected internal void RaiseEditValueChanged(EventArgs e) => EditValueChanged?.Invoke(OwnerEdit, e);

        /// <summary>Hands the values to the owner editor, unless there is none or an update is open.</summary>
        protected void OnPropertiesChanged()
        {
            if (OwnerEdit != null && _updateCount == 0)
            {
                OwnerEdit.ApplyProperties();
            }
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private char _passwordChar;
        private bool _useSystemPasswordChar;
        private CharacterCasing _characterCasing;

        public int MaxLength { get => _maxLength; set { _maxLength = value; OnPropertiesChanged(); } }
        public char PasswordChar { get => _passwordChar; set { _passwordChar = value; OnPropertiesChanged(); } }
        public bool UseSystemPasswordChar { get => _useSystemPasswordChar; set { _useSystemPasswordChar = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get => _characterCasing; set { _characterCasing = value; OnPropertiesChanged(); } }
        public bool UseReadOnlyAppearance { get; set; } = true;
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public MaskProperties Mask { get; } = new MaskProperties();
        public HorzAlignment TextAlignment { get; set; }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars _scrollBars = ScrollBars.Vertical;
        public ScrollBars ScrollBars { get => _scrollBars; set { _scrollBars = value; OnPropertiesChanged(); } }
        public bool WordWrap { get; set; } = true;
        public bool AcceptsTab { get; set; }
        public bool AcceptsReturn { get; set; } = true;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnPropertiesChanged(); } }
        public event ButtonPressedEventHandler ButtonClick;

        protected internal void RaiseButtonClick(ButtonPressedEventArgs e) => ButtonClick?.Invoke(OwnerEdit, e);
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public bool PopupSizeable { get; set; }
        public Size PopupFormMinSize { get; set; }
        public Size PopupFormSize { get; set; }
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public bool ShowDropDown { get; set; } = true;
    }

    public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBase { }

    public class RepositoryItemComboBox : RepositoryItemPopupBaseAutoSearchEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public string Caption { get; set; }
        public bool SingleClick { get; set; }
        public event OpenLinkEventHandler OpenLink;

        /// <summary>Raises OpenLink; the link opens through the shell unless a handler handled it.</summary>
        protected internal virtual void RaiseOpenLink(OpenLinkEventArgs e)
        {
            OpenLink?.Invoke(OwnerEdit, e);
            if (!e.Handled && e.EditValue is string link && link.Length > 0)
            {
                try
                {
                    System.Diagnostics.Process.Start(link);
                }
                catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is System.IO.FileNotFoundException)
                {
                }
            }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal _minValue, _maxValue;
        public decimal MinValue { get => _minValue; set { _minValue = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => _maxValue; set { _maxValue = value; OnPropertiesChanged(); } }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public DateTime MinValue { get; set; }
        public DateTime MaxValue { get; set; }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public bool TimeEditStyle { get; set; }
    }

    public class BaseRepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;
        public string Caption { get => _caption; set { _caption = value ?? string.Empty; OnPropertiesChanged(); } }
        public HorzAlignment GlyphAlignment { get; set; }
        public bool AutoWidth { get; set; }
    }

    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
    {
        public CheckStyles CheckStyle { get; set; }
        /// <summary>Check editors of one parent with the same index other than -1 behave as radio buttons.</summary>
        public int RadioGroupIndex { get; set; } = -1;
        public bool AllowGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureBoxSizeMode _sizeMode = PictureBoxSizeMode.Zoom;
        public PictureBoxSizeMode SizeMode { get => _sizeMode; set { _sizeMode = value; OnPropertiesChanged(); } }
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public bool ShowMenu { get; set; } = true;
    }

    /// <summary>An editor button that clears the value.</summary>
    public class ClearButton : EditorButton
    {
        public ClearButton() : base(ButtonPredefines.Clear) { }
    }

    /// <summary>An editor button that starts a search.</summary>
    public class SearchButton : EditorButton
    {
        public SearchButton() : base(ButtonPredefines.Search) { }
    }
}
