/*
 * Gives CEF a new EmbResSchemeHandler for every request on the scheme named by SchemeName, so each
 * request keeps its own stream and MIME type.
 */
using CefSharp;

namespace Dalrotia.SoftwareUpdater.WebUI.Scheme
{
    public class EmbResSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public static string SchemeName => "custom";

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            return new EmbResSchemeHandler();
        }
    }
}
