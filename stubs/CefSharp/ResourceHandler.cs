// Stand-in for CefSharp's ResourceHandler: the base of a scheme handler, answering one request with a stream.
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    public class ResourceHandler : IResourceHandler
    {
        static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".js", "text/javascript" }, { ".css", "text/css" },
            { ".json", "application/json" }, { ".png", "image/png" }, { ".ico", "image/x-icon" }, { ".svg", "image/svg+xml" },
            { ".woff", "font/woff" }, { ".ttf", "font/ttf" }
        };

        public static string GetMimeType(string extension)
        {
            string mime;
            return extension != null && MimeTypes.TryGetValue(extension.ToLowerInvariant(), out mime) ? mime : "application/octet-stream";
        }

        public virtual bool ProcessRequestAsync(IRequest request, ICallback callback)
        {
            callback.Dispose();
            return false;
        }

        /// <summary>
        /// Returns no stream and leaves the response unset; CefSharp's returns the handler's stream
        /// and sets its mime type and status.
        /// </summary>
        public virtual Stream GetResponse(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = 0;
            redirectUrl = null;
            return null;
        }
    }
}
