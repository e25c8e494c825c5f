// Stand-in for DevExpress.XtraEditors (DevExpress WinForms): labels, buttons, list boxes, forms, split
// container, message box, file dialogs and global settings, each on its Windows Forms counterpart.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>A label standing on Label; its Appearance sets colours and font.</summary>
    public class LabelControl : Label, BaseStyleControl
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public ImageAlignToText ImageAlignToText { get; set; }
        public LabelAutoSizeMode AutoSizeMode { get => AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; set => AutoSize = value != LabelAutoSizeMode.None; }
        public bool AllowHtmlString { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public new BorderStyles BorderStyle { get; set; }
        public bool LineVisible { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>A label whose links raise HyperlinkClick when it is clicked.</summary>
    public class HyperlinkLabelControl : LabelControl
    {
        public HyperlinkLabelControl()
        {
            ForeColor = Color.Blue;
            Cursor = Cursors.Hand;
        }

        public event HyperlinkClickEventHandler HyperlinkClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // This fires on a click anywhere on the label and sets both Text and Link to the whole
            // Text, href tags included. DevExpress raises HyperlinkClick only for a click on an
            // href link and passes that link's target in Link.
            HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Text = Text, Link = Text });
        }

        /// <summary>Shows the text as the control does: a link's text without its href tags, br as a new line.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            string shown = System.Text.RegularExpressions.Regex.Replace((Text ?? string.Empty).Replace("<br>", "\n"), "</?href[^>]*>", string.Empty);
            TextRenderer.DrawText(e.Graphics, shown, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }

    /// <summary>A button standing on Button.</summary>
    public class SimpleButton : Button, BaseStyleControl
    {
        public SimpleButton()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public ImageLocation ImageLocation { get => ImageOptions.Location; set => ImageOptions.Location = value; }
        public bool AutoWidthInLayoutControl { get; set; }
        /// <summary>
        /// This is only stored and the button can still take focus. In DevExpress, false keeps the
        /// button from taking focus.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
        public PaintStyles PaintStyle { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>A list box standing on ListBox.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public new int[] SelectedIndices => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<int>(base.SelectedIndices));
        public void BeginInit() { }
        public void EndInit() { }
        public bool IncrementalSearch { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public bool HotTrackItems { get; set; }

        /// <summary>
        /// Not below the font's height: Windows draws the items of a list box at the font's height whatever ItemHeight
        /// says, Mono at ItemHeight, so a smaller one cut the items' text.
        /// </summary>
        public new int ItemHeight { get => base.ItemHeight; set => base.ItemHeight = Math.Max(value, FontHeight); }
    }

    /// <summary>A checked list box standing on CheckedListBox.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public CheckedListBoxControl() { CheckOnClick = true; Items = new Controls.CheckedListBoxItemCollection(base.Items); }
        public new Controls.CheckedListBoxItemCollection Items { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
    }

    /// <summary>A form standing on Form.</summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions IconOptions { get; } = new ImageOptions();
        public FormBorderEffect FormBorderEffect { get; set; }
        protected virtual FormShowMode ShowMode => FormShowMode.Default;
        public bool AllowFormGlass { get; set; }
    }

    /// <summary>A user control standing on UserControl.</summary>
    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A panel of a split container: a SplitterPanel's caption and minimum size.</summary>
    public class SplitGroupPanel
    {
        internal SplitGroupPanel(SplitContainerControl owner, SplitterPanel panel) { _owner = owner; Panel = panel; }
        private readonly SplitContainerControl _owner;
        public SplitterPanel Panel { get; }
        public Control.ControlCollection Controls => Panel.Controls;
        public string Text { get => Panel.Text; set => Panel.Text = value; }
        public Locations CaptionLocation { get; set; }
        public bool ShowCaption { get; set; }
        public string Name { get => Panel.Name; set => Panel.Name = value; }
        public int MinSize
        {
            get => Panel == _owner.Panel1Core ? _owner.Panel1MinSize : _owner.Panel2MinSize;
            set { if (Panel == _owner.Panel1Core) _owner.Panel1MinSize = value; else _owner.Panel2MinSize = value; }
        }
        public static implicit operator SplitterPanel(SplitGroupPanel panel) => panel.Panel;
    }

    /// <summary>A split container standing on SplitContainer.</summary>
    public class SplitContainerControl : SplitContainer
    {
        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel(this, base.Panel1);
            Panel2 = new SplitGroupPanel(this, base.Panel2);
        }

        internal SplitterPanel Panel1Core => base.Panel1;
        public new SplitGroupPanel Panel1 { get; }
        public new SplitGroupPanel Panel2 { get; }
        /// <summary>The size of the fixed panel: a fixed second panel is measured from the far side.</summary>
        public int SplitterPosition
        {
            get => FixedPanel == SplitFixedPanel.Panel2 ? Extent - SplitterDistance - SplitterWidth : SplitterDistance;
            set { if (value > 0) SplitterDistance = FixedPanel == SplitFixedPanel.Panel2 ? Math.Max(1, Extent - value - SplitterWidth) : value; }
        }
        private int Extent => Orientation == Orientation.Vertical ? Width : Height;
        public bool Horizontal { get => Orientation == Orientation.Vertical; set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        public new SplitFixedPanel FixedPanel
        {
            get => (SplitFixedPanel)(int)base.FixedPanel;
            set => base.FixedPanel = (System.Windows.Forms.FixedPanel)(int)value;
        }
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// All three overloads show the system MessageBox rather than the skinned DevExpress
        /// message box, so skins and look-and-feel settings do not reach it.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text) => MessageBox.Show(text);
    }

    public enum WindowsFormsFontBehavior { Default, PixelScaled, UseTahoma, UseSegoeUI, UseWindowsFont, ForceWindowsFont, ForceTahoma, ForceSegoeUI }
    public enum SettingsCompatibilityMode { Latest, v18_2, v19_1, v19_2, v20_1, v20_2 }
    public enum InplaceEditorUpdateMode { Postponed, Immediate }
    public enum ColumnFilterPopupMode { Default, Classic, Excel }
    public enum PopupAnimation { Default, System, None, Slide, Fade }
    public enum PopupShadowStyle { Default, None, FullShadow }

    /// <summary>Application-wide settings; held, and the Windows Forms font used as the default.</summary>
    public static class WindowsFormsSettings
    {
        public static Font DefaultFont { get; set; } = Control.DefaultFont;
        public static WindowsFormsFontBehavior FontBehavior { get; set; }
        public static SettingsCompatibilityMode DefaultSettingsCompatibilityMode { get; set; }
        public static bool AllowArrowDragIndicators { get; set; }
        public static DefaultBoolean AllowAutoScale { get; set; }
        public static bool AllowDpiScale { get; set; }
        public static DefaultBoolean AllowHoverAnimation { get; set; }
        public static DefaultBoolean AllowPixelScrolling { get; set; }
        public static DefaultBoolean AutoCorrectForeColor { get; set; }
        public static InplaceEditorUpdateMode InplaceEditorUpdateMode { get; set; }
        public static ColumnFilterPopupMode ColumnFilterPopupMode { get; set; }
        public static PopupAnimation PopupAnimation { get; set; }
        public static PopupShadowStyle PopupShadowStyle { get; set; }
        public static bool SmartMouseWheelProcessing { get; set; }
        public static bool FormSkinsEnabled { get; private set; }
        /// <summary>
        /// These three are empty here, so calling them changes nothing. In DevExpress,
        /// SetPerMonitorDpiAware and SetDPIAware make the process DPI aware, and ForceDirectXPaint
        /// switches its controls to DirectX rendering.
        /// </summary>
        public static void SetPerMonitorDpiAware() { }
        public static void SetDPIAware() { }
        public static void ForceDirectXPaint() { }
        public static void EnableFormSkins() => FormSkinsEnabled = true;
    }
}

namespace DevExpress.XtraEditors.Base
{
    /// <summary>A file dialog: a component over the Windows Forms file dialog.</summary>
    public abstract class FileDialogBase : Component
    {
        protected FileDialogBase(FileDialog dialog) { Dialog = dialog; }
        protected FileDialog Dialog { get; }
        public bool ShowHelp { get => Dialog.ShowHelp; set => Dialog.ShowHelp = value; }
        public bool CheckFileExists { get => Dialog.CheckFileExists; set => Dialog.CheckFileExists = value; }
        public bool CheckPathExists { get => Dialog.CheckPathExists; set => Dialog.CheckPathExists = value; }
        public string Filter { get => Dialog.Filter; set => Dialog.Filter = value; }
        public int FilterIndex { get => Dialog.FilterIndex; set => Dialog.FilterIndex = value; }
        public string Title { get => Dialog.Title; set => Dialog.Title = value; }
        public string InitialDirectory { get => Dialog.InitialDirectory; set => Dialog.InitialDirectory = value; }
        public string FileName { get => Dialog.FileName; set => Dialog.FileName = value; }
        public string[] FileNames => Dialog.FileNames;
        public string DefaultExt { get => Dialog.DefaultExt; set => Dialog.DefaultExt = value; }
        public bool RestoreDirectory { get => Dialog.RestoreDirectory; set => Dialog.RestoreDirectory = value; }
        public FormStartPosition StartPosition { get; set; }
        public DialogResult ShowDialog() => Dialog.ShowDialog();
        public DialogResult ShowDialog(IWin32Window owner) => Dialog.ShowDialog(owner);

        protected override void Dispose(bool disposing)
        {
            if (disposing) Dialog.Dispose();
            base.Dispose(disposing);
        }
    }

}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Base;

    public class XtraOpenFileDialog : FileDialogBase
    {
        public XtraOpenFileDialog() : base(new OpenFileDialog()) { }
        public bool Multiselect { get => ((OpenFileDialog)Dialog).Multiselect; set => ((OpenFileDialog)Dialog).Multiselect = value; }
        public string[] SafeFileNames => ((OpenFileDialog)Dialog).SafeFileNames;
    }

    public class XtraSaveFileDialog : FileDialogBase
    {
        public XtraSaveFileDialog() : base(new SaveFileDialog()) { }
        public bool OverwritePrompt { get => ((SaveFileDialog)Dialog).OverwritePrompt; set => ((SaveFileDialog)Dialog).OverwritePrompt = value; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.Utils.Drawing;

    /// <summary>Sizes of a memo editor, measured with its font.</summary>
    public class MemoEditViewInfo : IDisposable
    {
        private readonly MemoEdit _edit;
        public MemoEditViewInfo(MemoEdit edit) { _edit = edit; }
        public BorderPainter BorderPainter { get; } = new BorderPainter();
        public Rectangle ClientRect => _edit.ClientRectangle;
        public Rectangle MaskBoxRect => _edit.MaskBox.Bounds;

        public int CalcHeight(GraphicsCache cache, int width)
        {
            SizeF size = cache.Graphics.MeasureString(_edit.Text.Length == 0 ? " " : _edit.Text, _edit.Font, Math.Max(1, width));
            return (int)Math.Ceiling(size.Height);
        }

        public void Dispose() { }
    }

    public class CheckObjectInfoArgs : ObjectInfoArgs
    {
        public ObjectState State { get; set; }
    }

    public class BaseEditViewInfo
    {
        public ObjectState State { get; set; }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckObjectInfoArgs CheckInfo { get; } = new CheckObjectInfoArgs();
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1 }

    /// <summary>An error provider standing on ErrorProvider.</summary>
    public class DXErrorProvider : ErrorProvider
    {
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }
        /// <summary>
        /// The type is dropped, so every error shows the standard ErrorProvider icon. DevExpress
        /// shows a different icon for Information, Warning, Critical and the other types.
        /// </summary>
        public void SetError(Control control, string text, ErrorType type) => SetError(control, text);
        /// <summary>
        /// This is never set in this stub, so it reads false even after SetError has been called.
        /// In DevExpress it tells whether any control has an error set.
        /// </summary>
        public bool HasErrors { get; private set; }
    }
}

namespace DevExpress.XtraDialogs
{
    /// <summary>A folder dialog over the Windows Forms one.</summary>
    public class XtraFolderBrowserDialog : Component
    {
        private readonly FolderBrowserDialog _dialog = new FolderBrowserDialog();
        public string SelectedPath { get => _dialog.SelectedPath; set => _dialog.SelectedPath = value; }
        public string Description { get => _dialog.Description; set => _dialog.Description = value; }
        public bool ShowNewFolderButton { get => _dialog.ShowNewFolderButton; set => _dialog.ShowNewFolderButton = value; }
        public DialogResult ShowDialog() => _dialog.ShowDialog();
        public DialogResult ShowDialog(IWin32Window owner) => _dialog.ShowDialog(owner);
        protected override void Dispose(bool disposing)
        {
            if (disposing) _dialog.Dispose();
            base.Dispose(disposing);
        }
    }
}
