/*
 * Represents a cell background region, that is, a set of cell positions for one resource plus a
 * flag saying whether the alternate background applies. It is built with no brush. Cloning keeps
 * the flag and resource but starts with an empty position list, which the base class fills.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using System.Collections.Generic;

    #region CellBackgroundRegionViewModel

    public class CellBackgroundRegionViewModel: TimeRegionViewModelBase
    {
        public bool IsAlternateBackground { get; private set; }

        public CellBackgroundRegionViewModel(IList<CellPositionInfo> positions, bool isAlternateBackground, ResourceItem resource)
            : base(positions, null, resource)
        {
            this.IsAlternateBackground = isAlternateBackground;
        }

        public override string ToString()
        {
            return string.Format("Positions: {0}. IsAlternateBackground: {1}.", Positions.Count, IsAlternateBackground);
        }
        protected override TimeRegionViewModelBase CloneCore() {
            // The position list starts empty because CloneWithOffset in the base class refills it
            // with shifted copies right after CloneCore returns.
            return new CellBackgroundRegionViewModel(new List<CellPositionInfo>(), IsAlternateBackground, Resource);
        }
    }

    #endregion
}
