/*
 * Shared base for region view models: holds cell positions, a brush and a resource. Positions is a
 * read-only wrapper over a private list that only this class edits. CloneWithOffset asks the
 * derived class for an empty copy through CloneCore, then fills its list with every position
 * shifted by whole rows and columns.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Media;

    #region TimeRegionViewModelBase

    public abstract class TimeRegionViewModelBase {

        /// <summary>
        /// Mutable list behind Positions; because ReadOnlyCollection wraps it rather than copying,
        /// edits made here are visible through Positions.
        /// </summary>
        IList<CellPositionInfo> positionsSource;

        public IReadOnlyList<CellPositionInfo> Positions { get; private set; }
        public Brush Brush { get; private set; }
        public ResourceItem Resource { get; private set; }

        protected TimeRegionViewModelBase(IList<CellPositionInfo> positions, Brush brush, ResourceItem resource) {
            this.positionsSource = positions;
            this.Positions = new ReadOnlyCollection<CellPositionInfo>(positions);
            this.Resource = resource;
            this.Brush = brush;
        }
        internal TimeRegionViewModelBase(Brush brush, ResourceItem resource) : this(new List<CellPositionInfo>(), brush, resource) { }

        /// <summary>
        /// Clears the target's list first, so any existing target positions are replaced rather
        /// than appended to. The target's list must accept Clear and Add, which holds for the new
        /// List that every CloneCore override shown here passes.
        /// </summary>
        internal void CopyPositionsTo(TimeRegionViewModelBase viewModel, int rowOffset, int columnOffset) {
            viewModel.positionsSource.Clear();
            foreach(var position in Positions)
                viewModel.positionsSource.Add(position.CloneWithOffset(rowOffset, columnOffset));
        }
        /// <summary>
        /// CloneCore must return a new instance; otherwise CopyPositionsTo would overwrite this
        /// instance's own positions while reading them.
        /// </summary>
        public TimeRegionViewModelBase CloneWithOffset(int rowOffset, int columnOffset) {
            TimeRegionViewModelBase viewModel = CloneCore();
            CopyPositionsTo(viewModel, rowOffset, columnOffset);
            return viewModel;
        }
        protected abstract TimeRegionViewModelBase CloneCore();
    }

    #endregion
}
