using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MELRERO.Core;
using SYVIRIO.Forms;

namespace SYVIRIO.Views
{
    /// <summary>
    /// Various UI related extensions for data grid and list boxes.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Runs the action on the control's own thread, directly when already there.
        /// </summary>
        public static void InvokeIfRequired(this Control control, Action<Control> action) => UiServices.InvokeIfRequired(control, action);

        /// <summary>
        /// Found at
        /// http://stackoverflow.com/questions/7617948/scrolling-cell-into-view-in-datagrid-silverlight
        /// This method fetches the specified cell regardless of if it has been visualized. This is important
        /// because virtualization will cause selected rows not to be visualized and you will not be able
        /// to recover the cell without using this method.
        /// </summary>
        public static DataGridCell GetCell(this DataGrid grid, DependencyObject row, int column)
        {
            Argument.NotNull(grid, "grid");
            // A null row gives a null cell.
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);
                // Virtualized rows have no cell presenter until they are scrolled into view, which
                // forces the cells to be generated.
                if (presenter == null)
                {
                    grid.ScrollIntoView(row, grid.Columns[column]);
                    grid.UpdateLayout();
                    presenter = GetVisualChild<DataGridCellsPresenter>(row);
                }
                // The column index is used both for grid.Columns and as the container index.
                return (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return null;
        }
        public static DataGridCell GetCell(this DataGrid grid, int row, int column)
        {
            var rowContainer = grid.GetRow(row);
            return grid.GetCell(rowContainer, column);
        }
        public static DataGridRow GetRow(this DataGrid grid, int index)
        {
            Argument.NotNull(grid, "grid");
            var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            // Virtualized rows have no container yet. Layout and scrolling generate one, but the
            // result can still be null. An index outside grid.Items throws.
            if (row == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }
        public static DataGridRow GetSelectedRow(this DataGrid grid)
        {
            Argument.NotNull(grid, "grid");
            // Null when nothing is selected or the selected row has not been generated.
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
        }

        /// <summary>
        /// Depth-first search that returns the first match, or null if the subtree has none.
        /// </summary>
        private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            var childCount = VisualTreeHelper.GetChildrenCount(parent);
            T child = null;
            for (var i = 0; i < childCount; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
                // Each child is tested itself before its descendants are searched.
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
    }
}
