/*
 * Region view model for the current cell selection, built from positions and a resource with no
 * brush. A clone keeps the resource and starts with an empty position list.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using System.Collections.Generic;

    #region SelectionRegionViewModel

    public class SelectionRegionViewModel : TimeRegionViewModelBase
    {
        internal SelectionRegionViewModel(IList<CellPositionInfo> positions, ResourceItem resource)
            : base(positions, null, resource)
        {
        }
        protected override TimeRegionViewModelBase CloneCore() {
            return new SelectionRegionViewModel(new List<CellPositionInfo>(), Resource);
        }
    }

    #endregion
}
