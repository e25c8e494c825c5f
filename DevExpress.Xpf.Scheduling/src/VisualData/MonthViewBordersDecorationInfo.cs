/*
 * Colors month view borders by month parity: a cell whose start date falls in an even-numbered
 * month gets color index 1, and every other cell gets 0. Invalidate records runs of consecutive
 * even-month cells as inclusive start/end pairs of the cell counter and keeps the first cell's
 * resource as the only associated resource.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class MonthViewBordersDecorationInfo : BordersDecorationInfo {
        List<int> evenDays;
        ResourceItem resource;
        public MonthViewBordersDecorationInfo(int rows, int columns, IEnumerable<CellInfo> cells)
            : base(rows, columns) {
            Invalidate(cells);
        }
        public override ResourceItem GetAssociatedResource(int colorIndex) {
            return resource;
        }
        public override int GetColorIndex(int row, int column, bool isVertical) {
            bool hasComplexDrawing = HasComplexDrawing;
			if(hasComplexDrawing) {
				// The flat index is row-major: with 7 columns, row 2, column 3 is 17.
				int index = row * Columns + column;
				int indexInList = evenDays.BinarySearch(index);
				// A miss with an odd negative result lies between runs, so the cell is not in an
				// even month and gets 0.
				if(indexInList < 0 && indexInList % 2 == -1)
                    hasComplexDrawing = false;
			}
            if(!hasComplexDrawing)
                return 0;
			return 1;
        }
		void Invalidate(IEnumerable<CellInfo> cells) {
			evenDays = new List<int>(6);
			int i = -1;
			int evenIndex = -1;
			foreach(var cell in cells) {
				++i;
                DateTime alias = cell.Interval.Start;
                // Only the first cell's resource is kept, whatever the later cells hold.
                if(resource == null)
                    resource = cell.Resource;
				if(alias.Month % 2 == 0) {
					if(evenIndex == -1)
						evenIndex = i;
				} else if(evenIndex != -1) {
					evenDays.Add(evenIndex);
					evenDays.Add(i - 1);
					evenIndex = -1;
				}
			}
			if(evenIndex != -1) {
				evenDays.Add(evenIndex);
				evenDays.Add(i);
			}
			// Without any even-month cell, every border gets index 0 without a search.
			HasComplexDrawing = evenDays.Count > 0;
		}
    }
}
