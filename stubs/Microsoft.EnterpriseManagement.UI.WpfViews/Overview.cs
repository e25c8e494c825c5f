// Stand-in for the management console's Overview view (Microsoft.EnterpriseManagement.UI.WpfViews): the page that
// the console shows for a view whose TypeOfView names it; its controller fills it.
using System.Windows.Controls;

namespace Microsoft.EnterpriseManagement.UI.WpfViews
{
    public class Overview : UserControl
    {
    }
}
