using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Views
{
    /// <summary>
    /// One entry of the smart-filter bar's list: the filter, its name as the list shows it, and its place in the list.
    /// </summary>
    internal sealed class FilterComboItem
    {
        internal FilterComboItem(SmartFilterGroup filter, int index)
        {
            Filter = filter;
            Index = index;
        }

        internal SmartFilterGroup Filter { get; }

        internal int Index { get; }

        public string Label => Filter.Name;
    }
}
