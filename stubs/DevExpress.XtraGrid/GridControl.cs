// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms): a DataGridView that shows its main
// view's columns and raises the view's events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views) Add(view);
        }
    }

    public class GridControl : DataGridView
    {
        private BaseView _mainView;
        private InfoCollection _availableViews;
        private bool _syncing;
        private string _columnsShown;

        public GridControl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AutoGenerateColumns = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
        }

        public BaseView MainView
        {
            get
            {
                if (_mainView == null && !DesignMode)
                {
                    MainView = CreateDefaultView();
                }
                return _mainView;
            }
            set
            {
                _mainView = value;
                if (value != null && value.GridControl != this) value.GridControl = this;
                if (value != null && !ViewCollection.Contains(value)) ViewCollection.Add(value);
                SyncColumns();
            }
        }

        public BaseView FocusedView => MainView;

        /// <summary>The screen's DPI (Mono's Control has no DeviceDpi of its own).</summary>
        public new int DeviceDpi
        {
            get
            {
                using (Graphics graphics = CreateGraphics()) return (int)graphics.DpiX;
            }
        }
        internal bool HorizontalScrollBarVisible => HorizontalScrollBar.Visible;
        internal bool VerticalScrollBarVisible => VerticalScrollBar.Visible;
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// The navigator and detail settings and the level tree are only held here: this grid shows
        /// neither an embedded navigator nor detail views, which DevExpress does when they are set.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        public new object DataSource
        {
            get => base.DataSource;
            set
            {
                // A type (the designer's binding to the rows' class) holds no rows; the rows come with the later list.
                if (value is Type)
                {
                    return;
                }

                // A view without columns gets one for each property of the rows, as DevExpress does on binding.
                if (value != null && MainView is ColumnView view && view.Columns.Count == 0 && view.OptionsBehavior.AutoPopulateColumns)
                {
                    base.DataSource = value;
                    PopulateColumns(view);
                }
                SyncColumns();
                base.DataSource = value;
            }
        }

        /// <summary>The view types this grid knows by name.</summary>
        protected InfoCollection AvailableViews
        {
            get
            {
                if (_availableViews == null)
                {
                    _availableViews = new InfoCollection();
                    RegisterAvailableViewsCore(_availableViews);
                }
                return _availableViews;
            }
        }

        public BaseView CreateView(string name) => (AvailableViews[name] ?? new GridInfoRegistrator()).CreateView(this);
        public void RefreshDataSource() => (BindingContext?[base.DataSource ?? new object()] as CurrencyManager)?.Refresh();
        public void ForceInitialize() => SyncColumns();
        /// <summary>
        /// Only layout is suspended here; DevExpress's BeginUpdate holds back the grid's repaints
        /// and updates until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() => ResumeLayout();

        protected virtual BaseView CreateDefaultView() => CreateView("GridView");
        protected virtual void RegisterAvailableViewsCore(InfoCollection collection) => collection.Add(new GridInfoRegistrator());

        internal void BestFitColumn(GridColumn column)
        {
            DataGridViewColumn target = Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (target != null) AutoResizeColumn(target.Index, DataGridViewAutoSizeColumnMode.AllCells);
        }

        /// <summary>Makes a column for each public property of the bound list's row type, with or without rows.</summary>
        internal void PopulateColumns(ColumnView view)
        {
            object source = base.DataSource;
            if (source is System.Collections.IList && IsSimple(ListBindingHelper.GetListItemType(source)))
            {
                // A list of simple values gets one column of the values themselves, named as DevExpress names it.
                view.Columns.AddVisible(SimpleValueField, SimpleValueField).Name = "col" + SimpleValueField;
                return;
            }
            PropertyDescriptorCollection properties = source is ITypedList typed ? typed.GetItemProperties(null)
                : source is System.Collections.IList ? ListBindingHelper.GetListItemProperties(source) : null;
            if (properties == null) return;
            view.BeginUpdate();
            foreach (PropertyDescriptor property in properties)
            {
                view.Columns.AddVisible(property.Name, property.DisplayName).Name = "col" + property.Name;
            }
            view.EndUpdate();
        }

        private const string SimpleValueField = "Column";

        private static bool IsSimple(Type type) => type == typeof(string) || type.IsPrimitive;

        /// <summary>Rebuilds the DataGridView columns from the main view's visible columns.</summary>
        internal void SyncColumns()
        {
            if (_syncing || !(_mainView is ColumnView view)) return;
            GridColumn[] shown = view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToArray();
            string signature = string.Join("|", shown.Select(c => c.FieldName + ":" + c.Caption + ":" + c.ReadOnly));
            if (signature == _columnsShown && view.Columns.Count > 0) return;
            _columnsShown = signature;
            _syncing = true;
            try
            {
                object source = base.DataSource;
                if (source != null) base.DataSource = null;
                Columns.Clear();
                AutoGenerateColumns = view.Columns.Count == 0;
                ReadOnly = !view.OptionsBehavior.Editable || view.OptionsBehavior.ReadOnly;
                MultiSelect = view.OptionsSelection.MultiSelect;
                if (view is GridView grid)
                {
                    RowHeadersVisible = grid.OptionsView.ShowIndicator;
                    ColumnHeadersVisible = grid.OptionsView.ShowColumnHeaders;
                    if (grid.RowHeight > 0) RowTemplate.Height = Math.Max(grid.RowHeight, Font.Height + 6);
                }
                foreach (GridColumn column in shown)
                {
                    // Any ColumnEdit other than a check edit shows as a plain text column here,
                    // unlike DevExpress, which edits and draws the cell with the column's
                    // repository item, such as a lookup.
                    DataGridViewColumn target = column.ColumnEdit is RepositoryItemCheckEdit ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    target.Name = column.Name ?? column.FieldName;
                    target.DataPropertyName = column.FieldName;
                    target.HeaderText = column.Caption;
                    target.Width = Math.Max(column.MinWidth, column.Width);
                    target.ReadOnly = column.ReadOnly;
                    target.SortMode = DataGridViewColumnSortMode.Programmatic;
                    target.Tag = column;
                    Columns.Add(target);
                }
                if (source != null) base.DataSource = source;
            }
            finally
            {
                _syncing = false;
            }
        }

        private ColumnView View => MainView as ColumnView;

        private GridColumn ColumnAt(int index) => index >= 0 && index < Columns.Count ? Columns[index].Tag as GridColumn : null;

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            View?.RaiseFocusedRowChanged(CurrentCell?.RowIndex ?? -1);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            View?.RaiseSelectionChanged();
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            View?.RaiseRowCountChanged();
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            base.OnRowsRemoved(e);
            View?.RaiseRowCountChanged();
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (e.RowIndex >= 0) View?.RaiseCellValueChanged(new CellValueChangedEventArgs(e.RowIndex, ColumnAt(e.ColumnIndex), this[e.ColumnIndex, e.RowIndex].Value));
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            MainView?.RaiseDoubleClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            MainView?.RaiseClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            MainView?.RaiseKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MainView?.RaiseMouseDown(e);
        }

        /// <summary>A click on a row raises RowClick; a right click raises PopupMenuShowing and shows the menu the handlers fill.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MainView?.RaiseMouseUp(e);
            if (!(MainView is GridView view)) return;
            var hit = view.CalcHitInfo(e.Location);
            if (hit.InRow && hit.RowHandle >= 0) view.RaiseRowClick(new RowClickEventArgs(e, hit.RowHandle));
            if (e.Button != MouseButtons.Right) return;
            var args = new PopupMenuShowingEventArgs(hit.InRow ? GridMenuType.Row : GridMenuType.User, new GridViewMenu(view), hit, e.Location);
            view.RaisePopupMenuShowing(args);
            if (!args.Allow || args.Menu == null || args.Menu.Items.Count == 0) return;
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in args.Menu.Items)
            {
                DXMenuItem menuItem = item;
                strip.Items.Add(new ToolStripMenuItem(item.Caption, null, (s, a) => menuItem.OnClick()) { Enabled = item.Enabled });
            }
            strip.Closed += (s, a) => BeginInvoke((Action)strip.Dispose);
            strip.Show(this, e.Location);
        }

        /// <summary>Gives the row-cell style handlers and format rules a say in each cell's colours; a list of simple values shows each value.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].DataPropertyName == SimpleValueField
                && Rows[e.RowIndex].DataBoundItem is object item && IsSimple(item.GetType()))
            {
                e.Value = item;
            }
            base.OnCellFormatting(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (e.RowIndex < 0 || column == null || !(MainView is ColumnView view)) return;
            var appearance = new AppearanceObject();
            foreach (GridFormatRule rule in view.FormatRules)
            {
                GridColumn target = rule.ColumnApplyTo ?? rule.Column;
                if ((rule.ApplyToRow || target == column) && rule.Rule != null && rule.Rule.IsFit(view.GetRowCellValue(e.RowIndex, rule.Column)))
                {
                    // Only the rule's fore colour is taken here, and "Red Text" is the only
                    // predefined name with a colour; DevExpress applies the rule's whole
                    // appearance, background and font included, and each of its predefined styles.
                    appearance.ForeColor = rule.Rule.PredefinedName == "Red Text" ? Color.Red : rule.Rule.Appearance.ForeColor;
                    if (rule.StopIfTrue) break;
                }
            }
            if (view is GridView grid && grid.HasRowCellStyle)
            {
                grid.RaiseRowCellStyle(new RowCellStyleEventArgs(e.RowIndex, column, appearance) { CellValue = e.Value });
            }
            if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
            if (appearance.Font != null) e.CellStyle.Font = appearance.Font;
        }

        /// <summary>Lets CustomDrawCell handlers draw a cell after its background is painted.</summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (e.Handled || e.RowIndex < 0 || column == null || !(MainView is ColumnView view) || !view.HasCustomDrawCell) return;
            // Mono's PaintBackground leaves out a selected cell's highlight, where its selection text colour is drawn.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
            var appearance = new AppearanceObject
            {
                Font = e.CellStyle.Font,
                ForeColor = (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
            };
            var args = new RowCellCustomDrawEventArgs(new GraphicsCache(e.Graphics), e.RowIndex, column, e.Value, e.FormattedValue?.ToString(), e.CellBounds, appearance, () => e.PaintContent(e.CellBounds));
            view.RaiseCustomDrawCell(args);
            if (!args.Handled) e.PaintContent(e.CellBounds);
            e.Handled = true;
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            if (MainView is ColumnView view && !view.RaiseShowingEditor()) e.Cancel = true;
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (column != null && column.OptionsColumn.AllowSort != DefaultBoolean.False) SortBy(column);
        }

        /// <summary>Sorts the bound rows by a column: through the bound list when it sorts, else the rows in place.</summary>
        private void SortBy(GridColumn column)
        {
            if (!(MainView is ColumnView view)) return;
            DevExpress.Data.ColumnSortOrder order = column.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
            foreach (GridColumn other in view.Columns) other.SortOrder = DevExpress.Data.ColumnSortOrder.None;
            column.SortOrder = order;
            // The bound list itself is reordered here, and a read-only or fixed-size list, such as
            // an array, is not sorted at all; DevExpress sorts only the view's rows and leaves the
            // data source's order as it is.
            if (base.DataSource is System.Collections.IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                PropertyDescriptor property = list.Count > 0 ? TypeDescriptor.GetProperties(list[0])[column.FieldName] : null;
                if (property == null) return;
                object[] rows = list.Cast<object>().ToArray();
                int sign = order == DevExpress.Data.ColumnSortOrder.Descending ? -1 : 1;
                Array.Sort(rows, (a, b) => sign * view.CompareRows(column, property.GetValue(a), property.GetValue(b), order));
                list.Clear();
                foreach (object row in rows) list.Add(row);
                RefreshDataSource();
            }
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items) Add(item);
        }
    }
}
