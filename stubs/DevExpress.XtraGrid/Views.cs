// Stand-in for DevExpress.XtraGrid.Views (DevExpress WinForms): a view describes the columns and rows
// that its GridControl (a DataGridView) shows; row handles are the DataGridView's row indexes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Models DevExpress column views over a DataGridView, whose rows' DataBoundItems are the
    /// view's rows; cell values are read by property name through TypeDescriptor. Option classes
    /// only hold values, and their BeginUpdate and EndUpdate do nothing, unlike DevExpress, where
    /// these calls batch option changes.
    /// </summary>
    public class ColumnViewOptionsView
    {
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public bool ShowFilterPanel { get; set; }
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FocusLeaveOnTab { get; set; }
        public DefaultBoolean AlignGroupSummaryInGroupRow { get; set; }
        public bool AllowPartialRedrawOnScrolling { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class ColumnViewOptionsFilter
    {
        public bool UseNewCustomFilterDialog { get; set; }
        public bool AllowFilterEditor { get; set; } = true;
    }

    public class ColumnViewOptionsFind
    {
        public GridFindPanelLocation FindPanelLocation { get; set; }
        public bool HighlightFindResults { get; set; }
        public bool ClearFindOnClose { get; set; }
        public bool AlwaysVisible { get; set; }
    }

    public class OptionsLayoutGrid
    {
        public bool StoreAppearance { get; set; }
    }

    public class ViewPrintOptions
    {
        public bool PrintSelectedRowsOnly { get; set; }
    }

    public class ColumnViewOptionsNavigation
    {
        public bool UseTabKey { get; set; } = true;
    }

    public class ColumnViewOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; }
        public bool ShowConditionalFormattingItem { get; set; }
        public bool ShowDateTimeGroupIntervalItems { get; set; }
        public bool ShowGroupSortSummaryItems { get; set; }
        public bool ShowGroupSummaryEditorItem { get; set; }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class ColumnViewOptionsCustomization
    {
        public DefaultBoolean AllowMergedGrouping { get; set; }
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class ViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, ColumnSortOrder sortOrder) { Column = column; Value1 = value1; Value2 = value2; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int ListSourceRowIndex1 { get; set; }
        public int ListSourceRowIndex2 { get; set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        private readonly Action _defaultDraw;

        public RowCellCustomDrawEventArgs(GraphicsCache cache, int rowHandle, GridColumn column, object cellValue, string displayText, Rectangle bounds, AppearanceObject appearance, Action defaultDraw = null)
        {
            _defaultDraw = defaultDraw;
            Cache = cache; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; Bounds = bounds; Appearance = appearance;
        }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; set; }
        public string DisplayText { get; set; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
        public object Cell => new GridCellInfo { Column = Column, RowHandle = RowHandle, Bounds = Bounds };

        /// <summary>Paints the cell as it would be painted without the handler.</summary>
        public void DefaultDraw() => _defaultDraw?.Invoke();
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class DropInfo
    {
        public int Index { get; set; }
        public bool Valid { get; set; } = true;
    }

    public class DragObjectOverEventArgs : EventArgs
    {
        public DragObjectOverEventArgs(object dragObject, DropInfo dropInfo) { DragObject = dragObject; DropInfo = dropInfo; }
        public object DragObject { get; }
        public DropInfo DropInfo { get; }
    }

    public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);

    /// <summary>A view of a grid control.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _updateCount;

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                _gridControl = value;
                OnGridControlChanged();
            }
        }

        public string Name { get; set; }
        public string LevelName { get; set; }
        protected virtual string ViewName => "BaseView";
        public bool IsLoading => _updateCount > 0;
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseDown;
        public event KeyEventHandler KeyDown;

        public virtual void BeginUpdate() => _updateCount++;
        /// <summary>
        /// Only the call that brings the count back to zero refreshes, and a call with no matching
        /// BeginUpdate is ignored. Unlike DevExpress, where this repaints the view, refreshing here
        /// only resyncs the grid's columns.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0) RefreshData();
        }
        public void BeginDataUpdate() => BeginUpdate();
        public void EndDataUpdate() => EndUpdate();
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        /// <summary>
        /// Only resyncs columns, and not during an update, whereas DevExpress reloads the rows from
        /// the data source.
        /// </summary>
        public virtual void RefreshData() { if (_updateCount == 0) _gridControl?.SyncColumns(); }
        public virtual object GetRow(int rowHandle) => null;
        public virtual int DataRowCount => 0;
        public virtual bool PostEditor() => true;

        protected virtual void OnGridControlChanged() { }

        protected internal virtual void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        protected internal virtual void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        protected internal virtual void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        protected internal virtual void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        protected internal virtual void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
    }

    /// <summary>A view of columns and rows: the columns become the grid control's columns.</summary>
    public class ColumnView : BaseView
    {
        private int _prevFocused = -1;
        private ColumnViewOptionsView _optionsView;

        public ColumnView() : this(null) { }
        public ColumnView(GridControl grid)
        {
            Columns = CreateColumnCollection();
            GridControl = grid;
        }

        public GridColumnCollection Columns { get; }
        public ColumnViewOptionsView OptionsView => _optionsView ??= CreateOptionsView();
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public ViewPrintOptions OptionsPrint { get; } = new ViewPrintOptions();
        public ColumnViewOptionsNavigation OptionsNavigation { get; } = new ColumnViewOptionsNavigation();
        public ColumnViewOptionsMenu OptionsMenu { get; } = new ColumnViewOptionsMenu();
        public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public GridFormatRuleCollection FormatRules { get; } = new GridFormatRuleCollection();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public int LeftCoord { get => GridControl?.HorizontalScrollingOffset ?? 0; set { if (GridControl != null) GridControl.HorizontalScrollingOffset = Math.Max(0, value); RaiseLeftCoordChanged(); } }
        public bool IsMultiSelect => OptionsSelection.MultiSelect;
        public int RowCount => GridControl?.Rows.Count ?? 0;
        public override int DataRowCount => RowCount;
        /// <summary>
        /// Only a stored value here: setting it neither moves the DataGridView's current cell nor
        /// raises events, whereas DevExpress moves focus to the column.
        /// </summary>
        public GridColumn FocusedColumn { get; set; }

        /// <summary>
        /// Reads -1 when there is no current cell. The setter ignores negative and out-of-range
        /// handles and keeps the current column, or takes the first visible one; DevExpress also
        /// accepts group and other special handles.
        /// </summary>
        public int FocusedRowHandle
        {
            get => GridControl?.CurrentCell?.RowIndex ?? -1;
            set
            {
                DataGridView grid = GridControl;
                if (grid == null || value < 0 || value >= grid.Rows.Count) return;
                int column = grid.CurrentCell?.ColumnIndex ?? grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible)?.Index ?? -1;
                if (column >= 0) grid.CurrentCell = grid.Rows[value].Cells[column];
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event DragObjectOverEventHandler DragObjectOver;
        public event EventHandler LeftCoordChanged;
        public event EventHandler RowCountChanged;
        public event EventHandler ColumnFilterChanged;

        public override object GetRow(int rowHandle) => GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count ? GridControl.Rows[rowHandle].DataBoundItem : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column.FieldName);
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            return row == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column)?.ToString() ?? string.Empty;

        /// <summary>
        /// Only whole rows the DataGridView reports as selected count, so cells selected on their
        /// own don't. With none, the focused row is returned even in multi-select mode, where
        /// DevExpress returns no rows.
        /// </summary>
        public int[] GetSelectedRows()
        {
            if (GridControl == null) return Array.Empty<int>();
            int[] rows = GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
            if (rows.Length == 0 && FocusedRowHandle >= 0) rows = new[] { FocusedRowHandle };
            return rows;
        }

        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);
        public void SelectRow(int rowHandle) { if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = true; }
        public void UnselectRow(int rowHandle) { if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = false; }
        public void ClearSelection() => GridControl?.ClearSelection();
        public void SelectAll() => GridControl?.SelectAll();
        /// <summary>
        /// Only handles 0 to RowCount - 1 are valid here, whereas DevExpress also treats group and
        /// other special handles as valid.
        /// </summary>
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount;
        public void ClearSorting() => SortInfo.Clear();
        public void PopulateColumns() => GridControl?.PopulateColumns(this);
        public void CloseEditor() => GridControl?.EndEdit();
        public override bool PostEditor() => GridControl?.EndEdit() ?? true;
        /// <summary>
        /// Empty here; DevExpress validates the focused row and saves its values.
        /// </summary>
        public void UpdateCurrentRow() { }
        /// <summary>
        /// Repaints the whole row and ignores the column, whereas DevExpress repaints just that
        /// cell.
        /// </summary>
        public void RefreshRowCell(int rowHandle, GridColumn column) => RefreshRow(rowHandle);
        public void SelectRows(int startRowHandle, int endRowHandle)
        {
            for (int row = Math.Min(startRowHandle, endRowHandle); row <= Math.Max(startRowHandle, endRowHandle); row++) SelectRow(row);
        }

        /// <summary>Copies the selected rows to the clipboard as tab-separated text.</summary>
        public void CopyToClipboard()
        {
            GridColumn[] columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToArray();
            string text = string.Join(Environment.NewLine, GetSelectedRows().Select(row => string.Join("\t", columns.Select(c => GetRowCellDisplayText(row, c)))));
            if (text.Length > 0) Clipboard.SetText(text);
        }

        public event CancelEventHandler ShowingEditor;
        protected internal bool RaiseShowingEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        public void RefreshRow(int rowHandle) { if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.InvalidateRow(rowHandle); }
        /// <summary>
        /// Empty here; DevExpress scrolls the view so the column is shown.
        /// </summary>
        public virtual void MakeColumnVisible(GridColumn column) { }

        /// <summary>Writes the shown columns and rows (or the selected rows when printing selected rows only) as CSV.</summary>
        public void ExportToCsv(string path)
        {
            GridColumn[] columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToArray();
            var text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Select(c => Quote(c.Caption))));
            IEnumerable<int> rows = OptionsPrint.PrintSelectedRowsOnly ? GetSelectedRows() : Enumerable.Range(0, RowCount);
            foreach (int row in rows)
            {
                text.AppendLine(string.Join(",", columns.Select(c => Quote(GetRowCellDisplayText(row, c)))));
            }
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }

        private static string Quote(string value) => "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);
        protected virtual ColumnViewOptionsView CreateOptionsView() => new ColumnViewOptionsView();

        protected internal void OnColumnsChanged() { if (!IsLoading) GridControl?.SyncColumns(); }

        /// <summary>Compares two values of a custom-sorted column: the CustomColumnSort handlers decide.</summary>
        protected virtual void RaiseCustomColumnSort(CustomColumnSortEventArgs e) => CustomColumnSort?.Invoke(this, e);

        /// <summary>Compares two rows by a column, through RaiseCustomColumnSort for a custom-sorted column.</summary>
        protected internal int CompareRows(GridColumn column, object value1, object value2, ColumnSortOrder order)
        {
            if (column.SortMode == ColumnSortMode.Custom)
            {
                var e = new CustomColumnSortEventArgs(column, value1, value2, order);
                RaiseCustomColumnSort(e);
                if (e.Handled) return e.Result;
            }
            if (value1 == null) return value2 == null ? 0 : -1;
            if (value2 == null) return 1;
            return value1 is IComparable c && value1.GetType() == value2.GetType() ? c.CompareTo(value2) : string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
        }

        protected virtual void RaiseDragObjectOver(DragObjectOverEventArgs e) => DragObjectOver?.Invoke(this, e);
        protected virtual void RaiseLeftCoordChanged() => LeftCoordChanged?.Invoke(this, EventArgs.Empty);

        protected internal void RaiseFocusedRowChanged(int row)
        {
            if (row == _prevFocused) return;
            var e = new FocusedRowChangedEventArgs(_prevFocused, row);
            _prevFocused = row;
            FocusedRowChanged?.Invoke(this, e);
        }

        protected internal void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        protected internal void RaiseCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(this, e);
        protected internal void RaiseRowCountChanged() => RowCountChanged?.Invoke(this, EventArgs.Empty);
        protected internal bool HasCustomDrawCell => CustomDrawCell != null;
        protected internal void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e) => CustomDrawCell?.Invoke(this, e);
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseViewInfo
    {
        public BaseViewInfo(BaseView view) { View = view; }
        public BaseView View { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Base.Handler
{
    public class BaseViewHandler
    {
        public BaseViewHandler(BaseView view) { View = view; }
        public BaseView View { get; }
    }
}
