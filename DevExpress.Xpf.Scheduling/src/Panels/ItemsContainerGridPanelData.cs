/*
 * Builds and keeps sorted views of a grid panel's items source based on each item's row placement.
 * A caller-supplied function maps every item to a Position, and the manager stores the items
 * ordered by starting row and, separately, by row plus row span, each with a parallel list of
 * original indexes. Init must run first, and GetItemsSourceInfo returns the lists built by the
 * last Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Panels {
    public static class ItemsContainerGridPanelData {
        public class Position {
            public static readonly Position Empty = new Position(-1, -1, -1, -1, -1d, -1d);
            public readonly double Row, RowSpan, Column, ColumnSpan, RowsCount, ColumnsCount;
            public readonly bool RowsCountIsNaN;
            /// <summary>
            /// The argument order puts columnsCount before rowsCount, the reverse of the field
            /// declaration, so swapping them silently transposes the grid size.
            /// </summary>
            public Position(double row, double rowSpan, double column, double columnSpan, double columnsCount, double rowsCount) {
                Row = row;
                RowSpan = rowSpan;
                Column = column;
                ColumnSpan = columnSpan;
                ColumnsCount = columnsCount;
                RowsCount = rowsCount;
                // The NaN test is done once here, because NaN never equals itself and readers
                // would otherwise need double.IsNaN.
                RowsCountIsNaN = double.IsNaN(rowsCount);
            }
        }
        public class ItemInfo {
            /// <summary>
            /// Empty pairs index -1 with a null item and Position.Empty.
            /// </summary>
            public static readonly ItemInfo Empty = new ItemInfo(-1, null, Position.Empty);
            public readonly int Index;
            public readonly object Item;
            public readonly Position Pos;
            public ItemInfo(int index, object item, Position pos) {
                Index = index;
                Item = item;
                Pos = pos;
            }
        }
        public class ItemsSourceManager : IItemsSourceManager {
            List<ItemInfo> orderByRow;
            List<int> orderByRowIndexes;
            List<ItemInfo> orderByRowPlusRowSpan;
            List<int> orderByRowPlusRowSpanIndexes;
            public static void GetItemsSourceInfoStatic(IList itemsSource, Func<object, Position> getPosition, out List<ItemInfo> orderByRow, out List<int> orderByRowIndexes, out List<ItemInfo> orderByRowPlusRowSpan, out List<int> orderByRowPlusRowSpanIndexes) {
                orderByRow = new List<ItemInfo>();
                orderByRowIndexes = new List<int>();
                orderByRowPlusRowSpan = new List<ItemInfo>();
                orderByRowPlusRowSpanIndexes = new List<int>();
                // A null or empty source leaves four fresh empty lists, never null.
                if (itemsSource == null || itemsSource.Count == 0) return;
                // OfType<object> drops null entries before numbering, so Index counts only
                // non-null items and getPosition runs once for each of them.
                var source = itemsSource.OfType<object>().Select((x, i) => new ItemInfo(i, x, getPosition(x))).ToList();
                // OrderBy is stable, so ties keep source order: for (Row, RowSpan) values A(0,3),
                // B(1,1), C(2,0) the sums are 3, 2, 2, giving B, C, A and indexes 1, 2, 0.
                orderByRowPlusRowSpan = source.OrderBy(x => x.Pos.Row + x.Pos.RowSpan).ToList();
                orderByRowPlusRowSpanIndexes = orderByRowPlusRowSpan.Select(x => x.Index).ToList();
                orderByRow = source.OrderBy(x => x.Pos.Row).ToList();
                orderByRowIndexes = orderByRow.Select(x => x.Index).ToList();
            }
            /// <summary>
            /// Starting with empty lists lets GetItemsSourceInfo return lists rather than null
            /// before any Init.
            /// </summary>
            public ItemsSourceManager() {
                orderByRow = new List<ItemInfo>();
                orderByRowIndexes = new List<int>();
                orderByRowPlusRowSpan = new List<ItemInfo>();
                orderByRowPlusRowSpanIndexes = new List<int>();
            }
            void IItemsSourceManager.Init(FrameworkElement owner, Func<object, Position> getPosition, IList itemsSource) {
                GetItemsSourceInfoStatic(itemsSource, getPosition, out orderByRow, out orderByRowIndexes, out orderByRowPlusRowSpan, out orderByRowPlusRowSpanIndexes);
            }
            void IItemsSourceManager.GetItemsSourceInfo(FrameworkElement owner, out List<ItemInfo> orderByRow, out List<int> orderByRowIndexes, out List<ItemInfo> orderByRowPlusRowSpan, out List<int> orderByRowPlusRowSpanIndexes) {
                // Hands out the stored list instances themselves, so a caller that modifies them
                // modifies this manager's state.
                orderByRow = this.orderByRow;
                orderByRowIndexes = this.orderByRowIndexes;
                orderByRowPlusRowSpan = this.orderByRowPlusRowSpan;
                orderByRowPlusRowSpanIndexes = this.orderByRowPlusRowSpanIndexes;
            }
        }
        public interface IItemsSourceManager {
            void Init(FrameworkElement owner, Func<object, Position> getPosition, IList itemsSource);
            void GetItemsSourceInfo(FrameworkElement owner, out List<ItemInfo> orderByRow, out List<int> orderByRowIndexes, out List<ItemInfo> orderByRowPlusRowSpan, out List<int> orderByRowPlusRowSpanIndexes);
        }
    }
}
