// Stand-in for DevExpress.XtraLayout (DevExpress WinForms): the layout control is a Panel whose controls
// keep the Location and Size the designer code sets; its items and groups hold their settings, hide
// their controls when not visible, and give each captioned control a Label at its left (or above it). Rows that only
// hidden items fill close up, and bordered groups are drawn with their captions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public enum LayoutType { Horizontal, Vertical }

    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int All { get => Left; set => Left = Right = Top = Bottom = value; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, SupportVertAlignment, Custom }
    public enum TextAlignModeItem { UseParentOptions, AlignInGroups, AutoSize, CustomSize, AlignWithControl }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AlignWithChildren, AutoSize, CustomSize }
    public enum GroupStyle { Inherited, Light, Title, Card, Default }
    public enum ContentAlignment2 { }

    /// <summary>An item of a layout: place, size, caption and visibility.</summary>
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility _visibility;
        private bool _enabled = true;

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public virtual string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; }
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        private Utils.Padding? _padding;
        public Utils.Padding Padding { get => _padding ?? default; set => _padding = value; }
        internal bool HasPadding => _padding.HasValue;
        /// <summary>How far the rows closed up above it move this item up (negative).</summary>
        internal int Shift;
        public Utils.Padding Spacing { get; set; }
        public bool AllowHotTrack { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        /// <summary>
        /// Captions here keep the Label's own font and colours whatever this holds, unlike
        /// DevExpress, which draws item captions with this appearance.
        /// </summary>
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public LayoutGroup Parent { get; internal set; }

        public bool Enabled { get => _enabled; set { _enabled = value; Apply(); } }
        /// <summary>
        /// Only Never hides an item in this stub, so an OnlyInCustomization item stays shown at run
        /// time, unlike DevExpress, which shows such an item only while the layout is being
        /// customized.
        /// </summary>
        public LayoutVisibility Visibility { get => _visibility; set { _visibility = value; Apply(); ((this as LayoutGroup)?.Owner ?? Parent?.Owner)?.Relayout(); } }

        /// <summary>False when this item or a group around it is hidden.</summary>
        public bool IsVisible => _visibility != LayoutVisibility.Never && (Parent == null || Parent.IsVisible);

        public void BeginInit() { }
        public void EndInit() => Apply();

        /// <summary>Shows, hides, enables the controls this item holds.</summary>
        protected internal virtual void Apply() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;
        private bool _contentVisible = true;
        private bool _appliedEnabled = true;
        internal Label CaptionLabel;

        public Control Control { get => _control; set { _control = value; Apply(); } }

        /// <summary>A caption changed at run time shows at once, still right-aligned to its control.</summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                if (CaptionLabel != null && _control != null)
                {
                    CaptionLabel.Text = value;
                    CaptionLabel.Left = _control.Left - CaptionLabel.PreferredWidth - 2;
                }
            }
        }
        public bool ContentVisible { get => _contentVisible; set { _contentVisible = value; Apply(); } }
        public HorzAlignment ContentHorzAlignment { get; set; }
        public VertAlignment ContentVertAlignment { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
        public bool FillControlToClientArea { get; set; } = true;
        /// <summary>
        /// No image is drawn beside the caption in this stub, unlike DevExpress, which shows the
        /// image set here in the item's text area.
        /// </summary>
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public ContentAlignment ImageAlignment { get; set; }
        public bool TrimClientAreaToControl { get; set; } = true;

        protected internal override void Apply()
        {
            if (_control == null) return;
            bool visible = IsVisible && _contentVisible;
            _control.Visible = visible;
            // Only a change of the item's own state reaches the control, which the code may enable or disable itself.
            if (Enabled != _appliedEnabled)
                _control.Enabled = _appliedEnabled = Enabled;
            if (CaptionLabel != null) CaptionLabel.Visible = IsVisible;
        }
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    /// <summary>
    /// A separator draws no line in this stub, unlike DevExpress, which paints one along its item.
    /// </summary>
    public class SimpleSeparator : BaseLayoutItem { }

    /// <summary>
    /// The Text of this item is never drawn in this stub, unlike DevExpress, where a simple label
    /// item shows it as a caption.
    /// </summary>
    public class SimpleLabelItem : BaseLayoutItem { }

    /// <summary>
    /// This splitter can't be dragged in this stub, unlike DevExpress, where dragging it resizes
    /// the items on either side.
    /// </summary>
    public class SplitterItem : BaseLayoutItem
    {
        public DefaultBoolean ShowSplitGlyph { get; set; }
    }

    /// <summary>The items of a group; adding one sets its parent and tells the layout control.</summary>
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutGroup _owner;
        internal LayoutGroupItemCollection(LayoutGroup owner) { _owner = owner; }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (BaseLayoutItem item in items) Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            _owner.Owner?.RaiseItemAdded(item);
        }
    }

    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup() { Items = new LayoutGroupItemCollection(this); }

        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public GroupStyle GroupStyle { get; set; }
        public LayoutType DefaultLayoutType { get; set; }
        public TextAlignModeGroup TextAlignModeGroup { get; set; }
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        internal LayoutControl Owner => (this as LayoutControlGroup)?.LayoutControl ?? Parent?.Owner;

        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, Control = control };
            Items.Add(item);
            return item;
        }

        public T AddItem<T>(T item) where T : BaseLayoutItem
        {
            Items.Add(item);
            return item;
        }

        protected internal override void Apply()
        {
            foreach (BaseLayoutItem item in Items) item.Apply();
        }
    }

    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; }
        public TextAlignModeGroup TextAlignMode { get; set; }
    }

    public class LayoutControlGroup : LayoutGroup
    {
        internal LayoutControl LayoutControl { get; set; }
    }

    public class TabbedControlGroup : LayoutGroup
    {
        /// <summary>
        /// Setting the selected page here shows and hides nothing, unlike DevExpress, which shows
        /// only the selected tab page's controls.
        /// </summary>
        public LayoutGroup SelectedTabPage { get; set; }
        public int SelectedTabPageIndex { get; set; }
        public LayoutGroupItemCollection TabPages => Items;
    }

    /// <summary>What the layout control hands to its implementor.</summary>
    public interface ILayoutControlOwner
    {
        LayoutControlGroup Root { get; }
    }

    /// <summary>Creates the groups of a layout control; a derived implementor gives other group types.</summary>
    public class LayoutControlImplementor
    {
        public LayoutControlImplementor(ILayoutControlOwner owner) { Owner = owner; }
        public ILayoutControlOwner Owner { get; }
        public virtual LayoutGroup CreateLayoutGroup(LayoutGroup parent) => new LayoutControlGroup();
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControlOptionsView
    {
        public bool UseDefaultDragAndDropRendering { get; set; }
        public bool UseParentAutoScaleFactor { get; set; }
        public bool AlwaysScrollActiveControlIntoView { get; set; }
    }

    public class OptionsFocus
    {
        /// <summary>
        /// Nothing reads this in this stub, so tabbing follows the controls' own tab order, unlike
        /// DevExpress, where this option orders tabbing by the layout.
        /// </summary>
        public bool EnableAutoTabOrder { get; set; } = true;
    }

    /// <summary>The layout control: a Panel keeping its controls where the designer put them.</summary>
    public class LayoutControl : Panel, ILayoutControlOwner, IStyleController, ISupportInitialize
    {
        private LayoutControlGroup _root;
        private LayoutControlImplementor _implementor;
        private bool _initialized;
        private readonly Dictionary<Control, int> _shifts = new Dictionary<Control, int>();
        private readonly Dictionary<LayoutGroup, int[]> _closedRows = new Dictionary<LayoutGroup, int[]>();

        public LayoutControl() { }

        public LayoutControlGroup Root
        {
            get => _root;
            set
            {
                _root = value;
                if (value != null) value.LayoutControl = this;
            }
        }

        /// <summary>
        /// No customization menu or form opens in this stub whatever this holds, unlike DevExpress,
        /// which lets the user rearrange the layout at run time when it is true.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public LayoutControlOptionsView OptionsView { get; } = new LayoutControlOptionsView();
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Only stored in this stub, so no skin is applied, unlike DevExpress, which paints the
        /// control in the chosen look and feel.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public Collection<BaseLayoutItem> HiddenItems { get; } = new Collection<BaseLayoutItem>();
        public event EventHandler ItemAdded;

        /// <summary>The implementor that creates groups, made once by CreateILayoutControlImplementorCore.</summary>
        public LayoutControlImplementor Implementor => _implementor ??= CreateILayoutControlImplementorCore();

        public LayoutGroup CreateLayoutGroup(LayoutGroup parent)
        {
            LayoutGroup group = Implementor.CreateLayoutGroup(parent);
            if (parent != null) parent.Items.Add(group);
            return group;
        }

        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() => ResumeLayout();
        public void BeginInit() { }

        public void EndInit()
        {
            _root?.Apply();
            _initialized = true;
            Relayout();
        }

        protected virtual LayoutControlImplementor CreateILayoutControlImplementorCore() => new LayoutControlImplementor(this);

        protected internal void RaiseItemAdded(BaseLayoutItem item) => ItemAdded?.Invoke(item, EventArgs.Empty);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (_root != null)
            {
                AddCaptions(_root);
                _root.Apply();
                Relayout();
            }
        }

        /// <summary>Closes up the rows that only hidden items fill, moving the controls below them up.</summary>
        internal void Relayout()
        {
            if (_root == null || !_initialized) return;
            _closedRows.Clear();
            CloseRows(_root);
            Place(_root, 0);
            Invalidate();
        }

        private static bool Shown(BaseLayoutItem item) =>
            item.IsVisible && (item is LayoutControlItem || item is LayoutGroup group && group.Items.Any(Shown));

        private static bool HoldsControls(BaseLayoutItem item) =>
            item is LayoutControlItem || item is LayoutGroup group && group.Items.Any(HoldsControls);

        /// <summary>Counts, for each row of the group, the rows above it that only hidden items fill; gives the group's total.</summary>
        private int CloseRows(LayoutGroup group)
        {
            var inner = group.Items.OfType<LayoutGroup>().ToDictionary(item => item, CloseRows);
            int height = group.Items.Select(item => item.Location.Y + item.Size.Height).DefaultIfEmpty(0).Max();
            var rows = new int[height + 1];
            for (int y = 0; y < height; y++)
            {
                bool hidden = false, shown = false;
                foreach (BaseLayoutItem item in group.Items.Where(item => y >= item.Location.Y && y < item.Location.Y + item.Size.Height))
                {
                    // A group's own closed rows free the rows at its foot.
                    if (Shown(item) && !(item is LayoutGroup g && y >= item.Location.Y + item.Size.Height - inner[g]))
                        shown = true;
                    else if (HoldsControls(item))
                        hidden = true;
                }
                rows[y + 1] = rows[y] + (hidden && !shown && !(group is TabbedControlGroup) ? 1 : 0);
            }
            _closedRows[group] = rows;
            return rows[height];
        }

        private void Place(LayoutGroup group, int shift)
        {
            int[] rows = _closedRows[group];
            foreach (BaseLayoutItem item in group.Items)
            {
                item.Shift = shift - rows[Math.Max(0, Math.Min(item.Location.Y, rows.Length - 1))];
                if (item is LayoutGroup inner)
                {
                    Place(inner, item.Shift);
                }
                else if (item is LayoutControlItem controlItem && controlItem.Control?.Parent == this)
                {
                    // Moved by the change of its shift only, so that a place the code gives it stays.
                    Control control = controlItem.Control;
                    _shifts.TryGetValue(control, out int applied);
                    _shifts[control] = item.Shift;
                    control.Top += item.Shift - applied;
                    if (controlItem.CaptionLabel != null) controlItem.CaptionLabel.Top += item.Shift - applied;
                }
            }
        }

        /// <summary>Where the items of a group placed at the given point start: inside its border, caption and padding.</summary>
        private static Point ClientOrigin(LayoutGroup group, Point place)
        {
            bool border = group.GroupBordersVisible;
            Utils.Padding padding = group.HasPadding ? group.Padding : new Utils.Padding(border ? 9 : 0);
            if (group.Parent == null && !group.HasPadding && !border && group.Items.Count > 0)
            {
                // A root group without padding of its own centres its items in its size.
                padding.Left = Math.Max(0, (group.Size.Width - group.Items.Max(item => item.Location.X + item.Size.Width)) / 2);
                padding.Top = Math.Max(0, (group.Size.Height - group.Items.Max(item => item.Location.Y + item.Size.Height)) / 2);
            }
            return new Point(place.X + (border ? 3 : 0) + padding.Left, place.Y + (border ? (group.TextVisible ? 24 : 3) : 0) + padding.Top);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The root fills the layout control: groups at its right and bottom edges take the size it has beyond its own
            // size, or give up what it lacks.
            if (_root != null && _initialized) PaintGroups(e.Graphics, _root, ClientOrigin(_root, Point.Empty), ClientSize - _root.Size);
        }

        /// <summary>Draws the border and caption of each shown bordered group inside the group.</summary>
        private void PaintGroups(Graphics graphics, LayoutGroup group, Point origin, Size extraSize)
        {
            int right = group.Items.Select(item => item.Location.X + item.Size.Width).DefaultIfEmpty(0).Max();
            int bottom = group.Items.Select(item => item.Location.Y + item.Size.Height).DefaultIfEmpty(0).Max();
            foreach (LayoutGroup inner in group.Items.OfType<LayoutGroup>().Where(Shown))
            {
                var place = new Point(origin.X + inner.Location.X, origin.Y + inner.Location.Y);
                var extra = new Size(inner.Location.X + inner.Size.Width == right ? extraSize.Width : 0, inner.Location.Y + inner.Size.Height == bottom ? extraSize.Height : 0);
                // Tabbed groups and their pages get no border and no tab headers in this stub,
                // unlike DevExpress, which draws a header for each page.
                if (inner.GroupBordersVisible && !(group is TabbedControlGroup) && !(inner is TabbedControlGroup))
                {
                    var bounds = new Rectangle(place.X + 1, place.Y + inner.Shift + 1, inner.Size.Width + extra.Width - 3, inner.Size.Height + extra.Height - _closedRows[inner].Last() - 3);
                    graphics.DrawRectangle(SystemPens.ControlDark, bounds);
                    if (inner.TextVisible && !string.IsNullOrEmpty(inner.Text))
                    {
                        TextRenderer.DrawText(graphics, inner.Text, Font, new Point(bounds.X + 6, bounds.Y + 5), ForeColor);
                        graphics.DrawLine(SystemPens.ControlDark, bounds.X, bounds.Y + 21, bounds.Right, bounds.Y + 21);
                    }
                }
                PaintGroups(graphics, inner, ClientOrigin(inner, place), extra);
            }
        }

        /// <summary>Gives each captioned item a Label left of (or above) its control, where the space allows.</summary>
        private void AddCaptions(LayoutGroup group)
        {
            foreach (BaseLayoutItem item in group.Items)
            {
                if (item is LayoutGroup inner)
                {
                    AddCaptions(inner);
                }
                else if (item is LayoutControlItem controlItem && controlItem.CaptionLabel == null && controlItem.Control != null
                    && controlItem.TextVisible && !string.IsNullOrEmpty(controlItem.Text) && controlItem.Control.Parent == this)
                {
                    var label = new Label { AutoSize = true, Text = controlItem.Text, BackColor = Color.Transparent };
                    Size size = label.PreferredSize;
                    Control control = controlItem.Control;
                    if (controlItem.TextLocation == Locations.Top && control.Top >= size.Height + 2)
                    {
                        label.Location = new Point(control.Left, control.Top - size.Height - 2);
                        controlItem.CaptionLabel = label;
                        Controls.Add(label);
                    }
                    else if (controlItem.TextLocation != Locations.Top && control.Left >= size.Width + 2)
                    {
                        label.Location = new Point(control.Left - size.Width - 2, control.Top + Math.Max(0, (control.Height - size.Height) / 2));
                        controlItem.CaptionLabel = label;
                        Controls.Add(label);
                    }
                    else
                    {
                        // Where the caption doesn't fit, this stub shows none, unlike DevExpress,
                        // which lays the control out beside its visible caption.
                        label.Dispose();
                    }
                }
            }
        }
    }
}

namespace DevExpress.XtraLayout.Helpers
{
    public class FlowLayoutHelper { }
}
