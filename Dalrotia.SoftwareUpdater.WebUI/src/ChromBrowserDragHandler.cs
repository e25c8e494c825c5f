/*
 * Implements the CefSharp drag handler so that every drag entering the browser is refused and
 * changes to draggable regions are ignored.
 */
using System.Collections.Generic;
using CefSharp;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// Provides access to the drag input events.
    /// </summary>
    class ChromBrowserDragHandler : IDragHandler
    {
        #region IDragHandler implementation

        public bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask)
        {
            // Returning true makes CefSharp cancel the drag, so nothing can be dropped onto the
            // page.
            return true;
        }

        public void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, System.Collections.Generic.IList<DraggableRegion> regions)
        {

        }
        #endregion IDragHandler
    }
}
