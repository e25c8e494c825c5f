/*
 * Holds one grid's saved view: per-column settings, the line visibility flags, and the sort
 * column, member path and direction. It is stored in a binary-serialized user settings dictionary,
 * so it and every type it holds must stay serializable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace SYVIRIO.Views
{
    [Serializable()]
    public sealed class GridSettings
    {
        /// <summary>
        /// Created with the object and exposed without a setter, so callers fill the list in place.
        /// </summary>
        readonly List<ColumnSettings> _columnSettings = new List<ColumnSettings>();
        bool _showHorizontalLines;
        bool _showVerticalLines;
        string _sortColumn;
        ListSortDirection? _sortDirection;
        string _sortMemberPath;

        public List<ColumnSettings> ColumnSettings
        {
            get { return _columnSettings; }
        }

        public bool ShowHorizontalLines
        {
            get { return _showHorizontalLines; }
            set { _showHorizontalLines = value; }
        }

        public bool ShowVerticalLines
        {
            get { return _showVerticalLines; }
            set { _showVerticalLines = value; }
        }

        public string SortColumn
        {
            get { return _sortColumn; }
            set { _sortColumn = value; }
        }

        /// <summary>
        /// Nullable, so the setting can also hold no direction at all.
        /// </summary>
        public ListSortDirection? SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

        public string SortMemberPath
        {
            get { return _sortMemberPath; }
            set { _sortMemberPath = value; }
        }
    }
}
