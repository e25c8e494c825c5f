using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using SYVIRIO.Controllers;
using Clipboard = System.Windows.Clipboard;

namespace SYVIRIO.Views
{
    internal static class ClipboardOps
    {
        internal static void AddDetailsContentOfAllRows( DataGrid grid, StringBuilder stringBuilder, bool copyHeaders )
        {
            // Mitigation of CustomSanitizerRule_Clipboard_Get_Text_In_Memory_Access_Violation, where we have F1 exceptions on Terminal servers
            //   performing this operation. Calling the lower level Clipboard.GetText completely avoids the exception.
            System.Windows.Forms.Clipboard.GetText();

            if ( copyHeaders )
                AddColumnHeaders( grid.Columns, stringBuilder );

            foreach ( var item in grid.Items )
            {
                // Supersedence rows carry five fields in place of a label and value pair, so they
                // take their own formatter.
                if ( item is SupersedeDetailItem supersedenceDetailItem )
                    AddSupersedeDetailItemText( supersedenceDetailItem, stringBuilder );

                else
                    AddDetailsItemText( item as DetailsItem, stringBuilder );
            }
        }

        internal static void AddContentOfSelectedDetailRows( DataGrid grid, StringBuilder stringBuilder, bool copyHeaders )
        {
            if ( grid.SelectedCells.Count == 0 )
                return;

            if ( copyHeaders )
                AddColumnHeaders( grid.Columns, stringBuilder );

            // Counting cells rather than rows: a single detail row selects one cell per column, so
            // anything above the column count spans more than one row.
            bool isMultiRowCopy = grid.SelectedCells.Count > grid.Columns.Count;

            // Iterate through all label cells available.
            //   SingleRowCopy of a DetailsHyperlink: only the VisibleContent will be added to the clipboard string builder.
            //   Otherwise: the Label will be added with the VisibleContent to the clipboard string builder.

            var labelCells = grid.SelectedCells.Where( cell => cell.Column.DisplayIndex == 0 );

            foreach ( var labelCell in labelCells )
            {
                switch ( labelCell.Item )
                {
                    case DetailsItem detailsItem:
                    {
                        // A single hyperlink row gives just its visible text, without the label,
                        // matching the row clipboard handler below.
                        if ( !isMultiRowCopy && labelCell.Item is DetailsHyperlink )
                            stringBuilder.AppendLine( detailsItem.VisibleContent );

                        else
                            AddDetailsItemText( detailsItem, stringBuilder );
                        break;
                    }
                    case SupersedeDetailItem supersedeDetailItem:
                        AddSupersedeDetailItemText( supersedeDetailItem, stringBuilder );
                        break;
                }
            }
        }

        internal static void CopyDetailGridAllRowsToClipboard( DataGrid grid, bool copyHeaders )
        {
            // The clipboard is cleared before the text is built, so a failure while building
            // leaves it empty, not stale.
            Clipboard.Clear();

            var stringBuilder = new StringBuilder();
            AddDetailsContentOfAllRows( grid, stringBuilder, copyHeaders );

            Clipboard.SetText( stringBuilder.ToString() );
        }

        internal static void CopyDetailGridSelectedRowsToClipboard( DataGrid grid, bool copyHeaders )
        {
            Clipboard.Clear();

            var stringBuilder = new StringBuilder();
            AddContentOfSelectedDetailRows( grid, stringBuilder, copyHeaders );

            Clipboard.SetText( stringBuilder.ToString() );
        }

        internal static void CopyGridRowsToClipboard<T>( GridControl gridControl, bool includeHeaders, bool visibleOnly )
            where T : class
        {
            if ( gridControl == null )
                return;

            var stringBuilder = new StringBuilder();

            // Yields null if the selection is not an IList of T, and no rows are then copied.
            var selectedItems = gridControl.SelectedItems as IList<T>; // GridControl.SelectedItems is obsolete as of DevEx v17.2, but the replacement is not implemented on the GridControl

            var properColumnOrder = GetProperColumnOrder( gridControl, visibleOnly );

            if ( includeHeaders )
                AddColumnHeaders( properColumnOrder, stringBuilder );

            var allRowContent = GetAllRowContentByColumnOrder( selectedItems, properColumnOrder );

            // Add the values for all rows to the clipboard text, where each value is tab-delimited per row
            AddRowContent( allRowContent, stringBuilder );

            Clipboard.Clear();
            Clipboard.SetText( stringBuilder.ToString() );
        }

        internal static void DetailCopyingRowClipboardContent( object sender, DataGridRowClipboardEventArgs e )
        {
            if ( !( e.Item is DetailsItem detailsItem ) )
                return;

            if ( !( sender is DataGrid detailDataGrid ) )
                return;

            // The detail grid has two columns, so more than two selected cells means more than one
            // row.
            var isMultiRowCopy = detailDataGrid.SelectedCells.Count > 2;

            // The default cell content is replaced so the label and visible text are written in
            // place of whatever the columns bind.
            e.ClipboardRowContent.Clear();

            // Per user story to avoid copying the hyperlinks label, since they are multi-select and it doesn't provide much meaning in a single-cell copy to the clipboard.
            if ( isMultiRowCopy || !( detailsItem is DetailsHyperlink ) )
                e.ClipboardRowContent.Add( new DataGridClipboardCellContent( e.Item, detailDataGrid.Columns[ 0 ], detailsItem.Label ) );

            e.ClipboardRowContent.Add( new DataGridClipboardCellContent( e.Item, detailDataGrid.Columns[ 1 ], detailsItem.VisibleContent ) );
        }

        internal static void DetailGridPreviewRightButtonDown( DataGrid grid, MouseButtonEventArgs e )
        {
            if( !( e.OriginalSource is System.Windows.Documents.Run run ) )
                return;

            var hyperText = run.Text;

            // if there is an item already in the selection that is contained in the original source, do not replace the selection
            if( grid.SelectedItems.Cast<DetailsItem>().Any( item => string.Equals( item.VisibleContent, hyperText, StringComparison.OrdinalIgnoreCase ) ) )
                return;

            // Selects the first row whose visible text matches the clicked run, ignoring case;
            // later duplicates are never chosen.
            foreach( DetailsItem item in grid.Items )
            {
                if( !string.Equals( item.VisibleContent, hyperText, StringComparison.OrdinalIgnoreCase ) )
                    continue;

                grid.SelectedItem = item;
                return;
            }
        }

        private static void AddColumnHeaders( IEnumerable<DataGridColumn> columns, StringBuilder stringBuilder )
        {
            // Every header is followed by a tab, the last one included, before the line ends.
            foreach ( var column in columns )
            {
                stringBuilder.Append( column.Header );
                stringBuilder.Append( '\t' );
            }

            stringBuilder.AppendLine();
        }

        private static void AddColumnHeaders( IEnumerable<GridColumn> columns, StringBuilder stringBuilder )
        {
            foreach ( var column in columns )
            {
                stringBuilder.Append( column.Header );
                stringBuilder.Append( '\t' );
            }

            stringBuilder.AppendLine();
        }

        private static void AddDetailsItemText( DetailsItem item, StringBuilder stringBuilder )
        {
            stringBuilder.AppendLine( item.Label + '\t' + item.VisibleContent );
        }

        private static void AddRowContent( List<List<string>> allRowContent,
            StringBuilder sb )
        {
            allRowContent.ForEach( row =>
            {
                var rowContent = string.Join( "\t", row );
                sb.AppendLine( rowContent );
            } );
        }

        private static void AddSupersedeDetailItemText( SupersedeDetailItem item, StringBuilder stringBuilder )
        {
            stringBuilder.AppendLine( item.Label + "\t" + item.Title + "\t" + item.Bulletin + "\t" + item.Article +
                                      "\t" + item.Published );
        }

        private static List<List<string>> GetAllRowContentByColumnOrder<T>( IEnumerable<T> selectedItems,
            IReadOnlyCollection<GridColumn> properColumnOrder )
        {
            if ( selectedItems == null || !selectedItems.Any() )
                return new List<List<string>>();

            // Assume all property names (which match the column field name) are identical for all rows only needing
            //   to determine the property info objects for the first row.
            var propertyInfos = selectedItems
                                .First()
                                .GetType()
                                .GetProperties()
                                .ToDictionary( p => p.Name );

            var allRowContent = selectedItems.Select( row =>
                                    GetRowContentByColumnOrder( row, properColumnOrder, propertyInfos ) )
                                .ToList();
            return allRowContent;
        }

        private static List<GridColumn> GetProperColumnOrder( GridControl gridControl, bool visibleOnly )
        {
            // Get all columns that are visible in the grid where each column 
            //   can correlate with the properties in the collection, ignore the Checked column (an artificial column that isn't in the collection, only displayed in the grid).
            var columns = gridControl.Columns
                                     .Where( col => col.FieldName != "Checked" &&
                                                    col.FieldName != "RowData.Row.IsSelected" &&
                                                    ( !visibleOnly || col.Visible ) )
                                     .OrderBy( p => p.VisibleIndex ).ToList();
            return columns;
        }

        private static List<string> GetRowContentByColumnOrder<T>( T row, IEnumerable<GridColumn> properOrder,
            IReadOnlyDictionary<string, PropertyInfo> propertyInfos )
        {
            var rowContent = new List<string>();
            foreach ( var column in properOrder )
            {
                // Remove the 'RowData.Row.' prefix
                var propName = column.FieldName.Substring( 12 );
                // Null values become empty cells so the tab count per row stays equal to the
                // column count.
                var val = propertyInfos[ propName ].GetValue( row ) ?? string.Empty;

                rowContent.Add( val.ToString() );
            }

            return rowContent;
        }
    }
}
