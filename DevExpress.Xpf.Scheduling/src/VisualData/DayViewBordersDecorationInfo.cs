/*
 * Assigns color indexes to Day View grid borders. Vertical lines and horizontal lines at hour
 * boundaries get the main color and the other lines the alternate one, and borders of work-time
 * cells use the work-time pair. Invalidate runs once from the constructor and records
 * hour-boundary rows, work-time runs as inclusive start/end pairs of the cell counter, and the
 * distinct resources. With more than one resource, each column gets its own block of four indexes,
 * which GetAssociatedResource maps back by dividing by four.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class DayViewBordersDecorationInfo : BordersDecorationInfo {

        public const int MAIN_BORDER_COLOR = 0;
        public const int ALTERNATE_BORDER_COLOR = 1;
        public const int WORKTIME_MAIN_BORDER_COLOR = 2;
        public const int WORKTIME_ALTERNATE_BORDER_COLOR = 3;

        List<int> mainHorizontalBorders;
        List<int> workingHours;
        List<ResourceItem> associatedResources;

		public DayViewBordersDecorationInfo(int rows, int columns, IEnumerable<CellInfo> cells, int resourcesCount) : base(rows, columns) {
            Invalidate(cells, resourcesCount);
        }
        public override int GetColorIndex(int row, int column, bool isVertical) {
            bool hasComplexDrawing = HasComplexDrawing;
            if(hasComplexDrawing) {
				// The flat index is column-major: with 24 rows, row 5 of column 2 is 53.
				int index = column * Rows + row;
				// workingHours holds sorted start/end pairs. A miss with an even insertion point
				// lies between pairs: for [10,20], index 5 gives -1 (outside), index 15 gives -2
				// (inside), and an exact hit on 10 or 20 counts as inside.
				int indexInList = workingHours.BinarySearch(index);
				if(indexInList < 0 && indexInList % 2 == -1)
                    hasComplexDrawing = false;
			}
            bool isMainBorder = isVertical || mainHorizontalBorders.Contains(row);

            // Example with several resources: a work-time, non-hour-boundary horizontal line in
            // column 2 gives 2 + 1 + 2*4 = 11, and GetAssociatedResource(11) returns resource 2.
            int colorIndex = (hasComplexDrawing ? WORKTIME_MAIN_BORDER_COLOR : MAIN_BORDER_COLOR) + (isMainBorder ? 0 : 1);
            if(associatedResources.Count > 1)
                colorIndex += column * 4;
            return colorIndex;
        }
        public override ResourceItem GetAssociatedResource(int colorIndex) {
            int index = colorIndex / 4;
            if(index < associatedResources.Count)
                return associatedResources[index];
            // Indexes past the collected resources fall back to the empty resource.
            return ResourceItemEmpty.Resource;
        }
		void Invalidate(IEnumerable<CellInfo> cells, int resourcesCount) {
			mainHorizontalBorders = new List<int>();
			workingHours = new List<int>(Columns * 2);
			associatedResources = new List<ResourceItem>();
			int i = -1;
			int timeIndex = -1;
            bool shouldSearchResourses = true;
			foreach(var cell in cells) {
                // The search stops once resourcesCount distinct resources are found, sparing a
                // Contains call on the remaining cells.
                if(shouldSearchResourses && !associatedResources.Contains(cell.Resource)) {
                    associatedResources.Add(cell.Resource);
                    shouldSearchResourses = resourcesCount != associatedResources.Count;
			}
				++i;
				// Only counters 0 to Rows are recorded, so hour boundaries are taken from the
				// start of the list and then apply by row number to every column.
				if(i <= Rows && cell.IsHourBoundary)
					mainHorizontalBorders.Add(i);

				if(cell.IsWorkTime) {
					if(timeIndex == -1)
						timeIndex = i;
				} else if(timeIndex != -1) {
					// A run is closed at the previous cell, so both ends of a pair are inclusive.
					workingHours.Add(timeIndex);
					workingHours.Add(i - 1);
					timeIndex = -1;
				}
			}
			// A run that reaches the last cell is closed with the final counter.
			if(timeIndex != -1) {
				workingHours.Add(timeIndex);
				workingHours.Add(i);
			}
            // Complex drawing is needed for any work time or more than one resource.
            HasComplexDrawing = workingHours.Count > 0 || resourcesCount > 1;
        }
    }
}
