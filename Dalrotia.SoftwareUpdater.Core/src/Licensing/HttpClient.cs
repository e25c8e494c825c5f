/*
 * Sends licensing HTTP requests with HttpWebRequest and returns the response body as a string, or
 * null on failure or on a body containing the text "status". Get and Post both pass through
 * InitializeRequest for timeout, user agent and the optional Authorization token. Get resolves its
 * path against Url through ConstructRequestUri, while Post targets Url itself. Failures are logged
 * and, when error text was captured, reported to Tracker as a LicenseActivate event.
 * GetWithRetries wraps Get with a bounded number of attempts one second apart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class HttpClient : IHttpClient
    {
        private readonly string accessToken;

        /// <summary>
        /// Set to true by Get when it catches an exception; Post leaves it alone and nothing in
        /// this class resets it, so one failed Get marks the instance for its lifetime.
        /// </summary>
        private bool errorOccured;

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Milliseconds copied onto each request; the default 60000 is 60 seconds.
        /// </summary>
        public int Timeout { get; set; } = 60000;

        /// <summary>
        /// Built once per instance from OsVersion, e.g. kernel32.dll at version 10.0 gives
        /// "Mozilla/5.0 (Windows NT 10.0) Phantom/1.6.1".
        /// </summary>
        public string UserAgentString { get; set; } = string.Format("Mozilla/5.0 (Windows NT {0}) Phantom/1.6.1", OsVersion);

        public HttpClient(Uri url)
        {
            this.Url = url;
        }

        /// <summary>
        /// The token is sent verbatim as the Authorization header; the other constructors leave it
        /// null, so no header is added.
        /// </summary>
        public HttpClient(Uri url, string accessToken)
        {
            this.Url = url;
            this.accessToken = accessToken;
        }

        /// <summary>
        /// Leaves Url null, so Get then needs an absolute URI and Post ends in its catch block with
        /// a null result.
        /// </summary>
        public HttpClient()
        {
        }

        public Uri Url { get; set; }

        public string AuthenticationToken
        {
            get
            {
                return accessToken;
            }
        }

        public bool ErrorOccured
        {
            get
            {
                return this.errorOccured;
            }
        }

        /// <summary>
        /// Reads major.minor from the file version of kernel32.dll in the system directory, falling
        /// back to "0.0" when the file is absent.
        /// </summary>
        private static string OsVersion
        {
            get
            {
                var kernelfile = Path.Combine(Environment.SystemDirectory, "kernel32.dll");

                if (!File.Exists(kernelfile))
                {
                    return "0.0";
                }

                var info = FileVersionInfo.GetVersionInfo(kernelfile);
                return string.Format("{0}.{1}", info.FileMajorPart, info.FileMinorPart);
            }
        }

        /// <summary>
        /// Returns the body only on success without the substring "status"; a body containing it
        /// goes to LogResult and yields null, as does every caught exception. returnValue holds
        /// error text only, never the success body, and decides whether the tracker event is sent.
        /// </summary>
        public string Get(string uri)
        {
            var returnValue = string.Empty;

            if (!string.IsNullOrWhiteSpace(uri))
            {
                Log.Debug("HttpClient request:" + uri);
            }

            try
            {
                // A null or relative uri with no Url makes ConstructRequestUri throw; the general
                // catch below turns that into a logged null result.
                var request = WebRequest.Create(this.ConstructRequestUri(uri)) as HttpWebRequest;

                this.InitializeRequest(request);

                using (var streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();

                    // A plain substring test: a body mentioning "status" anywhere, even inside
                    // ordinary data, is treated as an error response.
                    if (!result.Contains("status"))
                    {
                        return result;
                    }

                    this.LogResult(result);
                }
            }
            catch (WebException webException)
            {
                // GetResponse throws WebException for non-success status codes, so the server's
                // error body is read here to be logged and tracked.
                this.errorOccured = true;
                if (webException.Response != null)
                {
                    using (var stream = webException.Response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                returnValue = reader.ReadToEnd();
                                Log.Error("WebException during License GetRequest: " + webException.Message + Environment.NewLine + returnValue);
                            }
                        }
                    }
                }
                else
                {
                    returnValue = webException.Message;
                    Log.Error("WebException during License GetRequest: " + returnValue);
                }
            }
            catch (Exception ex)
            {
                this.errorOccured = true;
                returnValue = ex.Message;
                Log.Error("Exception during License GetRequest: " + returnValue);
            }

            // Only captured error text sends the event; a "status" body, or a WebException whose
            // response stream is null, returns null without one.
            if(!string.IsNullOrEmpty(returnValue))
            {
                var additionalData = new Dictionary<string, object>
                {
                    { "Error", returnValue },
                    { string.Empty, string.Empty },
                };
                Tracker.Instance.SendEventAsync(EventType.LicenseActivate, additionalData);
            }

            return null;
        }

        /// <summary>
        /// Calls Get up to numberOfRetries times, waiting 1000 ms after each WebException and
        /// rethrowing it on the last attempt; zero or a negative count skips the loop and returns
        /// an empty string rather than null.
        /// </summary>
        public string GetWithRetries(string uri, int numberOfRetries)
        {
            var i = 0;

            for (i = 0; i < numberOfRetries; i++)
            {
                try
                {
                    return this.Get(uri);
                }
                catch (WebException webException)
                {
                    Log.Debug($"[HttpClient.GetWithRetries] Got {webException}, trying to reconnect #{i}");

                    // With numberOfRetries 3, attempts 0 and 1 sleep and retry, and attempt 2
                    // rethrows.
                    if (i == numberOfRetries - 1)
                    {
                        throw;
                    }

                    Thread.Sleep(1000);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends json as the POST body to Url and returns the response text unless it contains
        /// "status"; unlike Get it takes no path, does not call LogResult and does not set
        /// ErrorOccured.
        /// </summary>
        public string Post(string json)
        {
            string returnValue = string.Empty;

            try
            {
                var request = WebRequest.Create(this.Url) as HttpWebRequest;
                this.InitializeRequest(request);

                request.ContentType = "application/json";
                request.Method = "POST";

                // Disposing the writer closes the request stream, which has to happen before
                // GetResponse so the full body is sent.
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(json);
                    streamWriter.Flush();
                }

                string result;
                using (var streamReader = new StreamReader((request.GetResponse() as HttpWebResponse).GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

                // A body containing "status" falls through with returnValue still empty, so null
                // is returned with no log entry and no tracker event.
                if (!result.Contains("status"))
                {
                    Log.Debug("Streamresult: " + result);
                    return result;
                }
            }
            catch (WebException webException)
            {
                if (webException.Response != null)
                {
                    using (var stream = webException.Response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                returnValue = reader.ReadToEnd();
                                Log.Error("WebException during License PostRequest: " + returnValue);
                            }
                        }
                    }
                }
                else
                {
                    returnValue = webException.Message;
                    Log.Error("WebException during License PostRequest: " + returnValue);
                }
            }
            catch (Exception ex)
            {
                returnValue = ex.Message;
                Log.Error("Exception during License PostRequest: " + returnValue);
            }

            if (!string.IsNullOrEmpty(returnValue))
            {
                var additionalData = new Dictionary<string, object>
                {
                    { "Error", returnValue },
                    { string.Empty, string.Empty },
                };
                Tracker.Instance.SendEventAsync(EventType.LicenseActivate, additionalData);
            }

            return null;
        }

        /// <summary>
        /// Each check is independent, so one body can log several lines, e.g.
        /// {"status":"401","detail":"400"} logs both Bad request and Unauthorized; the full body is
        /// then logged as an error in every case.
        /// </summary>
        private void LogResult(string result)
        {
            if (result.Contains("status") && result.Contains("400"))
            {
                Log.Debug("HttpClient response: Bad request");
            }

            if (result.Contains("status") && result.Contains("401"))
            {
                Log.Debug("HttpClient response: Unauthorized");
            }

            if (result.Contains("status") && result.Contains("403"))
            {
                Log.Debug("HttpClient response: Forbidden");
            }

            if (result.Contains("status") && result.Contains("404"))
            {
                Log.Debug("HttpClient response: Not Found");
            }

            if (result.Contains("status") && result.Contains("905"))
            {
                Log.Debug("HttpClient response: Device (from relationship) not found");
            }

            if (result.Contains("status") && result.Contains("907"))
            {
                Log.Debug("HttpClient response: App in relationship does not exist");
            }

            Log.Error("HttpClient response:" + result);
        }

        private Uri ConstructRequestUri(string uri)
        {
            if (this.Url != null)
            {
                if (!string.IsNullOrEmpty(uri))
                {
                    return new Uri(this.Url, uri);
                }
                else
                {
                    return this.Url;
                }
            }
            else
            {
                return new Uri(uri);
            }
        }

        /// <summary>
        /// Must run before the request is sent; it copies Timeout and UserAgentString and, when a
        /// token is set, adds it as the Authorization header with no scheme prefix.
        /// </summary>
        private void InitializeRequest(HttpWebRequest httpWebRequest)
        {
            httpWebRequest.Timeout = this.Timeout;
            httpWebRequest.UserAgent = this.UserAgentString;

            if (!string.IsNullOrEmpty(this.AuthenticationToken))
            {
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, this.AuthenticationToken);
                Log.Debug("Authentication token is set");
            }
        }
    }
}
