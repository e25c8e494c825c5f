// Stand-in for DevExpress.XtraGrid.Views.Grid and DevExpress.XtraGrid.Registrator (DevExpress WinForms):
// the grid view, its options, events, hit information and the registry of view types.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Maps the DevExpress grid view onto a DataGridView: hit tests, best fit and view info read
    /// the DataGridView, while grouping and master-detail members do nothing or give fixed values.
    /// </summary>
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum GridBestFitMode { Default, Fast, Full }
    public enum GroupDrawMode { Default, Standard, Office, Office2003 }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum DetailMode { Default, Classic, Embedded }
    public enum GridMenuType { User, Column, Group, Summary, Row, AutoFilter }
    public enum ExcelFilterDefaultTab { Default, Values, Filters }
    public enum ExcelFilterEnumFilters { Default, AllFilters, Dates, None }

    public class GridOptionsView : ColumnViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public GroupDrawMode GroupDrawMode { get; set; }
        public GridBestFitMode BestFitMode { get; set; }
        public int BestFitMaxRowCount { get; set; } = -1;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupPanelColumnsAsSingleRow { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowHorizontalLines { get; set; } = true;
        public bool ShowVerticalLines { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public DetailMode DetailMode { get; set; }
    }

    public class GridOptionsDetail
    {
        public DetailMode DetailMode { get; set; }
        public bool ShowDetailTabs { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
    }

    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo, Point point) { MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Handled { get; set; }
        public Point Location => new Point(X, Y);
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public object CellValue { get; set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }

    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

    /// <summary>The table view of a grid control.</summary>
    public class GridView : ColumnView
    {
        public GridView() : this(null) { }
        public GridView(GridControl grid) : base(grid) { }

        public new GridOptionsView OptionsView => (GridOptionsView)base.OptionsView;
        public string GroupFormat { get; set; }
        public int RowHeight { get; set; } = -1;
        public int GroupCount { get; set; }
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        protected override string ViewName => "GridView";

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowClickEventHandler RowClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomMasterRowEventHandler MasterRowExpanded;

        /// <summary>Rows are not grouped here, so no handle is a group row.</summary>
        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle != int.MinValue;
        /// <summary>
        /// Always 0 here, whereas DevExpress gives the number of child rows of a group row.
        /// </summary>
        public int GetChildRowCount(int rowHandle) => 0;
        /// <summary>
        /// Always int.MinValue, the invalid row handle, whereas DevExpress gives the handle of that
        /// child row.
        /// </summary>
        public int GetChildRowHandle(int rowHandle, int childIndex) => int.MinValue;
        /// <summary>
        /// Empty here; DevExpress expands every group.
        /// </summary>
        public void ExpandAllGroups() { }
        /// <summary>
        /// Only raises MasterRowExpanded, always with relation index 0 and no detail shown, whereas
        /// DevExpress expands the master row.
        /// </summary>
        public void ExpandMasterRow(int rowHandle) => RaiseMasterRowExpanded(new CustomMasterRowEventArgs(rowHandle, 0));

        /// <summary>Detail views are not shown here, so a master row has none.</summary>
        public BaseView GetDetailView(int rowHandle, int relationIndex) => null;
        public BaseViewInfo GetViewInfo() => new GridViewInfo(this);
        /// <summary>
        /// Empty here; DevExpress collapses every group.
        /// </summary>
        public void CollapseAllGroups() { }
        /// <summary>
        /// Uses the DataGridView's AllCells auto size and ignores OptionsView.BestFitMode and
        /// BestFitMaxRowCount, which DevExpress best fit takes into account.
        /// </summary>
        public void BestFitColumns() => GridControl?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

        /// <summary>
        /// Only column headers, cells and row headers are told apart, and any other area gives
        /// EmptyRow, where DevExpress names the exact area. RowHandle is the DataGridView row
        /// index, so a header hit gives -1.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            if (GridControl == null) return info;
            DataGridView.HitTestInfo hit = GridControl.HitTest(point.X, point.Y);
            info.RowHandle = hit.RowIndex;
            info.Column = hit.ColumnIndex >= 0 ? GridControl.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            info.HitTest = hit.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column
                : hit.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell
                : hit.Type == DataGridViewHitTestType.RowHeader ? GridHitTest.RowIndicator : GridHitTest.EmptyRow;
            return info;
        }

        protected override ColumnViewOptionsView CreateOptionsView() => new GridOptionsView();

        protected internal virtual void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(this, e);
        protected internal virtual void RaiseRowClick(RowClickEventArgs e) => RowClick?.Invoke(this, e);
        protected internal bool HasRowCellStyle => RowCellStyle != null;
        protected internal virtual void RaiseRowCellStyle(RowCellStyleEventArgs e) => RowCellStyle?.Invoke(this, e);
        protected internal virtual void RaiseMasterRowExpanded(CustomMasterRowEventArgs e) => MasterRowExpanded?.Invoke(this, e);
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum ScrollBarPresence { Auto, Hidden, Visible }
    public enum GridHitTest { None, Column, ColumnEdge, ColumnFilterButton, ColumnPanel, RowCell, RowIndicator, RowGroupButton, Row, GroupPanel, GroupPanelColumn, EmptyRow, Footer }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; } = int.MinValue;
        public GridColumn Column { get; set; }
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InGroupColumn => HitTest == GridHitTest.GroupPanelColumn;
        public bool InGroupPanel => HitTest == GridHitTest.GroupPanel || InGroupColumn;
        public bool InColumnPanel => HitTest == GridHitTest.ColumnPanel || InColumn;
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InDataRow => InRow && RowHandle >= 0;
    }

    public class GridCellInfo
    {
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo ViewInfo { get; set; }
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }
        public Rectangle Bounds { get; set; }
    }

    /// <summary>Measures a grid view's columns.</summary>
    public class GridViewInfo : BaseViewInfo
    {
        public GridViewInfo(GridView view) : base(view) { }
        public new GridView View => (GridView)base.View;
        public ScrollBarPresence HScrollBarPresence => View?.GridControl?.HorizontalScrollBarVisible == true ? ScrollBarPresence.Visible : ScrollBarPresence.Hidden;
        public ScrollBarPresence VScrollBarPresence => View?.GridControl?.VerticalScrollBarVisible == true ? ScrollBarPresence.Visible : ScrollBarPresence.Hidden;

        /// <summary>The width that fits the caption and the texts of the column's cells.</summary>
        public virtual int CalcColumnBestWidth(GridColumn column)
        {
            Font font = View?.GridControl?.Font ?? Control.DefaultFont;
            int width = TextRenderer.MeasureText(column.Caption ?? string.Empty, font).Width;
            // Every row is measured with plain TextRenderer text, and 10 pixels are added.
            // DevExpress stops at BestFitMaxRowCount rows when it is set.
            int rows = View?.RowCount ?? 0;
            for (int row = 0; row < rows; row++)
            {
                width = Math.Max(width, TextRenderer.MeasureText(View.GetRowCellDisplayText(row, column), font).Width);
            }
            return width + 10;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Handler
{
    public class GridHandler : BaseViewHandler
    {
        public GridHandler(DevExpress.XtraGrid.Views.Grid.GridView view) : base(view) { }
    }
}

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>Says how to make a view type of a given name.</summary>
    public class BaseInfoRegistrator
    {
        public virtual string ViewName => "BaseView";
        public virtual BaseView CreateView(GridControl grid) => new ColumnView(grid);
        public virtual BaseViewInfo CreateViewInfo(BaseView view) => new BaseViewInfo(view);
        public virtual BaseViewHandler CreateHandler(BaseView view) => new BaseViewHandler(view);
    }

    public class GridInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName => "GridView";
        public override BaseView CreateView(GridControl grid) => new DevExpress.XtraGrid.Views.Grid.GridView(grid);
        public override BaseViewInfo CreateViewInfo(BaseView view) => new GridViewInfo(view as DevExpress.XtraGrid.Views.Grid.GridView);
        public override BaseViewHandler CreateHandler(BaseView view) => new DevExpress.XtraGrid.Views.Grid.Handler.GridHandler(view as DevExpress.XtraGrid.Views.Grid.GridView);
    }

    public class InfoCollection : Collection<BaseInfoRegistrator>
    {
        public BaseInfoRegistrator this[string viewName] => this.LastOrDefault(r => r.ViewName == viewName);
    }
}
