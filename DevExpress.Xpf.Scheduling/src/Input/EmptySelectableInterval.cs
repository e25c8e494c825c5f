/*
 * A placeholder selectable interval that reports an empty interval, the empty resource item and a
 * false IsSelected.
 */
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Input
{
    public class EmptySelectableInterval : ISelectableInterval
    {
        static ISelectableInterval instance = new EmptySelectableInterval();
        public static ISelectableInterval Instance { get { return instance; } }

        /// <summary>
        /// The private constructor makes the static Instance the only object of this type, so every
        /// caller shares it.
        /// </summary>
        EmptySelectableInterval() { }

        #region ISelectableInterval Members

        public DateTimeRange Interval
        {
            get { return DateTimeRange.Empty; }
        }
        public ResourceItem Resource
        {
            get { return ResourceItemEmpty.Resource; }
        }
        public bool IsSelected
        {
            get { return false; }
        }
        #endregion
    }
}
