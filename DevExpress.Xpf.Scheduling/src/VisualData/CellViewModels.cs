/*
 * Defines the cell view models that the scheduler views bind to. The abstract base holds a fixed
 * interval and resource, plus a selection flag and an in-place editor view model that raise change
 * notifications when set internally. Day cells also record work time and an hour-boundary flag
 * computed once from their interval. All-day cells allow the cell in-place editor; the base class
 * does not.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.VisualData
{
    public abstract class CellViewModel : NotifyPropertyChangedBase, ISelectableInterval
    {
        private bool isSelected;
        private AppointmentInplaceEditorViewModel editorViewModel;

        protected CellViewModel(DateTimeRange interval, ResourceItem resource)
        {
            Interval = interval;
            Resource = resource;
        }

        public DateTimeRange Interval { get; private set; }
        public ResourceItem Resource { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            // The setter is internal, so only scheduler code can change selection; SetProperty
            // raises PropertyChanged only when the value changes.
            internal set { SetProperty(ref isSelected, value, () => IsSelected); }
        }

        public AppointmentInplaceEditorViewModel EditorViewModel
        {
            get { return editorViewModel; }
            internal set { SetProperty(ref editorViewModel, value, () => EditorViewModel); }
        }
        /// <summary>
        /// Derived cells that support the in-place editor override this to return true, as
        /// AllDayCellViewModel and MonthCellViewModel do.
        /// </summary>
        internal virtual bool CanShowCellInplaceEditor { get { return false; } }

        /// <summary>
        /// Explicit implementation that reads the backing field directly, giving the interface a
        /// read-only view of the same flag.
        /// </summary>
        bool ISelectableInterval.IsSelected { get { return isSelected; } }
    }
    public class DayCellViewModel : CellViewModel
    {
        public DayCellViewModel(DateTimeRange interval, ResourceItem resource, bool isWorkTime)
            : base(interval, resource)
        {
            // Computed once from the interval at construction, so it does not follow later
            // changes.
            IsHourBoundary = DevExpress.XtraScheduler.Native.DateTimeHelper.IsHourEndBoundary(interval.ToTimeInterval());
            IsWorkTime = isWorkTime;
        }
        public bool IsWorkTime { get; private set; }
        public bool IsHourBoundary { get; private set; }
    }
    public class AllDayCellViewModel : CellViewModel
    {
        public AllDayCellViewModel(DateTimeRange interval, ResourceItem resource)
            : base(interval, resource)
        {
        }

        internal override bool CanShowCellInplaceEditor { get { return true; } }
    }

}
