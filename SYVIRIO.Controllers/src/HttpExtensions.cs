/*
 * Provides a shared HttpClient and a helper that reads a resource's last-modified time as UTC for
 * file, HTTP(S) and FTP URIs. Each scheme uses its own source: the file system timestamp, the
 * Last-Modified header of an HTTP HEAD response, or an FTP date-timestamp request.
 * DateTime.MinValue means unknown: a missing file, an absent header, an unsupported scheme, or a
 * non-critical error, which is logged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using MELRERO.Core;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Provides extension methods for HTTP objects.
    /// </summary>
    public static class HttpExtensions
    {
        /// <summary>
        /// One static client is reused for every request instead of being created per call.
        /// </summary>
        public static readonly HttpClient DefaultHttpClient = new HttpClient();

        internal static async Task<DateTime> LastModifiedAsync(Uri uri)
        {
            Argument.NotNull(uri, nameof(uri));
            try
            {
                string scheme = uri.Scheme;

                // In the file case, no networking is needed, so just fallback to the File APIs
                if (scheme == Uri.UriSchemeFile)
                {
                    return File.Exists(uri.LocalPath) ? File.GetLastWriteTimeUtc(uri.LocalPath) : DateTime.MinValue;
                }

                if (scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps)
                {
                    // HEAD fetches only headers, and ResponseHeadersRead completes once they
                    // arrive. CancellationToken.None means callers cannot cancel the request.
                    using (var headRequest = new HttpRequestMessage(HttpMethod.Head, uri))
                    using (HttpResponseMessage headResponse = await DefaultHttpClient.SendAsync(
                        headRequest, HttpCompletionOption.ResponseHeadersRead, CancellationToken.None)
                        .ConfigureAwait(continueOnCapturedContext: false))
                    {
                        return headResponse.Content.Headers.LastModified?.UtcDateTime ?? DateTime.MinValue;
                    }
                }

                if (scheme == Uri.UriSchemeFtp)
                {
                    var ftpRequest = (FtpWebRequest)WebRequest.Create(uri);
                    ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                    // This FTP call blocks, and the timestamp is assumed to be UTC already.
                    using (var ftpResponse = (FtpWebResponse)ftpRequest.GetResponse())
                    {
                        return DateTime.SpecifyKind(ftpResponse.LastModified, DateTimeKind.Utc);
                    }
                }

                Logging.WriteLog(Resources.UnsupportedScheme_1, uri.Scheme);
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown; everything else is logged with the original
                // URI text and swallowed, so the caller gets MinValue.
                if (ex.IsCritical())
                {
                    throw;
                }
                
                Logging.WriteLog(Resources.ErrorGettingLastModified_2, uri.OriginalString, ex.Message);
            }

            return DateTime.MinValue;
        }
    }
}
