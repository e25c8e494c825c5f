using CefSharp;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// Context menu handler of ChromBrowser; adds no entries to the page's context menu.
    /// </summary>
    class MenuHandler : IContextMenuHandler
    {
    }
}
