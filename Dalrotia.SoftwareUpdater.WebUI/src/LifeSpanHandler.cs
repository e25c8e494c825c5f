using CefSharp;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    /// <summary>
    /// Life span handler of ChromBrowser; opens no popup windows of its own.
    /// </summary>
    class LifeSpanHandler : ILifeSpanHandler
    {
    }
}
