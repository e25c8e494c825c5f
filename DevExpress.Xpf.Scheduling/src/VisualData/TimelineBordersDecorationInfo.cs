/*
 * Colors timeline borders: a border gets index 1 when its cell lies inside a work-time run and 0
 * otherwise, and with more than one resource each row adds its own block of two indexes.
 * Invalidate collects the distinct resources and the work-time runs as inclusive start/end pairs
 * of the cell counter. GetAssociatedResource divides by two to map an index back to its resource,
 * or to the empty resource past the list.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class TimelineBordersDecorationInfo : BordersDecorationInfo {
        List<int> workingHours;
        List<ResourceItem> associatedResources;
        public TimelineBordersDecorationInfo(int rows, int columns, IEnumerable<CellInfo> cells, int resourcesCount)
            : base(rows, columns) {
            Invalidate(cells, resourcesCount);
        }

        public override int GetColorIndex(int row, int column, bool isVertical) {
            bool hasComplexDrawing = HasComplexDrawing;
            if(hasComplexDrawing) {
                // The flat index is row-major: with 10 columns, row 1, column 4 is 14.
                int index = row * Columns + column;
                int indexInList = workingHours.BinarySearch(index);
                // Example: with pairs [4,9,20,25], index 12 has insertion point 2, giving -3; -3 %
                // 2 is -1, so the cell is outside work time.
                if(indexInList < 0 && indexInList % 2 == -1)
                    hasComplexDrawing = false;
            }
            int colorIndex = hasComplexDrawing ? 1 : 0;
            if(associatedResources.Count > 1) {
                // Example: a work-time cell in row 3 gives 1 + 3*2 = 7, and 7 / 2 = 3 maps back to
                // resource 3.
                colorIndex += row * 2;
            }
            return colorIndex;
        }
        public override ResourceItem GetAssociatedResource(int colorIndex) {
			int index = colorIndex / 2;
            if(index < associatedResources.Count)
                return associatedResources[index];
            return ResourceItemEmpty.Resource;
        }

		void Invalidate(IEnumerable<CellInfo> cells, int resourcesCount) {
			workingHours = new List<int>(Columns * 2);
            associatedResources = new List<ResourceItem>();
            int i = -1;
			int timeIndex = -1;
            bool shouldSearchResourses = true;
			foreach(var cell in cells) {
                // The search stops once resourcesCount distinct resources are found.
                if(shouldSearchResourses && !associatedResources.Contains(cell.Resource)) {
                    associatedResources.Add(cell.Resource);
                    shouldSearchResourses = resourcesCount != associatedResources.Count;
                }
				++i;
				if(cell.IsWorkTime) {
					if(timeIndex == -1)
						timeIndex = i;
				} else if(timeIndex != -1) {
					workingHours.Add(timeIndex);
					// A run ends at the previous cell, inclusive.
					workingHours.Add(i - 1);
					timeIndex = -1;
				}
			}
			if(timeIndex != -1) {
				workingHours.Add(timeIndex);
				// A run reaching the last cell is closed with the final counter.
				workingHours.Add(i);
			}
            // Complex drawing is needed for any work time or more than one resource.
            HasComplexDrawing = workingHours.Count > 0 || resourcesCount > 1;
        }
    }
}
