/*
 * Serves requests on a CefSharp custom scheme from resources embedded in the executing assembly.
 * ProcessRequestAsync turns the URL path into a manifest resource name. If that resource exists, a
 * background task opens its stream, stores the stream and its MIME type in the two fields, and
 * tells CEF to continue. CEF then calls GetResponse, which returns that stream with status 200 OK.
 * If the resource is missing, ProcessRequestAsync returns false.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CefSharp;

namespace Dalrotia.SoftwareUpdater.WebUI.Scheme
{
    public class EmbResSchemeHandler : ResourceHandler
    {
        private string mimeType;
        private Stream stream;

        public override bool ProcessRequestAsync(IRequest request, ICallback callback)
        {
            // Maps a url of the custom scheme to a resource embedded in this assembly.
            var uri = new Uri(request.Url);
            var path = uri.AbsolutePath;
            var fileExtension = System.IO.Path.GetExtension(path);

            string embededFile;
            switch(fileExtension)
            {
                case ".html":
                    embededFile = "WebViews" + uri.AbsolutePath;
                    break;
                case ".js":
                case ".css":
                    // For example, the path /3p/lib.js becomes _3p/lib.js, which gives the
                    // resource name AssemblyName._3p.lib.js.
                    embededFile = uri.AbsolutePath.StartsWith("/3p") ? uri.AbsolutePath.Replace("/3p", "_3p") : uri.AbsolutePath;
                    break;
                default:
                    embededFile = uri.AbsolutePath;
                    break;
            }

            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetName().Name + "." + embededFile.Replace("/", ".");
            // A path that still starts with a slash already supplies the dot after the assembly
            // name, so /app.css becomes AssemblyName.app.css. The .html path /index.html became
            // WebViews/index.html and so maps to AssemblyName.WebViews.index.html.
            if (embededFile.StartsWith("/"))
            {
                resourceName = assembly.GetName().Name + embededFile.Replace("/", ".");
            }

            // Manifest resource names are matched case-sensitively, so the path's case must match
            // the embedded name.
            if (assembly.GetManifestResourceInfo(resourceName) != null)
            {
                Task.Run(() =>
                {
                    using (callback)
                    {
                        // Both fields are set before Continue because GetResponse reads them as
                        // soon as CEF goes on.
                        stream = assembly.GetManifestResourceStream(resourceName);
                        mimeType = GetMimeType(fileExtension);
                        callback.Continue();
                    }
                });

                return true;
            }

            callback.Dispose();
            return false;
        }
        
        /// <summary>
        /// Returns the stream and MIME type that ProcessRequestAsync stored, with the stream length
        /// as the response length.
        /// </summary>
        public override Stream GetResponse(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = stream.Length;
            redirectUrl = null;
            response.StatusCode = (int)System.Net.HttpStatusCode.OK;
            response.StatusText = "OK";
            response.MimeType = mimeType;

            return stream;
        }
    }
}
