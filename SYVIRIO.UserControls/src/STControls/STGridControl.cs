/*
 * Grid control that registers the STGridView view, uses it as its default view, and wraps it with
 * helpers for binding, row lookup, selection and setup. CreateDefaultView asks for the view by the
 * name that STGridInfoRegistrator reports. That lookup works because RegisterAvailableViewsCore
 * adds the registrator to the available views. Bind assigns a new source and adds a count group
 * summary when the view has none. SetDefaultAppearance and SetDefaultColumnValues apply the view
 * and column defaults, and the column defaults only reach columns that already exist. All helpers
 * reach rows through MainGridView.
 */
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout.Utils;
using MELRERO.Core;
using MELRERO.Core.Collections.Generic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace SYVIRIO.UserControls.STControls
{
  [ToolboxItem(true)]
  public class STGridControl : GridControl
  {
    public STGridControl() { }
    /// <summary>
    /// Marker object: a column whose Tag is this exact instance makes
    /// STGridView.RaiseCustomColumnSort hand its sorting to the base event instead of the built-in
    /// comparisons. It is matched by reference, so any other object has no effect.
    /// </summary>
    public static readonly object UseChildCustomColumnSort = new object();

    /// <summary>
    /// Null when MainView is not an STGridView. BestFitColumns, AddGroupSummaryItemForCount and
    /// GetSelectedEntities check for that; the other members expect a value.
    /// </summary>
    public STGridView MainGridView => MainView as STGridView;

    public void BestFitColumns()
    {
      this.MainGridView?.BestFitColumns();
    }

    public void Bind(IBindingList dataSource)
    {
      // A first or different source is assigned and gets the count summary. Rebinding the same
      // instance only calls RefreshDataSource.
      if (DataSource == null || DataSource != dataSource)
      {
        DataSource = dataSource;
        AddGroupSummaryItemForCount();
        return;
      }
      RefreshDataSource();
    }

    public T GetItem<T>(int rowHandle)
    {
      // DevExpress gives group rows negative handles, so this rejects them as well as bad input.
      // The cast throws if the row is not a T.
      Argument.Nonnegative(rowHandle, nameof(rowHandle));
      return (T)MainGridView.GetRow(rowHandle);
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "System.Type.GetConstructor")]
    public IReadOnlyCollection<TData> GetSelectedEntities<TKey, TData>() where TData : class, IKeyedType<TKey>
    {
      // The public form always folds selected group rows into their child entities.
      return GetSelectedEntities<TKey, TData>(true);
    }

    public void Select<TKey, TData>(TKey key) where TData : class, IKeyedType<TKey>
    {
      // Walks row handles 0 to DataRowCount-1 and stops at the first row whose UniqueId equals
      // key. When no row matches, nothing changes.
      for (int i = 0; i < this.MainGridView.DataRowCount; i++)
      {
        // The cast assumes every row is a TData; another type throws here.
        if (((TData)this.MainGridView.GetRow(i)).UniqueId.Equals(key))
        {
          // In multi-select mode the row is added to the current selection; otherwise it becomes
          // the focused row.
          if (this.MainGridView.IsMultiSelect)
          {
            this.MainGridView.SelectRow(i);
          }
          else
          {
            this.MainGridView.FocusedRowHandle = i;
          }
          return;
        }
      }
    }

    public void SetDefaultAppearance()
    {
      var view = MainGridView;
      // Begin/EndUpdate batches all of the option changes below into a single update of the view.
      view.BeginUpdate();
      // Row height and font delta are changed only at 96 DPI; at any other scale the view keeps
      // its own sizing.
      if (DeviceDpi.Equals(96))
      {
        view.RowHeight = STUserLookAndFeel.DefaultGlyphSize.Height;
        view.Appearance.Row.FontSizeDelta = view.RowHeight.DetermineFontSizeDelta();
      }
      
      // The group row text drops the column caption ({0}) and shows the group value and the
      // summary text.
      view.GroupFormat = "{1} {2}";
      view.OptionsBehavior.AlignGroupSummaryInGroupRow = DefaultBoolean.True;
      view.OptionsBehavior.AllowPartialRedrawOnScrolling = true;
      view.OptionsBehavior.FocusLeaveOnTab = true;

      view.OptionsCustomization.BeginUpdate();
      view.OptionsCustomization.AllowMergedGrouping = DefaultBoolean.True;
      view.OptionsCustomization.AllowQuickHideColumns = false;
      view.OptionsCustomization.EndUpdate();
      
      view.OptionsFilter.UseNewCustomFilterDialog = true;
      view.OptionsFind.FindPanelLocation = GridFindPanelLocation.Panel;
      view.OptionsFind.HighlightFindResults = true;
      view.OptionsFind.ClearFindOnClose = true;
      
      view.OptionsLayout.StoreAppearance = false;

      view.OptionsMenu.BeginUpdate();
      view.OptionsMenu.ShowAutoFilterRowItem = false;
      view.OptionsMenu.ShowConditionalFormattingItem = true;
      view.OptionsMenu.ShowDateTimeGroupIntervalItems = true;
      view.OptionsMenu.ShowGroupSortSummaryItems = true;
      view.OptionsMenu.ShowGroupSummaryEditorItem = true;
      view.OptionsMenu.EndUpdate();

      view.OptionsSelection.BeginUpdate();
      view.OptionsSelection.EnableAppearanceFocusedCell = false;
      view.OptionsSelection.EnableAppearanceFocusedRow = true;
      view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
      view.OptionsSelection.EndUpdate();

      view.OptionsView.BeginUpdate();
      // Best fit measures at most 1000 rows, which bounds its cost on large sources.
      view.OptionsView.BestFitMaxRowCount = 1000;
      view.OptionsView.BestFitMode = GridBestFitMode.Full;
      view.OptionsView.ColumnAutoWidth = false;
      view.OptionsView.GroupDrawMode = GroupDrawMode.Standard;
      view.OptionsView.ShowAutoFilterRow = false;
      view.OptionsView.ShowGroupPanel = false;
      view.OptionsView.ShowGroupedColumns = true;
      view.OptionsView.ShowGroupPanelColumnsAsSingleRow = true;
      view.OptionsView.ShowGroupExpandCollapseButtons = true;
      view.OptionsView.ShowIndicator = false;
      view.OptionsView.EndUpdate();

      view.EndUpdate();
    }

    public void SetDefaultColumnValues(params GridColumn[] excludeFromDefaults)
    {
      var view = MainGridView;
      try
      {
        // BeginDataUpdate holds data processing while the sort and group settings change.
        // EndDataUpdate sits in finally, so it runs even if a setting throws.
        view.BeginDataUpdate();
        foreach (GridColumn column in view.Columns)
        {
          // Columns with an in-place editor keep their settings, as do columns listed in
          // excludeFromDefaults. A null array excludes nothing.
          if (column.ColumnEdit == null)
          {
            if (excludeFromDefaults == null || !excludeFromDefaults.Contains(column))
            {
              // Sorting and grouping use the column's own field. Custom sort mode sends the
              // comparisons to STGridView.RaiseCustomColumnSort.
              column.FieldNameSortGroup = column.FieldName;
              column.SortMode = ColumnSortMode.Custom;
              column.GroupInterval = ColumnGroupInterval.DisplayText;
              column.AppearanceCell.TextOptions.Trimming = Trimming.EllipsisCharacter;
              column.AppearanceCell.TextOptions.VAlignment = VertAlignment.Center;
              column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
              column.AppearanceCell.Options.UseTextOptions = true;

              column.OptionsColumn.BeginUpdate();
              column.OptionsColumn.AllowEdit = false;
              column.OptionsColumn.AllowFocus = false;
              column.OptionsColumn.AllowSort = DefaultBoolean.True;
              column.OptionsColumn.ReadOnly = true;
              column.OptionsColumn.EndUpdate();

              column.OptionsFilter.BeginUpdate();
              column.OptionsFilter.AllowAutoFilter = false;
              column.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
              column.OptionsFilter.FilterPopupMode = FilterPopupMode.Excel;
              column.OptionsFilter.PopupExcelFilterDefaultTab = ExcelFilterDefaultTab.Filters;
              column.OptionsFilter.PopupExcelFilterEnumFilters = ExcelFilterEnumFilters.Dates;
              column.OptionsFilter.EndUpdate();
            }
          }
        }
        // Scrolls horizontally back to the first column.
        view.LeftCoord = 0;
      }
      finally
      {
        view.EndDataUpdate();
      }
    }

    protected override BaseView CreateDefaultView()
    {
      // This name must match STGridInfoRegistrator.ViewName and STGridView.ViewName.
      return CreateView("STGridView");
    }

    protected override void OnMouseUp(MouseEventArgs ev)
    {
      Argument.NotNull(ev, nameof(ev));
      var view = MainGridView;
      DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(ev.Location);
      //Handle right-click to prevent right-click column menu.
      if (ev.Button == MouseButtons.Right)
      {
        // A right-click on a column header, a group column header or either panel returns without
        // calling the base, so the grid's column menu never opens there. Right-clicks elsewhere
        // and all other buttons pass through.
        if (info.InColumn || info.InGroupColumn
          || info.InGroupPanel || info.InColumnPanel
          || info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.GroupPanelColumn)
        {
          return;
        }
      }
      base.OnMouseUp(ev);
    }

    protected override void RegisterAvailableViewsCore(InfoCollection collection)
    {
      Argument.NotNull(collection, nameof(collection));
      base.RegisterAvailableViewsCore(collection);
      // Added alongside the built-in views, so CreateView("STGridView") can find it.
      collection.Add(new STGridInfoRegistrator());
    }

    protected void AddGroupSummaryItemForCount()
    {
      // Adds the count only when the view has no group summaries, so repeated binds and preset
      // summaries are left alone.
      if (this.MainGridView?.GroupSummary is null || this.MainGridView.GroupSummary.Count > 0)
      {
        return;
      }
      this.MainGridView.GroupSummary.AddDefaultSummaryCount();
    }

    /// <summary>
    /// Builds a de-duplicated set of selected entities. A selected data row contributes itself. A
    /// selected group row contributes its direct child rows, but only when accumulateGroupedRows is
    /// true. Rows that are not TData are skipped.
    /// </summary>
    protected IReadOnlyCollection<TData> GetSelectedEntities<TKey, TData>(bool accumulateGroupedRows) where TData : class, IKeyedType<TKey>
    {
      var view = MainGridView;
      if (view == null)
      {
        return Array.Empty<TData>();
      }
      int[] selectedRows = view.GetSelectedRows();
      // Keyed by the entity itself, using the entity's equality. An entity selected both directly
      // and through its group row is therefore returned once.
      var dict = new Dictionary<IKeyedType<TKey>, TData>(selectedRows.Length);

      foreach (int rowHandle in selectedRows)
      {
        if (view.IsGroupRow(rowHandle))
        {
          if (accumulateGroupedRows)
          {
            int count = view.GetChildRowCount(rowHandle);
            // Only direct children are visited; the children of nested groups are not expanded
            // further.
            for (int childHandle = 0; childHandle < count; childHandle++)
            {
              int childRowHandle = view.GetChildRowHandle(rowHandle, childHandle);
              var childRow = view.GetRow(childRowHandle) as TData;
              if (childRow != null)
              {
                dict[childRow] = childRow;
              }
            }
          }
        }
        else
        {
          var row = view.GetRow(rowHandle) as TData;
          if (row != null)
          {
            dict[row] = row;
          }
        }
      }
      // The order follows dictionary enumeration, which is not guaranteed to match the selection
      // order.
      return dict.Values.AsReadOnlyCollection();
    }
  }
}
