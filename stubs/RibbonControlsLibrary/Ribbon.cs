// Stand-in for the older console ribbon's tab and group (RibbonControlsLibrary, Microsoft.Windows.Controls.Ribbon):
// headered item lists, as the extension reads their Header and sets IsEnabled.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonTab : HeaderedItemsControl
    {
    }

    public class RibbonGroup : HeaderedItemsControl
    {
    }
}
