/*
 * Region view model for a user time region item. It takes the brush from the item and keeps the
 * item and, if present, the specific occurrence. Through ISelectableInterval it reports the
 * occurrence's interval when one exists, otherwise the item's, and it always reports itself as not
 * selected. A clone keeps the item, occurrence and resource with an empty position list.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
    using System.Collections.Generic;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.Mvvm;

    #region TimeRegionViewModel

    public class TimeRegionViewModel : TimeRegionViewModelBase, ISelectableInterval
    {
        public TimeRegionItem TimeRegion { get; private set; }
        public TimeRegionItem TimeRegionOccurrence { get; private set; }

        /// <summary>
        /// item is dereferenced for its Brush, so it must not be null; occurrence may be null.
        /// </summary>
        public TimeRegionViewModel(IList<CellPositionInfo> positions, TimeRegionItem item, TimeRegionItem occurrence, ResourceItem resource)
            : base(positions, item.Brush, resource)
        {
            this.TimeRegion = item;
            this.TimeRegionOccurrence = occurrence;
        }
        protected override TimeRegionViewModelBase CloneCore() {
            return new TimeRegionViewModel(new List<CellPositionInfo>(), TimeRegion, TimeRegionOccurrence, Resource);
        }
        /// <summary>
        /// The occurrence wins when present, so a recurring region reports the interval of the
        /// occurrence being shown.
        /// </summary>
        DateTimeRange ISelectableInterval.Interval { get { return (TimeRegionOccurrence ?? TimeRegion).Interval; } }
        ResourceItem ISelectableInterval.Resource { get { return Resource; } }

        bool ISelectableInterval.IsSelected { get { return false; } }
    }

    #endregion
}
