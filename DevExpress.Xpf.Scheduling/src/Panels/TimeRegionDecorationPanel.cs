/*
 * Presents time regions as templated content. For each region, or each piece of a split region, a
 * TimeRegionContentPresenter child is reused or created, given the region as Content, and measured
 * and arranged over the cells that region covers. Children are rebuilt lazily in measure after a
 * region invalidation clears isRegionsValid. When neither ItemTemplate nor ItemTemplateSelector is
 * set, the children are cleared. The panel also answers hit tests as a time-region target and
 * raises the scheduler's region rendering event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using FrameworkPropertyMetadataOptions = System.Windows.FrameworkPropertyMetadataOptions;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class TimeRegionDecorationPanel : TimeRegionDecorationPanelBase {
        public static readonly DependencyProperty ItemTemplateProperty;
        public static readonly DependencyProperty ItemTemplateSelectorProperty;
        public static readonly DependencyProperty AllowSplitRegionProperty;

        /// <summary>
        /// Cleared by InvalidateTimeRegionsOverride and set at the end of EnsureTimeRegionsContent.
        /// While it is true, measure keeps the current children.
        /// </summary>
        bool isRegionsValid;

        static TimeRegionDecorationPanel() {
            DependencyPropertyRegistrator<TimeRegionDecorationPanel>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.TimeRegion, null, FrameworkPropertyMetadataOptions.None)
                .Register(d => d.ItemTemplate, out ItemTemplateProperty, null, (d,e) => d.OnItemTemplateChanged())
                .Register(d => d.ItemTemplateSelector, out ItemTemplateSelectorProperty, null, (d, e) => d.OnItemTemplateChanged())
                .Register(d => d.AllowSplitRegion, out AllowSplitRegionProperty, false, (d,e) => d.OnAllowSplitRegionChanged());
        }

        public DataTemplate ItemTemplate {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplateSelector ItemTemplateSelector {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        public bool AllowSplitRegion {
            get { return (bool)GetValue(AllowSplitRegionProperty); }
            set { SetValue(AllowSplitRegionProperty, value); }
        }

        /// <summary>
        /// Unlike the base, this ignores the legacy cell decoration setting.
        /// </summary>
        protected internal override bool ActualDrawDefaultDecoration { get { return DrawDefaultDecoration; } }

        protected override bool CanHitTest { get { return true; } }

        protected override bool RaiseTimeRegionsRendering { get { return true; } }

        protected override void InvalidateTimeRegionsOverride() {
            base.InvalidateTimeRegionsOverride();
            this.isRegionsValid = false;
        }

        /// <summary>
        /// With no template, children are dropped at once. Otherwise the regions are marked stale
        /// and re-templated on the next measure.
        /// </summary>
        void OnItemTemplateChanged() {
            if(ItemTemplate == null && ItemTemplateSelector == null) {
                Children.Clear();
                return;
            }
            InvalidateTimeRegions();
        }

        /// <summary>
        /// Nothing is invalidated while there are no children.
        /// </summary>
        void OnAllowSplitRegionChanged() {
            if(Children.Count > 0) {
                InvalidateTimeRegions();
            }
        }

        /// <summary>
        /// Without splitting, returns the region source unchanged, which may be null. With
        /// splitting, only TimeRegionViewModel items are kept, and each position becomes one or
        /// more single-position clones.
        /// </summary>
        internal IEnumerable<TimeRegionViewModelBase> GetSplittedRegions() {
            IEnumerable<TimeRegionViewModelBase> regions = GetRegionsSource();
            if(!AllowSplitRegion) {
                return regions;
            }
            List<TimeRegionViewModelBase> splittedRegions = new List<TimeRegionViewModelBase>();
            foreach(TimeRegionViewModel region in regions.OfType<TimeRegionViewModel>()) {
                if(!AllowSplitRegion) {
                    splittedRegions.Add(region);
                    continue;
                }
                foreach(CellPositionInfo pos in region.Positions) {
                    // Column fill makes one piece per column. The first piece starts at Row,
                    // middle pieces span rows 0 to Rows, and the last piece ends at LastRow.
                    // Example with Rows = 6, Row 2.5, LastRow 3, Column 1, LastColumn 3: the
                    // pieces are rows 2.5–6 in columns 1–2, then rows 0–3 in columns 2–3, after
                    // which the loop stops.
                    if(pos.FillMode == CellPositionFillMode.Column) {
                        if(pos.OneColumn) {
                            splittedRegions.Add(CloneRegionWithPosition(region, pos));
                        } else {
                            double firstRowInFisrtColumn = pos.Column;
                            double lastColumnInFirstRow = Math.Truncate(firstRowInFisrtColumn + 1);
                            double firstRowInAnotherColumns = pos.Row;
                            double lastRowInAnotherColumns = Rows;
                            while(true) {
                                CellPositionInfo splittedPos = new CellPositionInfo(firstRowInAnotherColumns, lastRowInAnotherColumns, firstRowInFisrtColumn, lastColumnInFirstRow, CellPositionFillMode.Column);
                                splittedRegions.Add(CloneRegionWithPosition(region, splittedPos));
                                firstRowInAnotherColumns = 0;
                                firstRowInFisrtColumn = Math.Truncate(firstRowInFisrtColumn + 1);
                                // Once the end column reaches LastColumn, it is clamped there and
                                // the piece ends at LastRow instead of the bottom.
                                if(++lastColumnInFirstRow >= pos.LastColumn) {
                                    lastColumnInFirstRow = pos.LastColumn;
                                    lastRowInAnotherColumns = pos.LastRow;
                                }
                                if(firstRowInFisrtColumn >= lastColumnInFirstRow) break;
                            }
                        }
                    } else if(pos.FillMode == CellPositionFillMode.Row) {
                        if(pos.OneColumn && pos.OneRow) {
                            splittedRegions.Add(CloneRegionWithPosition(region, pos));
                        } else {
                            // Row fill numbers cells row by row (column + row × Columns) and makes
                            // one single-column piece per cell. Only the first row starts at a
                            // fractional Row, and row ends are clamped to LastRow. Example with
                            // Columns = 7, Row 0, LastRow 2, Column 5, LastColumn 2: indexes 5 to
                            // 8 give columns 5 and 6 over rows 0–1, then columns 0 and 1 over rows
                            // 1–2.
                            int firstCellIndex = (int)Math.Truncate(pos.Column) + (int)Math.Truncate(pos.Row) * Columns;
                            int lastCellIndex = (int)Math.Truncate(pos.LastColumn - 1) + (int)Math.Ceiling(pos.LastRow - 1) * Columns;
                            double firstRowInRow = pos.Row;
                            double lastColumnInRow = Math.Truncate(firstRowInRow + 1);
                            if(lastColumnInRow > pos.LastRow) {
                                lastColumnInRow = pos.LastRow;
                            }
                            for(int i = firstCellIndex; i <= lastCellIndex; i++) {
                                int columnIndex = i % Columns;
                                CellPositionInfo splittedPos = new CellPositionInfo(firstRowInRow, lastColumnInRow, columnIndex, columnIndex + 1, CellPositionFillMode.Row);
                                splittedRegions.Add(CloneRegionWithPosition(region, splittedPos));
                                // After the last column, later pieces move down one row and the
                                // start snaps to a whole row.
                                if(columnIndex == Columns - 1) {
                                    firstRowInRow = Math.Truncate(firstRowInRow + 1);
                                    lastColumnInRow = lastColumnInRow + 1;
                                    if(lastColumnInRow > pos.LastRow) {
                                        lastColumnInRow = pos.LastRow;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return splittedRegions;
        }

        TimeRegionViewModel CloneRegionWithPosition(TimeRegionViewModel region, CellPositionInfo pos) {
            return new TimeRegionViewModel(new List<CellPositionInfo> { pos }, region.TimeRegion, region.TimeRegionOccurrence, region.Resource);
        }

        /// <summary>
        /// Presenters are reused by index. The counter advances only when a template was applied,
        /// so a presenter left without one is given the next region. Children beyond the counter
        /// are removed.
        /// </summary>
        void EnsureTimeRegionsContent() {
            if(this.isRegionsValid) return;
            IEnumerable<TimeRegionViewModelBase> regions = GetRegionsSource();
            // isRegionsValid stays false here, so the next measure tries again.
            if(regions == null || (ItemTemplate == null && ItemTemplateSelector == null)) {
                Children.Clear();
                return;
            }
            int i = 0;
            foreach(TimeRegionViewModelBase region in GetSplittedRegions()) {
                TimeRegionContentPresenter presenter;
                if(i < Children.Count) {
                    presenter = (TimeRegionContentPresenter)Children[i];
                } else {
                    presenter = new TimeRegionContentPresenter();
                    Children.Add(presenter);
                }
                presenter.Content = region;
                if(presenter.ChooseAndApplyTemplate(ItemTemplate, ItemTemplateSelector))
                    i++;
            }
            while(i < Children.Count) {
                Children.RemoveAt(i);
            }
            this.isRegionsValid = true;
        }

        /// <summary>
        /// Uses the first position, which is the only one after splitting. Row offsets are shifted
        /// up by ViewPort.Y.
        /// </summary>
        protected virtual Rect GetActualPosition(TimeRegionViewModel region) {
            CellPositionInfo pos = region.Positions[0];
            double viewPortOffset = ViewPort.Y;
            double left = CellsInfo.GetColumnOffset(pos.Column);
            double right = CellsInfo.GetColumnOffset(pos.LastColumn);
            double top = CellsInfo.GetRowOffset(pos.Row) - viewPortOffset;
            double bottom = CellsInfo.GetRowOffset(pos.LastRow) - viewPortOffset;
            return new Rect(new Point(left, top), new Point(right, bottom));
        }

        /// <summary>
        /// Syncs the children with the regions, then measures each presenter to its region's size.
        /// </summary>
        protected override Size MeasureOverrideCore(Size avSize) {
            base.MeasureOverrideCore(avSize);
            EnsureTimeRegionsContent();
            foreach (TimeRegionContentPresenter presenter in Children) {
                Rect actualRegionPosition = GetActualPosition(presenter.TimeRegion);
                presenter.Measure(actualRegionPosition.Size);
            }
            return avSize;
        }

        protected override Rect ArrangeOverrideCore(Rect avRect) {
            base.ArrangeOverrideCore(avRect);
            foreach (TimeRegionContentPresenter presenter in Children) {
                Rect actualRegionPosition = GetActualPosition(presenter.TimeRegion);
                presenter.Arrange(actualRegionPosition);
            }
            return avRect;
        }
    }
}
