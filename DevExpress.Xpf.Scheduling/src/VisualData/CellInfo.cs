/*
 * Snapshot of one grid cell: it copies the interval, resource and selection of an
 * ISelectableInterval and stores its grid position together with work-time and hour-boundary
 * flags.
 */
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class CellInfo {
		public DateTimeRange Interval { get; }
		public ResourceItem Resource { get; }
		public int Row { get; }
        public int Column { get; }
        public bool IsSelected { get; internal set; }
        public bool IsHourBoundary { get; }
        public bool IsWorkTime { get; }
        /// <summary>
        /// Values are read once, so a later change to the source's selection is not seen unless
        /// IsSelected is set again.
        /// </summary>
        public CellInfo(ISelectableInterval cell, int row, int column, bool isWorkTime, bool isHourBoundary) {
			this.Interval = cell.Interval;
			this.Resource = cell.Resource;
            this.IsSelected = cell.IsSelected;
            this.Row = row;
            this.Column = column;
            this.IsHourBoundary = isHourBoundary;
            this.IsWorkTime = isWorkTime;
		}
	}
}
