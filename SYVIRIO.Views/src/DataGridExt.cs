/*
 * Extends the WPF DataGrid so that each grid's column order, visibility and widths, its grid lines
 * and its sort are saved to a settings store keyed by SerializationName, and restored from it.
 * RestoreGridSettings applies the saved layout, re-sorts the default collection view and sizes the
 * grid to its enclosing view. It then subscribes to ActualWidth changes on each column. A width
 * change seen while the left button is down sets a flag, and the save happens only when
 * SetLeftButtonState(false) reports the release. Reordering and sorting save at once. Unloading
 * detaches the width listeners, and the next Loaded attaches them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.EnterpriseManagement.UI.WpfViews;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Forms;
using SYVIRIO.Views.Properties;

namespace SYVIRIO.Views
{
  public class DataGridExt : DataGrid
  {
    /// <summary>
    /// Raised after the dialog opened by a header right-click reports that column visibility
    /// changed.
    /// </summary>
    public event EventHandler VisibleColumnsChanged;
    /// <summary>
    /// Column whose header was last right-clicked; it stays null until the first such click.
    /// </summary>
    private DataGridColumn _clickedColumn;
    /// <summary>
    /// Set once per resize drag and cleared when the button is released, so a drag produces a
    /// single save.
    /// </summary>
    private bool _columnWidthChanging;
    private bool _initialized;
    private bool _mouseLeftButtonDown;
    private bool _columnChooserActive;
    /// <summary>
    /// Sort state mirrored from OnSorting or from saved settings, so it can be written back on
    /// every save.
    /// </summary>
    private string _sortColumn;
    private ListSortDirection? _sortDirection;
    private string _sortMemberPath;

    /// <summary>
    /// Only bound, licensed columns are returned, and with visibleOnly only visible ones. Each
    /// binding must be a Binding whose path gives the property name. A header such as "_Size"
    /// becomes "Size", while "_Selected" is replaced by the localized resource text.
    /// </summary>
    internal List<ColumnDescriptor> InitializeFilterColumns(bool visibleOnly)
    {
      var columns = new List<ColumnDescriptor>();
      foreach (var col in Columns.Where(col => col is DataGridBoundColumn && IsLicensed(col) && (!visibleOnly || col.Visibility == Visibility.Visible)))
      {
        var colName = col.Header.ToString();
        if (colName.StartsWith("_", StringComparison.Ordinal))
        {
          colName = colName == "_Selected" ? XamlResources.Selected : colName.Substring(1);
        }
        var propName = ((Binding)((DataGridBoundColumn)col).Binding).Path.Path;
        columns.Add(new ColumnDescriptor(colName, propName, -1));
      }
      return columns;
    }

    /// <summary>
    /// Fed from outside with the left-button state. A release finishes any resize that was being
    /// tracked.
    /// </summary>
    internal void SetLeftButtonState(bool isDown)
    {
      _mouseLeftButtonDown = isDown;
      if (!isDown)
      {
        DataGridMouseLeftButtonUp();
      }
    }

    /// <summary>
    /// Saved columns are matched to live columns by header text, and unknown names are skipped.
    /// </summary>
    internal void RestoreGridSettings()
    {
      var save = false;
      if (DataGridExtSetting.Default.SavedGridSettings.ContainsKey(SerializationName))
      {
        var gridSettings = DataGridExtSetting.Default.SavedGridSettings[SerializationName];
        if (gridSettings != null)
        {
          // Ascending DisplayIndex order lets each assignment land after the earlier ones have
          // been placed.
          foreach (var columnSetting in gridSettings.ColumnSettings.OrderBy(column => column.DisplayIndex))
          {
            var column = Columns.FirstOrDefault(col => col.Header.ToString() == columnSetting.Name);
            if (column != null)
            {
              // A saved index past the end (for example 7 with 5 columns) is not applied. It marks
              // the store for rewriting with the current layout.
              if (columnSetting.DisplayIndex >= Columns.Count)
              {
                save = true;
              }
              else
              {
                column.DisplayIndex = columnSetting.DisplayIndex;
              }
              // An unlicensed column is hidden even if it was saved as visible.
              column.Visibility = IsLicensed(column) && columnSetting.Visible ? Visibility.Visible : Visibility.Hidden;
              // A NaN width or an auto flag restores as Auto, and any other value as a fixed pixel
              // width.
              column.Width = columnSetting.IsAutoSize || double.IsNaN(columnSetting.Width) ? new DataGridLength(0, DataGridLengthUnitType.Auto) : columnSetting.Width;
            }
          }
          // For example, horizontal on with vertical off gives Horizontal, and both on gives All.
          GridLinesVisibility = gridSettings.ShowHorizontalLines
              ? (gridSettings.ShowVerticalLines ? DataGridGridLinesVisibility.All : DataGridGridLinesVisibility.Horizontal)
              : (gridSettings.ShowVerticalLines ? DataGridGridLinesVisibility.Vertical : DataGridGridLinesVisibility.None);
          _sortColumn = gridSettings.SortColumn;
          _sortDirection = gridSettings.SortDirection;
          _sortMemberPath = gridSettings.SortMemberPath;

          RestoreSort();
          SizeGridToWindow();
        }
      }
      // Runs even when nothing was saved, so resize tracking starts in every case.
      InitializeGridEvents();
      if (save)
      {
        SaveGridSettings("Settings invalid");
      }
    }

    /// <summary>
    /// Headers follow the Columns collection order, not DisplayIndex.
    /// </summary>
    public IReadOnlyList<string> SelectVisibleColumnFieldNames()
    {
      return Columns.Where(column => column.Visibility == Visibility.Visible).Select(field => field.Header.ToString()).ToArray();
    }

    /// <summary>
    /// Only the IavaIds column depends on the license flag, and every other column counts as
    /// licensed.
    /// </summary>
    internal static bool IsLicensed(DataGridColumn column)
    {
      if (column.Header.ToString() == XamlResources.IavaIds && !Licensing.IsIavaEnabled)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Every column is stored, hidden ones included. DisplayValue records star or auto widths as
    /// their rendered pixels, and IsAutoSize keeps the auto mode.
    /// </summary>
    internal void SaveGridSettings(string reason)
    {
      var gridSettings = new GridSettings();
      foreach (var column in Columns)
      {
        gridSettings.ColumnSettings.Add(new ColumnSettings
        {
          Name = column.Header.ToString(),
          DisplayIndex = column.DisplayIndex,
          Visible = column.Visibility == Visibility.Visible,
          Width = column.Width.DisplayValue,
          IsAutoSize = column.Width.IsAuto
        });
      }
      // This is the inverse of the mapping in RestoreGridSettings, so All sets both flags.
      gridSettings.ShowHorizontalLines = GridLinesVisibility == DataGridGridLinesVisibility.Horizontal || GridLinesVisibility == DataGridGridLinesVisibility.All;
      gridSettings.ShowVerticalLines = GridLinesVisibility == DataGridGridLinesVisibility.Vertical || GridLinesVisibility == DataGridGridLinesVisibility.All;
      gridSettings.SortColumn = _sortColumn;
      gridSettings.SortDirection = _sortDirection;
      gridSettings.SortMemberPath = _sortMemberPath;

      DataGridExtSetting.Default.SavedGridSettings[SerializationName] = gridSettings;
      DataGridExtSetting.Default.Save();
      // The vendorPackages grid shares the "gridPackages" key, so its changes are pushed to the
      // expanded vendor grids.
      if (Name == "vendorPackages")
      {
        MainViewController.RefreshAllExpandedVendorGrids();
      }
    }

    internal void SizeAllColumnsToFit()
    {
      foreach (var column in Columns.Where(column => column.CanUserResize))
      {
        column.Width = new DataGridLength(0, DataGridLengthUnitType.Auto);
      }
    }

    /// <summary>
    /// Requires a prior header right-click to have set _clickedColumn.
    /// </summary>
    internal void SizeColumnToFit()
    {
      _clickedColumn.Width = new DataGridLength(0, DataGridLengthUnitType.Auto);
    }

    /// <summary>
    /// Walks up the visual tree to the first MainViewControl or WsusViewControl. If neither is
    /// found, nothing changes.
    /// </summary>
    private void SizeGridToWindow()
    {
      DependencyObject current = this;
      MainViewControl mainView = null;
      while (current != null)
      {
        mainView = current as MainViewControl;
        if (mainView != null || current is WsusViewControl)
        {
          break;
        }
        current = VisualTreeHelper.GetParent(current);
      }
      if (current != null)
      {
        var element = (FrameworkElement)current;
        // The margin is looked up by grid Name, so each grid name sized here needs an entry in
        // ColumnChooser.Margins.
        Width = element.ActualWidth - ColumnChooser.Margins[Name];
        if (mainView != null && Name == "vendorPackages")
        {
          MinHeight = 50;
          // For example, 800 minus a 100 header, 300 details and 40 gives 360. A negative result
          // is floored at the 50 minimum.
          MaxHeight = Math.Max(MinHeight, element.ActualHeight - mainView.Header.ActualHeight - mainView.Details.ActualHeight - 40);
        }
      }
    }
    /// <summary>
    /// The base is not called, so CanExecute stays at its default of false for the begin-edit
    /// command.
    /// </summary>
    protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
    {

    }

    protected override void OnColumnReordered(DataGridColumnEventArgs e)
    {
      base.OnColumnReordered(e);
      SaveGridSettings("column order");
    }

    /// <summary>
    /// Walks up from the clicked element to a column header. Right-clicks outside any header are
    /// ignored.
    /// </summary>
    protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
    {
      Argument.NotNull(e, "e");
      var current = (DependencyObject)e.OriginalSource;
      DataGridColumnHeader header = null;
      while (current != null)
      {
        header = current as DataGridColumnHeader;
        if (header != null)
        {
          break;
        }
        current = VisualTreeHelper.GetParent(current);
      }
      if (header == null)
      {
        return;
      }
      _clickedColumn = header.Column;
      // While the modal dialog is open, ColumnWidthPropertyChanged ignores width changes, so they
      // are not taken as user resizes.
      _columnChooserActive = true;
      using (var column = new ColumnChooser(this))
      {
        column.ShowDialog();
        _columnChooserActive = false;
        if (column.ColumnVisibilityChanged)
        {
          VisibleColumnsChanged.Raise(this, EventArgs.Empty);
        }
      }
    }

    protected override void OnSorting(DataGridSortingEventArgs eventArgs)
    {
      Argument.NotNull(eventArgs, "eventArgs");
      // The base sort runs first, so the column's SortDirection read below already holds the new
      // direction.
      base.OnSorting(eventArgs);
      _sortMemberPath = eventArgs.Column.SortMemberPath;
      _sortColumn = eventArgs.Column.Header.ToString();
      _sortDirection = eventArgs.Column.SortDirection;
      SaveGridSettings("sort");
    }

    /// <summary>
    /// Maps vendorPackages onto the gridPackages settings entry, and all other grids use their own
    /// Name.
    /// </summary>
    private string SerializationName => Name == "vendorPackages" ? "gridPackages" : Name;

    private void DataGridMouseLeftButtonUp()
    {
      if (_columnWidthChanging)
      {
        _columnWidthChanging = false;
        SaveGridSettings("column size");
      }
    }
    private void ColumnWidthPropertyChanged(object sender, EventArgs e)
    {
      // Changes count only during a left-button drag with the dialog closed. Later changes in the
      // same drag add nothing.
      if (_columnChooserActive || !_mouseLeftButtonDown || _columnWidthChanging)
      {
        return;
      }
      _columnWidthChanging = true;
    }

    /// <summary>
    /// The _initialized guard and the remove-then-add on Unloaded keep each handler attached once.
    /// </summary>
    private void InitializeGridEvents()
    {
      if (_initialized)
      {
        return;
      }
      var columnDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
      foreach (DataGridColumn column in Columns)
      {
        columnDescriptor.AddValueChanged(column, ColumnWidthPropertyChanged);
      }
      Unloaded -= DataGridExtUnloaded;
      Unloaded += DataGridExtUnloaded;
      _initialized = true;
    }

    /// <summary>
    /// Detaches the width listeners and arms a one-shot Loaded handler that reattaches them when
    /// the grid returns.
    /// </summary>
    private void DataGridExtUnloaded(object sender, RoutedEventArgs e)
    {
      var columnDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
      foreach (DataGridColumn column in Columns)
      {
        columnDescriptor.RemoveValueChanged(column, ColumnWidthPropertyChanged);
      }
      _initialized = false;
      Loaded -= DataGridExtLoaded;
      Loaded += DataGridExtLoaded;
    }

    private void DataGridExtLoaded(object sender, RoutedEventArgs e)
    {
      Loaded -= DataGridExtLoaded;
      InitializeGridEvents();
    }

    private void RestoreSort()
    {
      foreach (var column in Columns)
      {
        // Clears the sort arrow on every column except the one whose header matches the saved sort
        // column.
        column.SortDirection = _sortDirection.HasValue && column.Header.ToString() == _sortColumn ? _sortDirection : null;
      }
      // With no saved direction, the view's existing sort descriptions are left untouched.
      if (_sortDirection.HasValue)
      {
        var view = CollectionViewSource.GetDefaultView(ItemsSource);
        if (view != null && view.CanSort)
        {
          // Clearing first leaves a single sort key, the saved member path.
          view.SortDescriptions.Clear();
          view.SortDescriptions.Add(new SortDescription(_sortMemberPath, _sortDirection.Value));
        }
      }
    }
  }

  internal enum ButtonChoice
  {
    None,
    BundlesOnly,
    BundlesAndUnlistedUpdates,
    BundlesAndAllUpdates
  }
}
