using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The hover mark of a details pane's title bar: highlighted while the mouse is over it (a click folds the pane).
    /// </summary>
    internal static class DetailsTitleGridExtensions
    {
        internal static void DetailsTitleMouseEnter(this Grid titleGrid) => titleGrid.Background = SystemColors.ControlLightBrush;

        internal static void DetailsTitleMouseLeave(this Grid titleGrid) => titleGrid.Background = Brushes.Transparent;
    }
}
