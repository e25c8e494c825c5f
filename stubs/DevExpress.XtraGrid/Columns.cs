// Stand-in for DevExpress.XtraGrid and DevExpress.XtraGrid.Columns (DevExpress WinForms): the grid
// control on DataGridView, its columns, format rules and summaries, holding their settings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum ColumnGroupInterval { Default, Value, Date, DateMonth, DateYear, DateRange, Alphabetical, DisplayText }
    public enum GridFindPanelLocation { Default, Panel, Toolbar }

    public class GridFormatRule
    {
        public string Name { get; set; }
        public GridColumn Column { get; set; }
        public GridColumn ColumnApplyTo { get; set; }
        public FormatConditionRuleValue Rule { get; set; }
        public bool StopIfTrue { get; set; }
        public bool ApplyToRow { get; set; }
    }

    public class GridFormatRuleCollection : Collection<GridFormatRule> { }

    public class GridGroupSummaryItem
    {
        public GridGroupSummaryItem() { }
        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter) { SummaryType = summaryType; FieldName = fieldName; ShowInGroupColumnFooter = showInGroupColumnFooter; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
    {
        public void AddRange(GridGroupSummaryItem[] items)
        {
            foreach (GridGroupSummaryItem item in items) Add(item);
        }
    }

    /// <summary>A level of a grid's master-detail tree.</summary>
    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes)
        {
            foreach (GridLevelNode node in nodes) Add(node);
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class FormatConditionRuleValue
    {
        public FormatCondition Condition { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public string PredefinedName { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>True when the value meets the condition.</summary>
        public bool IsFit(object value)
        {
            // Conditions other than the eight handled here, such as Expression, give false in this
            // stub, whereas DevExpress evaluates the rule's expression for them.
            switch (Condition)
            {
                case FormatCondition.Equal: return Equals(value, Value1) || string.Equals(value?.ToString(), Value1?.ToString());
                case FormatCondition.NotEqual: return !(Equals(value, Value1) || string.Equals(value?.ToString(), Value1?.ToString()));
                case FormatCondition.Less: return Compare(value, Value1) < 0;
                case FormatCondition.Greater: return Compare(value, Value1) > 0;
                case FormatCondition.LessOrEqual: return Compare(value, Value1) <= 0;
                case FormatCondition.GreaterOrEqual: return Compare(value, Value1) >= 0;
                case FormatCondition.Between: return Compare(value, Value1) >= 0 && Compare(value, Value2) <= 0;
                case FormatCondition.NotBetween: return Compare(value, Value1) < 0 || Compare(value, Value2) > 0;
                default: return false;
            }
        }

        private static int Compare(object a, object b) => a is IComparable c && b != null && a.GetType() == b.GetType() ? c.CompareTo(b) : string.CompareOrdinal(a?.ToString(), b?.ToString());
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith, EndsWith }
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart, DateAlt, Excel }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowShowHide { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        /// <summary>
        /// BeginUpdate and EndUpdate are empty in this stub, so option changes made between them
        /// are not batched; in DevExpress they hold back change notifications until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
        public Views.Grid.ExcelFilterDefaultTab PopupExcelFilterDefaultTab { get; set; }
        public Views.Grid.ExcelFilterEnumFilters PopupExcelFilterEnumFilters { get; set; }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    /// <summary>A column of a view: which field it shows and how.</summary>
    public class GridColumn : System.ComponentModel.Component
    {
        private string _caption = string.Empty;
        private int _visibleIndex = -1;
        private bool _visible;

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public string FieldNameSortGroup { get; set; }
        public virtual string Caption { get => _caption; set { _caption = value ?? string.Empty; View?.OnColumnsChanged(); } }
        public string CustomizationCaption { get; set; }
        public string ToolTip { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public int GroupIndex { get; set; } = -1;
        public ColumnGroupInterval GroupInterval { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public object Tag { get; set; }
        public ColumnView View { get; internal set; }
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                if (!value) _visibleIndex = -1;
                else if (_visibleIndex < 0) _visibleIndex = View?.Columns.Count(c => c.Visible && c != this) ?? 0;
                View?.OnColumnsChanged();
            }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                _visibleIndex = value;
                _visible = value >= 0;
                View?.OnColumnsChanged();
            }
        }

        public void BestFit() => View?.GridControl?.BestFitColumn(this);
    }

    /// <summary>The columns of a view; a derived collection may create other column types.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumnCollection(ColumnView view) { View = view; }
        public ColumnView View { get; }

        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) Add(column);
        }

        public GridColumn AddField(string fieldName)
        {
            GridColumn column = CreateColumn();
            column.FieldName = fieldName;
            column.Caption = fieldName;
            Add(column);
            return column;
        }

        public GridColumn AddVisible(string fieldName) => AddVisible(fieldName, fieldName);

        public GridColumn AddVisible(string fieldName, string caption)
        {
            GridColumn column = AddField(fieldName);
            column.Caption = caption;
            column.Visible = true;
            return column;
        }

        protected virtual GridColumn CreateColumn() => new GridColumn();

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = View;
            View?.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            View?.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            View?.OnColumnsChanged();
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>
    /// This collection only holds sort settings: adding or clearing items sorts nothing, unlike a
    /// DevExpress view's SortInfo, whose changes re-sort the view's rows.
    /// </summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] items)
        {
            foreach (GridColumnSortInfo item in items) Add(item);
        }

        public void ClearAndAddRange(GridColumnSortInfo[] items)
        {
            Clear();
            AddRange(items);
        }
    }
}

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}
