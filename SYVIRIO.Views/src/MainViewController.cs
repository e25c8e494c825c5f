using System.Linq;

namespace SYVIRIO.Views
{
    /// <summary>
    /// What the other parts of the views reach of the catalog's (main) view: its packages and vendor grids, when one is
    /// shown.
    /// </summary>
    internal static class MainViewController
    {
        private static MainViewControl _mainView;

        internal static void Register(MainViewControl mainView) => _mainView = mainView;

        /// <summary>True when a main view is shown with packages in it.</summary>
        internal static bool AreAnyPackagesDisplayed() => _mainView?.DisplayedPackageCount > 0;

        /// <summary>
        /// Applies the grid settings saved last to every expanded vendor grid (they share one stored entry).
        /// </summary>
        internal static void RefreshAllExpandedVendorGrids()
        {
            foreach (DataGridExt grid in _mainView?.ExpandedVendorGrids ?? Enumerable.Empty<DataGridExt>())
            {
                grid.RestoreGridSettings();
            }
        }
    }
}
