/*
 * Holds the display state for one resource across one date interval: a cell container, decoration
 * info, a height and an auto-height flag, each kept in a field and assigned through the inherited
 * SetProperty, which gets a lambda naming the changed property.
 */
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class WeekDaysViewModel : IntervalResourceViewModel {
        ICellContainerViewModel cellContainer;
        ViewDecorationInfo decorationInfo;
        bool autoHeight;
        double height;

        /// <summary>
        /// Interval and resource go straight to the base constructor, and the four display
        /// properties keep their defaults (null, zero, false) until assigned.
        /// </summary>
        public WeekDaysViewModel(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource) : base(interval, resource) { }

        public ICellContainerViewModel CellContainer {
            get { return cellContainer; }
            set { SetProperty(ref cellContainer, value, ()=>CellContainer); }
        }
        public ViewDecorationInfo DecorationInfo {
            get { return decorationInfo; }
            set { SetProperty(ref decorationInfo, value, () => DecorationInfo); }
        }
        /// <summary>
        /// Height and AutoHeight are separate fields, and nothing in this class keeps them
        /// consistent with each other.
        /// </summary>
        public double Height {
            get { return height; }
            set { SetProperty(ref height, value, () => Height); }
        }
        public bool AutoHeight {
            get { return autoHeight; }
            set { SetProperty(ref autoHeight, value, () => AutoHeight); }
        }
    }
}
